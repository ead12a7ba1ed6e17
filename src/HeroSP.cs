/*
 * Shows one hero-shard offer and sends its purchase request. SetData caches the offer id, price,
 * VIP requirement and category for later use by buySp. buySp checks the matching balance before
 * sending BuyShopSp and showing the waiting overlay. Category 2 is priced in gold with VIP and
 * discount badges; category 4 uses ismeltnum with neither.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class HeroSP : MonoBehaviour {
	public Image herohead;
	public Image vipimg;
	public Image discountimg;
	public Image sold;
	public Text heroname;
	public Text spnum;
	public Text price;
	public Sprite[] vipimgs;
	public Sprite[] discountimgs;
	public Button btnbuy;
	private int id;
	private int iprice;
	private int vip;
	private int category;
	public void SetData(Data_GetShopInfo_R.shopinfo data,int shopcategory)
	{
		category = shopcategory;
		id = data.id;
		// Badges start hidden and are enabled only when the offer calls for them.
		sold.enabled = false;
		herohead.sprite = Globals.It.GetCardimg(data.heroid);
		heroname.text = data.heroname;
		spnum.text = "* " + data.num;
		iprice = data.price;
		vipimg.enabled = false;
		discountimg.enabled = false;
		if (category == 2) {
			vip = data.vip;
			price.text = Globals.It.MainPlayer.proMain.changeunit (data.price) + "金币";
			// VIP values other than 1, 5, 10 and 15 enable the badge but leave its sprite
			// unchanged.
			if (data.vip > 0) {
				vipimg.enabled = true;
				switch (data.vip) {
				case 1:
					vipimg.sprite = vipimgs [0];
					break;
				case 5:
					vipimg.sprite = vipimgs [1];
					break;
				case 10:
					vipimg.sprite = vipimgs [2];
					break;
				case 15:
					vipimg.sprite = vipimgs [3];
					break;
				}
			}
			// A discount below 100 enables the badge; for example, 80 selects discountimgs[3], and
			// values outside the 50–90 steps keep the current sprite.
			if (data.discount < 100) {
				discountimg.enabled = true;
				switch (data.discount) {
				case 50:
					discountimg.sprite = discountimgs [0];
					break;
				case 60:
					discountimg.sprite = discountimgs [1];
					break;
				case 70:
					discountimg.sprite = discountimgs [2];
					break;
				case 80:
					discountimg.sprite = discountimgs [3];
					break;
				case 90:
					discountimg.sprite = discountimgs [4];
					break;
				}
			}
		} else if (shopcategory == 4) {
			price.text = data.price + "球魂";
		}
		// A bought offer gets the sold marker, a locked buy button and a grey tint of 145/255 per
		// channel.
		if (data.isbuy == 1) {
			sold.enabled = true;
			btnbuy.interactable = false;
			herohead.color = new Color (145f/255, 145f/255, 145f/255);
		}
	}
	public void buySp()
	{
		if (category == 2) {
			// Gold is checked before VIP; vip is only assigned in category 2, so it stays 0
			// otherwise.
			if (Convert.ToInt64 (Globals.It.MainPlayer.proMain.iGold) < iprice) {
				Globals.It.ShowWarn ("金币不足", null);
			} else if (Globals.It.MainPlayer.proMain.iviptype < vip) {
				Globals.It.ShowWarn ("VIP等级不足", null);
			} else {
				Data_BuyShopSp data = new Data_BuyShopSp () {
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					onlinegold=Globals.It.MainPlayer.proMain.onlinegold,
					itemId=id,
					shopCategory=category
				};
				Globals.It.SendMsg<Data_BuyShopSp>(data, Const_ICommand.BuyShopSp);
				Globals.It.ShowWaitingImmediate ();
			}
		} else if (category == 4) {
			if (Globals.It.MainPlayer.proMain.ismeltnum < iprice) {
				Globals.It.ShowWarn ("球魂不足", null);
			} else {
				Data_BuyShopSp data = new Data_BuyShopSp () {
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					onlinegold=Globals.It.MainPlayer.proMain.onlinegold,
					itemId=id,
					shopCategory=category
				};
				Globals.It.SendMsg<Data_BuyShopSp>(data, Const_ICommand.BuyShopSp);
				Globals.It.ShowWaitingImmediate ();
			}
		}
	}
}
