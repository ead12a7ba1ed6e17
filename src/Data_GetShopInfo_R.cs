//获取信息返回
public class Data_GetShopInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    /// <summary>
    /// category sits beside data rather than inside it, as in Data_GetActivities_R.
    /// </summary>
    public int category { get; set; }

    public class Data
    {
        /// <summary>
        /// Array of shopinfo entries; nextrft and smeltnum are single values for the whole
        /// response.
        /// </summary>
        public shopinfo[] shopinfo { get; set; }
        public int nextrft { get; set; }
        public int smeltnum { get; set; }
    }

    public class shopinfo
    { 
        public int id { get; set; }
        public int gold { get; set; }
        public int price { get; set; }
        public int heroid { get; set; }
        public string heroname { get; set; }
        /// <summary>
        /// isbuy is an int rather than a bool, unlike the top-level result.
        /// </summary>
        public int isbuy { get; set; }
        public int discount { get; set; }
        public int vip { get; set; }
        public int num { get; set; }
        public int itemid { get; set; }
        public string itemname { get; set; }
    }
}
