/*
 * Renders one reward slot. The int overload shows an amount with an icon: type 1 uses item icon
 * 1000 and type 2 uses icon 1001. The two item overloads hide that icon and show a card image with
 * an xN count instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class RwdIcon : MonoBehaviour {
	public Text counttext;
	public GameObject spobj;
	public Image head;
	public Image icon;


	public void SetData(int gold, int type)
	{
		spobj.SetActive (false);
		counttext.text=Globals.It.MainPlayer.proMain.changeunit(gold);


		if (type == 1) {
			icon.sprite=Globals.It.GetItemIcon(1000);
		}
		else if(type==2)
		{
			icon.sprite=Globals.It.GetItemIcon(1001);
		}
	}

	public void SetData(MailJson.itemids itemjson)
	{
		icon.gameObject.SetActive (false); 
		spobj.SetActive (true);
		counttext.text="x"+itemjson.count;
		head.sprite=Globals.It.GetCardimg(itemjson.compoundid);
	}

	public void SetData(Data_GetActivities_R.items itemjson)
	{
		icon.gameObject.SetActive (false); 
		spobj.SetActive (true);
		counttext.text="x"+itemjson.count;
		head.sprite=Globals.It.GetCardimg(itemjson.compoundid);
	}
}
