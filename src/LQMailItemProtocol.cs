/*
 * Handles the mail-item claim reply. On success it clears the waiting overlay and passes the
 * returned data to proMain.UpdateMailList. It shows the MailJson that call returns through
 * ReadMail, reports success, flags a refresh and shows the main view. On failure it shows the
 * server's message.
 */
using UnityEngine;

/// <summary>
/// 领取邮件物品
/// </summary>
public class LQMailItemProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.LQMailItem;
        }
    }

    public LQMailItemProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_ReadMail_R recive_info = Globals.ToObject<Data_ReadMail_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();

                MailJson readmail = Globals.It.MainPlayer.proMain.UpdateMailList(recive_info.data);

                Globals.It.ReadMail(readmail);
                Globals.It.ShowSuccess("领取成功");
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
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
