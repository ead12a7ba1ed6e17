/*
 * Handles the read-mail reply. On success it passes the data to proMain.UpdateMailList and shows
 * the MailJson it returns through ReadMail, leaving the waiting overlay alone. On failure it
 * clears the overlay and shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 读邮件
/// </summary>
public class ReadMailProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.ReadMail;
        }
    }

    public ReadMailProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_ReadMail_R recive_info = Globals.ToObject<Data_ReadMail_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                MailJson readmail = Globals.It.MainPlayer.proMain.UpdateMailList(recive_info.data);

                Globals.It.ReadMail(readmail);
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
