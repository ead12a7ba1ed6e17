/// <summary>
/// 网将突破
/// </summary>
public class Data_HeroTupo:Data_Base
{
    public int characterId { get; set; }
    public int heroid { get; set; }
    /// <summary>
    /// onlinegold also appears in Data_BuyShopSp and Data_RefreshShopSp.
    /// </summary>
    public int onlinegold { get; set; }
}
