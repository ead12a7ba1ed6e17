/*
 * Runs a timed duel match between the player's lineup and an opponent lineup, both read from
 * Globals.It.MainPlayer. show fills the role lists in matchMain and places court tokens by stance;
 * Start picks a background and, 1.5 seconds later, starts the first duel and a one-second
 * countdown. Each duel sets a leader from each side's current line, plus the group matchMain
 * returns, against the other; FightResult compares stamina with averaged bipin, writes new stamina
 * back, and moves myline, npcline and offence for the next duel. A score or the clock ends the
 * match through gameover, and banners slide via movein and moveout, which share moveobj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class PvpMatchView : MonoBehaviour {

	public GameObject mycourt;
	public GameObject npccourt;
	public GameObject battlefield;
	public GameObject mymatchheroobj;
	public GameObject npcmatchheroobj;
	public GameObject myfighterobj;
	public GameObject npcfighterobj;
	public Text MyName;
	public Text NpcName;
	public Text LeftTime;
	public Text MyScore;
	public Text NpcScore;
	/// <summary>
	/// Match length in seconds, counted down by updatetime; the "01:30" that show writes matches
	/// the starting 90.
	/// </summary>
	private int time=90;
	private List<HeroJson> myfighterlist=new List<HeroJson>();
	private List<HeroJson> npcfighterlist=new List<HeroJson>();
	private HeroJson myfighter;
	private HeroJson npcfighter;
	private List<GameObject> myfightheros=new List<GameObject>();
	private List<GameObject> npcfightheros=new List<GameObject>();
	private bool isover;
	public GameObject jinqiu;
	public GameObject tupo;
	public GameObject qiangduan;
	public GameObject pass;
	public GameObject win;
	public GameObject lose;
	public GameObject start;
	public Image crash;
	public Image bgsky;
	public Image bg;
	public Image court;
	/// <summary>
	/// Duel outcome from FightResult: 0 both leaders keep stamina, 1 only mine does, 2 only the
	/// opponent's does, 3 neither does.
	/// </summary>
	private int res;
	private bool iswin;
	private int oldoffence;
	/// <summary>
	/// Court slots in the same order as stances, so setHeroPos gives each stance the slot with its
	/// index; npcheroPos mirrors these across x = 0.
	/// </summary>
	private Vector3[] myheroPos=new Vector3[]{new Vector3(-100,30,0),new Vector3(15,80,0),new Vector3(0,50,0),new Vector3(-15,20,0),new Vector3(-30,-10,0),new Vector3(-45,-40,0),
		new Vector3(60,80,0),new Vector3(45,50,0),new Vector3(30,20,0),new Vector3(15,-10,0),new Vector3(0,-40,0),new Vector3(90,50,0),new Vector3(75,20,0),new Vector3(60,-10,0)};
	private Vector3[] npcheroPos=new Vector3[]{new Vector3(100,30,0),new Vector3(-15,80,0),new Vector3(0,50,0),new Vector3(15,20,0),new Vector3(30,-10,0),new Vector3(45,-40,0),
		new Vector3(-60,80,0),new Vector3(-45,50,0),new Vector3(-30,20,0),new Vector3(-15,-10,0),new Vector3(0,-40,0),new Vector3(-90,50,0),new Vector3(-75,20,0),new Vector3(-60,-10,0)};
	/// <summary>
	/// Duel group layouts chosen by group size, one array each for 1, 2 and 3 heroes; the npc
	/// arrays mirror them with positive x.
	/// </summary>
	private Vector3[] myfighteroPos1=new Vector3[]{new Vector3(-70,40,0)};
	private Vector3[] myfighteroPos2=new Vector3[]{new Vector3(-70,60,0),new Vector3(-70,10,0)};
	private Vector3[] myfighteroPos3=new Vector3[]{new Vector3(-70,90,0),new Vector3(-70,40,0),new Vector3(-70,-10,0)};
	private Vector3[] npcfighteroPos1=new Vector3[]{new Vector3(70,40,0)};
	private Vector3[] npcfighteroPos2=new Vector3[]{new Vector3(70,60,0),new Vector3(70,10,0)};
	private Vector3[] npcfighteroPos3=new Vector3[]{new Vector3(70,90,0),new Vector3(70,40,0),new Vector3(70,-10,0)};
	private string[] stances=new string[]{"a","b1","b2","b3","b4","b5","c1","c2","c3","c4","c5","d1","d2","d3"};
	private List<HeroJson> myherosjson=new List<HeroJson>();
	private List<HeroJson> npcherosjson=new List<HeroJson>();
	/// <summary>
	/// 1 while my side attacks and my leader calls showsoccer, 0 while the opponent attacks.
	/// </summary>
	private int offence=1;
	/// <summary>
	/// Line each side picks its leader from: 0 reads the FW list, 1 the CF list, 2 the DF list, 3
	/// the GK field. Both sides start at 1.
	/// </summary>
	private int myline=1;
	private int npcline=1;


	/// <summary>
	/// crash stays hidden until showcrash runs; gamestart fires after 1.5 seconds and needs the
	/// role lists that show fills.
	/// </summary>
	void Start () {
		crash.gameObject.SetActive(false);
		Invoke("gamestart",1.5f);
		initbg ();
	}

	void initbg(){
		// Integer Random.Range excludes its upper bound, so num is 1 to 4; the array is read as bg
		// at 0, court at 1 and bgsky at 2.
		int num = UnityEngine.Random.Range (1, 5);
		Sprite[] sprites = Globals.It.GetMatchBG(num);
		bg.sprite = sprites [0];
		bgsky.sprite = sprites [2];
		court.sprite = sprites [1];
	}
		
	public void show(){
		PlayerPropertyMain main = Globals.It.MainPlayer.proMain;
		MyName.text = main.sRoleName;
		NpcName.text = Globals.It.MainPlayer.matchMain.opname;
		MyScore.text = "0";
		NpcScore.text = "0";
		LeftTime.text = "01:30";
		// Must run before the first duel, since the pick methods index the lists it fills.
		intMatchInfo ();
		initmyheros ();
		initnpcheros ();
	}

	private void initmyheros(){
		Globals.It.MainPlayer.matchMain.relationBonus();
		foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList) {
			if (json.stance != "z") {
				myherosjson.Add (json);
			}
		}
		// The outer loop over stances spawns tokens in stance order; a hero whose stance is not in
		// stances gets no token.
		for (int j = 0; j < stances.Length; j++) {
			for (int i = 0; i < myherosjson.Count; i++) {
				if (stances [j] == myherosjson[i].stance) {
					GameObject obj = Instantiate (mymatchheroobj);
					MyMatchHero mymhero = obj.GetComponent<MyMatchHero> ();
					mymhero.SetData (myherosjson [i]);
					obj.transform.SetParent (mycourt.transform);
					obj.transform.localScale = new Vector2 (1, 1);
					setHeroPos (obj, myherosjson [i].stance, myheroPos);

				}
			}
		}
	}

	private void initnpcheros(){
		Globals.It.MainPlayer.matchMain.oprelationBonus();
		// No "z" filter here, but such heroes still get no token, because "z" is not in stances.
		foreach (HeroJson json in Globals.It.MainPlayer.matchMain.lPvpHeroList) {				
			npcherosjson.Add(json);
		}
		for (int j = 0; j < stances.Length; j++) {
			for (int i = 0; i < npcherosjson.Count; i++) {
				if (stances [j] == npcherosjson[i].stance) {
					GameObject obj = Instantiate (npcmatchheroobj);
					NpcMatchHero npcmhero = obj.GetComponent<NpcMatchHero> ();
					npcmhero.SetData (npcherosjson [i]);
					obj.transform.SetParent(npccourt.transform);
					obj.transform.localScale = new Vector2 (1, 1);
					setHeroPos (obj,npcherosjson[i].stance,npcheroPos);
				}
			}
		}

	}

	/// <summary>
	/// An unknown stance leaves the token where it was instantiated, and two heroes with the same
	/// stance share one slot.
	/// </summary>
	private void setHeroPos(GameObject obj, string stance,Vector3[] heroPos){
		switch (stance) {
		case "a":
			obj.transform.localPosition = heroPos[0];
			break;
		case "b1":
			obj.transform.localPosition = heroPos[1];
			break;
		case "b2":
			obj.transform.localPosition = heroPos[2];
			break;
		case "b3":
			obj.transform.localPosition = heroPos[3];
			break;
		case "b4":
			obj.transform.localPosition = heroPos[4];
			break;
		case "b5":
			obj.transform.localPosition = heroPos[5];
			break;
		case "c1":
			obj.transform.localPosition = heroPos[6];
			break;
		case "c2":
			obj.transform.localPosition = heroPos[7];
			break;
		case "c3":
			obj.transform.localPosition = heroPos[8];
			break;
		case "c4":
			obj.transform.localPosition = heroPos[9];
			break;
		case "c5":
			obj.transform.localPosition = heroPos[10];
			break;
		case "d1":
			obj.transform.localPosition = heroPos[11];
			break;
		case "d2":
			obj.transform.localPosition = heroPos[12];
			break;
		case "d3":
			obj.transform.localPosition = heroPos[13];
			break;
		default: break;
		}
	}



	public void onClose(){
		Globals.It.DestoryPvpMatchView ();
	}

	private void begingame(){
		isover = false;
		pickMyHero (myline);
		myheroFight ();
		pickNpcHero (npcline);
		npcheroFight ();
		InvokeRepeating ("updatetime", 1.0f, 1f);
	}

	/// <summary>
	/// Runs once per second. When time reaches 0, the next tick ends the match, so "00:00" stays on
	/// screen for one tick, unless a goal has already ended it.
	/// </summary>
	private void updatetime(){
		if (time > 0) {
			time--;
			// Example: time 89 gives 1 minute 29 seconds, shown as "01:29"; time 5 becomes "00:05"
			// after both paddings.
			TimeSpan ts = new TimeSpan (0, 0, time);
			string mins = ts.Minutes.ToString ();
			string secs = ts.Seconds.ToString ();
			if (ts.Minutes < 10) {
				mins = "0" + ts.Minutes;
			}
			if (ts.Seconds < 10) {
				secs = "0" + ts.Seconds;
			}
			LeftTime.text = mins + ":" + secs;
		} else if (!isover) {
			isover = true;
			gameover ();
		}
	}

	/// <summary>
	/// Stops the countdown and sends iswin, which stays false unless my side scored, so running out
	/// of time reports a loss.
	/// </summary>
	private void gameover(){
		Globals.It.RefreshHeroList ();
		CancelInvoke ("updatetime");
		Globals.It.ShowWaiting ();
		Data_PvpMacthResult pvpMacthResult = new Data_PvpMacthResult () {
			characterId = Globals.It.MainPlayer.proMain.iCharacterId,
			iswin = iswin
		};
		Globals.It.SendMsg<Data_PvpMacthResult> (pvpMacthResult, Const_ICommand.PvpMatchResult);
	}

	/// <summary>
	/// Shows the win panel, or hides the duel area and shows the lose panel, according to iswin.
	/// </summary>
	public void MatchWin(){
		if (iswin) {
			win.SetActive (true);
		} else {
			battlefield.SetActive (false);
			lose.SetActive (true);
		}
	}

	private void gamestart(){
		start.SetActive (false);
		begingame ();
	}

	private void intMatchInfo(){
		// Rebuilds every role list from scratch, so repeated calls do not duplicate heroes. pos 1
		// goes to MyGK, 2 to lMyDFList, 3 to lMyCFList and 4 to lMyFWList; other values are
		// ignored, and among several pos 1 heroes the last one is kept.
		Globals.It.MainPlayer.matchMain.lMyDFList.Clear ();
		Globals.It.MainPlayer.matchMain.lMyCFList.Clear ();
		Globals.It.MainPlayer.matchMain.lMyFWList.Clear ();
		Globals.It.MainPlayer.matchMain.lPvpDFList.Clear ();
		Globals.It.MainPlayer.matchMain.lPvpCFList.Clear ();
		Globals.It.MainPlayer.matchMain.lPvpFWList.Clear ();
		foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList) {
			if (json.stance != "z") {
				switch (json.pos) {
				case 1:
					Globals.It.MainPlayer.matchMain.MyGK = json;
					break;
				case 2:
					Globals.It.MainPlayer.matchMain.lMyDFList.Add (json);
					break;
				case 3:
					Globals.It.MainPlayer.matchMain.lMyCFList.Add (json);
					break;
				case 4:
					Globals.It.MainPlayer.matchMain.lMyFWList.Add (json);
					break;
				}
			}
		}

		// Opponent heroes are sorted the same way, without the "z" filter.
		foreach (HeroJson json in Globals.It.MainPlayer.matchMain.lPvpHeroList) {
			switch (json.pos) {
			case 1:
				Globals.It.MainPlayer.matchMain.PvpGK = json;
				break;
			case 2:
				Globals.It.MainPlayer.matchMain.lPvpDFList.Add (json);
				break;
			case 3:
				Globals.It.MainPlayer.matchMain.lPvpCFList.Add (json);
				break;
			case 4:
				Globals.It.MainPlayer.matchMain.lPvpFWList.Add (json);
				break;
			}
		}

	}

	/// <summary>
	/// Picks a new duel leader for my side, and re-rolls if the draw repeats the current leader,
	/// unless he is the only one on that line. Lines 0 and 2 read myfighter.id without a null
	/// check, so they rely on an earlier pick. Line 0 keeps the same leader when no forward exists.
	/// </summary>
	private void pickMyHero(int myline){
		switch (myline) {
		case 0:
			int fwcount = Globals.It.MainPlayer.matchMain.lMyFWList.Count;
			int fwindex;
			if (fwcount > 0) {
				fwindex = UnityEngine.Random.Range (0, fwcount);
				if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyFWList [fwindex].id && fwcount > 1) {
					pickMyHero (myline);
				} else {
					myfighter = Globals.It.MainPlayer.matchMain.lMyFWList [fwindex];
				}
			}
			break;
		case 1:
			int cfindex = UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lMyCFList.Count);
			if (myfighter != null) {
				// A single midfielder who is already the leader is kept, as re-rolling would never
				// end.
				if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyCFList [cfindex].id && Globals.It.MainPlayer.matchMain.lMyCFList.Count > 1) {
					pickMyHero (myline);
				} else {
					myfighter = Globals.It.MainPlayer.matchMain.lMyCFList [cfindex];
				}
			} else {
				myfighter = Globals.It.MainPlayer.matchMain.lMyCFList [cfindex];
			}	
			break;
		case 2:
			int dfindex = UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lMyDFList.Count);
			if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyDFList [dfindex].id && Globals.It.MainPlayer.matchMain.lMyDFList.Count > 1) {
				pickMyHero (myline);
			} else {
				myfighter = Globals.It.MainPlayer.matchMain.lMyDFList [dfindex];
			}		
			break;
		case 3:
			myfighter = Globals.It.MainPlayer.matchMain.MyGK;
			break;
		}
	}

	/// <summary>
	/// Mirrors pickMyHero for the opponent's lists and npcfighter, re-rolling recursively when the
	/// draw repeats the leader and the line has more than one hero.
	/// </summary>
	private void pickNpcHero(int npcline){
		switch (npcline) {
		case 0:
			int fwcount = Globals.It.MainPlayer.matchMain.lPvpFWList.Count;
			int fwindex;
			if (fwcount > 0) {
				fwindex =UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lPvpFWList.Count);
				if (npcfighter.id == Globals.It.MainPlayer.matchMain.lPvpFWList [fwindex].id && fwcount > 1) {
					pickNpcHero (npcline);
				} else {
					npcfighter = Globals.It.MainPlayer.matchMain.lPvpFWList [fwindex];
				}
			}
			break;
		case 1:
			int cfindex = UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lPvpCFList.Count);
			if (npcfighter != null) {
				if (npcfighter.id == Globals.It.MainPlayer.matchMain.lPvpCFList [cfindex].id && Globals.It.MainPlayer.matchMain.lPvpCFList.Count > 1) {
					pickNpcHero (npcline);
				} else {
					npcfighter = Globals.It.MainPlayer.matchMain.lPvpCFList [cfindex];
				}
			} else {
				npcfighter = Globals.It.MainPlayer.matchMain.lPvpCFList [cfindex];
			}	
			break;
		case 2:
			int dfindex = UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lPvpDFList.Count);
			if (npcfighter.id == Globals.It.MainPlayer.matchMain.lPvpDFList [dfindex].id && Globals.It.MainPlayer.matchMain.lPvpDFList.Count > 1) {
				pickNpcHero (npcline);
			} else {
				npcfighter = Globals.It.MainPlayer.matchMain.lPvpDFList [dfindex];
			}		
			break;
		case 3:
			npcfighter = Globals.It.MainPlayer.matchMain.PvpGK;
			break;
		}
	}

	private void myheroFight(){
		myfighterlist.Clear ();
		myfightheros.Clear ();
		// The leader is stored in matchMain.fightleader, and the group from cooperationheros is
		// laid out by its size; a group larger than three gets no layout position.
		Globals.It.MainPlayer.matchMain.fightleader = myfighter;
		List<HeroJson> heros = Globals.It.MainPlayer.matchMain.cooperationheros (myfighter);
		foreach (HeroJson json in heros) {
			myfighterlist.Add (json);
		}

		int count = myfighterlist.Count;
		for (int i = 0; i < count; i++) {
			GameObject obj = Instantiate (myfighterobj);
			MyFighter fighter = obj.GetComponent<MyFighter> ();
			fighter.SetData (myfighterlist [i]);
			obj.transform.SetParent (battlefield.transform);
			obj.transform.localScale = new Vector2 (1, 1);
			switch (count) {
			case 1:
				obj.transform.localPosition = myfighteroPos1 [i];
				break;
			case 2:
				obj.transform.localPosition = myfighteroPos2 [i];
				break;
			case 3:
				obj.transform.localPosition = myfighteroPos3 [i];
				break;
			}
			// Matched by id, only my leader calls showsoccer, and only while offence is 1.
			if (myfighterlist[i].id == myfighter.id&&offence==1) {
				fighter.showsoccer ();
			}
			// Hides this hero's court token during the duel; reinitmyhero reactivates it.
			destorymyhero (myfighterlist [i]);
		}
		// Only my side schedules showcrash, so it fires 1.3 seconds after each call to
		// myheroFight.
		Invoke ("showcrash",1.3f);
	}

	/// <summary>
	/// Mirrors myheroFight for the opponent, storing opfightleader and calling showsoccer only
	/// while offence is 0.
	/// </summary>
	private void npcheroFight(){
		npcfighterlist.Clear ();
		npcfightheros.Clear ();
		Globals.It.MainPlayer.matchMain.opfightleader = npcfighter;
		List<HeroJson> heros = Globals.It.MainPlayer.matchMain.opcooperationheros (npcfighter);
		foreach (HeroJson json in heros) {
			npcfighterlist.Add (json);
		}
		int count = npcfighterlist.Count;
		for (int i = 0; i < count; i++) {
			GameObject obj = Instantiate (npcfighterobj);
			NpcFighter fighter = obj.GetComponent<NpcFighter> ();
			fighter.SetData (npcfighterlist [i]);
			obj.transform.SetParent (battlefield.transform);
			obj.transform.localScale = new Vector2 (1, 1);
			switch (count) {
			case 1:
				obj.transform.localPosition = npcfighteroPos1 [i];
				break;
			case 2:
				obj.transform.localPosition = npcfighteroPos2 [i];
				break;
			case 3:
				obj.transform.localPosition = npcfighteroPos3 [i];
				break;
			}
			if (npcfighterlist[i].id == npcfighter.id&&offence==0) {
				fighter.showsoccer ();
			}
			destorynpchero (npcfighterlist [i]);
		}
	}

	public void showcrash(){
		crash.gameObject.SetActive(true);
	}

	/// <summary>
	/// Does nothing once isover is set. Each side's bipin total is divided by the other side's
	/// group size, and only the two leaders' nowtili are compared against it.
	/// </summary>
	public void FightResult(){
		if (!isover) {
			int myherobipin=0;
			int npcherobipin=0;
			foreach (HeroJson json in myfighterlist) {
				myherobipin = myherobipin + json.bipin;
			}
			foreach (HeroJson json in npcfighterlist) {
				npcherobipin = npcherobipin+json.bipin;
			}
			// Example: my bipin 30 and 20 against one opponent gives 50 / 1 = 50, and their 40
			// against my two gives 40 / 2 = 20, truncated as integers. With my leader at 25 and
			// theirs at 60, myless is 5 and npcless is 10, so res is 0.
			myherobipin = myherobipin / npcfighterlist.Count;
			npcherobipin = npcherobipin / myfighterlist.Count;
			int myless = myfighter.nowtili - npcherobipin;
			int npcless = npcfighter.nowtili - myherobipin;
			if (myless>0&&npcless>0) {
				res = 0;//平局
			} else if(myless>0&&npcless<=0) {
				res = 1;
			}else if(myless<=0&&npcless>0) {
				res =2;
			}else{
				res = 3;//双双灭亡
			}
			// These run before any new duel is built, so their tag searches find only the previous
			// duel's objects, and myfightheros and npcfightheros still hold the tokens to restore.
			reinitmyhero (npcherobipin);
			reinitnpchero (myherobipin);
			intMatchInfo ();
			switch(res){
			case 0:
				// Range(0, 10) gives 0 to 9, so pro < 5 replays the same two leaders half the
				// time.
				int pro=UnityEngine.Random.Range(0,10);
				if(pro<5){
					myheroFight();
					npcheroFight();
				}else{
					int myfwcount=Globals.It.MainPlayer.matchMain.lMyFWList.Count;
					int npcfwcount=Globals.It.MainPlayer.matchMain.lPvpFWList.Count;
					if(offence==1){
						if(myfwcount==1&&myline==0){
							myheroFight ();
							npcheroFight();
						}else{
							movein (pass);
							Invoke ("mypass", 2.0f);
						}
					}else{
						// On the opponent's turn no banner shows and mypass runs at once, also
						// re-picking my leader.
						if(npcfwcount==1&&npcline==0){
							myheroFight();
							npcheroFight();
						}else{
							mypass ();
						}
					}
				}
				break;
			case 1:
				if (myline == 3) {
					myline = 2;
					offence = 1;
					npcline = 0;
					pickMyHero (myline);
					myheroFight ();
					pickNpcHero (npcline);
					npcheroFight ();
				}
				else if(offence==1) {
					if (npcline == 3) {
						movein (jinqiu);
						MyScore.text = "1";
						Invoke ("gameover", 2.5f);
						iswin = true;
						isover = true;
					} else {
						// Otherwise the opponent's line goes up by one, e.g. 1 to 2, and
						// mybreakthough keeps my leader against a new pick there.
						npcline++;
						movein (tupo);
						Invoke ("mybreakthough", 2.0f);
					}
				}else{
					// Winning while defending hands my side the attack with the same leader; the
					// opponent's line becomes 0 if mine is 2, otherwise 1.
					movein (qiangduan);
					if (myline == 2) {
						npcline = 0;
						Invoke ("mybreakthough", 2.0f);
					} else {
						npcline = 1;
						Invoke ("mybreakthough", 2.0f);
					}
				}
				break;
			case 2:
				if (npcline == 3) {
					npcline = 2;
					offence = 0;
					myline = 0;
					pickMyHero (myline);
					myheroFight ();
					pickNpcHero (npcline);
					npcheroFight ();
				} else {
					if (offence == 0) {
						if (myline == 3) {
							NpcScore.text = "1";
							gameover ();
							isover = true;
							return;
						}
						// Otherwise my line goes up by one and only my leader is re-picked.
						myline++;
					} else {
						// Losing while attacking hands over the attack: my line becomes 0 if the
						// opponent's is 2, otherwise 1, and the opponent keeps its leader.
						if (npcline == 2) {
							myline = 0;
						} else {
							myline = 1;
						}
					}
					offence = 0;
					pickMyHero (myline);
					myheroFight ();
					npcheroFight ();
				}
				break;
			case 3:
				if (offence == 1) {
					if (npcline == 3) {
						npcline = 2;
						offence = 0;
						myline = 0;
						pickMyHero (myline);
						myheroFight ();
						pickNpcHero (npcline);
						npcheroFight ();
					} else {
						if (npcline == 2) {
							myline = 0;
						} else {
							myline = 1;
						}
						offence = 0;
						pickMyHero (myline);
						myheroFight ();
						npcheroFight ();											
					}
				} else {
					if (myline == 3) {
						myline = 2;
						offence = 1;
						npcline = 0;
						pickMyHero (myline);
						myheroFight ();
						pickNpcHero (npcline);
						npcheroFight ();
					}else{
						if (myline == 2) {
							npcline = 0;
						} else {
							npcline = 1;
						}
						offence = 1;
						myheroFight ();
						pickNpcHero (npcline);
						npcheroFight ();
					}						
				}
				break;
			}
			
		}
	}

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so tokens hidden earlier in this duel
	/// are not added twice; the whole list is hidden each time.
	/// </summary>
	private void destorymyhero(HeroJson json){
		GameObject[] heroobjs = GameObject.FindGameObjectsWithTag ("MyMatchHero");
		foreach (GameObject obj in heroobjs) {
			MyMatchHero hero = obj.GetComponent<MyMatchHero> ();
			if (hero.hid == json.id) {
				myfightheros.Add (obj);
			}
		}
		foreach (GameObject obj in myfightheros) {
			obj.SetActive (false);
		}
	}

	private void destorynpchero(HeroJson json){
		GameObject[] herobjs = GameObject.FindGameObjectsWithTag ("NpcMatchHero");
		foreach (GameObject obj in herobjs) {
			NpcMatchHero hero = obj.GetComponent<NpcMatchHero> ();
			if (hero.hid == json.id) {
				npcfightheros.Add (obj);
			}
		}
		foreach (GameObject obj in npcfightheros) {
			obj.SetActive (false);
		}
	}

	/// <summary>
	/// Each restored token's tili minus the opponent's averaged bipin becomes nowtili, unless res
	/// is 2 or 3, which resets it to 10% of maxtili. Example: maxtili 85 gives 8.5, which
	/// Convert.ToInt32 rounds to even, 8.
	/// </summary>
	private void reinitmyhero(int npcbipin){
		int mynewtili=0;
		foreach(GameObject obj in myfightheros){
			MyMatchHero mh = obj.GetComponent<MyMatchHero> ();
			mynewtili = mh.tili-npcbipin;
			if (res==2||res==3) {
				mynewtili = Convert.ToInt32(mh.maxtili* 0.1f);
			}
			foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList) {
				if (json.id == mh.hid) {
					json.nowtili = mynewtili;
					obj.SetActive (true);
					mh.ResetData (json);
				}
			}
		}
		// Destroys every active object tagged MyFighter, at the end of the frame.
		GameObject[] myfobjs = GameObject.FindGameObjectsWithTag ("MyFighter");
		foreach (GameObject obj in myfobjs) {
			Destroy(obj);
		}
	}

	/// <summary>
	/// Mirrors reinitmyhero, resetting to 10% of maxtili when res is 1 or 3.
	/// </summary>
	private void reinitnpchero(int mybipin){
		int npcnewtili=0;
		foreach(GameObject obj in npcfightheros){
			NpcMatchHero mh = obj.GetComponent<NpcMatchHero> ();
			npcnewtili = mh.tili-mybipin;
			if (res==1||res==3) {
				npcnewtili = Convert.ToInt32(mh.maxtili* 0.1f);
			}
			foreach (HeroJson json in Globals.It.MainPlayer.matchMain.lPvpHeroList) {
				if (json.id == mh.hid) {
					json.nowtili = npcnewtili;
					obj.SetActive (true);
					mh.ResetData (json);
				}
			}
		}
		GameObject[] npcfobjs = GameObject.FindGameObjectsWithTag ("NpcFighter");
		foreach (GameObject obj in npcfobjs) {
			Destroy(obj);
		}
	}

	/// <summary>
	/// Shifting the RectTransform by -800 and back measures how far 800 local units are in world x;
	/// iTween then moves the banner that far left in 0.01 seconds and calls moveinend. A start at
	/// local x L ends at L - 800.
	/// </summary>
	public void movein(GameObject obj){
		obj.SetActive (true);
		moveobj = obj;
		RectTransform rect = obj.GetComponent<RectTransform> ();
		float dis=rect.transform.position.x;
		rect.localPosition = rect.localPosition + new Vector3 (-800, 0, 0);
		dis = dis - rect.transform.position.x;
		rect.localPosition = rect.localPosition + new Vector3 (800, 0, 0);
		Hashtable ht = new Hashtable ();
		ht.Add ("easeType", iTween.EaseType.easeInBack);
		ht.Add ("time",0.01f);
		ht.Add ("oncomplete", "moveinend");
		ht.Add ("oncompleteparams", obj);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("x",obj.transform.position.x-dis);
		ht.Add ("y",obj.transform.position.y);
		ht.Add ("z",obj.transform.position.z);
		iTween.MoveTo (obj, ht);
	}

	/// <summary>
	/// Banner on screen, read later by moveout and moveoutend; a new movein before they run
	/// replaces it.
	/// </summary>
	GameObject moveobj;
	private void moveinend(GameObject obj){
		Animator anim = obj.GetComponent<Animator> ();
		anim.enabled = true;
		Animator[] anims = obj.GetComponentsInChildren<Animator> ();
		foreach (Animator ani in anims) {
			ani.enabled = true;
		}
		// A banner named jinqiu stays 2.5 seconds, the same delay as the scheduled gameover;
		// others stay 1.2.
		if (obj.name == "jinqiu") {
			Invoke("moveout",2.5f);
		}else{
			Invoke("moveout",1.2f);
		}
	}

	/// <summary>
	/// Measuring +800 gives a negative dis, so the target x + dis is again 800 local units further
	/// left: L - 800 becomes L - 1600.
	/// </summary>
	private void moveout(){
		GameObject obj = moveobj;
		RectTransform rect = obj.GetComponent<RectTransform> ();
		float dis=rect.transform.position.x;
		rect.localPosition = rect.localPosition + new Vector3 (800, 0, 0);
		dis = dis - rect.transform.position.x;
		rect.localPosition = rect.localPosition + new Vector3 (-800, 0, 0);
		Hashtable ht = new Hashtable ();
		ht.Add ("easeType", iTween.EaseType.easeInBack);
		ht.Add ("time",0.01f);
		ht.Add ("oncomplete", "moveoutend");
		ht.Add ("oncompleteparams", obj);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("x",obj.transform.position.x+dis);
		ht.Add ("y",obj.transform.position.y);
		ht.Add ("z",obj.transform.position.z);
		iTween.MoveTo (obj, ht);
	}

	private void moveoutend(){
		RectTransform rect = moveobj.GetComponent<RectTransform> ();
		// Adding 1600 puts the banner back at its starting local x L, ready for the next movein.
		rect.localPosition = rect.localPosition + new Vector3 (1600, 0, 0);
		Animator anim =moveobj.GetComponent<Animator> ();
		anim.enabled = false;
		Animator[] anims = moveobj.GetComponentsInChildren<Animator> ();
		foreach (Animator ani in anims) {
			ani.enabled = false;
		}
		moveobj.SetActive (false);

	}

	/// <summary>
	/// My side attacks with the leader it already has; only the opponent's leader is picked, on
	/// npcline.
	/// </summary>
	private void mybreakthough(){
		offence = 1;
		myheroFight ();
		pickNpcHero (npcline);
		npcheroFight ();
	}

	/// <summary>
	/// Re-picks both leaders on their current lines.
	/// </summary>
	private void mypass(){
		pickMyHero (myline);
		myheroFight ();
		pickNpcHero (npcline);
		npcheroFight ();
	}

	/// <summary>
	/// Closes this view and the arena view before opening the training view; changeformaition does
	/// the same with the formation view.
	/// </summary>
	public void upheros(){
		onClose ();
		Globals.It.DestoryArenaView ();
		Globals.It.ShowTrainingView ();
	}

	public void changeformaition(){
		onClose ();
		Globals.It.DestoryArenaView ();
		Globals.It.ShowFormationView ();
	}
}
