// Part of the game-server stand-in: PvE challenges (the NPC team and the win result).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// One PvE challenge: its NPC team and what a win gives (exp, gold, an unlocked formation fid).
    /// </summary>
    public class Challenge
    {
        public int id;
        public string name;
        public int exp;
        public int gold;
        public int fid;
        public string opentask = "";
        public string openformation = "";
        public List<Hero> heroes = new List<Hero>();
    }

    public partial class State
    {
        public List<Challenge> challenges = new List<Challenge>();

        public Challenge FindChallenge(int id)
        {
            return challenges.Find(x => x.id == id);
        }
    }

    public partial class Character
    {
        /// <summary>The challenge whose match was started by 3001 and not yet won (0 = none).</summary>
        public int clgplaying;
    }

    public partial class Server
    {
        /// <summary>
        /// Starts the character's current challenge: the cooldown runs from now; replies with the NPC team.
        /// </summary>
        [Cmd(3001)]
        object StartChallenge(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            Challenge clg = State.FindChallenge(Int(req, "challengeid"));
            if (clg == null || clg.id != c.clgid)
            {
                return Fail("挑战不存在");
            }
            if (c.ClgCdLeft() > 0)
            {
                return Fail("挑战冷却中,请稍后再来");
            }
            c.clglast = State.Now();
            c.clgplaying = clg.id;
            Data_Challenge_R r = new Data_Challenge_R();
            r.result = true;
            r.message = "";
            r.data = new Data_Challenge_R.Data();
            r.data.npcinfo = new Data_Challenge_R.npcinfo();
            r.data.npcinfo.npcname = clg.name;
            r.data.npcinfo.id = clg.id;
            r.data.herosinfo = new Data_Challenge_R.herosinfo();
            r.data.herosinfo.heroinfo = new Data_Challenge_R.heroinfo[clg.heroes.Count];
            for (int i = 0; i < clg.heroes.Count; i++)
            {
                Hero h = clg.heroes[i];
                HeroTemplate t = State.FindTemplate(h.tid);
                Data_Challenge_R.heroinfo e = new Data_Challenge_R.heroinfo();
                e.heroid = h.id;
                e.templateid = h.tid;
                e.tili = h.tl;
                e.bipin = h.bp;
                e.stance = h.st;
                e.heroname = t == null ? "" : t.name;
                e.pos = h.pos;
                r.data.herosinfo.heroinfo[i] = e;
            }
            return r;
        }

        /// <summary>
        /// A won match of the challenge started by 3001: exp (with level-ups) and gold, the unlocked
        /// formation, and the next challenge opens.
        /// </summary>
        [Cmd(3002)]
        object MatchResult(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            Challenge clg = State.FindChallenge(Int(req, "challengeid"));
            if (clg == null || c.clgplaying != clg.id)
            {
                return Fail("没有进行中的挑战");
            }
            c.clgplaying = 0;
            c.exp += clg.exp;
            while (c.exp >= c.maxexp)
            {
                c.exp -= c.maxexp;
                c.level++;
                c.maxexp += 100;
            }
            c.gold += clg.gold;
            if (clg.fid > c.maxfid)
            {
                c.maxfid = clg.fid;
            }
            Challenge next = State.FindChallenge(clg.id + 1);
            if (next != null)
            {
                c.clgid = next.id;
                c.clgname = next.name;
            }
            Data_MatchResult_R r = new Data_MatchResult_R();
            r.result = true;
            r.message = "";
            r.data = new Data_MatchResult_R.Data();
            r.data.exp = clg.exp;
            r.data.levelgold = clg.gold;
            r.data.opentask = clg.opentask;
            r.data.openformation = clg.openformation;
            r.data.nextclg = next == null ? "已全部通关" : next.name;
            return r;
        }
    }
}
