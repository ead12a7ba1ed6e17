/*
 * Handles the activities reply. On success it clears the waiting overlay and passes the returned
 * data to showActivityView. On failure it clears the overlay and shows the server's message. A
 * null parse changes nothing.
 */
using UnityEngine;

public class GetActivitiesProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetActivities;
        }
    }

    public GetActivitiesProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetActivities_R recive_info = Globals.ToObject<Data_GetActivities_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.showActivityView(recive_info.data);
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
