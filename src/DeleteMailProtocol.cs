/*
 * Handles the delete-mail reply, which is parsed as a get-mails response. On success the returned
 * data goes to proMain.SetMailList and the mail view reopens. On failure it clears the waiting
 * overlay and shows the server's message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 删除邮件
/// </summary>
public class DeleteMailProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.DeleteMail;
        }
    }

    public DeleteMailProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetMails_R recive_info = Globals.ToObject<Data_GetMails_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.SetMailList(recive_info.data);
                Globals.It.ShowMailView();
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
