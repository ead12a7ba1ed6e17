//刷新商品
public class Data_RefreshShopSp :Data_Base
{
    /// <summary>
    /// Same fields as Data_BuyShopSp, minus itemId.
    /// </summary>
    public int characterId { get; set; }
    public int shopCategory { get; set; }
    public int onlinegold { get; set; }
}
