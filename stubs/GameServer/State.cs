// Part of the game-server stand-in: the in-memory game state, loaded from the seed JSON.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    public class ServerInfo
    {
        public int sid;
        public string sname;
        public string sip = "127.0.0.1";
        public int sport = 11000;
        public int status;
        public int tuijian;
    }

    public class Account
    {
        public int userId;
        public string uname;
        public string pwd;
        public int characterid;
    }

    /// <summary>
    /// pos: 1 GK, 2 DF, 3 MF, 4 FW. st: the stance ("a", "b1".., "c1".., "d1"..; "z" = benched).
    /// </summary>
    public class Hero
    {
        public int id;
        public int tid;
        public string st = "z";
        public int pos;
        public int lv = 1;
        public int maxlv = 60;
        public int power;
        public int cost;
        public int tl;
        public int bp;
    }

    public class Fragment
    {
        public int tid;
        public int num;
    }

    /// <summary>
    /// One of a character's bonds: template tid, the hero ids (instance ids) it joins, and num (the
    /// bonus in percent).
    /// </summary>
    public class Relation
    {
        public int id;
        public int tid;
        public int[] heroids;
        public int num;
    }

    public class HeroTemplate
    {
        public int tid;
        public string name;
        public int power;
        public int pos;
        public int fragitem;
        public int fragneed;
    }

    /// <summary>
    /// A bond template as the 10001 reply sends it. des holds "%s" for the bonus.
    /// </summary>
    public class RelationTemplate
    {
        public int id;
        public string rname;
        public string des;
        public int prob1;
        public int prob2;
        public int buffprob;
        public int type;
    }

    /// <summary>
    /// A player's character. Features add their own fields in their own files (partial class).
    /// </summary>
    public partial class Character
    {
        public int characterid;
        public int userId;
        public string name;
        public int level = 1;
        public int exp;
        public int maxexp = 100;
        public long gold;
        public int jjcgold;
        public int smeltnum;
        public int fid = 1;
        public int maxfid = 1;
        public int viptype;
        public int vipexp;
        public int vipmaxexp = 100;
        public int jxnum;
        public int guidestep;
        public int issign;

        // challenge (PvE)
        public int clgid;
        public string clgname;
        /// <summary>Cooldown length in seconds after a challenge.</summary>
        public int clgtime;
        /// <summary>Seed only: seconds of cooldown left when the server starts.</summary>
        public int clgcd;
        /// <summary>Unix seconds of the last challenge (0 = none); the cooldown runs from it.</summary>
        public long clglast;
        /// <summary>Online gold per second.</summary>
        public int clggold;

        // idle (offline) gold
        public long guajigold;
        public int guajitime;

        public List<Hero> heroes = new List<Hero>();
        public List<Fragment> fragments = new List<Fragment>();
        public List<Relation> relations = new List<Relation>();

        /// <summary>
        /// Team power: the sum of the power of the heroes on the pitch (stance not "z").
        /// </summary>
        public int Power()
        {
            int sum = 0;
            foreach (Hero h in heroes)
            {
                if (h.st != "z")
                {
                    sum += h.power;
                }
            }
            return sum;
        }

        /// <summary>
        /// Seconds of challenge cooldown left now.
        /// </summary>
        public int ClgCdLeft()
        {
            if (clglast <= 0)
            {
                return 0;
            }
            long left = clglast + clgtime - State.Now();
            return left > 0 ? (int)left : 0;
        }

        public Hero FindHero(int id)
        {
            return heroes.Find(h => h.id == id);
        }

        /// <summary>
        /// The bond a hero belongs to, or null.
        /// </summary>
        public Relation RelationOf(int heroId)
        {
            foreach (Relation r in relations)
            {
                if (r.heroids != null && Array.IndexOf(r.heroids, heroId) >= 0)
                {
                    return r;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The whole server state. Features add their own fields in their own files (partial class).
    /// </summary>
    public partial class State
    {
        public List<ServerInfo> servers = new List<ServerInfo>();
        public List<Account> accounts = new List<Account>();
        public List<Character> characters = new List<Character>();
        public List<HeroTemplate> heroTemplates = new List<HeroTemplate>();
        public List<RelationTemplate> relationTemplates = new List<RelationTemplate>();
        /// <summary>The character a new role starts from (name and ids are set on creation).</summary>
        public Character newRole = new Character();
        /// <summary>The next id handed out by NextId (raised past every id in the seed on load).</summary>
        public int nextId = 1;

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static State Load(string path)
        {
            State state = JsonMapper.ToObject<State>(File.ReadAllText(path));
            state._AfterLoad();
            return state;
        }

        void _AfterLoad()
        {
            int max = nextId - 1;
            foreach (Account a in accounts)
            {
                max = Math.Max(max, a.userId);
            }
            foreach (Character c in characters)
            {
                max = Math.Max(max, c.characterid);
                foreach (Hero h in c.heroes)
                {
                    max = Math.Max(max, h.id);
                }
                foreach (Relation r in c.relations)
                {
                    max = Math.Max(max, r.id);
                }
                if (c.clgcd > 0 && c.clglast == 0)
                {
                    c.clglast = Now() - c.clgtime + c.clgcd;
                }
            }
            nextId = max + 1;
        }

        public int NextId()
        {
            return nextId++;
        }

        public Account FindAccount(int userId)
        {
            return accounts.Find(a => a.userId == userId);
        }

        public Account FindAccountByName(string uname)
        {
            return accounts.Find(a => a.uname == uname);
        }

        public Character FindCharacter(int characterid)
        {
            return characters.Find(c => c.characterid == characterid);
        }

        public Character FindCharacterByName(string name)
        {
            return characters.Find(c => c.name == name);
        }

        public HeroTemplate FindTemplate(int tid)
        {
            return heroTemplates.Find(t => t.tid == tid);
        }

        /// <summary>
        /// A new character for the account, copied from newRole with fresh ids.
        /// </summary>
        public Character CreateCharacter(Account account, string name)
        {
            Character c = JsonMapper.ToObject<Character>(JsonMapper.ToJson(newRole));
            c.characterid = NextId();
            c.userId = account.userId;
            c.name = name;
            Dictionary<int, int> heroIds = new Dictionary<int, int>();
            foreach (Hero h in c.heroes)
            {
                int id = NextId();
                heroIds[h.id] = id;
                h.id = id;
            }
            foreach (Relation r in c.relations)
            {
                r.id = NextId();
                if (r.heroids != null)
                {
                    for (int i = 0; i < r.heroids.Length; i++)
                    {
                        int id;
                        if (heroIds.TryGetValue(r.heroids[i], out id))
                        {
                            r.heroids[i] = id;
                        }
                    }
                }
            }
            characters.Add(c);
            account.characterid = c.characterid;
            return c;
        }
    }
}
