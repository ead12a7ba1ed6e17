/*
 * Handles the sign-in action reply, which returns the updated sign-in data. On success it clears
 * the waiting overlay, flags proMain for refresh, shows the main view and reopens the sign view.
 * On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 签到
/// </summary>
public class SignUpProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.SignUp;
        }
    }

    public SignUpProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetSignInfo_R recive_info = Globals.ToObject<Data_GetSignInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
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
