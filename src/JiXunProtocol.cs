/*
 * Handles the JiXun reply. On success it clears the waiting overlay, flags proMain for refresh,
 * shows the main view and then passes the data to setJiXunGold. On failure it clears the overlay
 * and shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 挂机
/// </summary>
public class JiXunProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.JiXun;
        }
    }

    public JiXunProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_JiXun_R recive_info = Globals.ToObject<Data_JiXun_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
                Globals.It.setJiXunGold(recive_info.data);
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
