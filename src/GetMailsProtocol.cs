/*
 * Handles the mail-query reply. On success it clears the waiting overlay and stores the mail data
 * through proMain.SetMailList before opening the mail view, so the list is set when the view
 * appears. On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 查询邮件
/// </summary>
public class GetMailsProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetMails;
        }
    }

    public GetMailsProtocol()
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
