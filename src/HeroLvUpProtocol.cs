/*
 * Handles the hero level-up reply. On success it refreshes the hero list, flags proMain for
 * refresh and calls ShowMask, without hiding the waiting overlay here. On failure it clears the
 * overlay and shows the server's message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 球员升级
/// </summary>
public class HeroLvUpProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.HeroLvUp;
        }
    }

    public HeroLvUpProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_HeroLvUp_R recive_info = Globals.ToObject<Data_HeroLvUp_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.RefreshHeroList();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMask();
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
