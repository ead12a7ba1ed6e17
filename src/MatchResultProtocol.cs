/*
 * Handles the match-result reply. On success it clears the waiting overlay, flags proMain for
 * refresh, shows the main view and then passes the data to MatchWin. On failure it clears the
 * overlay and shows the server's message.
 */
using UnityEngine;

public class MatchResultProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.MatchResult;
        }
    }

    public MatchResultProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_MatchResult_R recive_info = Globals.ToObject<Data_MatchResult_R>(info.body);

        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
                Globals.It.MatchWin(recive_info.data);
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
