/// <summary>
/// Flat record of int stats and two names; herotid pairs with heroname.
/// </summary>
public class OpponentInfoJson
{
    public int cid { get; set; }
    public string opname { get; set; }
    public int oplv { get; set; }
    public int rank { get; set; }
    public int power { get; set; }
    public string heroname { get; set; }
    public int herotid { get; set; }
}
