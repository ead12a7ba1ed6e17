/*
 * Handles the sign-in info reply. On success it clears the waiting overlay and passes the data to
 * ShowSignView. On failure it clears the overlay and shows the server's message. A null parse does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 签到
/// </summary>
public class GetSignInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetSignInfo;
        }
    }

    public GetSignInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetSignInfo_R recive_info = Globals.ToObject<Data_GetSignInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.ShowSignView(recive_info.data);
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
