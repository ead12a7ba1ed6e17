/// <summary>
/// 获取活动返回
/// </summary>
public class Data_GetActivities_R:Data_Base
{
    /// <summary>
    /// result, message, data and category form the same envelope as Data_GetShopInfo_R.
    /// </summary>
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    public int category { get; set; }
    /// <summary>
    /// Nested types share names with the properties that use them, so factivitylist names both a
    /// type and a property.
    /// </summary>
    public class Data
    {
        public factivitylist[] factivitylist { get; set; }
        /// <summary>
        /// The property is spelled cactivitulist while its type is cactivitylist; readers must use
        /// the property spelling.
        /// </summary>
        public cactivitylist[] cactivitulist { get; set; }
    }
    public class factivitylist
    {
        public string title { get; set; }
        public string content { get; set; }
        public int nav { get; set; }
        public int type { get; set; }
        public int aid { get; set; }
        public int id { get; set; }
        public int isdone { get; set; }
        public items[] items { get; set; }
    }
    public class items
    {
        public int itemid { get; set; }
        public int count { get; set; }
        public int compoundid { get; set; }
    }
    /// <summary>
    /// Declares no members, so its entries expose no fields.
    /// </summary>
    public class cactivitylist
    { 
    
    }
}
