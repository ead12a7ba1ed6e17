/*
 * Handles the compound-hero reply, parsed as a fame-info response. On success it clears the
 * waiting overlay, congratulates the player, refreshes heroes, stores the returned fame list,
 * moves guide step 2 to 3 and reopens the fame view. On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 球员碎片
/// </summary>
public class CompoundHeroProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.CompoundHero;
        }
    }

    public CompoundHeroProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetMyFameInfo_R recive_info = Globals.ToObject<Data_GetMyFameInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                // The hero name is read from the nowfame label on screen, not from the reply, so
                // that label must still show the compounded hero.
                Globals.It.ShowSuccess("恭喜您获得球员<color=red>" + Globals.It.MainPlayer.proMain.nowfame.heroname.text + "</color>!");
                Globals.It.RefreshHeroList();
                Globals.It.MainPlayer.proMain.setMyFameInfoList(recive_info.data);

                if (Globals.It.MainPlayer.proMain.GuideStep == 2)
                {
                    Globals.It.MainPlayer.proMain.GuideStep = 3;
                    Globals.It.showGuid("2-4");
                }

                Globals.It.ShowFameView();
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
