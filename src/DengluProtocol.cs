/*
 * Handles the user-login reply. On success it passes the login data to proMain.SetLogin and opens
 * the enter-game view, without hiding the waiting overlay here. On failure it clears the overlay
 * and shows the server's message.
 */
using UnityEngine;

public class DengluProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.UserLogin;
        }
    }

    public DengluProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_UserLogin_R recive_info = Globals.ToObject<Data_UserLogin_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.SetLogin(recive_info.data);
                Globals.It.ShowEnterGameView();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
