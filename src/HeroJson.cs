/// <summary>
/// Plain settable record for a hero. templateid, rid, rtid and rdata are separate ints, and stance
/// is the same kind of string that Formationjson stores.
/// </summary>
public class HeroJson
{
    public int id { get; set; }
    public int templateid { get; set; }
    public string heroname { get; set; }
    public string stance { get; set; }
    public int pos { get; set; }
    public string photo { get; set; }
    public int level { get; set; }
    public int maxlv { get; set; }
    public int heropower { get; set; }
    public int cost { get; set; }

    public int tili { get; set; }
    public int bipin { get; set; }
    public int nowtili { get; set; }
    public int rid { get; set; }
    public int rtid { get; set; }
    public int rdata { get; set; }
}
