/// <summary>
/// 请求服务器时间 返回
/// </summary>
public class Data_GetServerTime_R:Data_Base
{
    /// <summary>
    /// time arrives as a string; type carries the same meaning as Data_GetServerTime.type.
    /// </summary>
    public string time { get; set; }
    /// <summary>
    /// 请求类型 1 -- 第一次网络正常 打开每日公告
    /// </summary>
    public int type { get; set; }
}
