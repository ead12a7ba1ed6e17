public class RelationTempJson
{
    public int id { get; set; }
    public string rname { get; set; }
    public string des { get; set; }
    /// <summary>
    /// prob1, prob2 and buffprob are plain ints; no scale is applied here.
    /// </summary>
    public int prob1 { get; set; }
    public int prob2 { get; set; }
    public int buffprob { get; set; }
    public int type { get; set; }
}
