/// <summary>
/// Three int properties with no validation or behavior.
/// </summary>
public class GoldShopJson
{
    public int id { get; set; }
    public int price { get; set; }
    public int gold { get; set; }
}
