/// <summary>
/// 获取签到信息返回
/// </summary>
public class Data_GetSignInfo_R:Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    /// <summary>
    /// Holds one signinfo array plus day, issign, heroname and heroid, which apply to the response
    /// as a whole.
    /// </summary>
    public class Data
    { 
        public signinfo[] signinfo { get; set;}
        public int day { get; set; }
        /// <summary>
        /// issign is an int, not a bool like result.
        /// </summary>
        public int issign { get; set; }
        public string heroname { get; set; }
        public int heroid { get; set; }
    }
    public class signinfo 
    {
        public int id { get; set; }
        public int type { get; set; }
        public int count { get; set; }
        public int vip { get; set; }    
    }
}
