/*
 * Handles the player-stat reply. On success it applies the data with proMain.UpdateStat, shows the
 * main view and clears the waiting overlay. On failure it clears the overlay and shows the
 * server's message. A null parse still clears the overlay.
 */
using UnityEngine;

/// <summary>
/// 玩家属性
/// </summary>
public class PlayerStatProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.PlayerStat;
        }
    }

    public PlayerStatProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_PlayerStat_R recive_info = Globals.ToObject<Data_PlayerStat_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.UpdateStat(recive_info.data);
                Globals.It.ShowMainView();

                Globals.It.HideWaiting();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
        else
        {
            Globals.It.HideWaiting();
        }
    }
}
