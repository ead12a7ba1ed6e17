/*
 * Runs the main screen: it reports idle earnings on start, keeps a per-second online gold tally,
 * and sends each menu button's request to the server through Globals.It. Start schedules two
 * repeating timers: onlineguaji adds iclggold every second and refreshgold sends the total every
 * 300 seconds. Menu handlers clear innerview, open or request a panel, then call ChangeBtnStatus
 * so the chosen button is disabled. The show* helpers raise one button's Canvas sorting order
 * during guide steps, so btns must keep a fixed index order.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainView : MonoBehaviour {

	public PlayerStat playerStat;

	public GameObject innerview;

	/// <summary>
	/// Indexed by position in the show* helpers (0, 1, 2, 4), and matched by GameObject name in
	/// ChangeBtnStatus.
	/// </summary>
	public Button[] btns;
	public Button btnchallenge;
	public Text timetext;
	private GameObject chatview;

	// Use this for initialization
	void Start ()
	{
		RefreshPlayerStat();
		InvokeRepeating ("onlineguaji", 0, 1);
		InvokeRepeating ("refreshgold", 0, 300);
		// chatview is looked up by tag right after the chat connection; showChatMsg and
		// showChatView fail if no object carries that tag.
		Globals.It.connectChatServer ();
		chatview=GameObject.FindGameObjectWithTag("ChatView");

		if (Globals.It.MainPlayer.proMain.GuideStep < 11) {
			Globals.It.showGuideView();
		}

		// Idle-summary example: guajitime 3725 gives hour 1, minu (3725-3600)/60 = 2, sec
		// 3725-3600-120 = 5; the warning shows only when more than 60 seconds passed and the guide
		// is past step 10.
		if(System.Convert.ToInt64(Globals.It.MainPlayer.proMain.guajigold)>0 && Globals.It.MainPlayer.proMain.GuideStep>10){
			int totalsec=Globals.It.MainPlayer.proMain.guajitime;
			int hour=totalsec/3600;
			int minu=(totalsec-hour*3600)/60;
			int sec=totalsec-hour*3600-minu*60;
			string getcoin=Globals.It.MainPlayer.proMain.changeunit(System.Convert.ToInt64(Globals.It.MainPlayer.proMain.guajigold));
			string str="挂机"+hour+"小时"+minu+"分钟"+sec+"秒,共获得"+getcoin+"金币";
			if(totalsec>60){
				Globals.It.ShowWarn(str, null);
			}
		}

	}

	void OnApplicationPause(bool pauseStatus) {
		// Only on resume (pauseStatus false) is a type-2 server time request sent.
		if(pauseStatus==false){
			Data_GetServerTime reqMsg=new Data_GetServerTime();
			reqMsg.type=2;
			Globals.It.SendMsg<Data_GetServerTime>(reqMsg,Const_ICommand.GetServerTime);
		}
	}

	public void RefreshPlayerStat()
	{
		playerStat.Refresh();
	}
	
	public void onMailClick()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_GetMails reqInfo=new Data_GetMails ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetMails>(reqInfo,Const_ICommand.GetMails);
	}

	public void onSmeltClick()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_GetSmeltInfo reqInfo=new Data_GetSmeltInfo ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetSmeltInfo>(reqInfo,Const_ICommand.GetSmeltInfo);
	}
	
	public void onActivityClick()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_GetActivities reqInfo=new Data_GetActivities ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetActivities>(reqInfo,Const_ICommand.GetActivities);
	}
	
	public void onSignClick()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_GetSignInfo reqInfo=new Data_GetSignInfo ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetSignInfo>(reqInfo,Const_ICommand.GetSignInfo);
	}

	public void onTrainClick ()
	{
		InitInnerView ();
		Globals.It.ShowTrainingView (innerview);
		
		ChangeBtnStatus ("train");

		// In guide step 7 the train button's sorting order is reset to 1 before the next guide is
		// shown.
		if (Globals.It.MainPlayer.proMain.GuideStep == 7) {
			showtrain(0);
			Globals.It.showGuid();
		}
	}
	public void onFormationClick ()
	{
		InitInnerView ();
		Globals.It.ShowFormationView ();
		ChangeBtnStatus ("formation");

		// In guide step 3 or 5 the formation button is reset before the next guide is shown.
		if (Globals.It.MainPlayer.proMain.GuideStep == 3||Globals.It.MainPlayer.proMain.GuideStep == 5) {
			showformation(0);
			Globals.It.showGuid();
		}
	}
	public void onFameClick ()
	{
		Globals.It.ShowWaitingImmediate ();
		InitInnerView ();
		ChangeBtnStatus ("fame");

		Data_GetMyFameInfo reqInfo=new Data_GetMyFameInfo ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetMyFameInfo>(reqInfo,Const_ICommand.GetMyFameInfo);

		// Unlike the other guide branches, this one does not call showGuid.
		if (Globals.It.MainPlayer.proMain.GuideStep == 2) {
			showfame(0);
		}
	}
	public void onArenaClick ()
	{
		Globals.It.ShowWaitingImmediate ();
		InitInnerView ();
		
		Data_GetArenaInfo reqInfo=new Data_GetArenaInfo ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetArenaInfo>(reqInfo,Const_ICommand.GetArenaInfo);
		
		ChangeBtnStatus ("arena");
	}
	/// <summary>
	/// Only requests the task data; showTaskView opens the panel.
	/// </summary>
	public void onTaskClick ()
	{
		Globals.It.ShowWaitingImmediate ();
		Data_GetTask reqInfo=new Data_GetTask ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetTask>(reqInfo,Const_ICommand.GetTask);
	}
	public void showTaskView()
	{
		Globals.It.ShowWaitingImmediate ();
		InitInnerView ();
		Globals.It.ShowTaskView (innerview);
		ChangeBtnStatus ("task");
		
		if (Globals.It.MainPlayer.proMain.GuideStep == 9) {
			showweituo(0);
			Globals.It.showGuid();
		}
	}
	public void onShopClick ()
	{
		InitInnerView ();

		// A cached list with more than one entry opens the shop directly with category 1;
		// otherwise the list is requested from the server first.
		if (Globals.It.MainPlayer.proMain.lGoldShopList.Count > 1)
		{
			Globals.It.ShowShopView (null, 1);
		}
		else {
			Globals.It.ShowWaitingImmediate ();
			Data_GetShopInfo reqInfo=new Data_GetShopInfo ();
			reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
			reqInfo.shopCategory=1;
			Globals.It.SendMsg<Data_GetShopInfo>(reqInfo,Const_ICommand.GetShopInfo);
		}
		
		ChangeBtnStatus ("shop");
	}
	public void onBagClick ()
	{
		InitInnerView ();
		Globals.It.ShowWarn ("尚未开放", null);
		ChangeBtnStatus ("bag");
	}

	public void InitInnerView(){
		// Indexing by childCount works because Unity's Destroy is deferred to the end of the
		// frame, so the child list does not shrink during the loop.
		for (int i=0; i<innerview.transform.childCount; i++)
		{
			GameObject go=innerview.transform.GetChild(i).gameObject;
			Destroy(go);
		}
	}

	public void ChangeBtnStatus (string name)
	{
		// Exactly the button whose name equals the argument is disabled and all others are
		// enabled; ShowView passes null, which enables every button whose name is not null.
		foreach (Button btn in btns )
		{
			if(btn.name == name)
			{
				btn.interactable=false;
			}
			else {
				btn.interactable=true;
			}
		}
	}

	public void onlineguaji ()
	{
		// Runs once per second from Start: it stamps servertime with the device's local clock and
		// adds iclggold to onlinegold.
		Globals.It.MainPlayer.proMain.servertime=System.DateTime.Now.ToString();
		Globals.It.MainPlayer.proMain.onlinegold=Globals.It.MainPlayer.proMain.onlinegold+Globals.It.MainPlayer.proMain.iclggold;
		playerStat.UpdateOnlineGold();
	}

	public void refreshgold ()
	{
		Globals.It.ShowWaiting();
		Data_PlayerStat reqInfo=new Data_PlayerStat ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		// The reported value is onlinegold plus one more iclggold tick; onlinegold itself is not
		// changed here.
		reqInfo.onlinegold=Globals.It.MainPlayer.proMain.onlinegold+Globals.It.MainPlayer.proMain.iclggold;
		Globals.It.SendMsg<Data_PlayerStat>(reqInfo,Const_ICommand.PlayerStat);
	}

	public void ShowView()
	{
		ChangeBtnStatus (null);
	}

	public void HideView()
	{
		gameObject.SetActive(false);
	}

	public void btnChallenge()
	{
		// Before guide step 15 the guide view is removed and the challenge button is dropped back
		// to sorting order 1 before the request is sent.
		if (Globals.It.MainPlayer.proMain.GuideStep < 15) {
			Globals.It.DestoryGuideView();
			showGuideChllenge(0);
		}

		Globals.It.ShowWaitingImmediate ();
		Data_Challenge reqInfo=new Data_Challenge ();
		reqInfo.characterId=Globals.It.MainPlayer.proMain.iCharacterId;
		reqInfo.challengeid=Globals.It.MainPlayer.proMain.iclgid;
		Globals.It.SendMsg<Data_Challenge>(reqInfo,Const_ICommand.Challenge);
	}

	public void showChatMsg(Data_ChatMsg_R msg)
	{
		ChatView cv=chatview.GetComponent<ChatView>();
		cv.show(msg);
	}

	public void showJixunView()
	{
		Globals.It.ShowJixunView();
	}

	public void showChatView()
	{
		
		Canvas canvas = chatview.GetComponent<Canvas>();
		canvas.enabled=true;
	}

	public void showGuideChllenge(int isshow)
	{
		
		// The sorting order is always set to 1 first; isshow equal to 1 raises it to 16, and any
		// other value leaves it at 1. The helpers below follow the same pattern.
		Canvas canvas = btnchallenge.GetComponent<Canvas>();
		canvas.sortingOrder=1;
		
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

	public void showTimeText(int isshow)
	{
		Canvas canvas = timetext.GetComponent<Canvas>();
		canvas.sortingOrder=1;
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

	public void showfame(int isshow)
	{
		// Uses btns[2], the same index onFameClick's guide branch relies on.
		Canvas canvas = btns[2].GetComponent<Canvas>();
		canvas.sortingOrder=1;
		
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

	public void showformation(int isshow)
	{
		Canvas canvas = btns[1].GetComponent<Canvas>();
		canvas.sortingOrder=1;
		
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

	public void showtrain(int isshow)
	{
		Canvas canvas = btns[0].GetComponent<Canvas>();
		canvas.sortingOrder=1;
		
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

	public void showweituo(int isshow)
	{
		// Uses btns[4], reset by showTaskView in guide step 9.
		Canvas canvas = btns[4].GetComponent<Canvas>();
		canvas.sortingOrder=1;
		
		if (isshow == 1) {
			canvas.sortingOrder=16;
		}
		
	}

}
