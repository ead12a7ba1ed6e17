/*
 * Drives the arena screen: show fills it from an arena-info reply, and later replies refresh parts
 * of it through SetArenaOpInfo, setOpPower, showArenaRwd and setRankList. The button handlers send
 * requests through Globals.It, most of them after showing a waiting indicator. The rtime field is
 * shared by show, SetArenaOpInfo and the once-per-second timeadd tick, which counts down an hour
 * from that time and requests fresh arena info when it runs out. The opid field is set when an
 * opponent is picked in setOpPower and is read by beginpvpmatch, which refuses to start a match
 * while it is still zero or negative.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ArenaView : MonoBehaviour {

    public GridLayoutGroup grid;
    public GameObject opponentinfo;
    public Text mypower;
    public Text oppower;
    public Text myrank;
    public Text awardjifen;
    public Text myformation;
    public Text mychengji;
    public Text ticktext;
    public Text timetext;
    public Text hname;
    public Text aghname;
    public Text cdtime;
    public Button btnFormation;
    public Button btnRank;
    public Button btnBaoming;
    public Button btnbegin;
    public Image myhero;
    public Image aghero;
    public GameObject rankpanel;
    public GameObject jlpanel;
    public GameObject intropanel;
    public ArenaRwd arenarwd;
    /// <summary>
    /// Holds the cid of the chosen opponent; it stays 0, meaning none chosen, until setOpPower
    /// runs.
    /// </summary>
    private int opid;
    /// <summary>
    /// Holds the start of the current one-hour window as a date string; string.Empty stops the
    /// countdown.
    /// </summary>
    private string rtime;
    /// <summary>
    /// Caches the last arena info so that showrank can fill the rank panel before the rank list
    /// arrives.
    /// </summary>
    private Data_GetArenaInfo_R.Data myrankinfo = new Data_GetArenaInfo_R.Data();
    /// <summary>
    /// Indexed by formation id minus one in setformation, so id 1 shows entry 0 and id 20 shows
    /// entry 19.
    /// </summary>
    private string[] fnames = new string[] { "4-4-2", "4-3-3", "4-5-1", "4-4-1-1", "4-2-2-2", "4-4-2", "4-1-3-2", "4-3-1-2", "4-1-2-3",
                                            "4-1-2-3","4-2-3-1","4-1-4-1","4-4-1-1","4-3-2-1","4-2-1-3","3-4-3","3-5-2","3-6-1","5-2-2-1","5-1-2-2"};
	// Use this for initialization
	void Start () {
        // Runs timeadd at once and then every second, for as long as this component stays enabled.
        InvokeRepeating("timeadd", 0, 1f);
	}
	
    public void show(Data_GetArenaInfo_R.Data data)
    {
        myrankinfo = data;
        rtime = data.refreshtime;
        rankpanel.SetActive(false);
        jlpanel.SetActive(false);
        intropanel.SetActive(false);
        // Having opponents means the player has already signed up, so the begin button replaces
        // the sign-up button.
        if (data.opponentinfo != null)
        {
            btnbegin.gameObject.SetActive(true);
            btnBaoming.gameObject.SetActive(false);
        }
        else
        {
            btnbegin.gameObject.SetActive(false);
            btnBaoming.gameObject.SetActive(true);
        }
        mypower.text = "我的实力:" + Globals.It.MainPlayer.proMain.iPower;
        // The award is 2 points at 0 or 1 wins and 3 points otherwise; for example, winnum 4 shows
        // "3".
        if (data.winnum <= 1)
            awardjifen.text = "2";
        else
            awardjifen.text = "3";
        ticktext.text =data.ticket.ToString() +"/15" ;
        timetext.text = string.Empty;
        mychengji.text = "本周" + data.winnum + "胜 累计" + data.jf + "积分";
        myrank.text = data.rank.ToString();
        aghname.text = string.Empty;
        setformation();

        OpponentInfoJson opInfo = new OpponentInfoJson();
        // Old opponent cards are destroyed so that repeated calls to show do not pile up cards.
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        // Exactly two cards are always built, so when opponentinfo is present it needs at least
        // two entries.
        for (int i = 0; i < 2; i++)
        {
            GameObject newop = Instantiate(opponentinfo);
            Opponent info = newop.GetComponent<Opponent>();
            if (data.opponentinfo != null)
            {
                opInfo.cid = data.opponentinfo[i].cid;
                opInfo.oplv = data.opponentinfo[i].oplv;
                opInfo.opname = data.opponentinfo[i].opname;
                opInfo.power = data.opponentinfo[i].power;
                opInfo.rank = data.opponentinfo[i].rank;
                opInfo.heroname = data.opponentinfo[i].heroname;
                opInfo.herotid = data.opponentinfo[i].herotid;
            }
            else
            {
                // A null opInfo tells the card it has no opponent yet; this also drops the shared
                // object for the second pass.
                opInfo = null;
                oppower.text = string.Empty;
            }
            info.SetData(opInfo, i);
            newop.transform.SetParent(grid.transform);
            // Resets the scale after reparenting, since SetParent keeps the world scale by default
            // and would distort the card.
            newop.transform.localScale = new Vector2(1, 1);
        }
        // The portrait and name come from the first entry of the player's hero list.
        int herotid = Globals.It.MainPlayer.proMain.lHeroList[0].templateid;
        aghero.gameObject.SetActive(false);
        myhero.sprite = Globals.It.GetHeroimg(herotid);
        hname.text = Globals.It.MainPlayer.proMain.lHeroList[0].heroname;
    }
    public void onClose()
    {

        Globals.It.DestoryArenaView();
        Globals.It.ReshowMainView();
    }
    public void showFormation()
    {
        HideView();
        Globals.It.ShowFormationView();
    }
    public void showintro()
    {
        intropanel.SetActive(true);
    }
    public void hideintro()
    {
        intropanel.SetActive(false);
    }
    /// <summary>
    /// The reply is applied by SetArenaOpInfo.
    /// </summary>
    public void getOpInfo()
    {
        Globals.It.ShowWaiting();
        Data_GetOpInfo json = new Data_GetOpInfo();
        json.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        Globals.It.SendMsg(json,Const_ICommand.GetOpInfo);
    }
    public void SetArenaOpInfo(Data_GetOpInfo_R.Data data)
    {
        btnbegin.gameObject.SetActive(true);
        btnBaoming.gameObject.SetActive(false);
        ticktext.text = data.ticket.ToString()+ "/15" ;
        // Updates the cards already built by show instead of building new ones.
        Opponent[] infos = grid.GetComponentsInChildren<Opponent>();
        OpponentInfoJson opInfo = new OpponentInfoJson();
        for (int i = 0; i < infos.Length; i++)
        {
            if (data.opponentinfo != null)
            {
                opInfo.cid = data.opponentinfo[i].cid;
                opInfo.oplv = data.opponentinfo[i].oplv;
                opInfo.opname = data.opponentinfo[i].opname;
                opInfo.power = data.opponentinfo[i].power;
                opInfo.rank = data.opponentinfo[i].rank;
                opInfo.heroname = data.opponentinfo[i].heroname;
                opInfo.herotid = data.opponentinfo[i].herotid;
            }
            else
            {
                opInfo = null;
                oppower.text = string.Empty;
            }
            infos[i].SetData(opInfo, i);

        }
        // Restarts the one-hour countdown from the moment these opponents arrive.
        rtime = DateTime.Now.ToString();
    }
    /// <summary>
    /// Called when an opponent is picked; cid becomes the match target, and oid is used to find the
    /// other cards.
    /// </summary>
    public void setOpPower(int power,int cid,int oid,string hname,int htid)
    {
        opid = cid;
        oppower.text = "对手实力:" + power;
        aghero.gameObject.SetActive(true);
        aghero.sprite = Globals.It.GetHeroimg(htid);
        aghname.text = hname;
        Opponent[] infos = grid.GetComponentsInChildren<Opponent>();
        for (int i = 0; i < infos.Length; i++)
        {
            // Every card except the picked one gets showbtn called on it.
            if (infos[i].oid != oid)
            {
                infos[i].showbtn();
            }
        }

    }
    public void beginpvpmatch()
    {
        // Stops the request when no opponent has been chosen yet.
        if (opid <= 0)
        {
            Globals.It.ShowWarn("未选择挑战的对手");
            return;
        }
        Globals.It.ShowWaiting();
        Data_GetPvpMatchInfo json = new Data_GetPvpMatchInfo();
        json.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        json.opid = opid;
        Globals.It.SendMsg(json, Const_ICommand.GetPvpMatchInfo);
    }
    public void showrank() {
        rankpanel.SetActive(true);
        jlpanel.SetActive(false);
        // Shows the cached personal stats at once, and setRankList fills in the list when the
        // reply comes back.
        RankPanel rp = rankpanel.GetComponent<RankPanel>();
        rp.SetData(myrankinfo);
        Globals.It.ShowWaiting();
        Data_GetRankList json = new Data_GetRankList();
        json.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        Globals.It.SendMsg(json, Const_ICommand.GetRankList);
    }
    /// <summary>
    /// Only sends the request; showArenaRwd opens the panel once the reward data arrives.
    /// </summary>
    public void showjl()
    {
        Globals.It.ShowWaitingImmediate();

        Data_GetJJCRwd json = new Data_GetJJCRwd();
        json.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        Globals.It.SendMsg(json, Const_ICommand.GetJJCRwd);
    }
    public void showArenaRwd(Data_GetJJCRwd_R.Data data)
    {
        jlpanel.SetActive(true);
        rankpanel.SetActive(false);
        arenarwd.SetData(data);
        
    }
    public void closejl()
    {
        jlpanel.SetActive(false);
        rankpanel.SetActive(false);
    }
    public void setRankList(Data_GetRankList_R.Data data)
    {
        RankPanel rp = rankpanel.GetComponent<RankPanel>();
        rp.setRankList(data);
    }
    public void HideView()
    {
        gameObject.SetActive(false);
    }
    public void ShowView()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Called when the formation view hands control back: it reloads the formation label and shows
    /// this view again, which showFormation had hidden.
    /// </summary>
    public void UpdateForamtion()
    {
        setformation();
        ShowView();
    }
    private void setformation()
    {
        // Maps formation ids 1 to 20 onto fnames; for example, ifid 7 shows fnames[6], "4-1-3-2".
        // Any other id leaves the label as it was.
        switch (Globals.It.MainPlayer.proMain.ifid)
        {
            case 1:
                myformation.text = fnames[0];
                break;
            case 2:
                myformation.text = fnames[1];
                break;
            case 3:
                myformation.text = fnames[2];
                break;
            case 4:
                myformation.text = fnames[3];
                break;
            case 5:
                myformation.text = fnames[4];
                break;
            case 6:
                myformation.text = fnames[5];
                break;
            case 7:
                myformation.text = fnames[6];
                break;
            case 8:
                myformation.text = fnames[7];
                break;
            case 9:
                myformation.text = fnames[8];
                break;
            case 10:
                myformation.text = fnames[9];
                break;
            case 11:
                myformation.text = fnames[10];
                break;
            case 12:
                myformation.text = fnames[11];
                break;
            case 13:
                myformation.text = fnames[12];
                break;
            case 14:
                myformation.text = fnames[13];
                break;
            case 15:
                myformation.text = fnames[14];
                break;
            case 16:
                myformation.text = fnames[15];
                break;
            case 17:
                myformation.text = fnames[16];
                break;
            case 18:
                myformation.text = fnames[17];
                break;
            case 19:
                myformation.text = fnames[18];
                break;
            case 20:
                myformation.text = fnames[19];
                break;
        }
    }
    /// <summary>
    /// Shows the minutes left in the window that began at rtime. For example, if rtime is 10:00 and
    /// the time is now 10:20:30, the end is 11:00 and 2370 seconds are left, which shows as 39 min
    /// because the division truncates.
    /// </summary>
    private void timeadd()
    {
        if (rtime != string.Empty)
        {
            DateTime opentime = Convert.ToDateTime(rtime);
            DateTime endtime = opentime.AddHours(1);
            int secondsleft = ExecDateDiff(endtime, DateTime.Now);
            if (secondsleft > 0)
            {
                cdtime.text = "限制时间：" + secondsleft / 60 + "min";
            }
            else
            {
                Data_GetArenaInfo json = new Data_GetArenaInfo();
                json.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
                Globals.It.SendMsg(json, Const_ICommand.GetArenaInfo);
                cdtime.text = string.Empty;
                rtime = string.Empty;
            }
        }
        else
        {
            cdtime.text = string.Empty;
        }
    }
    /// <summary>
    /// Returns dateBegin minus dateEnd in whole seconds, so the result is positive while dateBegin
    /// is still ahead; Convert.ToInt32 rounds the fractional seconds.
    /// </summary>
    private static int ExecDateDiff(DateTime dateBegin, DateTime dateEnd)
    {
        TimeSpan ts1 = new TimeSpan(dateBegin.Ticks);
        TimeSpan ts2 = new TimeSpan(dateEnd.Ticks);
        return Convert.ToInt32(ts1.Subtract(ts2).TotalSeconds);
    }

}
