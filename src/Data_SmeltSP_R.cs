/// <summary>
/// 返回
/// </summary>
public class Data_SmeltSP_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    /// <summary>
    /// herosplist mirrors the entries of Data_GetSmeltInfo_R; gotnum and smeltnum are single ints
    /// alongside it.
    /// </summary>
    public class Data
    { 
        public herosplist[] herosplist { get; set; }

        public int gotnum { get; set; }
        /// <summary>
        /// smeltnum also appears in Data_GetShopInfo_R.Data and MailJson.
        /// </summary>
        public int smeltnum { get; set; }
    }

    public class herosplist
    {
        public int tid { get; set; }
        public int fnum { get; set; }
        public string hname { get; set; }
    }
}
