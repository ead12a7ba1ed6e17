/// <summary>
/// 发送聊天
/// </summary>
public class Data_SendChatMsg : Data_Base
{
    /// <summary>
    /// 主题 系统消息：0
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 主题 频道:0世界 1好友  （上面id一旦定为0 这个值就得为0）
    /// </summary>
    public int topic { get; set; }
    /// <summary>
    /// 发送对象  世界：0  好友：玩家名称
    /// </summary>
    public string chatOjbect { get; set; }
    /// <summary>
    /// The fields have to agree with each other: an id of 0 forces topic 0, and world chat sends
    /// "0" as chatOjbect.
    /// </summary>
    public string content { get; set; }
}
