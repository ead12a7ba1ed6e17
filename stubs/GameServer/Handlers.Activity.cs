// Part of the game-server stand-in: activities (13001) and the monthly sign-in (14001, 14002).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// An activity notice. type 2 has a go button (nav 1 = shop), type 3 lists reward items
    /// (itemid 1000 = gold, else hero fragments with compoundid = hero tid).
    /// </summary>
    public class Activity
    {
        public int id;
        public int aid;
        public string title;
        public string content;
        public int nav;
        public int type;
        public int isdone;
        public List<Data_GetActivities_R.items> items = new List<Data_GetActivities_R.items>();
    }

    /// <summary>
    /// A sign-in reward: type 0 gold, 1 fragments of the month's hero; players of VIP level vip
    /// or above get it twice (vip -1: no bonus).
    /// </summary>
    public class SignReward
    {
        public int type;
        public int count;
        public int vip = -1;
    }

    public partial class State
    {
        public List<Activity> activities = new List<Activity>();
        /// <summary>Day N of the month gets signRewards[(N-1) % Count].</summary>
        public List<SignReward> signRewards = new List<SignReward>();
        /// <summary>The month's featured hero (template id).</summary>
        public int signHero;
    }

    public partial class Character
    {
        /// <summary>Days signed this month; the next sign takes day signday+1.</summary>
        public int signday;
    }

    public partial class Server
    {
        [Cmd(13001)]
        object GetActivities(Session s, JsonData req)
        {
            if (Me(s, req) == null)
            {
                return Fail("角色不存在");
            }
            Data_GetActivities_R r = new Data_GetActivities_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetActivities_R.Data();
            r.data.cactivitulist = new Data_GetActivities_R.cactivitylist[0];
            r.data.factivitylist = new Data_GetActivities_R.factivitylist[State.activities.Count];
            for (int i = 0; i < State.activities.Count; i++)
            {
                Activity a = State.activities[i];
                Data_GetActivities_R.factivitylist e = new Data_GetActivities_R.factivitylist();
                e.id = a.id;
                e.aid = a.aid;
                e.title = a.title;
                e.content = a.content;
                e.nav = a.nav;
                e.type = a.type;
                e.isdone = a.isdone;
                e.items = a.items.ToArray();
                r.data.factivitylist[i] = e;
            }
            return r;
        }

        [Cmd(14001)]
        object GetSignInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return _SignReply(c);
        }

        /// <summary>
        /// Signs today: only the next day's cell, once a day; its reward goes to the character.
        /// </summary>
        [Cmd(14002)]
        object SignUp(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.issign == 1)
            {
                return Fail("今天已经签到过了");
            }
            if (c.signday >= _MonthDays())
            {
                return Fail("本月签到已满");
            }
            if (Int(req, "dayid") != c.signday + 1)
            {
                return Fail("只能签到今天");
            }
            SignReward w = State.signRewards[c.signday % State.signRewards.Count];
            int count = w.vip >= 0 && c.viptype >= w.vip ? w.count * 2 : w.count;
            if (w.type == 0)
            {
                c.gold += count;
            }
            else
            {
                Fragment f = c.fragments.Find(x => x.tid == State.signHero);
                if (f == null)
                {
                    f = new Fragment();
                    f.tid = State.signHero;
                    c.fragments.Add(f);
                }
                f.num += count;
            }
            c.signday++;
            c.issign = 1;
            return _SignReply(c);
        }

        static int _MonthDays()
        {
            return DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        }

        Data_GetSignInfo_R _SignReply(Character c)
        {
            HeroTemplate hero = State.FindTemplate(State.signHero);
            Data_GetSignInfo_R r = new Data_GetSignInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetSignInfo_R.Data();
            r.data.day = c.signday;
            r.data.issign = c.issign;
            r.data.heroid = State.signHero;
            r.data.heroname = hero == null ? "" : hero.name;
            r.data.signinfo = new Data_GetSignInfo_R.signinfo[_MonthDays()];
            for (int i = 0; i < r.data.signinfo.Length; i++)
            {
                SignReward w = State.signRewards[i % State.signRewards.Count];
                Data_GetSignInfo_R.signinfo e = new Data_GetSignInfo_R.signinfo();
                e.id = i + 1;
                e.type = w.type;
                e.count = w.count;
                e.vip = w.vip;
                r.data.signinfo[i] = e;
            }
            return r;
        }
    }
}
