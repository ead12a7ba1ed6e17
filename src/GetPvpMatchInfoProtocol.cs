/*
 * Handles the PvP match-info reply. On success the same data feeds both matchMain.SetPvpHeroList
 * and matchMain.SetOpRelationList before the PvP match view opens, so both are set when it
 * appears. On failure it clears the waiting overlay and shows the server's message.
 */
using UnityEngine;

public class GetPvpMatchInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetPvpMatchInfo;
        }
    }

    public GetPvpMatchInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetPvpMatchInfo_R recive_info = Globals.ToObject<Data_GetPvpMatchInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.matchMain.SetPvpHeroList(recive_info.data);
                Globals.It.MainPlayer.matchMain.SetOpRelationList(recive_info.data);
                Globals.It.ShowPvpMatchView();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
