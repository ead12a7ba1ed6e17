/*
 * Shows one cell in the hall grid and handles its selection. SetData sets masks by ownership and
 * fragment count, and onClick marks this cell as the shared nowfame and sends its record to the
 * left-hand detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fame : MonoBehaviour 
{
	public Text heroname, pos, heropower;
	public Image herohead, headmask, fragmask, choose;

	private FameInfoJson famejson;
	public int id;

	//取到數據
	public void SetData(FameInfoJson fjson)
	{
		//初始化
		id = fjson.tid;
		famejson = fjson;
		heroname.text = fjson.hname;
		heropower.text = string.Empty;
		// Starting state: selection marker hidden, head mask shown, fragment mask hidden. The
		// isgot and fnum checks below then change the masks.
		choose.color = new Color (0,0,0,0); 
		headmask.color =new Color (255,255,255,255);
		fragmask.color = new Color (0,0,0,0);

		switch (fjson.pos) {
		case 1:
			pos.text = "GK";
			break;
		case 2:
			pos.text = "CB";
			break;
		case 3:
			pos.text = "MF";
			break;
		case 4:
			pos.text = "CF";
			break;
		}
		herohead.sprite = Globals.It.GetCardimg(fjson.tid);

		// An owned player shows its value and no mask. An unowned one with fragments swaps the
		// head mask for the fragment mask. With neither, the head mask stays.
		if (fjson.isgot == 1) {
			//拥有球员
			heropower.text = fjson.hpower.ToString();
			headmask.color = new Color (0,0,0,0);
			fragmask.color = new Color (0,0,0,0);
		} 
		else if (fjson.fnum > 0) {
			//有碎片没球员
			headmask.color = new Color (0,0,0,0);
			fragmask.color = new Color (255,255,255,255);
		}


	}
	public void onClick()
	{
		if(Globals.It.MainPlayer.proMain.GuideStep == 2)
		{
			Globals.It.showGuid();
			Canvas cas = this.gameObject.GetComponent<Canvas>();
			cas.sortingOrder = 3;
		}
		// Only one cell is marked at a time, so the previous cell's marker is hidden before this
		// one takes its place.
		if (Globals.It.MainPlayer.proMain.nowfame)
		{
			Globals.It.MainPlayer.proMain.nowfame.choose.color = new Color(0,0,0,0);

		}
		Globals.It.MainPlayer.proMain.nowfame = this;
		this.choose.color = new Color (255,255,255,255);
		Globals.It.SetFameLeft(famejson);


	}


}
