/*
 * Handles the save-formation reply, which returns the hero list. On success it stores the list,
 * flags proMain for refresh, shows the main view and clears the waiting overlay. On failure it
 * shows the server's message. A null parse still clears the overlay.
 */
using UnityEngine;

/// <summary>
/// 保存阵型
/// </summary>
public class SaveFormationProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.SaveFormation;
        }
    }

    public SaveFormationProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_HeroList_R recive_info = Globals.ToObject<Data_HeroList_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.SetHeroList(recive_info.data);
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
                Globals.It.HideWaiting();

                // A successful save at guide step 3 advances the guide to step 4.
                if (Globals.It.MainPlayer.proMain.GuideStep == 3)
                {
                    Globals.It.MainPlayer.proMain.GuideStep = 4;
                }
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
