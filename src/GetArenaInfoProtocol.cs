/*
 * Handles the arena-info reply. On success it opens the arena view with the returned data and only
 * then clears the waiting overlay. On failure it clears the overlay and shows the server's
 * message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取竞技场信息
/// </summary>
public class GetArenaInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetArenaInfo;
        }
    }

    public GetArenaInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetArenaInfo_R recive_info = Globals.ToObject<Data_GetArenaInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.ShowArenaView(recive_info.data);
                Globals.It.HideWaiting();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
        else
        { }
    }
}
