/// <summary>
/// 获取服务器列表返回
/// </summary>
public class Data_GetServerlist_R:Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    /// <summary>
    /// Wraps the serverlist array; result and message sit beside it at the top level.
    /// </summary>
    public class Data
    { 
        public serverlist[] serverlist {get;set;}
    }
    public class serverlist
    { 
        public int sid { get; set; }
        public string sname { get; set; }
        public string sip { get; set; }
        /// <summary>
        /// sport is an int, the same type as ChatNetMgr.iPort.
        /// </summary>
        public int sport { get; set; }
        public int status { get; set; }
        public int tuijian { get; set; }
        
    }

}
