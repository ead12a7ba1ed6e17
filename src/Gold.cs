/*
 * Fills one gold-pack shop tile with the formatted gold amount, the price, and a background sprite
 * chosen by id minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gold : MonoBehaviour {
	public Text goldtext;
	public Text pricetext;
	public Image bgimg;

	public Sprite[] jinimgs;
	public void SetData(GoldShopJson json)
	{
		goldtext.text=Globals.It.MainPlayer.proMain.changeunit(json.gold)+"金币";
		pricetext.text=json.price.ToString()+" RMB";
		bgimg.sprite = jinimgs [json.id - 1];
	}
}
