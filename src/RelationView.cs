/*
 * Runs the relation-study screen, where 2 to 5 hero slots are filled, a timed study is started and
 * its result is later fetched. show applies server state (slot count, running flag, remaining
 * seconds) and rebuilds the cards, either empty or from returned hero ids. showmyheros opens the
 * picker for a slot, and setRelationCard places the chosen hero. A countdown invoked every second
 * ticks cdtime and unlocks the result button at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RelationView : MonoBehaviour {

	public GameObject mpanel;
	public GameObject relationcard;
	public Text rname;
	public Text lintotext;
	public Myheros myheros;
	public Button btnstart;//开始
	public Button btnend;//查看结果
	public Button rbtn;
	public Button btnintro;
	public Button btncloserinfo;
	public Button btnreturn;//关闭界面
	public GameObject[] intros;
	public Mask mask;
	public Image maskimg;
	/// <summary>
	/// Local card positions for each slot count; for example, cardpos3 places three cards at x
	/// -180, 0 and 180.
	/// </summary>
	private Vector3[] cardpos2 = { new Vector3(-150,60,0),new Vector3(150,60,0)};
	private Vector3[] cardpos3 = { new Vector3(-180,60,0),new Vector3(0,60,0),new Vector3(180,60,0)};
	private Vector3[] cardpos4 = { new Vector3(-240,60,0),new Vector3(-80,60,0),new Vector3(80,60,0),new Vector3(240,60,0)};
	private Vector3[] cardpos5 = { new Vector3(-260,60,0),new Vector3(-130,60,0),new Vector3(0,60,0),new Vector3(130,60,0),new Vector3(260,60,0)};
	private Vector3[] vec;
	/// <summary>
	/// Current slot count, kept within 2 to 5 by btnNext and btnPre; show replaces it with the
	/// server's num.
	/// </summary>
	private int rnum = 2;
	private int isstart;
	private int cdtime;
	/// <summary>
	/// Cost labels are indexed by rnum minus 2, so 2 slots show cost[0] and 5 slots show cost[3].
	/// </summary>
	private string[] cost = {"1m","50m","100m","100m"};
	private List<Rjson> lrjson = new List<Rjson>();


	void Start () {
		// countdown starts immediately and repeats every second while this component lives.
		InvokeRepeating ("countdown", 0f, 1f);
	}
	public void show(Data_GetRelationStudyInfo_R.Data data)
	{
		foreach (GameObject rintro in intros) {
			rintro.SetActive (false);
		}
			showcost ();
		if (data != null) {
			// A num of 0 or less keeps the previous rnum.
			if (data.num > 0) {
				rnum = data.num;
			}

			isstart = data.isstart;
			cdtime = data.cd;
			if (isstart > 0) {
				btnstart.gameObject.SetActive (false);
				btnend.gameObject.SetActive (true);
				if (cdtime > 0) {
					btnend.interactable = false;
				} else {
					btnend.interactable = true;
					lintotext.text="默契培养已完成";
				}
			} else {
				btnstart.gameObject.SetActive (true);
				btnend.gameObject.SetActive (false);
			}
			// Cards are restored from heroids only when the server returned some; otherwise empty
			// slots are built.
			if (data.heroids.Length > 0) {
				initcard (data);
			} else {
				initcard ();
			}
		} else {
			initcard ();
		}



	}


	/// <summary>
	/// Builds rnum empty slots in the not-started state and clears relationhero so picks for the
	/// old slot count don't carry over.
	/// </summary>
	private void initcard()
	{
		destoryObj ();
		showcost ();
		isstart = 0;
		btnstart.gameObject.SetActive (true);
		btnend.gameObject.SetActive (false);
		myheros.gameObject.SetActive (false);
		myheros.showherorect (0);
		Globals.It.MainPlayer.proMain.relationhero.Clear ();
		switch (rnum) {
			case 2:
			vec=cardpos2;
			rname.text="二人默契";
			break;
		case 3:
			vec=cardpos3;
			rname.text="三人默契";
			break;
		case 4:
			vec=cardpos4;
			rname.text="四人默契";
			break;
		case 5:
			vec=cardpos5;
			rname.text="五人默契";
			break;
		}

		for(int i=0;i<rnum;i++){
			GameObject card=Instantiate(relationcard);
			RelationCard rc=card.GetComponent<RelationCard>();
			// During guide step 5, the first slot's add button is raised so the guide can point at
			// it.
			if (Globals.It.MainPlayer.proMain.GuideStep == 5 && i == 0) {
				rc.showadd (1);
			}
			rc.SetData (i, null, 0);
			card.transform.SetParent(mpanel.transform);
			card.transform.localScale = new Vector2(1, 1);
			card.transform.localPosition=vec[i];
		}


	}
	/// <summary>
	/// Slot i gets the hero in lHeroList whose id equals heroids[i].heroid, or a blank HeroJson
	/// when none matches. isstart locks the cards while a study runs.
	/// </summary>
	private void initcard(Data_GetRelationStudyInfo_R.Data data)
	{
		destoryObj ();
		showcost ();
		myheros.gameObject.SetActive (false);
		Globals.It.MainPlayer.proMain.relationhero.Clear ();
		switch (rnum) {
		case 2:
			vec=cardpos2;
			rname.text="二人默契";
			break;
		case 3:
			vec=cardpos3;
			rname.text="三人默契";
			break;
		case 4:
			vec=cardpos4;
			rname.text="四人默契";
			break;
		case 5:
			vec=cardpos5;
			rname.text="五人默契";
			break;
		}

		for(int i=0;i<rnum;i++){
			HeroJson json = new HeroJson ();
			foreach (HeroJson item in Globals.It.MainPlayer.proMain.lHeroList) {
				if (item.id == data.heroids [i].heroid) {
					json = item;
				}
			}
			GameObject card=Instantiate(relationcard);
			RelationCard rc=card.GetComponent<RelationCard>();
			rc.SetData (i, json, isstart);
			card.transform.SetParent(mpanel.transform);
			card.transform.localScale = new Vector2(1, 1);
			card.transform.localPosition=vec[i];
		}
	}

	public void onClose()
	{
		Globals.It.DestoryRelationView ();
		if (Globals.It.MainPlayer.proMain.GuideStep == 6) {
			Globals.It.showGuid ("5-18");
		}
	}
	public void btnNext()
	{
		if (isstart > 0) {
			Globals.It.ShowWarn ("您的球员正在培养默契中...", null);
		} else {
			// Growing the lineup rebuilds every card, dropping heroes already placed.
			if (rnum < 5) {
				rnum++;
				initcard ();
			}
		}
		if (Globals.It.MainPlayer.proMain.GuideStep == 6) {
			showrbtn (0);
			Globals.It.showGuid ("5-14");
		}
	}

	public void btnPre()
	{
		if (isstart > 0) {
			Globals.It.ShowWarn ("您的球员正在培养默契中...", null);
		} else {
			if (rnum > 2) {
				rnum--;
				initcard ();
			}
		}
	}
	/// <summary>
	/// DestroyImmediate removes the old cards at once, so later tag lookups see only the new set.
	/// </summary>
	private void destoryObj()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("RelationCard");
		foreach(GameObject card in objs){
			DestroyImmediate (card);
		}
	}

	public void showmyheros(int cardid)
	{
		myheros.gameObject.SetActive (true);
		myheros.showherorect (1);
		myheros.init (cardid);
		// The mask is on except at guide step 5, and its image is enabled only when the mask is.
		mask.enabled = true;
		//新手指引
		if (Globals.It.MainPlayer.proMain.GuideStep == 5) {
			mask.enabled = false;
		}
		if (mask.enabled) {
			maskimg.enabled = true;
		}
	}

	public void setRelationCard(int cardid,HeroJson json)
	{
		myheros.gameObject.SetActive (false);
		myheros.showherorect (0);
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("RelationCard");
		foreach(GameObject objcard in objs){
			RelationCard rc = objcard.GetComponent<RelationCard> ();
			// Only the slot with the matching cardid gets the hero; at guide step 5, slot 1's add
			// button is raised next.
			if (cardid == rc.cardid) {
				rc.SetData (cardid, json, 0);
			} else {
				//新手指引
				if (Globals.It.MainPlayer.proMain.GuideStep == 5 && rc.cardid == 1) {
					rc.showadd (1);
				}
			}
		}
	}

	public void beginRelationStudy()
	{
		lrjson.Clear ();
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("RelationCard");
		foreach(GameObject objcard in objs){
			RelationCard rc = objcard.GetComponent<RelationCard> ();
			if(rc.herojson!=null){
				Rjson rjson=new Rjson();
				rjson.id=rc.cardid;
				rjson.heroid=rc.herojson.id;
				lrjson.Add(rjson);
			}
		}
		// Every slot must hold a hero; for example, 3 filled out of rnum 4 only warns. Each entry
		// pairs a slot id with its hero id.
		if (lrjson.Count != rnum) {
			Globals.It.ShowWarn ("球员不足，请补满后开始培养默契", null);
		} else {
			Globals.It.ShowWaiting ();
			Data_BeginRelationStudy data = new Data_BeginRelationStudy () {
				characterId = Globals.It.MainPlayer.proMain.iCharacterId,
				heroids = lrjson,
				onlinegold = Globals.It.MainPlayer.proMain.onlinegold
			};
			Globals.It.SendMsg<Data_BeginRelationStudy>(data, Const_ICommand.BeginRelationStudy);
		}
		// The start button's guide highlight is dropped whether or not the request was sent.
		showpeiyang(0);
	}

	public void getRelationResult()
	{
		Globals.It.ShowWaiting ();
		Data_GetRelationResult data = new Data_GetRelationResult () {
			characterId = Globals.It.MainPlayer.proMain.iCharacterId
		};
		Globals.It.SendMsg<Data_GetRelationResult>(data, Const_ICommand.GetRelationResult);
		if (Globals.It.MainPlayer.proMain.GuideStep == 5) {
			showchakan(0);
		}
	}
	/// <summary>
	/// Ticks only while isstart is exactly 1, removing one second per call and showing whole
	/// minutes left.
	/// </summary>
	private void countdown()
	{
		if (isstart == 1) {
			if (cdtime > 0) {
				cdtime--;
				lintotext.text="培养中:剩余"+stom(cdtime);
			} else {
				btnend.interactable = true;
				lintotext.text="默契培养已完成";
			}
		}

	}
	/// <summary>
	/// Integer division gives whole minutes; for example, 125 seconds becomes "2m" and 59 becomes
	/// "0m".
	/// </summary>
	private string stom(int t)
	{
		return t / 60 + "m" ;
	}
	/// <summary>
	/// Zeroing cdtime lets the next countdown tick unlock the result button.
	/// </summary>
	public void RelationCD()
	{
		cdtime = 0;
	}

	private void showcost()
	{
		switch (rnum) {
			case 2:
			lintotext.text="<color=yellow>花费:"+cost[0]+"金币</color>";
			break;
		case 3:
			lintotext.text="<color=yellow>花费:"+cost[1]+"金币</color>";
			break;
		case 4:
			lintotext.text="<color=yellow>花费:"+cost[2]+"金币</color>";
			break;
		case 5:
			lintotext.text="<color=yellow>花费:"+cost[3]+"金币</color>";
			break;
		}
	}

	public void showintro()
	{

		// Intro panels use the same rnum minus 2 index as the cost table.
		switch (rnum) {
		case 2:
			intros [0].SetActive (true);
			break;
		case 3:
			intros [1].SetActive (true);
			break;
		case 4:
			intros [2].SetActive (true);
			break;
		case 5:
			intros [3].SetActive (true);
			break;
		}
		//新手指引
		if (Globals.It.MainPlayer.proMain.GuideStep == 6) {
			showrintro (0);
			Globals.It.showGuid ("5-15");
		}
	}
	public void closeintro()
	{
		switch (rnum) {
		case 2:
			intros [0].SetActive (false);
			break;
		case 3:
			intros [1].SetActive (false);
			break;
		case 4:
			intros [2].SetActive (false);
			break;
		case 5:
			intros [3].SetActive (false);
			break;
		}
		//新手指引
		if (Globals.It.MainPlayer.proMain.GuideStep == 6) {
			showcloserinfo (0);
			Globals.It.showGuid ("5-17");
		}
	}

	/// <summary>
	/// Each highlight helper below sets sorting order 16 when isshow is 1, otherwise its base order
	/// (5, or 6 for the close-info button).
	/// </summary>
	public void showpeiyang(int isshow)
	{
		Canvas btncanvas = btnstart.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 5;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}

	public void showtime(int isshow)
	{
		Canvas intocanvas = lintotext.gameObject.GetComponent<Canvas> ();
		intocanvas.sortingOrder = 5;
		if (isshow == 1) {
			intocanvas.sortingOrder = 16;
		}
	}

	public void showchakan(int isshow)
	{
		showtime (0);
		Canvas btncanvas = btnend.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 5;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}
	public void showrbtn(int isshow)
	{
		Canvas btncanvas = rbtn.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 5;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}

	public void showrintro(int isshow)
	{
		Canvas btncanvas = btnintro.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 5;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}
	public void showcloserinfo(int isshow)
	{
		Canvas btncanvas = btncloserinfo.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 6;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}

	public void showcloser(int isshow)
	{
		Canvas btncanvas = btnreturn.GetComponent<Canvas> ();
		btncanvas.sortingOrder = 5;
		if (isshow == 1) {
			btncanvas.sortingOrder = 16;
		}
	}
}
