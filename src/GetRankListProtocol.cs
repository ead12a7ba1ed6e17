/*
 * Handles the arena leaderboard reply. On success it clears the waiting overlay and passes the
 * data to SetRankList. On failure it clears the overlay and shows the server's message. A null
 * parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 竞技场排行榜
/// </summary>
public class GetRankListProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetRankList;
        }
    }

    public GetRankListProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetRankList_R recive_info = Globals.ToObject<Data_GetRankList_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.SetRankList(recive_info.data);
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
