// Part of the game-server stand-in: server list, login, role, player stat, hero list, fame catalogue, bonds and chat login.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Server time: {time, type} with no wrapper; type echoes the request.
        /// </summary>
        [Cmd(998)]
        object GetServerTime(Session s, JsonData req)
        {
            Data_GetServerTime_R r = new Data_GetServerTime_R();
            r.time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            r.type = Int(req, "type", 0);
            return r;
        }

        /// <summary>
        /// Server list, newest (highest sid) first.
        /// </summary>
        [Cmd(999)]
        object GetServerlist(Session s, JsonData req)
        {
            List<ServerInfo> list = new List<ServerInfo>(State.servers);
            list.Sort((a, b) => b.sid.CompareTo(a.sid));
            Data_GetServerlist_R r = new Data_GetServerlist_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetServerlist_R.Data();
            r.data.serverlist = new Data_GetServerlist_R.serverlist[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                ServerInfo info = list[i];
                Data_GetServerlist_R.serverlist e = new Data_GetServerlist_R.serverlist();
                e.sid = info.sid;
                e.sname = info.sname;
                e.sip = info.sip;
                e.sport = info.sport;
                e.status = info.status;
                e.tuijian = info.tuijian;
                r.data.serverlist[i] = e;
            }
            return r;
        }

        [Cmd(1000)]
        object Register(Session s, JsonData req)
        {
            string uname = (Str(req, "uname") ?? "").Trim();
            string pwd = Str(req, "pwd") ?? "";
            if (uname.Length == 0 || pwd.Length == 0)
            {
                return Fail("用户名和密码不能为空");
            }
            if (State.FindAccountByName(uname) != null)
            {
                return Fail("用户名已存在");
            }
            Account a = new Account();
            a.userId = State.NextId();
            a.uname = uname;
            a.pwd = pwd;
            State.accounts.Add(a);
            s.userId = a.userId;
            s.characterId = 0;
            return _UserReply(a);
        }

        [Cmd(1001)]
        object Login(Session s, JsonData req)
        {
            Account a = State.FindAccountByName((Str(req, "uname") ?? "").Trim());
            if (a == null || a.pwd != (Str(req, "pwd") ?? ""))
            {
                return Fail("用户名或密码错误");
            }
            s.userId = a.userId;
            s.characterId = 0;
            return _UserReply(a);
        }

        Data_UserLogin_R _UserReply(Account a)
        {
            Data_UserLogin_R r = new Data_UserLogin_R();
            r.result = true;
            r.message = "";
            r.data = new Data_UserLogin_R.Data();
            r.data.userId = a.userId;
            return r;
        }

        /// <summary>
        /// Creates the account's character from newRole. A null or empty nickname gets a default name.
        /// </summary>
        [Cmd(1002)]
        object CreateRole(Session s, JsonData req)
        {
            int userId = Int(req, "userId", s.userId);
            Account a = State.FindAccount(userId);
            if (a == null)
            {
                return Fail("账号不存在");
            }
            if (a.characterid != 0 && State.FindCharacter(a.characterid) != null)
            {
                return Fail("角色已存在");
            }
            string name = (Str(req, "nickname") ?? "").Trim();
            if (name.Length == 0)
            {
                name = "球队" + a.userId;
                while (State.FindCharacterByName(name) != null)
                {
                    name = "球队" + State.NextId();
                }
            }
            else if (State.FindCharacterByName(name) != null)
            {
                return Fail("昵称已存在");
            }
            State.CreateCharacter(a, name);
            s.userId = a.userId;
            Data_CreateRole_R r = new Data_CreateRole_R();
            r.result = true;
            r.message = "";
            r.data = new Data_CreateRole_R.Data();
            return r;
        }

        [Cmd(1003)]
        object RoleEnterGame(Session s, JsonData req)
        {
            int userId = Int(req, "userId", s.userId);
            Account a = State.FindAccount(userId);
            if (a == null)
            {
                return Fail("账号不存在");
            }
            s.userId = a.userId;
            Data_RoleEnterGame_R r = new Data_RoleEnterGame_R();
            r.result = true;
            r.message = "";
            r.data = new Data_RoleEnterGame_R.Data();
            Character c = State.FindCharacter(a.characterid);
            if (c == null)
            {
                r.data.hasRole = false;
                r.data.gold = "0";
                r.data.guajigold = "0";
                return r;
            }
            s.characterId = c.characterid;
            r.data.hasRole = true;
            r.data.name = c.name;
            r.data.characterid = c.characterid;
            r.data.level = c.level;
            r.data.exp = c.exp;
            r.data.maxexp = c.maxexp;
            r.data.gold = c.gold.ToString();
            r.data.jjcgold = c.jjcgold;
            r.data.smeltnum = c.smeltnum;
            r.data.power = c.Power();
            r.data.guajigold = c.guajigold.ToString();
            r.data.guajitime = c.guajitime;
            r.data.fid = c.fid;
            r.data.maxfid = c.maxfid;
            r.data.viptype = c.viptype;
            r.data.jxnum = c.jxnum;
            r.data.vipexp = c.vipexp;
            r.data.vipmaxexp = c.vipmaxexp;
            r.data.guidestep = c.guidestep;
            return r;
        }

        /// <summary>
        /// Player stat. The request's onlinegold (gold earned while online) is added first.
        /// </summary>
        [Cmd(1004)]
        object PlayerStat(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            int online = Int(req, "onlinegold", 0);
            if (online > 0)
            {
                c.gold += online;
            }
            return StatReply(c);
        }

        /// <summary>
        /// The 1004 reply for a character (other handlers may reuse it).
        /// </summary>
        public Data_PlayerStat_R StatReply(Character c)
        {
            Data_PlayerStat_R r = new Data_PlayerStat_R();
            r.result = true;
            r.message = "";
            r.data = new Data_PlayerStat_R.Data();
            r.data.rolename = c.name;
            r.data.characterId = c.characterid;
            r.data.level = c.level;
            r.data.exp = c.exp;
            r.data.maxexp = c.maxexp;
            r.data.gold = c.gold.ToString();
            r.data.jjcgold = c.jjcgold;
            r.data.smeltnum = c.smeltnum;
            r.data.power = c.Power();
            r.data.fid = c.fid;
            r.data.maxfid = c.maxfid;
            r.data.clgid = c.clgid;
            r.data.clgcd = c.ClgCdLeft();
            r.data.clgtime = c.clgtime;
            r.data.clgstime = c.clglast > 0
                ? DateTimeOffset.FromUnixTimeSeconds(c.clglast).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                : "";
            r.data.clgname = c.clgname ?? "";
            r.data.clggold = c.clggold;
            r.data.viptype = c.viptype;
            r.data.jxnum = c.jxnum;
            r.data.vipexp = c.vipexp;
            r.data.vipmaxexp = c.vipmaxexp;
            r.data.guidestep = c.guidestep;
            r.data.issign = c.issign;
            return r;
        }

        [Cmd(4001)]
        object GetHeroList(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return HeroListReply(c);
        }

        /// <summary>
        /// The hero list reply (4001, and 4003 which the client parses the same way). rid/rtid/rdata
        /// come from the character's bonds.
        /// </summary>
        public Data_HeroList_R HeroListReply(Character c)
        {
            Data_HeroList_R r = new Data_HeroList_R();
            r.result = true;
            r.message = "";
            r.data = new Data_HeroList_R.Data();
            r.data.herolist = new Data_HeroList_R.herolist[c.heroes.Count];
            for (int i = 0; i < c.heroes.Count; i++)
            {
                Hero h = c.heroes[i];
                Data_HeroList_R.herolist e = new Data_HeroList_R.herolist();
                e.id = h.id;
                e.tid = h.tid;
                e.st = h.st;
                e.pos = h.pos;
                e.lv = h.lv;
                e.maxlv = h.maxlv;
                e.power = h.power;
                e.cost = h.cost;
                e.tl = h.tl;
                e.bp = h.bp;
                Relation rel = c.RelationOf(h.id);
                if (rel != null)
                {
                    e.rid = rel.id;
                    e.rtid = rel.tid;
                    e.rdata = rel.num;
                }
                r.data.herolist[i] = e;
            }
            return r;
        }

        /// <summary>
        /// Fame catalogue: every hero template.
        /// </summary>
        [Cmd(9001)]
        object GetFameInfo(Session s, JsonData req)
        {
            Data_GetFameInfo_R r = new Data_GetFameInfo_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetFameInfo_R.Data();
            r.data.fameinfolist = new Data_GetFameInfo_R.fameinfolist[State.heroTemplates.Count];
            for (int i = 0; i < State.heroTemplates.Count; i++)
            {
                HeroTemplate t = State.heroTemplates[i];
                Data_GetFameInfo_R.fameinfolist e = new Data_GetFameInfo_R.fameinfolist();
                e.tid = t.tid;
                e.hname = t.name;
                e.hpower = t.power;
                r.data.fameinfolist[i] = e;
            }
            return r;
        }

        /// <summary>
        /// Bond templates and the character's own bonds.
        /// </summary>
        [Cmd(10001)]
        object GetRelationTempList(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            Data_GetRelationTempList_R r = new Data_GetRelationTempList_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetRelationTempList_R.Data();
            r.data.relationtemplist = new Data_GetRelationTempList_R.relationtemplist[State.relationTemplates.Count];
            for (int i = 0; i < State.relationTemplates.Count; i++)
            {
                RelationTemplate t = State.relationTemplates[i];
                Data_GetRelationTempList_R.relationtemplist e = new Data_GetRelationTempList_R.relationtemplist();
                e.id = t.id;
                e.rname = t.rname;
                e.des = t.des ?? "";
                e.prob1 = t.prob1;
                e.prob2 = t.prob2;
                e.buffprob = t.buffprob;
                e.type = t.type;
                r.data.relationtemplist[i] = e;
            }
            r.data.myrelationlist = new Data_GetRelationTempList_R.myrelationlist[c.relations.Count];
            for (int i = 0; i < c.relations.Count; i++)
            {
                Relation rel = c.relations[i];
                Data_GetRelationTempList_R.myrelationlist e = new Data_GetRelationTempList_R.myrelationlist();
                e.id = rel.id;
                e.tid = rel.tid;
                e.heroids = rel.heroids ?? new int[0];
                e.num = rel.num;
                r.data.myrelationlist[i] = e;
            }
            return r;
        }

        /// <summary>
        /// Chat login on the chat port: remembers the connection's character.
        /// </summary>
        [Cmd(99001)]
        object LoginChatServer(Session s, JsonData req)
        {
            int id = Int(req, "id", 0);
            if (State.FindCharacter(id) == null)
            {
                return Fail("角色不存在");
            }
            s.characterId = id;
            Data_LoginChatServer_R r = new Data_LoginChatServer_R();
            r.result = true;
            r.message = "";
            r.data = new Data_LoginChatServer_R.Data();
            return r;
        }
    }
}
