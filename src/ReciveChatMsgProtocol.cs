/*
 * Handles an incoming chat message. A parsed message goes straight to showChatMsg with no result
 * check, and one that fails to parse is dropped.
 */
using UnityEngine;

/// <summary>
/// 接收聊天信息
/// </summary>
public class ReciveChatMsgProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.ReciveChatMsg;
        }
    }

    public ReciveChatMsgProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_ChatMsg_R recive_info = Globals.ToObject<Data_ChatMsg_R>(info.body);
        if (recive_info != null)
        {
            Globals.It.showChatMsg(recive_info);
        }
        else
        {
        }
    }
}
