public class Formationjson
{
    public int id { get; set; }
    /// <summary>
    /// stance is a string, the same type as HeroJson.stance.
    /// </summary>
    public string stance { get; set; }
}
