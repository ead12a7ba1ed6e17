/*
 * Handles the task-reward claim reply, which carries the task list. On success it stores the list
 * and refreshes the task display. On failure it clears the waiting overlay and shows the server's
 * message.
 */
using UnityEngine;

/// <summary>
/// 领取
/// </summary>
public class GetTaskAwardProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetTaskAward;
        }
    }

    public GetTaskAwardProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTask_R recive_info = Globals.ToObject<Data_GetTask_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.setTaskList(recive_info.data);

                Globals.It.RefreshTask();

                // At guide step 10 the guide moves to its 9-5 entry.
                if (Globals.It.MainPlayer.proMain.GuideStep == 10)
                {
                    Globals.It.showGuid("9-5");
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
