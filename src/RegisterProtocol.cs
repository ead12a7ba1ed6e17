/*
 * Handles the registration reply, parsed like a login reply. On success it removes the login view,
 * passes the data to proMain.SetLogin and opens the enter-game view. On failure it clears the
 * waiting overlay and shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 注册
/// </summary>
public class RegisterProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.UserRegister;
        }
    }

    public RegisterProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_UserLogin_R recive_info = Globals.ToObject<Data_UserLogin_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.DestoryDengluView();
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
