/*
 * Handles the task-list reply. On success it stores the list through proMain.setTaskList before
 * ShowTask runs, then clears the waiting overlay. On failure it clears the overlay and shows the
 * server's message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取任务列表
/// </summary>
public class GetTaskProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetTask;
        }
    }

    public GetTaskProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTask_R recive_info = Globals.ToObject<Data_GetTask_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.setTaskList(recive_info.data);
                Globals.It.ShowTask();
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
