/*
 * Runs a timed, one-goal match between the player's lineup and an NPC lineup as a chain of duels.
 * show() resets the labels, sorts both sides' non-"z" heroes into the matchMain line lists and
 * lays out their court objects. Start picks a background; 1.5 s later begingame draws a leader per
 * side, spawns their fighters on the battlefield and hides the matching court objects. After the
 * crash image appears, FightResult compares each side's pressure against the opposing leader's
 * nowtili, writes the new tili back, and moves offence, myline and npcline to set up the next duel
 * or a banner. A goal by either side or the clock reaching zero leads to gameover, which sends a
 * result message on a win and shows the lose panel otherwise; MatchWin fills the reward panel from
 * the data it is handed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MatchView : MonoBehaviour {

       /// <summary>
       /// mycourt and npccourt parent each side's lineup objects, and battlefield parents the duel
       /// fighters; battlefield is hidden when the match is lost.
       /// </summary>
       public GameObject mycourt,npccourt,battlefield;
       /// <summary>
       /// The match-hero prefabs are spawned once per lineup hero in show(); the fighter prefabs on
       /// the next line are spawned once per duelist for every duel.
       /// </summary>
       public GameObject mymatchheroobj,npcmatchheroobj;
       public GameObject myfighterobj,npcfighterobj;
       public Text MyName,NpcName;
       public Text LeftTime;
       public Text MyScore,NpcScore;           
      
       /// <summary>
       /// Heroes in the current duel: my list holds whatever cooperationheros returns for my
       /// leader, and the NPC list holds just npcfighter. FightResult sums their bipin.
       /// </summary>
       List<HeroJson> myfighterlist = new List<HeroJson>(); 
       List<HeroJson> npcfighterlist=new List<HeroJson>();           
       /// <summary>
       /// Court objects hidden while their heroes stand on the battlefield. reinitmyhero and
       /// reinitnpchero re-show and refresh them after the duel, and the fight methods clear these
       /// lists before the next one.
       /// </summary>
       List<GameObject> myfightheros=new List<GameObject>();           
       List<GameObject> npcfightheros = new List<GameObject>();
       
         /// <summary>
         /// Fourteen court positions in the same order as stances, so setHeroPos maps "a" to index
         /// 0, "b1".."b5" to 1-5, "c1".."c5" to 6-10 and "d1".."d3" to 11-13.
         /// </summary>
         Vector3[] myheroPos = new Vector3[]{new Vector3(-100,30,0),//锋卫
                                      new Vector3(15,80,0),//线卫
                                      new Vector3(0,50,0),//线卫
                                      new Vector3(-15,20,0),//线卫
                                      new Vector3(-30,-10,0),//线卫
                                      new Vector3(-45,-40,0),//线卫
                                      new Vector3(60,80,0),//锋线
                                      new Vector3(45,50,0),//锋线
                                      new Vector3(30,20,0),//锋线
                                      new Vector3(15,-10,0),//锋线
                                      new Vector3(0,-40,0),//锋线
                                      new Vector3(90,50,0),//后卫
                                      new Vector3(75,20,0),//后卫
                                      new Vector3(60,-10,0),//后卫
                                     };
         /// <summary>
         /// The NPC layout mirrors mine across x = 0: each entry negates x, so "a" sits at (100,30)
         /// against my (-100,30).
         /// </summary>
         Vector3[] npcheroPos = new Vector3[] {new Vector3(100,30,0),
                                       new Vector3(-15,80,0),
                                       new Vector3(0,50,0),
                                       new Vector3(15,20,0),
                                       new Vector3(30,-10,0),
                                       new Vector3(45,-40,0),
                                       new Vector3(-60,80,0),
                                       new Vector3(-45,50,0),
                                       new Vector3(-30,20,0),
                                       new Vector3(-15,-10,0),
                                       new Vector3(0,-40,0),
                                       new Vector3(-90,50,0),
                                       new Vector3(-75,20,0),
                                       new Vector3(-60,-10,0),
                                      };
        /// <summary>
        /// Battlefield slots for my duel, chosen by how many fighters take part: Pos1 for one, Pos2
        /// for two, Pos3 for three, so two fighters stand at (-70,60) and (-70,10). A count outside
        /// 1-3 matches no case, and no position is set.
        /// </summary>
        Vector3[] myfighteroPos1 =new Vector3[]{new Vector3(-70,40,0)};    
        Vector3[] myfighteroPos2 = new Vector3[] { new Vector3(-70, 60, 0),new Vector3(-70,10,0 )};
        Vector3[] myfighteroPos3 = new Vector3[] {new Vector3(-70,90,0 ),new Vector3(-70,40,0 ),new Vector3(-70,-10,0 )};

        /// <summary>
        /// NPC slots mirror mine at x = 70.
        /// </summary>
        Vector3[] npcfighteroPos1 = new Vector3[] { new Vector3(70, 40, 0) };
        Vector3[] npcfighteroPos2 = new Vector3[] {new Vector3(70,60,0), new Vector3(70,10,0 ) };
        Vector3[] npcfighteroPos3 = new Vector3[] {new Vector3(70,90,0 ),new Vector3(70,40,0 ),new Vector3(70,-10,0 )};

        /// <summary>
        /// Current duel leaders. myfighter persists between duels so pickMyHero can avoid drawing
        /// the same hero twice in a row, and mybreakthough and several FightResult branches reuse
        /// it without a new draw; npcfighter is likewise kept whenever npcheroFight runs without
        /// pickNpcHero.
        /// </summary>
        HeroJson myfighter;
        HeroJson npcfighter;
       
        /// <summary>
        /// Stance codes in lineup order. Heroes with stance "z" are filtered out before this list
        /// is used, and a stance missing from it never gets a court object.
        /// </summary>
        String[] stances = new String[] { "a",
                                          "b1","b2","b3","b4","b5",
                                          "c1","c2","c3","c4","c5",
                                          "d1","d2","d3"};
        /// <summary>
        /// Lineup heroes whose stance is not "z", filled by initmyheros and initnpcheros.
        /// </summary>
        List<HeroJson> myherosjson=new List<HeroJson>();
        List<HeroJson> npcherosjson = new List<HeroJson>();

        /// <summary>
        /// Seconds left on the clock; 90 matches the "01:30" that show() writes.
        /// </summary>
        int time = 90;
        /// <summary>
        /// Beyond the rule above, offence decides which side's leader shows the ball and how
        /// FightResult reads each outcome: with 1, a win by my leader pushes into the NPC lines;
        /// with 0, it takes the ball back.
        /// </summary>
        int offence = 1;//my:1 npc:0 先自己挑人进攻,然后挑对方防守人
        /// <summary>
        /// Line each side's next leader is drawn from: 0 the FW list, 1 the CF list, 2 the DF list,
        /// 3 the goalkeeper. Both start at 1, and a side scores by winning a duel while the other
        /// side's line is 3.
        /// </summary>
        int myline=1;
        int npcline = 1;

        /// <summary>
        /// Set when a goal ends the match or the clock runs out; FightResult does nothing once it
        /// is true, and updatetime stops calling gameover.
        /// </summary>
        bool isover;

        /// <summary>
        /// Banners slid in by movein (jinqiu on my goal, tupo on advancing, qiangduan on winning
        /// the ball back, pass on a pass), plus the win and lose result panels.
        /// </summary>
        public GameObject jinqiu,tupo,qiangduan,pass,win,lose;
        public GameObject start;

        public Text gotexp,gotgold,openclg,opentask,openformation;
        public Image crash,bgsky,bg,court;

        /// <summary>
        /// Outcome of the last duel, set in FightResult: 0 when both leaders keep tili above zero,
        /// 1 when only mine does, 2 when only the NPC leader does, 3 when neither does.
        /// reinitmyhero and reinitnpchero read it.
        /// </summary>
        int res;
        /// <summary>
        /// Set only when my side scores. gameover uses it to choose between sending the result and
        /// showing the lose panel, so a timeout with no goal is a loss.
        /// </summary>
        bool iswin;
        int oldoffence;
        /// <summary>
        /// moveout and moveoutend act on this field rather than on a parameter, so they handle
        /// whichever banner movein set last.
        /// </summary>
        GameObject moveobj;
        /// <summary>
        /// The 1.5 s delay means begingame runs after initbg and reads the match lists, so show()
        /// must have filled them by then.
        /// </summary>
        void Start () {
             crash.gameObject.SetActive(false);
            Invoke("gamestart",1.5f);
            initbg();            
        }

        void initbg() {
            // Range(int,int) excludes the upper bound, so ran is 1-4; the returned sprites serve
            // as background, court and sky at indices 0, 1 and 2.
            int ran = UnityEngine.Random.Range(1, 5);
            Sprite[] bgsp=Globals.It.GetMatchBG(ran);
            bg.sprite = bgsp[0];
            bgsky.sprite = bgsp[2];
            court.sprite = bgsp[1];         
        }

        /// <summary>
        /// Resets names, score and clock, then builds the match lists before placing court objects;
        /// the NPC side is labelled with the player's sclgname.
        /// </summary>
        public void show() {
           PlayerPropertyMain pro= Globals.It.MainPlayer.proMain;
            MyName.text =pro.sRoleName;
            NpcName.text = pro.sclgname;
            MyScore.text = "0";
            NpcScore.text = "0";
            LeftTime.text = "01:30";
            intMatchInfo();
            initmyheros();
            initnpcheros();         
        }

        void initmyheros() {
            Globals.It.MainPlayer.matchMain.relationBonus();
            foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList)
            {
                // Heroes with stance "z" are left off the court.
                if (json.stance != "z") {
                    myherosjson.Add(json);   
                }
            }

            // With stances as the outer loop and heroes as the inner one, the court spawns in
            // stance order; two heroes sharing a stance both spawn on the same position.
            for (int n = 0; n < stances.Length; n++) {               
                for (int i = 0; i < myherosjson.Count; i++) {                   
                    if (stances[n] == myherosjson[i].stance)
                    {
                        GameObject obj = Instantiate(mymatchheroobj);
                        MyMatchHero hero = obj.GetComponent<MyMatchHero>();
                        hero.SetData(myherosjson[i]);
                        obj.transform.SetParent(mycourt.transform);
                        // SetParent keeps world scale by default, so the local scale is reset to 1
                        // under the court.
                        obj.transform.localScale = new Vector2(1, 1);
                        setHeroPos(obj, myherosjson[i].stance, myheroPos);
                    }
                }
            }
        }

        void initnpcheros() {
            foreach (HeroJson json in Globals.It.MainPlayer.proMain.lNpcHeroList)
            {
                if (json.stance != "z")
                {
                    npcherosjson.Add(json);
                }
            }

            // Same ordering and filtering as my side, using the mirrored NPC positions.
            for(int n = 0; n < stances.Length; n++){
                for (int i = 0; i < npcherosjson.Count; i++)
                {
                    if (stances[n] == npcherosjson[i].stance)
                    {
                        GameObject obj = Instantiate(npcmatchheroobj);
                        NpcMatchHero hero = obj.GetComponent<NpcMatchHero>();
                        hero.SetData(npcherosjson[i]);
                        obj.transform.SetParent(npccourt.transform);
                        obj.transform.localScale = new Vector2(1, 1);
                        setHeroPos(obj, npcherosjson[i].stance, npcheroPos);
                    }
                }

            }
        }

        /// <summary>
        /// Places obj at the index of its stance in heroPos; for example, "c2" goes to index 7,
        /// which is (45,50) for me and (-45,50) for the NPC. Any other stance leaves the position
        /// untouched.
        /// </summary>
        void setHeroPos(GameObject obj,String stance,Vector3[] heroPos) {
            switch (stance)
            {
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
            }
        }
        /// <summary>
        /// Shows the guide view first while GuideStep is below 10, then destroys this view. upheros
        /// and changeformaition both close through here before opening their own view.
        /// </summary>
        public void onClose() {
            if (Globals.It.MainPlayer.proMain.GuideStep < 10) {
                Globals.It.showGuideView();
            }
            Globals.It.DestoryMatchView();
        }

        /// <summary>
        /// My leader is drawn and spawned before the NPC's, and the clock starts one second later,
        /// ticking once per second. The first draw uses myline 1, the case of pickMyHero that
        /// handles myfighter still being null.
        /// </summary>
        void begingame() {         
            isover = false;
            pickMyHero(myline);//先挑选先出场球员  //0,1,2,3
            myheroFight();      //我方开始较力         
            // pickNpcHero also spawns the NPC fighter through npcheroFight.
            pickNpcHero(npcline);
            InvokeRepeating("updatetime", 1, 1);
        }
        /// <summary>
        /// One tick per second. For example, time 75 gives a TimeSpan of 1:15, shown as "01:15".
        /// When time reaches 0, the next tick ends the match, unless a goal has already ended it.
        /// </summary>
        void updatetime() {
            if (time > 0)
            {
                time--;
                TimeSpan ts = new TimeSpan(0, 0, time);
                String min = ts.Minutes.ToString();
                String sec = ts.Seconds.ToString();
                if (ts.Minutes < 10) {
                    min = "0" + ts.Minutes;
                }
                if (ts.Seconds < 10) {
                    sec = "0" + ts.Seconds;
                }
                LeftTime.text = min+":"+sec;
            }
            else if (!isover) {
                isover = true;
                gameover();
            }               
        }
        void gameover() {
          // gameover is reached in three ways: by the clock with iswin false, 2.5 s after my goal,
          // and at once on an NPC goal. The hero lists are refreshed and the clock stopped before
          // either result path.
          Globals.It.RefreshHeroList();
          CancelInvoke("updatetime");
          if (iswin){
              Globals.It.ShowWaiting();
              // On a win, only a waiting indicator and a MatchResult message carrying the
              // character and challenge ids go out here; the win panel is shown by MatchWin.
              Data_MacthResult senddata = new Data_MacthResult();
              senddata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
              senddata.challengeid = Globals.It.MainPlayer.proMain.iclgid;
              Globals.It.SendMsg(senddata,Const_ICommand.MatchResult);
          }      
          else{
              // A loss hides the battlefield and shows the lose panel at once.
              battlefield.SetActive(false);
              lose.SetActive(true);
          }
        }

        /// <summary>
        /// The task and formation labels are overwritten only when the data carries non-empty text;
        /// otherwise they keep what they already show. Exp, gold (formatted by changeunit) and
        /// nextclg are written every time.
        /// </summary>
        public void MatchWin(Data_MatchResult_R.Data data) {
            win.SetActive(true);
            gotexp.text = data.exp.ToString();
            gotgold.text = Globals.It.MainPlayer.proMain.changeunit(data.levelgold);
            if (data.opentask != string.Empty)
            {
                opentask.text = data.opentask;
            }
            if (data.openformation != string.Empty)
            {
                openformation.text = data.openformation;
            }

            openclg.text = data.nextclg;
        }
        /// <summary>
        /// Runs 1.5 s after Start: hides the start overlay, then begins play.
        /// </summary>
        void gamestart() {
                     start.SetActive(false);
                        begingame();
        }
        /// <summary>
        /// Rebuilds the six per-line lists from pos: 1 goalkeeper, 2 DF, 3 CF, 4 FW; other values
        /// are ignored. The goalkeeper fields are overwritten rather than cleared, so the last
        /// pos-1 hero wins, and a previous one stays when none is found. Runs in show() and again
        /// after every duel in FightResult.
        /// </summary>
        void intMatchInfo() {
            Globals.It.MainPlayer.matchMain.lMyDFList.Clear();
            Globals.It.MainPlayer.matchMain.lMyCFList.Clear();
            Globals.It.MainPlayer.matchMain.lMyFWList.Clear();
            Globals.It.MainPlayer.matchMain.lNpcDFList.Clear();
            Globals.It.MainPlayer.matchMain.lNpcCFList.Clear();
            Globals.It.MainPlayer.matchMain.lNpcFWList.Clear();

            foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList) {
                if (json.stance != "z") {
                    switch (json.pos) {
                        case 1: Globals.It.MainPlayer.matchMain.MyGK = json; break;
                        case 2: Globals.It.MainPlayer.matchMain.lMyDFList.Add(json); break;
                        case 3: Globals.It.MainPlayer.matchMain.lMyCFList.Add(json); break;
                        case 4: Globals.It.MainPlayer.matchMain.lMyFWList.Add(json); break;
                    }
                }
            }
            // As on my side, "z" heroes stay out of the duel lists, as they have no court object.
            foreach (HeroJson json in Globals.It.MainPlayer.proMain.lNpcHeroList) {
                if (json.stance != "z") {
                    switch (json.pos)
                    {
                        case 1: Globals.It.MainPlayer.matchMain.NpcGK = json; break;
                        case 2: Globals.It.MainPlayer.matchMain.lNpcDFList.Add(json); break;
                        case 3: Globals.It.MainPlayer.matchMain.lNpcCFList.Add(json); break;
                        case 4: Globals.It.MainPlayer.matchMain.lNpcFWList.Add(json); break;
                    }
                }
            }

        }
        //挑选我方球员
        void pickMyHero(int myline)
        {
            // Picks my duel leader from the list for the current line. On lines 0-2, when the
            // random pick is the current leader, it draws again, so the same hero is not chosen
            // twice in a row, unless he is the only one on that line.
            switch (myline)
            {
                // The parameter hides the field of the same name, and every caller passes the
                // field. Cases 0 and 2 read myfighter.id without a null check, so they rely on a
                // leader already drawn.
                case 0:
                    // Range(int,int) excludes the max, so with 3 forwards n is 0-2. With 2
                    // forwards and the current leader at index 0, a draw of 0 recurses and a draw
                    // of 1 picks the other.
                    int n=UnityEngine.Random.Range(0,Globals.It.MainPlayer.matchMain.lMyFWList.Count);
                    if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyFWList[n].id && Globals.It.MainPlayer.matchMain.lMyFWList.Count > 1)
                    {
                        pickMyHero(myline);
                    }
                    else
                    {
                        myfighter = Globals.It.MainPlayer.matchMain.lMyFWList[n];
                    }
                    break;
                case 1:
                    n = UnityEngine.Random.Range(0, Globals.It.MainPlayer.matchMain.lMyCFList.Count); 
                    // On the first draw of the match myfighter is still null, so the pick is taken
                    // as drawn.
                    if(myfighter!=null){
                      if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyCFList[n].id && Globals.It.MainPlayer.matchMain.lMyCFList.Count > 1)
                      {
                         pickMyHero(myline);
                      }
                      else
                      {
                        myfighter = Globals.It.MainPlayer.matchMain.lMyCFList[n];
                      }
                    }
                    else {
                        myfighter = Globals.It.MainPlayer.matchMain.lMyCFList[n];
                    }
                    break;
                case 2:
                    n = UnityEngine.Random.Range(0, Globals.It.MainPlayer.matchMain.lMyDFList.Count);
                    if (myfighter.id == Globals.It.MainPlayer.matchMain.lMyDFList[n].id && Globals.It.MainPlayer.matchMain.lMyDFList.Count > 1)
                    {
                        pickMyHero(myline);
                    }
                    else
                    {
                        myfighter = Globals.It.MainPlayer.matchMain.lMyDFList[n];                    
                    }
                    break;
                // The goalkeeper needs no draw.
                case 3:
                    myfighter = Globals.It.MainPlayer.matchMain.MyGK;
                    break;
            }      
        }
        //挑选npc球员
        void pickNpcHero(int npcline)
        {
            // The NPC draw has no repeat check, so the same NPC hero can lead consecutive duels.
            switch (npcline)
            {
                case 0:
                     int n = UnityEngine.Random.Range(0, Globals.It.MainPlayer.matchMain.lNpcFWList.Count);                      
                        npcfighter = Globals.It.MainPlayer.matchMain.lNpcFWList[n];                      
                    break;
                case 1:
                    n = UnityEngine.Random.Range(0, Globals.It.MainPlayer.matchMain.lNpcCFList.Count);
                        npcfighter = Globals.It.MainPlayer.matchMain.lNpcCFList[n];                      
                    break;
                case 2:
                    n = UnityEngine.Random.Range(0, Globals.It.MainPlayer.matchMain.lNpcDFList.Count);
                        npcfighter = Globals.It.MainPlayer.matchMain.lNpcDFList[n];                   
                    break;
                case 3:
                        npcfighter = Globals.It.MainPlayer.matchMain.NpcGK;                                         
                    break;
            }
            // Because spawning happens here, callers that want a new NPC leader call only this
            // method, while callers that keep npcfighter call npcheroFight directly.
            npcheroFight();
        }

        void myheroFight() {
            // Clearing is safe here because, when a new duel is set up from FightResult,
            // reinitmyhero has already used myfightheros.
            myfighterlist.Clear();
            myfightheros.Clear();
            // fightleader is set before cooperationheros is called with the same leader.
            Globals.It.MainPlayer.matchMain.fightleader = myfighter;
            List<HeroJson> heros= Globals.It.MainPlayer.matchMain.cooperationheros(myfighter);//2人配合
            foreach (HeroJson json in heros)
            {
                myfighterlist.Add(json); 
            }
            // The count picks the slot array; for example, a leader with one partner gives 2 and
            // uses myfighteroPos2.
            int herocount = myfighterlist.Count;
            for (int i = 0; i < herocount; i++)
            {
                GameObject obj = Instantiate(myfighterobj);
                MyFighter hero = obj.GetComponent<MyFighter>();
                hero.SetData(myfighterlist[i]);
                obj.transform.SetParent(battlefield.transform);
                obj.transform.localScale = new Vector2(1, 1);
                switch (herocount) {
                    case 1:obj.transform.localPosition = myfighteroPos1[i];
                        break;
                    case 2: obj.transform.localPosition = myfighteroPos2[i]; 
                        break;
                    case 3: obj.transform.localPosition = myfighteroPos3[i];
                        break;
                }
                // The ball is shown on the fighter whose id matches the leader, and only while my
                // side attacks.
                if (myfighterlist[i].id == myfighter.id&&offence==1)
                {
                    hero.showsoccer();
                }
                // Hides each fighter's court object while it stands on the battlefield.
                destorymyhero(myfighterlist[i]);
            } 
            // The crash image shows 1.3 s after my fighters spawn.
            Invoke("showcrash",1.3f);
        }

        void npcheroFight()
        {
            npcfighterlist.Clear();
            npcfightheros.Clear();
            // The NPC side duels alone, so herocount is 1 and npcfighteroPos1 is used.
            npcfighterlist.Add(npcfighter);
            int herocount = npcfighterlist.Count;
            for (int i = 0; i < herocount; i++)
            {
                GameObject obj = Instantiate(npcfighterobj);
                NpcFighter hero = obj.GetComponent<NpcFighter>();
                hero.SetData(npcfighterlist[i]);
                obj.transform.SetParent(battlefield.transform);
                obj.transform.localScale = new Vector2(1, 1);
                switch (herocount)
                {
                    case 1: obj.transform.localPosition = npcfighteroPos1[i];
                        break;
                    case 2: obj.transform.localPosition = npcfighteroPos2[i];
                        break;
                    case 3: obj.transform.localPosition = npcfighteroPos3[i];
                        break;
                }
                if (npcfighterlist[i].id == npcfighter.id && offence == 0)
                {
                    hero.showsoccer();
                }
                destorynpchero(npcfighterlist[i]);
            }
        }


        /// <summary>
        /// FightResult hides the image again as its first step.
        /// </summary>
        public void showcrash() {
            crash.gameObject.SetActive(true);
        }

        //较力效果
        public void FightResult()
        {
            crash.gameObject.SetActive(false);  
            if (!isover)
            {
                // Pressure is each side's summed bipin divided by the other side's fighter count,
                // using integer division. For example, my fighters with bipin 30 and 20 against
                // one NPC with 40 give mybipin = 50 / 1 = 50 and npcbipin = 40 / 2 = 20. Each
                // pressure is then taken from the opposing leader's nowtili only.
                int mybipin = 0;
                int npcbipin = 0;
                foreach (HeroJson json in myfighterlist)
                {
                    mybipin = mybipin + json.bipin;
                }
                foreach (HeroJson json in npcfighterlist)
                {
                    npcbipin = npcbipin + json.bipin;
                }
                mybipin = mybipin / npcfighterlist.Count;
                npcbipin = npcbipin / myfighterlist.Count;

                // For example, with my leader at nowtili 60 and the NPC leader at 45, myless = 60
                // - 20 = 40 and npcless = 45 - 50 = -5, so res is 1.
                int myless = myfighter.nowtili - npcbipin;
                int npcless = npcfighter.nowtili - mybipin;
                if (myless > 0 && npcless > 0)
                {
                    res = 0;
                }
                else if (myless > 0 && npcless <= 0)
                {
                    res = 1;
                }
                else if (myless <= 0 && npcless > 0)
                {
                    res = 2;
                }
                else
                {
                    res = 3;
                }
          
                // Order matters: res must be set before the reinit calls read it. They also
                // destroy every object tagged MyFighter or NpcFighter, so they must run before the
                // next duel spawns new fighters.
                reinitmyhero(npcbipin);
                reinitnpchero(mybipin);
                // The line lists are rebuilt before the next draw.
                intMatchInfo();
                switch (res)
                {
                    // Both leaders hold. A roll of 0-4 (half of 0-9) repeats the same duel with
                    // the same leaders; 5-9 tries a pass.
                    case 0:
                        int ran = UnityEngine.Random.Range(0, 10);
                        if (ran < 5)
                        {
                            //挨挤
                            myheroFight();
                            npcheroFight();
                        }
                        else
                        {
                            int myfwcount = Globals.It.MainPlayer.matchMain.lMyFWList.Count;
                            int npcfwcount = Globals.It.MainPlayer.matchMain.lNpcFWList.Count;
                            if (offence == 1) {
                                    if (myfwcount == 1 && myline == 0)
                                    {
                                        myheroFight();
                                        npcheroFight();
                                    }
                                    else
                                    {
                                        movein(pass);
                                        Invoke("mypass", 2f);
                                    }                               
                            }
                            else {
                                // Defending mirrors this with the NPC forwards, but mypass runs at
                                // once with no banner.
                                if (npcfwcount == 1 && npcline == 0)
                                {
                                    myheroFight();
                                    npcheroFight();
                                }
                                else {
                                    mypass();
                                }
                            }
                           
                        }
                        break;
                    case 1:
                        // Only my leader holds. A win by my goalkeeper starts my attack from the
                        // DF line against the NPC FW line.
                        if (myline == 3)
                        {
                            myline = 2;
                            offence = 1;
                            npcline = 0;
                            pickMyHero(myline);
                            myheroFight();
                            pickNpcHero(npcline);                         
                        }
                        else {
                            if (offence == 1)
                            {
                                // My attack beats the goalkeeper, which is a goal. isover is set
                                // at once so later ticks and duels stop, and gameover runs 2.5 s
                                // later while the jinqiu banner plays.
                                if (npcline == 3)
                                {
                                    movein(jinqiu);
                                    MyScore.text = "1";
                                    Invoke("gameover", 2.5f);
                                    iswin = true;                                   
                                    isover = true;
                                }
                                else
                                {                                 
                                    npcline++;
                                    movein(tupo);
                                    Invoke("mybreakthough",2f); 
                                 }                     
                            }
                            else {
                                // Winning while defending gives my side the ball with the same
                                // leader. It faces the NPC FW line if my DF won it, and the CF
                                // line otherwise.
                                movein(qiangduan);
                                   if (myline == 2)
                                    {
                                        npcline = 0;
                                        Invoke("mybreakthough",2f);
                                    }
                                    else {
                                        npcline = 1;                                       
                                        Invoke("mybreakthough",2f);
                                    }
                                        
                             }                          
                        }
                        break;
                    case 2:
                        // Only the NPC leader holds. A win by the NPC goalkeeper starts the NPC
                        // attack from its DF line against my FW line.
                        if (npcline == 3)
                        {
                            npcline = 2;
                            offence = 0;
                            myline = 0;
                            pickMyHero(myline);
                            myheroFight();  
                            pickNpcHero(npcline);                        
                        }
                        else
                        {
                            if (offence == 0)
                            {
                                // The NPC attack beats my goalkeeper, which is an NPC goal;
                                // gameover runs at once and, with iswin false, shows the lose
                                // panel.
                                if (myline == 3)
                                {
                                    NpcScore.text = "1";
                                    gameover();
                                    isover = true;
                                    return;
                                }
                                // Otherwise my defence falls back one line, for example from 2 to
                                // the goalkeeper.
                                myline++;
                            }                        
                            else {
                                // My attack lost: my defence restarts on the FW line if the NPC DF
                                // won, and on the CF line otherwise.
                                if (npcline == 2)
                                {
                                    myline = 0;
                                }
                                else
                                {
                                    myline = 1;
                                }
                            }
                        
                            // My leader is redrawn for the new line, while npcfighter is kept.
                            offence = 0;
                            pickMyHero(myline);
                            myheroFight();
                            npcheroFight();
                        }
                        break;
                    // Both leaders fall and the ball changes sides. This is handled like case 2
                    // when my side attacked, and like case 1 when it defended, but without the
                    // banner or delay.
                    case 3:              
                        if (offence == 1)
                        {
                            if (npcline == 3)
                            {
                                npcline = 2;
                                offence = 0;
                                myline = 0;
                                pickMyHero(myline);
                                myheroFight();
                                pickNpcHero(npcline);
                            }
                            else
                            {
                                if (npcline == 2)
                                {
                                    myline = 0;
                                }
                                else
                                {
                                    myline = 1;
                                }

                                offence = 0;
                                pickMyHero(myline);
                                myheroFight();
                                npcheroFight();

                               
                            }
                              
                        }
                        else
                        {                           
                            if (myline == 3)
                            {
                                myline = 2;
                                offence = 1;
                                npcline = 0;
                                pickMyHero(myline);
                                myheroFight();
                                pickNpcHero(npcline);
                            }
                            else
                            {
                                if (myline == 2)
                                {
                                    npcline = 0;
                                }
                                else
                                {
                                    npcline = 1;
                                }

                                offence = 1;
                                myheroFight();
                                pickNpcHero(npcline);
                              
                            }
                        }
                        break;
                }
            }
        }

        void destorymyhero(HeroJson json)
        {
            // FindGameObjectsWithTag returns only active objects, so court objects already hidden
            // in this duel are not found again. Each active match by hid is added, and the whole
            // collected list is hidden.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("MyMatchHero");
            foreach (GameObject obj in objs)
            {             
                MyMatchHero hero = obj.GetComponent<MyMatchHero>();
                if (hero.hid == json.id)
                {
                    myfightheros.Add(obj); 
                }                          
            }
            foreach (GameObject obj in myfightheros) {
                obj.SetActive(false);           
            }
                     
        }

        void destorynpchero(HeroJson json)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("NpcMatchHero");
            foreach (GameObject obj in objs)
            {
                NpcMatchHero hero = obj.GetComponent<NpcMatchHero>();
                if (hero.hid == json.id)
                {
                    npcfightheros.Add(obj);
                }
            }
            foreach (GameObject obj in npcfightheros)
            {
                obj.SetActive(false);
            }

        }

        /// <summary>
        /// A hero's new tili is its court object's tili minus the NPC pressure. When my leader fell
        /// (res 2 or 3), every hero of the duel drops to 10% of maxtili instead; for example,
        /// maxtili 85 gives 8.5, which Convert.ToInt32 rounds to the even 8.
        /// </summary>
        void reinitmyhero(int npcbipin) {
            int tili = 0;
            foreach (GameObject obj in myfightheros) {
                MyMatchHero hero = obj.GetComponent<MyMatchHero>();
                tili = hero.tili - npcbipin;
                if (res == 2 || res == 3)
                {
                    tili = Convert.ToInt32(hero.maxtili * 0.1f);
                }
                foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList)
                {
                    if (json.id == hero.hid)
                    {
                        // The value is written to the matching lHeroList entry, which the next
                        // FightResult reads as nowtili, and the court object is re-shown and
                        // refreshed from it.
                        json.nowtili = tili;
                        obj.SetActive(true);
                        hero.ResetData(json);
                    }
                }
            }
            // The fighters of the finished duel are destroyed here.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("MyFighter");
            foreach (GameObject obj in objs) {
                Destroy(obj);
            }
        }

        void reinitnpchero(int mybipin)
        {
            int tili = 0;
            foreach (GameObject obj in npcfightheros)
            {
                NpcMatchHero hero = obj.GetComponent<NpcMatchHero>();
                tili = hero.tili - mybipin;
                // Mirror of my side: res 1 or 3 means the NPC leader fell.
                if (res == 1 || res == 3)
                {
                    tili = Convert.ToInt32(hero.maxtili*0.1f);
                }
                foreach (HeroJson json in Globals.It.MainPlayer.proMain.lNpcHeroList)
                {
                    if (json.id == hero.hid)
                    {
                        json.nowtili = tili;
                        obj.SetActive(true);
                        hero.ResetData(json);
                    }
                }
            }
            GameObject[] objs = GameObject.FindGameObjectsWithTag("NpcFighter");
            foreach (GameObject obj in objs)
            {
                Destroy(obj);
            }
        }

        /// <summary>
        /// Slides a banner 800 local units left. dis is measured by shifting the banner 800 local
        /// units and back, which gives the world-space length of that shift for the world-space
        /// tween, whatever the canvas scale. For example, a banner at local x 800 ends at 0;
        /// moveout then takes it to -800, and moveoutend returns it to 800.
        /// </summary>
        public void movein(GameObject obj) {
            obj.SetActive(true);
            moveobj = obj;
            RectTransform r = obj.GetComponent<RectTransform>();
            float dis = r.transform.position.x;
            r.localPosition += new Vector3(-800, 0);
            dis -= r.transform.position.x;
            r.localPosition += new Vector3(800, 0);
            Hashtable paramiters = new Hashtable();
            paramiters.Add("easeType", iTween.EaseType.easeOutQuint);
            // The 0.01 s tween is near instant, and oncompletetarget makes iTween call moveinend
            // on this view with the banner.
            paramiters.Add("time", 0.01f);
            paramiters.Add("oncomplete", "moveinend");
            paramiters.Add("oncompleteparams", obj);
            paramiters.Add("oncompletetarget", gameObject);
            paramiters.Add("x", obj.transform.position.x - dis);
            paramiters.Add("y", obj.transform.position.y);
            paramiters.Add("z", obj.transform.position.z);
            iTween.MoveTo(obj, paramiters);
        }
        void moveinend(GameObject obj)
        {
            Animator animator = obj.GetComponent<Animator>();
            animator.enabled = true;
            Animator[] animators = obj.GetComponentsInChildren<Animator>();
            foreach (Animator an in animators)
            {
                an.enabled = true;
            }
      

            // The goal banner stays up for 2.5 s, the others for 1.2 s.
            if (obj.name == "jinqiu")
            {
                Invoke("moveout", 2.5f);
            }
            else
            {
                Invoke("moveout", 1.2f);
            }
        }

        /// <summary>
        /// Mirrors movein with the shift measured to the right, so x + dis moves the banner a
        /// further 800 local units left and off the other side.
        /// </summary>
        void moveout() {
            GameObject obj = moveobj;
            RectTransform r = obj.GetComponent<RectTransform>();
            float dis = r.transform.position.x;
            r.localPosition += new Vector3(800, 0);
            dis -= r.transform.position.x;
            r.localPosition += new Vector3(-800, 0);
            Hashtable paramiters = new Hashtable();          
            paramiters.Add("easeType", iTween.EaseType.easeOutQuint);
            paramiters.Add("time", 0.01f);
            paramiters.Add("oncomplete", "moveoutend");
            paramiters.Add("oncompleteparams", obj);
            paramiters.Add("oncompletetarget", gameObject);
            paramiters.Add("x", obj.transform.position.x + dis);
            paramiters.Add("y", obj.transform.position.y);
            paramiters.Add("z", obj.transform.position.z);
            iTween.MoveTo(obj, paramiters);
        }
        void moveoutend() {
            RectTransform r = moveobj.GetComponent<RectTransform>();
            // Adds back the 1600 units of both tweens so the banner returns to its start for the
            // next movein, then disables its animators and hides it.
            r.localPosition += new Vector3(1600, 0);
            Animator animator = moveobj.GetComponent<Animator>();
            animator.enabled = false;
            Animator[] animators = moveobj.GetComponentsInChildren<Animator>();
            foreach (Animator an in animators)
            {
                an.enabled = false;
            }
            moveobj.SetActive(false);
        }

        /// <summary>
        /// Runs after tupo and qiangduan: my leader is kept, the ball is mine, and a new NPC leader
        /// is drawn from npcline.
        /// </summary>
        void mybreakthough() {
            offence = 1;
            myheroFight();
            pickNpcHero(npcline);
        }
        /// <summary>
        /// Redraws both leaders on their current lines; pickMyHero avoids the previous leader when
        /// the line has more than one hero.
        /// </summary>
        void mypass() {
            pickMyHero(myline);
            myheroFight();
            pickNpcHero(npcline);
        }


        /// <summary>
        /// onClose destroys this view before the training view is requested.
        /// </summary>
        public void upheros() {
            onClose();
            Globals.It.ShowTrainingView();
        }

        public void changeformaition() {
            onClose();
            Globals.It.ShowFormationView();
        }
}
