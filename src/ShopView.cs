/*
 * Renders the shop window for one category and sends refresh requests. show clears the grid for
 * that category and creates one tile per entry: Gold tiles from lGoldShopList for 1, JJCItem tiles
 * in goldgrid for 3, and HeroSP tiles in spgrid for 2 and 4. It then sets the balance labels. The
 * stored category is reused by refreshShop and refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopView : MonoBehaviour {
	public GridLayoutGroup goldgrid;
	public GridLayoutGroup spgrid;
	public GameObject goldinfo;
	public GameObject spinfo;
	public GameObject jjciteminfo;
	public GameObject sppanel,jbpanel;
	public ToggleGroup togglegroup;
	public Text nextrft;
	public Text hbtext;
	public Text qhtext;
	private int shopcategory;
	public void show(Data_GetShopInfo_R.Data data,int category)
	{
		
		shopcategory = category;
		Toggle[] allTog = togglegroup.GetComponentsInChildren<Toggle> ();
		if (category == 1) {
			// Category 1 turns on the second toggle in child order; setting isOn fires its
			// onValueChanged when the value changes.
			allTog [1].isOn = true;

			jbpanel.SetActive (true);
			sppanel.SetActive (false);
			// Destroy is deferred to the end of the frame, so the old tiles stay children while
			// new ones are added.
			foreach (Transform child in goldgrid.transform) {
				Destroy (child.gameObject);
			}
			// Category 1 builds from the player's gold list, not from data.
			List<GoldShopJson> list = new List<GoldShopJson>();
			foreach(GoldShopJson gj in Globals.It.MainPlayer.proMain.lGoldShopList){
				list.Add(gj);
			}

			for (int i = 0; i < list.Count;i++){
				GameObject goldObj=Instantiate(goldinfo);
				Gold gold=goldObj.GetComponent<Gold>();
				gold.SetData(list[i]);
				goldObj.transform.SetParent(goldgrid.transform);
				goldObj.transform.localScale = new Vector2(1, 1);
			}
			hbtext.text = string.Empty;
			qhtext.text = string.Empty;
		} else if (category == 2) {
			// Categories 2 and 4 show data.nextrft in the refresh-time label.
			nextrft.text = "下次刷新时间:" + data.nextrft + "点";
			foreach (Transform child in spgrid.transform) {
				Destroy (child.gameObject);
			}
			for (int i = 0; i < data.shopinfo.Length; i++) {
				GameObject sp = Instantiate (spinfo);
				HeroSP hsp = sp.GetComponent<HeroSP> ();
				hsp.SetData (data.shopinfo [i], category);
				sp.transform.SetParent (spgrid.transform);
				sp.transform.localScale = new Vector2 (1, 1);
			}
			hbtext.text = string.Empty;
			qhtext.text = string.Empty;
		} else if (category == 3) {
			// Category 3 places its tiles in goldgrid without changing which panel is active.
			foreach (Transform child in goldgrid.transform) {
				Destroy (child.gameObject);
			}

			for (int i = 0; i < data.shopinfo.Length; i++) {
				GameObject jjc = Instantiate (jjciteminfo);
				JJCItem item = jjc.GetComponent<JJCItem> ();
				item.SetData (data.shopinfo [i]);
				jjc.transform.SetParent (goldgrid.transform);
				jjc.transform.localScale = new Vector2 (1, 1);
			}
			hbtext.text = "剩余竞技点：" + Globals.It.MainPlayer.proMain.ijjcgold;
			qhtext.text = string.Empty;
		} else if (category == 4) {
			nextrft.text = "下次刷新时间:" + data.nextrft + "点";
			foreach (Transform child in spgrid.transform) {
				Destroy (child.gameObject);
			}
			for (int i = 0; i < data.shopinfo.Length; i++) {
				GameObject sp = Instantiate (spinfo);
				HeroSP hsp = sp.GetComponent<HeroSP> ();
				hsp.SetData (data.shopinfo [i], category);
				sp.transform.SetParent (spgrid.transform);
				sp.transform.localScale = new Vector2 (1, 1);
			}
			hbtext.text = string.Empty;
			qhtext.text = "当前拥有球魂：" + data.smeltnum;
		}
	}
	public void onClose()
	{
		Globals.It.DestoryShopView ();
		Globals.It.ReshowMainView ();
	}
	/// <summary>
	/// Sends the category stored by the last show; before any show it is 0.
	/// </summary>
	public void refreshShop()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_RefreshShopSp data = new Data_RefreshShopSp () {
			characterId = Globals.It.MainPlayer.proMain.iCharacterId,
			onlinegold=Globals.It.MainPlayer.proMain.onlinegold,
			shopCategory=shopcategory
		};
		Globals.It.SendMsg<Data_RefreshShopSp>(data, Const_ICommand.RefreshShopSp);
	}

	public void showVipInfo()
	{
		Globals.It.showVipInfoView ();
	}
	/// <summary>
	/// 刷新竞技点
	/// </summary>
	public void refresh()
	{
		// Only categories 3 and 4 have a balance label to update; other categories leave the
		// labels unchanged.
		if (shopcategory == 3) {
			hbtext.text = "剩余竞技点："+Globals.It.MainPlayer.proMain.ijjcgold;        
		} else if (shopcategory == 4) {
			qhtext.text = "剩余球魂："+Globals.It.MainPlayer.proMain.ismeltnum;       
		}
	}
}
