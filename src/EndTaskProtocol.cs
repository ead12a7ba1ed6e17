/*
 * Handles the end-task reply, which carries a task list. On success it stores the list, flags
 * proMain for refresh, shows the main view and refreshes the task display. On failure it clears
 * the waiting overlay and shows the message.
 */
using UnityEngine;

/// <summary>
/// 结束任务
/// </summary>
public class EndTaskProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.EndTask;
        }
    }

    public EndTaskProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTask_R recive_info = Globals.ToObject<Data_GetTask_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.setTaskList(recive_info.data);
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();

                Globals.It.RefreshTask();

                // At guide step 10 the guide moves to its 9-4 entry, and the step value itself
                // stays unchanged.
                if (Globals.It.MainPlayer.proMain.GuideStep == 10)
                {
                    Globals.It.showGuid("9-4");
                }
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
