// Part of the game-server stand-in: the arena (opponents, PvP match, ranking by points, reward tiers).
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A seeded arena opponent with its team and bonds (cid is its arena id, not a character).
    /// </summary>
    public class ArenaPlayer
    {
        public int cid;
        public string name;
        public int lv;
        public int jf;
        public int winnum;
        public List<Hero> heroes = new List<Hero>();
        public List<Relation> relations = new List<Relation>();
    }

    /// <summary>
    /// A reward tier: ranks up to maxrank get des.
    /// </summary>
    public class ArenaReward
    {
        public int id;
        public int maxrank;
        public string des;
    }

    public partial class State
    {
        public List<ArenaPlayer> arenaPlayers = new List<ArenaPlayer>();
        public List<ArenaReward> arenaRewards = new List<ArenaReward>();
    }

    public partial class Character
    {
        /// <summary>Arena points, weekly wins and tickets (of 15).</summary>
        public int jjcjf;
        public int jjcwin;
        public int jjcticket = 15;
        /// <summary>The two drawn opponents (arena ids), drawn at jjcdrawn (Unix seconds); they last an hour.</summary>
        public List<int> jjcops = new List<int>();
        public long jjcdrawn;
        /// <summary>The opponent of the match started by 11003 (0 = none).</summary>
        public int jjcfight;
    }

    public partial class Server
    {
        const int ArenaDrawSeconds = 3600;

        [Cmd(11001)]
        object GetArenaInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return _ArenaReply(c);
        }

        /// <summary>
        /// Sign-up: uses a ticket and draws the two opponents nearest in rank (the better one first on a tie).
        /// </summary>
        [Cmd(11002)]
        object GetOpInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.jjcticket <= 0)
            {
                return Fail("挑战次数已用完");
            }
            int myrank = _Rank(c.name);
            List<ArenaPlayer> ops = new List<ArenaPlayer>(State.arenaPlayers);
            ops.Sort((a, b) =>
            {
                int ra = _Rank(a.name), rb = _Rank(b.name);
                int d = Math.Abs(ra - myrank).CompareTo(Math.Abs(rb - myrank));
                return d != 0 ? d : ra.CompareTo(rb);
            });
            if (ops.Count < 2)
            {
                return Fail("暂无对手");
            }
            c.jjcticket--;
            c.jjcops = new List<int> { ops[0].cid, ops[1].cid };
            c.jjcdrawn = State.Now();
            Data_GetOpInfo_R r = new Data_GetOpInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetOpInfo_R.Data();
            r.data.ticket = c.jjcticket;
            r.data.opponentinfo = JsonMapper.ToObject<Data_GetOpInfo_R.opponentinfo[]>(JsonMapper.ToJson(_Opponents(c)));
            return r;
        }

        /// <summary>
        /// Starts the match against one of the drawn opponents: its team, name and bonds.
        /// </summary>
        [Cmd(11003)]
        object GetPvpMatchInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            int opid = Int(req, "opid");
            ArenaPlayer op = State.arenaPlayers.Find(p => p.cid == opid);
            if (op == null || _Opponents(c) == null || !c.jjcops.Contains(opid))
            {
                return Fail("对手不存在,请重新报名");
            }
            if (c.jjcticket <= 0)
            {
                return Fail("挑战次数已用完");
            }
            c.jjcfight = opid;
            Data_GetPvpMatchInfo_R r = new Data_GetPvpMatchInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetPvpMatchInfo_R.Data();
            r.data.opname = op.name;
            r.data.opponentinfo = new Data_GetPvpMatchInfo_R.opponentinfo[op.heroes.Count];
            for (int i = 0; i < op.heroes.Count; i++)
            {
                Hero h = op.heroes[i];
                HeroTemplate t = State.FindTemplate(h.tid);
                Relation rel = op.relations.Find(x => Array.IndexOf(x.heroids, h.id) >= 0);
                Data_GetPvpMatchInfo_R.opponentinfo e = new Data_GetPvpMatchInfo_R.opponentinfo();
                e.id = h.id;
                e.templateid = h.tid;
                e.tl = h.tl;
                e.bp = h.bp;
                e.stance = h.st;
                e.heroname = t == null ? "" : t.name;
                e.pos = h.pos;
                e.rid = rel == null ? 0 : rel.id;
                e.rtid = rel == null ? 0 : rel.tid;
                e.rdata = rel == null ? 0 : rel.num;
                r.data.opponentinfo[i] = e;
            }
            r.data.oprelationlist = JsonMapper.ToObject<Data_GetPvpMatchInfo_R.oprelationlist[]>(JsonMapper.ToJson(op.relations));
            return r;
        }

        /// <summary>
        /// The end of the match started by 11003: a ticket used; a win adds a weekly win and 2 points
        /// (3 from the third weekly win on). The drawn opponents are used up.
        /// </summary>
        [Cmd(11004)]
        object PvpMatchResult(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.jjcfight == 0)
            {
                return Fail("没有进行中的比赛");
            }
            JsonData win = Get(req, "iswin");
            if (win != null && win.IsBoolean && (bool)win)
            {
                c.jjcjf += c.jjcwin <= 1 ? 2 : 3;
                c.jjcwin++;
            }
            c.jjcticket = Math.Max(0, c.jjcticket - 1);
            c.jjcfight = 0;
            c.jjcops.Clear();
            c.jjcdrawn = 0;
            return _ArenaReply(c);
        }

        [Cmd(11005)]
        object GetRankList(Session s, JsonData req)
        {
            if (Me(s, req) == null)
            {
                return Fail("角色不存在");
            }
            List<Data_GetRankList_R.ranklist> list = _Ranking();
            Data_GetRankList_R r = new Data_GetRankList_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetRankList_R.Data();
            r.data.ranklist = list.ToArray();
            return r;
        }

        /// <summary>
        /// The reward tiers (at most 7 shown) and the tier of the player's rank.
        /// </summary>
        [Cmd(11006)]
        object GetJJCRwd(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            int rank = _Rank(c.name);
            ArenaReward mine = State.arenaRewards.Find(x => rank <= x.maxrank);
            Data_GetJJCRwd_R r = new Data_GetJJCRwd_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetJJCRwd_R.Data();
            r.data.myrwd = "我的排名: 第" + rank + "名 (" + (mine == null ? "暂无奖励" : mine.des) + ")";
            r.data.rwdlist = new Data_GetJJCRwd_R.rwdlist[Math.Min(7, State.arenaRewards.Count)];
            for (int i = 0; i < r.data.rwdlist.Length; i++)
            {
                r.data.rwdlist[i] = new Data_GetJJCRwd_R.rwdlist();
                r.data.rwdlist[i].id = State.arenaRewards[i].id;
                r.data.rwdlist[i].des = State.arenaRewards[i].des;
            }
            return r;
        }

        /// <summary>
        /// Everyone in the arena (characters and seeded opponents) by points, ranks from 1.
        /// </summary>
        List<Data_GetRankList_R.ranklist> _Ranking()
        {
            List<Data_GetRankList_R.ranklist> list = new List<Data_GetRankList_R.ranklist>();
            foreach (Character c in State.characters)
            {
                list.Add(new Data_GetRankList_R.ranklist { name = c.name, jf = c.jjcjf, winnum = c.jjcwin });
            }
            foreach (ArenaPlayer p in State.arenaPlayers)
            {
                list.Add(new Data_GetRankList_R.ranklist { name = p.name, jf = p.jf, winnum = p.winnum });
            }
            list.Sort((a, b) => b.jf != a.jf ? b.jf.CompareTo(a.jf) : b.winnum.CompareTo(a.winnum));
            for (int i = 0; i < list.Count; i++)
            {
                list[i].rank = i + 1;
            }
            return list;
        }

        int _Rank(string name)
        {
            return _Ranking().Find(x => x.name == name).rank;
        }

        /// <summary>
        /// The drawn opponents while they last (the hour after the draw, less a second so that the
        /// client's rounded countdown never asks again before they are gone), else null.
        /// </summary>
        List<Data_GetArenaInfo_R.opponentinfo> _Opponents(Character c)
        {
            if (c.jjcops.Count < 2 || State.Now() - c.jjcdrawn >= ArenaDrawSeconds - 1)
            {
                return null;
            }
            List<Data_GetArenaInfo_R.opponentinfo> list = new List<Data_GetArenaInfo_R.opponentinfo>();
            foreach (int cid in c.jjcops)
            {
                ArenaPlayer p = State.arenaPlayers.Find(x => x.cid == cid);
                Data_GetArenaInfo_R.opponentinfo e = new Data_GetArenaInfo_R.opponentinfo();
                e.cid = p.cid;
                e.opname = p.name;
                e.oplv = p.lv;
                e.rank = _Rank(p.name);
                Hero top = null;
                foreach (Hero h in p.heroes)
                {
                    if (h.st != "z")
                    {
                        e.power += h.power;
                        if (top == null || h.power > top.power)
                        {
                            top = h;
                        }
                    }
                }
                HeroTemplate t = State.FindTemplate(top.tid);
                e.heroname = t == null ? "" : t.name;
                e.herotid = top.tid;
                list.Add(e);
            }
            return list;
        }

        Data_GetArenaInfo_R _ArenaReply(Character c)
        {
            List<Data_GetArenaInfo_R.opponentinfo> ops = _Opponents(c);
            Data_GetArenaInfo_R r = new Data_GetArenaInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetArenaInfo_R.Data();
            r.data.winnum = c.jjcwin;
            r.data.jf = c.jjcjf;
            r.data.lswin = c.jjcwin;
            r.data.ticket = c.jjcticket;
            r.data.rank = _Rank(c.name);
            r.data.refreshtime = ops == null ? ""
                : DateTimeOffset.FromUnixTimeSeconds(c.jjcdrawn).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            r.data.opponentinfo = ops == null ? null : ops.ToArray();
            return r;
        }
    }
}
