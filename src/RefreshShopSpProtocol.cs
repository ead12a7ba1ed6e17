/*
 * Handles the shop refresh reply. On success it flags proMain for refresh, shows the main view and
 * reopens the shop view with the new items and category, without storing them as the gold-shop
 * list. On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 刷新商店
/// </summary>
public class RefreshShopSpProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.RefreshShopSp;
        }
    }

    public RefreshShopSpProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetShopInfo_R recive_info = Globals.ToObject<Data_GetShopInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.bNeedRefresh = true;
                Globals.It.ShowMainView();
                Globals.It.ShowShopView(recive_info.data, recive_info.category);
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
