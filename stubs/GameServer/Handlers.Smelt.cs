// Part of the game-server stand-in: smelt (the fragment list 4007, smelting fragments into souls 4008).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        static readonly Random s_SmeltRandom = new Random();

        [Cmd(4007)]
        object GetSmeltInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            Data_GetSmeltInfo_R r = new Data_GetSmeltInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetSmeltInfo_R.Data();
            r.data.herosplist = c.fragments.ConvertAll(f =>
            {
                Data_GetSmeltInfo_R.herosplist e = new Data_GetSmeltInfo_R.herosplist();
                e.tid = f.tid;
                e.fnum = f.num;
                e.hname = _HeroName(f.tid);
                return e;
            }).ToArray();
            return r;
        }

        /// <summary>
        /// spid holds up to five fragment template ids (0 = empty slot), one fragment each; every
        /// fragment gives 20+viptype to 50 souls.
        /// </summary>
        [Cmd(4008)]
        object SmeltSP(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            JsonData spid = Get(req, "spid");
            Dictionary<int, int> used = new Dictionary<int, int>();
            int count = 0;
            for (int i = 0; spid != null && spid.IsArray && i < spid.Count; i++)
            {
                int tid = spid[i].IsInt ? (int)spid[i] : 0;
                if (tid > 0)
                {
                    used[tid] = (used.ContainsKey(tid) ? used[tid] : 0) + 1;
                    count++;
                }
            }
            if (count == 0)
            {
                return Fail("未放入球员碎片");
            }
            if (count > 5)
            {
                return Fail("一次最多熔炼5个碎片");
            }
            foreach (KeyValuePair<int, int> u in used)
            {
                Fragment f = c.fragments.Find(x => x.tid == u.Key);
                if (f == null || f.num < u.Value)
                {
                    return Fail("球员碎片不足");
                }
            }
            int got = 0;
            foreach (KeyValuePair<int, int> u in used)
            {
                Fragment f = c.fragments.Find(x => x.tid == u.Key);
                f.num -= u.Value;
                if (f.num <= 0)
                {
                    c.fragments.Remove(f);
                }
                for (int i = 0; i < u.Value; i++)
                {
                    got += s_SmeltRandom.Next(Math.Min(20 + c.viptype, 50), 51);
                }
            }
            c.smeltnum += got;
            Data_SmeltSP_R r = new Data_SmeltSP_R();
            r.result = true;
            r.message = "";
            r.data = new Data_SmeltSP_R.Data();
            r.data.herosplist = c.fragments.ConvertAll(f =>
            {
                Data_SmeltSP_R.herosplist e = new Data_SmeltSP_R.herosplist();
                e.tid = f.tid;
                e.fnum = f.num;
                e.hname = _HeroName(f.tid);
                return e;
            }).ToArray();
            r.data.gotnum = got;
            r.data.smeltnum = c.smeltnum;
            return r;
        }

        string _HeroName(int tid)
        {
            HeroTemplate t = State.FindTemplate(tid);
            return t == null ? "" : t.name;
        }
    }
}
