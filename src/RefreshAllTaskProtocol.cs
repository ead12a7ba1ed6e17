/*
 * Handles the refresh-all-tasks reply, which carries the new task list. On success it clears the
 * waiting overlay, stores the list, flags proMain for refresh, shows the main view and then
 * refreshes the task display. On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 一键刷新
/// </summary>
public class RefreshAllTaskProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.RefreshAllTask;
        }
    }

    public RefreshAllTaskProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTask_R recive_info = Globals.ToObject<Data_GetTask_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.setTaskList(recive_info.data);
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
                Globals.It.RefreshTask();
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
