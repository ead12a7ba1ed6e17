//购买商品
public class Data_BuyShopSp:Data_Base
{
    /// <summary>
    /// characterId and shopCategory are spelled as in Data_GetShopInfo and Data_RefreshShopSp.
    /// </summary>
    public int  characterId { get; set; }
    public int  shopCategory { get; set; }
    public int itemId { get; set; }
    public int onlinegold { get; set; }
}
