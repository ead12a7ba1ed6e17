/*
 * Handles the start-task reply, which carries the task list. On success it stores the list and
 * refreshes the task display. On failure it clears the waiting overlay and shows the server's
 * message.
 */
using UnityEngine;

/// <summary>
/// 开始任务
/// </summary>
public class StartTaskProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.StartTask;
        }
    }

    public StartTaskProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTask_R recive_info = Globals.ToObject<Data_GetTask_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                // Lifts any lower guide step to 10, the step the end-task and task-award handlers
                // check for; steps at 10 or above stay as they are.
                if (Globals.It.MainPlayer.proMain.GuideStep < 10)
                {
                    Globals.It.MainPlayer.proMain.GuideStep = 10;
                }

                Globals.It.MainPlayer.proMain.setTaskList(recive_info.data);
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
