using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One gold pack entry in the shop.
/// </summary>
public class Gold : MonoBehaviour {
	public Text goldtext;
	public Text pricetext;
	public Image bgimg;

	public Sprite[] jinimgs;
	public void SetData(GoldShopJson json)
	{
		long t=Convert.ToInt64(json.gold);
		goldtext.text=Globals.It.MainPlayer.proMain.changeunit(t)+"金币";
		pricetext.text=json.price.ToString()+" RMB";
		// Pack ids start at 1, so id 1 uses jinimgs[0]; ids larger than the array throw.
		bgimg.sprite = jinimgs [json.id - 1];
	}
}
