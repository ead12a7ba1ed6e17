/*
 * Handles the hero Tupo reply. On success it refreshes the hero list, flags proMain for refresh,
 * shows the server's message as a success notice and closes the Tupo panel. On failure it clears
 * the waiting overlay and shows the message as a warning.
 */
using UnityEngine;
/// <summary>
/// 球员突破
/// </summary>
public class HeroTupoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.HeroTupo;
        }
    }

    public HeroTupoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_HeroTupo_R recive_info = Globals.ToObject<Data_HeroTupo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.RefreshHeroList();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowSuccess(recive_info.message);
                Globals.It.closetupopanel();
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
