// Part of the game-server stand-in: training (hero level-up 4002, breakthrough info 4005, breakthrough 4006).
using LitJson;

namespace GameServer
{
    public partial class Character
    {
        /// <summary>Breakthrough essence (item TupoItemTid) the character holds.</summary>
        public int tupojh;
    }

    public partial class Server
    {
        public const int TupoItemTid = 30001;
        const int LvUpPower = 8;
        const int LvUpCostPerLevel = 200;
        const int TupoLevels = 10;

        /// <summary>
        /// Level +1 for the hero's cost in gold (the request's online gold counts, and is credited on
        /// success); power up, and the next level costs more.
        /// </summary>
        [Cmd(4002)]
        object HeroLvUp(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Hero h = c == null ? null : c.FindHero(Int(req, "heroid"));
            if (h == null)
            {
                return Fail("球员不存在");
            }
            if (h.lv >= h.maxlv)
            {
                return Fail("球员已达等级上限，请先突破");
            }
            long gold = c.gold + System.Math.Max(0, Int(req, "onlinegold"));
            if (gold < h.cost)
            {
                return Fail("金币不足");
            }
            c.gold = gold - h.cost;
            h.lv++;
            h.power += LvUpPower;
            h.cost = h.lv * LvUpCostPerLevel;
            Data_HeroLvUp_R r = new Data_HeroLvUp_R();
            r.result = true;
            r.message = "";
            r.data = new Data_HeroLvUp_R.Data();
            r.data.id = h.id;
            return r;
        }

        [Cmd(4005)]
        object GetTupoInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Hero h = c == null ? null : c.FindHero(Int(req, "heroid"));
            if (h == null)
            {
                return Fail("球员不存在");
            }
            Data_GetTupoInfo_R r = new Data_GetTupoInfo_R();
            r.result = true;
            r.message = "";
            r.data = _TupoCost(c, h);
            return r;
        }

        /// <summary>
        /// Raises the max level by TupoLevels, taking the gold, essence and fragments that 4005 names.
        /// </summary>
        [Cmd(4006)]
        object HeroTupo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Hero h = c == null ? null : c.FindHero(Int(req, "heroid"));
            if (h == null)
            {
                return Fail("球员不存在");
            }
            if (h.lv < h.maxlv)
            {
                return Fail("球员未达等级上限");
            }
            Data_GetTupoInfo_R.Data cost = _TupoCost(c, h);
            long gold = c.gold + System.Math.Max(0, Int(req, "onlinegold"));
            if (gold < cost.goldcost)
            {
                return Fail("金币不足");
            }
            if (cost.jhnum < cost.jhcost || cost.spnum < cost.spcost)
            {
                return Fail("突破材料不足");
            }
            c.gold = gold - cost.goldcost;
            c.tupojh -= cost.jhcost;
            Fragment f = c.fragments.Find(x => x.tid == h.tid);
            if (f != null)
            {
                f.num -= cost.spcost;
                if (f.num <= 0)
                {
                    c.fragments.Remove(f);
                }
            }
            h.maxlv += TupoLevels;
            Data_HeroTupo_R r = new Data_HeroTupo_R();
            r.result = true;
            r.message = "突破成功";
            r.data = new Data_HeroTupo_R.Data();
            return r;
        }

        /// <summary>
        /// Gold maxlv*50, essence maxlv/10, half the template's fragments-to-compose; with what is owned.
        /// </summary>
        Data_GetTupoInfo_R.Data _TupoCost(Character c, Hero h)
        {
            HeroTemplate t = State.FindTemplate(h.tid);
            Fragment f = c.fragments.Find(x => x.tid == h.tid);
            Data_GetTupoInfo_R.Data d = new Data_GetTupoInfo_R.Data();
            d.goldcost = h.maxlv * 50;
            d.jhcost = h.maxlv / 10;
            d.spcost = t == null ? 0 : t.fragneed / 2;
            d.jhnum = c.tupojh;
            d.spnum = f == null ? 0 : f.num;
            d.pos = h.pos;
            d.itemtid = TupoItemTid;
            d.herotid = h.tid;
            return d;
        }
    }
}
