/*
 * Handles the shop-info reply for any shop category. On success it clears the waiting overlay and
 * opens the shop view with the items and category. On failure it shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 商店信息
/// </summary>
public class GetShopInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetShopInfo;
        }
    }

    public GetShopInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetShopInfo_R recive_info = Globals.ToObject<Data_GetShopInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                // Only category 1 is also kept in proMain as the gold-shop list; other categories
                // are only shown.
                if (recive_info.category == 1)
                {
                    Globals.It.MainPlayer.proMain.setGoldShopList(recive_info.data);
                }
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
