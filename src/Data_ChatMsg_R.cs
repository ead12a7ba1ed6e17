/// <summary>
/// 聊天返回
/// </summary>
public class Data_ChatMsg_R : Data_Base
{

    /// <summary>
    /// 主题 系统消息：0
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// Unlike Data_SendChatMsg, there is no topic field, so the channel cannot be read from this
    /// reply.
    /// </summary>
    public string content { get; set; }
    public string fromName { get; set; }
    public int viptype { get; set; }
}
