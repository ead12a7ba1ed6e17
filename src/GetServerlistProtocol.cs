/*
 * Handles the server-list reply. On success it clears the waiting overlay and passes the list to
 * ShowXuanFuView. On failure it clears the overlay and shows the server's message. A null parse
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取服务器列表
/// </summary>
public class GetServerlistProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetServerlist;
        }
    }

    public GetServerlistProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetServerlist_R recive_info = Globals.ToObject<Data_GetServerlist_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.ShowXuanFuView(recive_info.data);
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
