/*
 * Handles the hero-list reply. On success it stores the list, removes the login view, shows the
 * main view and refreshes relation info. On failure it clears the waiting overlay and shows the
 * server's message.
 */
using UnityEngine;

/// <summary>
/// 获取球员列表协议
/// </summary>
public class GetHeroListProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetHeroList;
        }
    }

    public GetHeroListProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_HeroList_R recive_info = Globals.ToObject<Data_HeroList_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.SetHeroList(recive_info.data);

                Globals.It.DestoryDengluView();
                Globals.It.ShowMainView();
                Globals.It.RefreshRelationInfo();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
        else
        {
            // Unlike most handlers here, a reply that fails to parse still clears the waiting
            // overlay.
            Globals.It.HideWaiting();
        }
    }
}
