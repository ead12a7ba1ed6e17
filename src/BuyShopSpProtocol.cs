/*
 * Handles the reply to a shop purchase: on success the main view is flagged for refresh and shown,
 * a success notice appears, and the shop reopens with the returned items and category; on failure
 * the server's message is shown.
 */
using UnityEngine;

public class BuyShopSpProtocol : IProtocol {
	public BuyShopSpProtocol() {
	}

	#region IProtocol implementation

	public void Process (Message_Body info)
	{
		Data_GetShopInfo_R getData=Globals.ToObject<Data_GetShopInfo_R>(info.body);
		if(getData!=null)
		{
			if(getData.result)
			{
				Globals.It.HideWaiting();
				Globals.It.MainPlayer.proMain.bNeedRefresh=true;
				Globals.It.ShowMainView();
				Globals.It.ShowSuccess("购买成功");
				Globals.It.ShowShopView(getData.data,getData.category);
			}
			else
			{
				Globals.It.HideWaiting();
				Globals.It.ShowWarn(getData.message,null);
			}
		}
		else {
		}
	}

	public int iCommand {
		get {
			return Const_ICommand.BuyShopSp;
		}
	}
	#endregion
}
