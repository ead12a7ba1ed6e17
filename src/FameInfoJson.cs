/// <summary>
/// Plain record of seven settable properties; isgot is an int, not a bool.
/// </summary>
public class FameInfoJson
{
    public int tid { get; set; }
    public string hname { get; set; }
    public int pos { get; set; }
    public int hpower { get; set; }
    public int isgot { get; set; }
    public int fnum { get; set; }
    public int itemid { get; set; } 
}
