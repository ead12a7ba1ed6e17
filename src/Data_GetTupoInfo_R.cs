/// <summary>
/// 获取突破信息返回
/// </summary>
public class Data_GetTupoInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    /// <summary>
    /// All eight members are ints, with no nested arrays, unlike most other _R payloads.
    /// </summary>
    public class Data
    {
        public int goldcost { get; set; }
        public int jhcost { get; set; }
        public int spcost { get; set; }
        public int jhnum { get; set; }
        public int spnum { get; set; }
        /// <summary>
        /// pos is also a field of HeroJson and FameInfoJson.
        /// </summary>
        public int pos { get; set; }
        public int itemtid { get; set; }
        public int herotid { get; set; }
    }
}
