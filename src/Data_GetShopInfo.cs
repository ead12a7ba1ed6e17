//获取商品信息请求
public class Data_GetShopInfo :Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// shopCategory reappears in Data_BuyShopSp and Data_RefreshShopSp.
    /// </summary>
    public int shopCategory { get; set; }
}
