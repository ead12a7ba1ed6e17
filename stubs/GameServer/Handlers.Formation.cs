// Part of the game-server stand-in: saving the formation (4003) and the bond study (10002-10004).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A running bond study: the hero ids in card order, its start (unix seconds) and length.
    /// </summary>
    public class RelationStudy
    {
        public int id;
        public int[] heroids;
        public long start;
        public int time;

        public int Left()
        {
            long left = start + time - State.Now();
            return left > 0 ? (int)left : 0;
        }
    }

    public partial class Character
    {
        public RelationStudy study;
    }

    public partial class State
    {
        /// <summary>Seconds of bond study per hero in it.</summary>
        public int studySeconds = 10;
    }

    public partial class Server
    {
        static readonly Random s_Rand = new Random();

        /// <summary>
        /// Saves the 11 sent {id, stance}: each hero's stance letter must match its position
        /// (a GK, b DF, c MF, d FW); every other hero goes to the bench ("z").
        /// </summary>
        [Cmd(4003)]
        object SaveFormation(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            int fid = Int(req, "fid");
            if (fid < 1 || fid > c.maxfid)
            {
                return Fail("该阵型尚未解锁");
            }
            JsonData list = Get(req, "herolist");
            if (list == null || !list.IsArray || list.Count != 11)
            {
                return Fail("上场球员不足11人");
            }
            Dictionary<Hero, string> placed = new Dictionary<Hero, string>();
            foreach (JsonData e in list)
            {
                Hero h = c.FindHero(Int(e, "id"));
                string st = Str(e, "stance") ?? "";
                if (h == null)
                {
                    return Fail("球员不存在");
                }
                if (placed.ContainsKey(h) || placed.ContainsValue(st))
                {
                    return Fail("球员或位置重复");
                }
                if (st.Length == 0 || "abcd".IndexOf(st[0]) + 1 != h.pos)
                {
                    return Fail("球员位置不符");
                }
                placed[h] = st;
            }
            foreach (Hero h in c.heroes)
            {
                string st;
                h.st = placed.TryGetValue(h, out st) ? st : "z";
            }
            c.fid = fid;
            AdvanceGuide(c, 3, 4);
            return HeroListReply(c);
        }

        [Cmd(10002)]
        object GetRelationStudy(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return _StudyReply(c);
        }

        /// <summary>
        /// Starts a study of the sent heroes ({id: card, heroid}), 2 to 5 of them; the request's
        /// onlinegold is added to the gold first.
        /// </summary>
        [Cmd(10003)]
        object BeginRelationStudy(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.study != null)
            {
                return Fail("您的球员正在培养默契中...");
            }
            JsonData list = Get(req, "heroids");
            if (list == null || !list.IsArray || list.Count < 2 || list.Count > 5)
            {
                return Fail("球员不足，请补满后开始培养默契");
            }
            SortedDictionary<int, int> cards = new SortedDictionary<int, int>();
            foreach (JsonData e in list)
            {
                int heroid = Int(e, "heroid");
                if (c.FindHero(heroid) == null)
                {
                    return Fail("球员不存在");
                }
                if (cards.ContainsKey(Int(e, "id")) || cards.ContainsValue(heroid))
                {
                    return Fail("球员重复");
                }
                cards[Int(e, "id")] = heroid;
            }
            c.gold += Math.Max(0, Int(req, "onlinegold"));
            c.study = new RelationStudy();
            c.study.id = State.NextId();
            c.study.heroids = new List<int>(cards.Values).ToArray();
            c.study.start = State.Now();
            c.study.time = State.studySeconds * cards.Count;
            AdvanceGuide(c, 5, 6);
            return _StudyReply(c);
        }

        /// <summary>
        /// Ends a finished study: a bond from a random template joins its heroes (replacing any
        /// bond that held one of them).
        /// </summary>
        [Cmd(10004)]
        object GetRelationResult(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.study == null)
            {
                return Fail("没有正在培养默契的球员");
            }
            if (c.study.Left() > 0)
            {
                return Fail("默契培养尚未完成");
            }
            if (State.relationTemplates.Count == 0)
            {
                return Fail("暂无可获得的默契");
            }
            RelationTemplate t = State.relationTemplates[s_Rand.Next(State.relationTemplates.Count)];
            Relation rel = new Relation();
            rel.id = State.NextId();
            rel.tid = t.id;
            rel.heroids = c.study.heroids;
            rel.num = 3 * rel.heroids.Length + s_Rand.Next(0, 5);
            c.relations.RemoveAll(old => old.heroids != null && Array.Exists(old.heroids, h => Array.IndexOf(rel.heroids, h) >= 0));
            c.relations.Add(rel);
            c.study = null;
            Data_GetRelationResult_R r = new Data_GetRelationResult_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetRelationResult_R.Data();
            r.data.rname = t.rname;
            r.data.rdes = t.des ?? "";
            r.data.num = rel.num;
            return r;
        }

        /// <summary>
        /// The study state: num 2 and no heroes when none runs; cd is the seconds left.
        /// </summary>
        Data_GetRelationStudyInfo_R _StudyReply(Character c)
        {
            Data_GetRelationStudyInfo_R r = new Data_GetRelationStudyInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetRelationStudyInfo_R.Data();
            r.data.num = 2;
            r.data.heroids = new Data_GetRelationStudyInfo_R.heroids[0];
            if (c.study != null)
            {
                r.data.id = c.study.id;
                r.data.isstart = 1;
                r.data.num = c.study.heroids.Length;
                r.data.cd = c.study.Left();
                r.data.heroids = new Data_GetRelationStudyInfo_R.heroids[c.study.heroids.Length];
                for (int i = 0; i < c.study.heroids.Length; i++)
                {
                    r.data.heroids[i] = new Data_GetRelationStudyInfo_R.heroids();
                    r.data.heroids[i].carid = i;
                    r.data.heroids[i].heroid = c.study.heroids[i];
                }
            }
            return r;
        }
    }
}
