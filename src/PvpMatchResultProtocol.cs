/*
 * Handles the arena challenge result, parsed as an arena-info response. On success it clears the
 * waiting overlay, reopens the arena view with the new data and then calls PvpMatchWin. On failure
 * it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 竞技场挑战结果
/// </summary>
public class PvpMatchResultProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.PvpMatchResult;
        }
    }

    public PvpMatchResultProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetArenaInfo_R recive_info = Globals.ToObject<Data_GetArenaInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.ShowArenaView(recive_info.data);
                Globals.It.PvpMatchWin();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
