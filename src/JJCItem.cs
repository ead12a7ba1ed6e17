/*
 * Shows one item priced in ijjcgold and, on buy, compares that balance with the cached price
 * before sending BuyShopSp with shop category 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class JJCItem : MonoBehaviour {
	public Text itemname;
	public Text pricetext;
	public Image bgimg;
	private int id;
	private int iprice;
	public void SetData(Data_GetShopInfo_R.shopinfo data)
	{
		id = data.id;
		iprice = data.price;
		itemname.text = data.itemname;
		pricetext.text = data.price + " 竞技点";
		bgimg.sprite = Globals.It.GetItemIcon (data.itemid);
	}

	public void buyItem()
	{
		if (Globals.It.MainPlayer.proMain.ijjcgold < iprice) {
			Globals.It.ShowWarn ("竞技点不足", null);
		} else {
			Data_BuyShopSp data = new Data_BuyShopSp () {
				characterId = Globals.It.MainPlayer.proMain.iCharacterId,
				onlinegold=Globals.It.MainPlayer.proMain.onlinegold,
				itemId=id,
				shopCategory=3
			};
			Globals.It.SendMsg<Data_BuyShopSp>(data, Const_ICommand.BuyShopSp);
			// Uses ShowWaiting, while the other shop buy paths use ShowWaitingImmediate.
			Globals.It.ShowWaiting ();
		}
	}
}
