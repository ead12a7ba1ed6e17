/// <summary>
/// 登陆聊天服务器返回
/// </summary>
public class Data_LoginChatServer_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    /// <summary>
    /// Declares no members; success is read from result and message alone.
    /// </summary>
    public class Data
    {
        
    }
}
