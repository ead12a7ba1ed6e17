/// <summary>
/// Two strings and five ints; prob1, prob2 and buffprob are ints with no range enforced.
/// </summary>
public class RelationTempJson
{
    public int id { get; set; }
    public string rname { get; set; }
    public string des { get; set; }
    public int prob1 { get; set; }
    public int prob2 { get; set; }
    public int buffprob { get; set; }
    public int type { get; set; }
}
