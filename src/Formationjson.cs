/// <summary>
/// Pairs an int id with a stance string, which is also a HeroJson field.
/// </summary>
public class Formationjson
{
    public int id { get; set; }
    public string stance { get; set; }
}
