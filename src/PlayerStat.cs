/*
 * Drives the player status panel. Start calls Refresh once and then runs updatecd every second.
 * Refresh copies level, power, name, gold, experience, vip and sign state from proMain, zeroes
 * onlinegold, and loads the challenge countdown into cd and cdtime. updatecd counts cd down,
 * formats it as hh:mm:ss and fills cdbar. At zero it enables the challenge button and the effect.
 * UpdateOnlineGold redraws the gold text as iGold plus the onlinegold gathered since the last
 * Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerStat : MonoBehaviour {
	public Text textLevel;
	public Text textGold;
	public Text textPower;
	public Text textName;
	public Text clgName;
	public Text clgCd;
	public Button challengebtn;
	public Slider expbar;
	public Slider cdbar;
	public GameObject effect;
	public Image vipimg;
	public Image signimg;
	public Sprite[] vipimgs;

	private long gold;
	private string goldtext;
	private string stime;
	private int cd;
	private int cdtime;

	void Start () {
		Refresh ();
		InvokeRepeating ("updatecd",1.0f,1.0f);
	}

	public void Refresh(){
		effect.SetActive (false);
		PlayerPropertyMain ppmain = Globals.It.MainPlayer.proMain;
		ppmain.onlinegold = 0;
		stime = ppmain.sclgstime;
		textLevel.text = ppmain.iLevel.ToString ();
		textPower.text = ppmain.iPower.ToString ();
		textName.text = ppmain.sRoleName;
		expbar.value = ppmain.fExp / ppmain.fMaxExp;
		gold = Convert.ToInt64( ppmain.iGold);
		goldtext = Globals.It.MainPlayer.proMain.changeunit (gold);

		clgName.text=ppmain.sclgname;
		textGold.text=goldtext;
		cd = ppmain.iclgcd;
		cdtime=ppmain.iclgtime;
		if (cdtime > 0) {
			// The bar fills as the wait runs out: cd 30 of cdtime 120 gives 1 - 0.25 = 0.75. A
			// cdtime of 0 takes the else branch so it is not divided by.
			cdbar.value = 1.0f - float.Parse (cd.ToString ()) / float.Parse (cdtime.ToString ());
		}
		else {
			cdbar.value = 0;
		}
		// iviptype indexes vipimgs directly, so it must stay within that array's length.
		vipimg.sprite = vipimgs [ppmain.iviptype];
		signimg.enabled = false;
		if (ppmain.issign == 0) {
			signimg.enabled = true;
		}
	}

	public void UpdateOnlineGold(){
		PlayerPropertyMain ppmain = Globals.It.MainPlayer.proMain;
		gold = Convert.ToInt64( ppmain.iGold)+ppmain.onlinegold;
		goldtext = Globals.It.MainPlayer.proMain.changeunit (gold);
		textGold.text = goldtext;
	}

	void updatecd(){
		if (cd > 0) {
			challengebtn.interactable = false;
			cd=cd-1;
			// cd is whole seconds: after the decrement, 3725 shows as 01:02:05 once each part is
			// padded.
			TimeSpan difftime = new TimeSpan (0, 0, cd);
			string hs = difftime.Hours.ToString ();
			string ms = difftime.Minutes.ToString ();
			string ss = difftime.Seconds.ToString ();

			if (difftime.Hours < 10) {
				hs ="0"+ difftime.Hours ;
			}
			if (difftime.Minutes < 10) {
				ms = "0" + difftime.Minutes;
			}
			if (difftime.Seconds < 10) {
				ss = "0" + difftime.Seconds;
			}
			clgCd.text = hs + ":" + ms + ":" + ss;
			cdbar.value = 1.0f - float.Parse (cd.ToString ()) / float.Parse (cdtime.ToString ());
		} else {
			challengebtn.interactable = true;
			clgCd.text = "可挑战";
			effect.SetActive (true);
		}
	}

	static int ExecDateDiff(DateTime dateBegin, DateTime dateEnd)
	{
		TimeSpan start = new TimeSpan(dateBegin.Ticks);
		TimeSpan end = new TimeSpan(dateEnd.Ticks);
		return Convert.ToInt32(start.Subtract(end).TotalSeconds);
	}
}
