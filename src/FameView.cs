/*
 * Runs the hall panel. A filter click rebuilds the entry list for one position or all, then
 * rebuilds the grid of Fame cells, keeping the chosen cell chosen by id. SetLeft fills the detail
 * panel and stores the fragment item id, which CompoundHero then sends. In guide step 2 the grid,
 * canvas sorting orders and compose button are set up for the guide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FameView : MonoBehaviour 
{

	public GridLayoutGroup grid;
	public GameObject fameobj;

	//现拥有的球星
	List<FameInfoJson> fameinfojson = new List<FameInfoJson>();
	//显示的图片
	public GameObject hallpanel;
	public Text heroname;
	public Text fragnum;
	public Text des;
	public Text textisgot;
	public Image herohead;
	private int itemid;//球员碎片的ID
	public Button btncompose;
	public Button btnback;
	public Button[] btns;

	//显示
	public void show()
	{
		//初始化
		btncompose.interactable = false;
		setfamejson(0);
		inithero ();

		ChangeBtnStatus("allbtn");
	}
	/// <summary>
	/// pos 0 means all positions, and 1 to 4 filters to that position. Three passes give owned
	/// players first, then unowned ones with fragments, then the rest. Contains stops an entry from
	/// appearing twice. Example: source order C (nothing), B (fnum 3), A (isgot 1) becomes A, B, C.
	/// </summary>
	private void setfamejson(int pos)
	{
		
		
		fameinfojson.Clear();
		foreach(FameInfoJson info in Globals.It.MainPlayer.proMain.lFameInfoList)
		{
			//拥有的放前面
			if(pos>0)
			{
				if (info.isgot == 1&&info.pos ==pos)
				{
					fameinfojson.Add(info);
				}
			}
			else
			{
				if (info.isgot == 1)
				{
					fameinfojson.Add(info);
				}
			}
		}
		foreach(FameInfoJson info in Globals.It.MainPlayer.proMain.lFameInfoList)
		{
			//有碎片没球员的放第二
			if(pos>0)
			{
				if (info.fnum > 0 && info.pos == pos && !fameinfojson.Contains(info))
				{
					fameinfojson.Add(info);
				}
			}
			else
			{
				if (info.fnum > 0 && !fameinfojson.Contains(info))
				{
					fameinfojson.Add(info);
				}
			}
		}
		foreach(FameInfoJson info in Globals.It.MainPlayer.proMain.lFameInfoList)
		{

			if(pos>0)
			{
				if(!fameinfojson.Contains(info)&&info.pos == pos)
				{
					fameinfojson.Add(info);
				}
			}
			else
			{
				if (!fameinfojson.Contains(info))
				{
					fameinfojson.Add(info);
				}
			}
		}
	}
	//刷新
	private void inithero()
	{
		// Every old cell is destroyed before the current list is laid out again.
		foreach (Transform child in grid.transform) {
			GameObject.Destroy (child.gameObject);
		}

		for(int i = 0;i < fameinfojson.Count ;i++)
		{
			
			
			// During guide step 2 only the entry with this tid gets a cell, placed at sorting
			// order 16. Otherwise every entry gets a cell at order 3.
			if(Globals.It.MainPlayer.proMain.GuideStep == 2)
			{
				if(fameinfojson[i].tid == 1500302)
				{
					GameObject obj = GameObject.Instantiate(fameobj);
					Fame fame = obj.GetComponent<Fame>();
					Canvas cas = obj.GetComponent<Canvas>();
					cas.sortingOrder = 16;
					fame.SetData(fameinfojson[i]);
					obj.transform.SetParent(grid.transform);
					obj.transform.localScale = new Vector3(1,1,1);
					// nowfame is null until a cell is chosen; a destroyed chosen cell still gives its id.
					if ((object)Globals.It.MainPlayer.proMain.nowfame != null && Globals.It.MainPlayer.proMain.nowfame.id == fameinfojson[i].tid) {
						// The new cell takes over from the old chosen cell, so the selection and
						// detail panel survive a filter change.
						SetLeft(fameinfojson[i]);
						Globals.It.MainPlayer.proMain.nowfame = fame;
						fame.choose.color = new Color (255,255,255,255);
					}
				}
			}

			else
			{
				GameObject obj = GameObject.Instantiate(fameobj);
				Fame fame = obj.GetComponent<Fame>();
				Canvas cas = obj.GetComponent<Canvas>();
				cas.sortingOrder = 3;
				fame.SetData(fameinfojson[i]);
				obj.transform.SetParent(grid.transform);
				obj.transform.localScale = new Vector3(1,1,1);
				if ((object)Globals.It.MainPlayer.proMain.nowfame != null && Globals.It.MainPlayer.proMain.nowfame.id == fameinfojson[i].tid) {
					SetLeft(fameinfojson[i]);
					Globals.It.MainPlayer.proMain.nowfame = fame;
					fame.choose.color = new Color (255,255,255,255);
				}
					
			}
			
		}


	}

	//取到數據
	public void SetLeft(FameInfoJson json)
	{
		itemid = json.itemid;
		herohead.gameObject.SetActive (true);
		heroname.text = json.hname;
		herohead.sprite = Globals.It.GetCardimg(json.tid);
		des.text = "集齐50个碎片，可以合成"+json.hname+"。";
		fragnum.text = "拥有碎片数量："+json.fnum;

		// Compose is enabled only for an unowned player with at least 50 fragments. Example: fnum
		// 49 keeps it disabled, and 50 enables it.
		if (json.isgot == 1) {
			textisgot.text = "球员已拥有";
			btncompose.interactable = false;
		} 
		else 
		{
			textisgot.text = string.Empty;
			if (json.fnum >= 50) {
				btncompose.interactable = true;
			} else {
				btncompose.interactable = false;
			}
		}
	}
	//合成球员
	public void CompoundHero()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_CompoundHero data = new Data_CompoundHero();
		data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		// itemid comes from the last SetLeft call, so a cell must have been shown in the panel
		// before composing.
		data.itemid = itemid;
		Globals.It.SendMsg(data, Const_ICommand.CompoundHero);
		if(Globals.It.MainPlayer.proMain.GuideStep == 2)
		{
			// In the guide, the compose button drops back to sorting order 0 once it has been
			// used.
			showbtn(0);
				
		}
	}
	#region 点击
	public void onAllClick()
	{
		setfamejson(0);
		inithero ();
		//改变布局和颜色
		ChangeBtnStatus("allbtn");
	}
	public void onCfClick()
	{
		setfamejson(4);
		inithero ();
		//改变布局和颜色
		ChangeBtnStatus ("cfbtn");
	}
	public void onMfClick()
	{
		setfamejson(3);
		inithero ();
		//改变布局和颜色
		ChangeBtnStatus ("mfbtn");
	}
	public void onCbClick()
	{
		setfamejson(2);
		inithero ();
		//改变布局和颜色
		ChangeBtnStatus ("cbbtn");
	}
	public void onGkClick()
	{
		setfamejson(1);
		inithero ();
		//改变布局和颜色
		ChangeBtnStatus ("gkbtn");
	}
	private void ChangeBtnStatus(string name)
	{
		RectTransform grect = grid.GetComponent<RectTransform> ();
		// Each filter change puts the grid back at the same fixed local position.
		grect.transform.localPosition = new Vector3 (266.1f, 172.0f, 0.0f);
		foreach (Button btn in btns) 
		{
			// The button for the active filter is disabled and all others are enabled, so only the
			// current filter cannot be clicked again.
			if(btn.name == name)
			{
				btn.interactable = false;
			}
			else{
				btn.interactable = true;
			}

		}

	}

	#endregion
	public void showbtn(int isshow)
	{
		Canvas cas = btncompose.GetComponent<Canvas>();
		// 1 raises the button above the guide layer to order 16, and any other value lowers it to
		// 0. showback does the same with 3 as the low order.
		cas.sortingOrder = 0;
		if(isshow == 1)
		{
			cas.sortingOrder = 16;
		}


	}
	public void showback(int isshow)
	{
		Canvas cas = btnback.GetComponent<Canvas>();
		cas.sortingOrder = 3;
		if(isshow == 1)
		{
			cas.sortingOrder = 16;
		}
	}
	public void onClose()
	{
		Globals.It.DestoryFameView();
		Globals.It.ReshowMainView ();
		// Closing in guide step 3 moves the guide on.
		if(Globals.It.MainPlayer.proMain.GuideStep == 3)
		{
			Globals.It.setStepB();
		}
		
	}
}
