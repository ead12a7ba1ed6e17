// Part of the game-server stand-in: the fame hall, the player's state per hero template (9003) and compose (9002).
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Fragments a compose takes: the client's fame hall asks for 50 and enables compose from 50.
        /// </summary>
        public const int ComposeFragments = 50;

        [Cmd(9003)]
        object GetMyFameInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return MyFameReply(c);
        }

        /// <summary>
        /// Makes a hero from 50 fragments of it (itemid = the template's fragment item id).
        /// </summary>
        [Cmd(9002)]
        object CompoundHero(Session s, JsonData req)
        {
            Character c = Me(s, req);
            int itemid = Int(req, "itemid");
            HeroTemplate t = State.heroTemplates.Find(x => x.fragitem == itemid);
            if (c == null || t == null)
            {
                return Fail("球员碎片不存在");
            }
            if (c.heroes.Exists(h => h.tid == t.tid))
            {
                return Fail("球员已拥有");
            }
            Fragment f = c.fragments.Find(x => x.tid == t.tid);
            if (f == null || f.num < ComposeFragments)
            {
                return Fail("碎片不足，无法合成" + t.name);
            }
            f.num -= ComposeFragments;
            Hero hero = new Hero();
            hero.id = State.NextId();
            hero.tid = t.tid;
            hero.pos = t.pos;
            hero.power = t.power;
            hero.cost = 200;
            hero.tl = t.pos == 2 ? 95 : 85;
            hero.bp = t.pos == 4 ? 43 : 33;
            c.heroes.Add(hero);
            AdvanceGuide(c, 2, 3);
            return MyFameReply(c);
        }

        public Data_GetMyFameInfo_R MyFameReply(Character c)
        {
            Data_GetMyFameInfo_R r = new Data_GetMyFameInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetMyFameInfo_R.Data();
            r.data.fameinfolist = new Data_GetMyFameInfo_R.fameinfolist[State.heroTemplates.Count];
            for (int i = 0; i < State.heroTemplates.Count; i++)
            {
                HeroTemplate t = State.heroTemplates[i];
                Fragment f = c.fragments.Find(x => x.tid == t.tid);
                Data_GetMyFameInfo_R.fameinfolist e = new Data_GetMyFameInfo_R.fameinfolist();
                e.tid = t.tid;
                e.pos = t.pos;
                e.photo = "";
                e.isgot = c.heroes.Exists(h => h.tid == t.tid) ? 1 : 0;
                e.fnum = f == null ? 0 : f.num;
                e.itemid = t.fragitem;
                r.data.fameinfolist[i] = e;
            }
            return r;
        }
    }
}
