/*
 * Handles the chat-server login reply by parsing its body into Data_LoginChatServer_R. No other
 * call follows, whatever the result.
 */
using UnityEngine;

/// <summary>
/// 聊天服务器登录
/// </summary>
public class LoginChatServerProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.LoginChatServer;
        }
    }

    public LoginChatServerProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_LoginChatServer_R recive_info = Globals.ToObject<Data_LoginChatServer_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result) { }
            else
            {
            }
        }
        else
        {
        }
    }
}
