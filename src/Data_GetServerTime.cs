/// <summary>
/// 请求服务器时间
/// </summary>
public class Data_GetServerTime:Data_Base
{
    /// <summary>
    /// 请求类型 1 -- 第一次网络正常 打开每日公告
    /// </summary>
    public int type { get; set; }
}
