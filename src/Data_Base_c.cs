/*
 * Defines plain message classes that carry values to and from a server and hold no behaviour of
 * their own. Every request class and every reply class derives from the empty Data_Base, so one
 * base type can stand for any message. Reply classes, marked with an _R suffix, share one shape: a
 * result flag, a message string and a data property typed as a class nested inside that reply.
 * Each reply declares its own nested classes, so classes that look alike in different replies are
 * still distinct types and cannot be assigned to each other.
 */
using System.Collections.Generic;

/// <summary>
/// Has no members and only serves as a common base type, so code can hold or pass any request or
/// reply through a single Data_Base reference.
/// </summary>
public class Data_Base
{
}

//-------------------login.ashx------------
//用户登陆
public class Data_UserLogin : Data_Base
{
    /// <summary>
    /// Both credentials are plain strings, stored exactly as assigned; nothing in this class
    /// checks, trims or encodes them.
    /// </summary>
    public string uname { get; set; }
    public string pwd { get; set; }
}

/// <summary>
/// Reply to the login request; its nested Data carries only a numeric userId, with the same name
/// and type as the userId field on Data_CreateRole and Data_RoleEnterGame.
/// </summary>
public class Data_UserLogin_R : Data_Base
{
    /// <summary>
    /// result and message are independent properties, so nothing here ties a false result to a
    /// non-null message, or a true result to a non-null data.
    /// </summary>
    public bool result { get; set; }
    public string message { get; set; }
    /// <summary>
    /// Reference property with no initialiser, so it stays null unless it is assigned; check it
    /// before reading userId.
    /// </summary>
    public Data data { get; set; }

    public class Data
    {
        public int userId { get; set; }
    }
}


//---------------------對應 connection_server -------------
//创建玩家角色
public class Data_CreateRole : Data_Base
{
    public int userId { get; set; }
    public string nickname { get; set; }

}
public class Data_CreateRole_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    /// <summary>
    /// Declares no members, so this reply's data can only be present or null and carries no values;
    /// all information is in result and message.
    /// </summary>
    public class Data
    {

    }

}

public class Data_RoleEnterGame : Data_Base
{
    public int userId { get; set; }
}

public class Data_RoleEnterGame_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public string name { get; set; }
        public int characterid { get; set; }
        public int level { get; set; }
        public int exp { get; set; }
        public int maxexp { get; set; }
        /// <summary>
        /// gold is a string while jjcgold is an int, so any arithmetic on gold needs a parse first.
        /// </summary>
        public string gold { get; set; }
        public int jjcgold { get; set; }
        public int smeltnum { get; set; }
        public int power { get; set; }
        /// <summary>
        /// The only bool inside this Data; the other flags in this file, such as issign and
        /// isReaded, are ints.
        /// </summary>
        public bool hasRole { get; set; }
        /// <summary>
        /// guajigold is a string while guajitime is an int, the same split as gold and jjcgold
        /// above.
        /// </summary>
        public string  guajigold { get; set; }
         public int  guajitime { get; set; }
        public int fid { get; set; }
        public int maxfid { get; set; }
        public int viptype { get; set; }
        public int jxnum { get; set; }
        public int vipexp { get; set; }
        public int vipmaxexp { get; set; }
        public int guidestep { get; set; }
    }
}
//修改玩家昵称
public class Data_ChangeNickname : Data_Base
{
    /// <summary>
    /// Carries only the new nickname, with no userId or characterId field, unlike most requests
    /// here.
    /// </summary>
    public string nickname { get; set; }
}

public class Data_ChangeNickname_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public string name { get; set; }
    }
}
public class Data_PlayerStat : Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// onlinegold is an int on requests, while the gold values in the replies are strings; the same
    /// int field appears on several other requests below.
    /// </summary>
    public int onlinegold { get; set; }
}
public class Data_PlayerStat_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    

    public class Data
    {
        public string rolename { get; set; }
        public int characterId { get; set; }
        public int level { get; set; }
        public int exp { get; set; }
        public int maxexp { get; set; }
        /// <summary>
        /// gold is a string here as well, while clggold further down is an int.
        /// </summary>
        public string gold { get; set; }
        public int jjcgold { get; set; }
        public int smeltnum { get; set; }
        public int power { get; set; }
        public int  fid { get; set; }
        public int maxfid { get; set; }
        public int clgid { get; set; }
        public int clgcd { get; set; }
        public int clgtime { get; set; }
        /// <summary>
        /// clgstime is a string while clgtime beside it is an int, so the two values cannot be
        /// compared without conversion.
        /// </summary>
        public string clgstime { get; set; }
        public string clgname { get; set; }
        public int clggold { get; set; }
        public int viptype { get; set; }
        public int jxnum { get; set; }
        public int vipexp { get; set; }
        public int vipmaxexp { get; set; }
        public int guidestep { get; set; }
        /// <summary>
        /// An int rather than a bool, so any integer value is kept as assigned.
        /// </summary>
        public int issign { get; set; }
    }
}


public class Data_GetMails : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetMails_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// The property and its nested type share the name maillist; C# allows this, and
        /// Data.maillist is an array of Data_GetMails_R.maillist, null unless assigned.
        /// </summary>
        public maillist[] maillist { get; set; }     
    }

    public class maillist
    {
        public int id { get; set; }
        public string title { get; set; }
        /// <summary>
        /// An int flag, not a bool; code that tests it must compare against a number.
        /// </summary>
        public int isReaded { get; set; }
        public string sendTime { get; set; }
    }

}
public class Data_ReadMail : Data_Base
{
    public int characterId { get; set; }
    public int mailId { get; set; }
}

public class Data_ReadMail_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public int id { get; set; }
        public string title { get; set; }
        public int isReaded { get; set; }
        public string sendTime { get; set; }
        public string content { get; set; }
        public int gold { get; set; }
        public int jjcgold { get; set; }
        /// <summary>
        /// An array of the nested itemids class declared below, with no initialiser, so it stays
        /// null unless assigned.
        /// </summary>
        public itemids[] itemids { get; set; }
        /// <summary>
        /// islingqu is an int flag, like isReaded above.
        /// </summary>
        public int islingqu { get; set; }
    }

    public class itemids
    {
        public int itemtempid { get; set; }
        public int compoundid { get; set; }
        public int count { get; set; }
    }
}
public class Data_DeleteMail : Data_Base
{
    public int characterId { get; set; }
    public int setType { get; set; }
    public int mailId { get; set; }
}

public class Data_LQMailItem : Data_Base
{
    public int characterId { get; set; }
    public int mailId { get; set; }
}

public class Data_HeroList_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
    public class Data
    {
        public herolist[] herolist { get; set; }
    }

    /// <summary>
    /// Separate from Data_Formation_R.herolist despite the shared name; the two classes have
    /// different fields and cannot be assigned to each other.
    /// </summary>
    public class herolist
    {
        public int id { get; set; }
        public int tid { get; set; }
        public string st { get; set; }
        public int pos { get; set; }
        public int lv { get; set; }
        public int maxlv { get; set; }
        public int power { get; set; }
        public int cost { get; set; }
        public int tl { get; set; }
        public int bp { get; set; }
        public int rid { get; set; }
        public int rtid { get; set; }
        public int rdata { get; set; }
    }
}


public class Data_HeroLvUp : Data_Base
{
    public int characterId { get; set; }
    public int heroid { get; set; }
    public int onlinegold { get; set; }
    public int itemid { get; set; }
}

public class Data_HeroLvUp_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public int id { get; set; }
    }
}

public class Data_Formation : Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// A List rather than an array like the replies use; it starts null, so a list must be assigned
    /// before entries can be added.
    /// </summary>
    public List<Formationjson>herolist { get; set; }
    public int fid { get; set; }
    public int maxfid { get; set; }
}

public class Data_Formation_R : Data_Base
{
    public bool result { get; set; }
    
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public herolist[] herolist { get; set; }
    }

    /// <summary>
    /// This herolist spells out fields such as heroname, level and heropower, unlike the herolist
    /// nested in Data_HeroList_R.
    /// </summary>
    public class herolist
    {
        public int id { get; set; }
        public string heroname { get; set; }
        public string stance { get; set; }
        public int pos { get; set; }
        public string photo { get; set; }
        public int level { get; set; }
        public int heropower { get; set; }
        public int cost { get; set; }
        public int herotili { get; set; }
        public int herobipin { get; set; }
    }
}
public class Data_Challenge : Data_Base
{
    public int characterId { get; set; }
    public int challengeid { get; set; }
}

public class Data_Challenge_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// herosinfo is an object that wraps the heroinfo array, so the heroes are one level deeper
        /// than in other replies: data.herosinfo.heroinfo.
        /// </summary>
        public herosinfo herosinfo { get; set; }
        public npcinfo npcinfo { get; set; }
    }
    /// <summary>
    /// Holds only the heroinfo array, which stays null unless assigned.
    /// </summary>
    public class herosinfo
    {
        public heroinfo[] heroinfo { get; set; }
    }
    public class heroinfo
    {
        public int heroid { get; set; }
        public int templateid { get; set; }
        public int tili { get; set; }
        public int bipin { get; set; }
        public string stance { get; set; }
        public string heroname { get; set; }
        public int pos { get; set; }

    }
    public class npcinfo
    {
        public string npcname { get; set; }
        public int id { get; set; }
    }
}
public class Data_MacthResult : Data_Base
{
    public int characterId { get; set; }
    public int challengeid { get; set; }
}
public class Data_MatchResult_R: Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// The reward values are ints, while opentask, openformation and nextclg below are strings.
        /// </summary>
        public int exp { get; set; }
        public int levelgold { get; set; }
        public string opentask { get; set; }
        public string openformation { get; set; }
        public string nextclg { get; set; }
    }
}

public class Data_GetTask : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetTask_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public tasklist[] tasklist { get; set; }
    }

    public class tasklist
    {
        public int id { get; set; }
        public string heroname { get; set; }
        public string taskname { get; set; }
        public string description { get; set; }
        public int time { get; set; }
        public int heroid { get; set; }
        /// <summary>
        /// isstart and ismeet are int flags, not bools.
        /// </summary>
        public int isstart { get; set; }
        public int cd { get; set; }
        public int fragment { get; set; }
        public int ismeet { get; set; }
    }
}
//刷新任务
public class Data_RefreshAllTask : Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// Carries onlinegold alongside characterId, the same pair as on Data_PlayerStat.
    /// </summary>
    public int onlinegold { get; set; }
    
}
//开始任务
public class Data_StartTask : Data_Base
{
    public int characterId { get; set; }
    public int taskid { get; set; }
}
//结束任务
public class Data_EndTask : Data_Base
{
    public int characterId { get; set; }
    public int onlinegold { get; set; }
    public int taskid { get; set; }
}

public class Data_GetTaskAward : Data_Base
{
    public int characterId { get; set; }
    public int taskid { get; set; }
}

//获取名将信息
public class Data_GetFameInfo : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetFameInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public fameinfolist[] fameinfolist { get; set; }
    }

    /// <summary>
    /// Distinct from Data_GetMyFameInfo_R.fameinfolist, which has a different field set; only tid
    /// appears in both.
    /// </summary>
    public class fameinfolist
    {
        public int tid { get; set; }
        public string hname { get; set; }
        public int hpower { get; set; }
    }
}


//获取我的名将信息
public class Data_GetMyFameInfo : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetMyFameInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public fameinfolist[] fameinfolist { get; set; }
    }

    public class fameinfolist
    {
        public int tid { get; set; }
        public int pos { get; set; }
        public string photo { get; set; }
        /// <summary>
        /// isgot is an int flag, stored as assigned.
        /// </summary>
        public int isgot { get; set; }
        public int fnum { get; set; }
        public int itemid { get; set; }
    }
}

public class Data_CompoundHero : Data_Base
{
    public int characterId { get; set; }
    public int itemid { get; set; }
}




//开始羁绊
public class Data_BeginRelationStudy : Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// A List of Rjson items, null until assigned, like the herolist on Data_Formation.
    /// </summary>
    public List<Rjson> heroids { get; set; }
    public int onlinegold { get; set; }
}



//获取当前羁绊学习信息
public class Data_GetRelationStudy : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetRelationStudyInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public int id { get; set; }
        public int isstart { get; set; }
        public int num { get; set; }
        public int cd { get; set; }
        /// <summary>
        /// Each entry is a small object with two ints, carid and heroid, unlike
        /// myrelationlist.heroids further down, which is a plain int array.
        /// </summary>
        public heroids[] heroids { get; set; }
    }

    public class heroids
    {
        public int carid { get; set; }
        public int heroid { get; set; }
    }
}




//(放弃)结束羁绊
public class Data_GetRelationResult : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetRelationResult_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// The reply's Data holds a name, a description and a count, all independent of the
        /// request, which sends only characterId.
        /// </summary>
        public string rname { get; set; }
        public string rdes { get; set; }
        public int num { get; set; }
    }
}

//获取玩家羁绊列表
public class Data_GetRelationTempList : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetRelationTempList_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public relationtemplist[] relationtemplist { get; set; }
        /// <summary>
        /// Two separate arrays in one Data object, each null unless assigned.
        /// </summary>
        public myrelationlist[] myrelationlist {get; set; }
    }

    public class relationtemplist
    {
        public int id { get; set; }
        public string rname { get; set; }
        public string des { get; set; }
        public int prob1 { get; set; }
        public int prob2 { get; set; }
        public int buffprob { get; set; }
        public int type { get; set; }
    }

    public class myrelationlist
    {
        public int id { get; set; }
        public int tid { get; set; }
        /// <summary>
        /// A plain int array, unlike the heroids object array in Data_GetRelationStudyInfo_R.
        /// </summary>
        public int[] heroids { get; set; }
        public int num { get; set; }
    }
}

//获取竞技场界面显示信息
public class Data_GetArenaInfo : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetArenaInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public int winnum { get; set; }
        public int jf { get; set; }
        public int lswin { get; set; }
        public int ticket { get; set; }
        public int rank { get; set; }
        /// <summary>
        /// refreshtime is a string, so code must parse it before using it as a time.
        /// </summary>
        public string refreshtime { get; set; }
        public opponentinfo[] opponentinfo { get; set; }
    }

    /// <summary>
    /// Same fields as Data_GetOpInfo_R.opponentinfo, but a separate nested type, so values of one
    /// cannot be assigned to the other.
    /// </summary>
    public class opponentinfo
    {
        public int cid { get; set; }
        public string opname { get; set; }
        public int oplv { get; set; }
        public int rank { get; set; }
        public int power { get; set; }
        public string heroname { get; set; }
        public int herotid { get; set; }
    }
}

//获取奖励说明
public class Data_GetJJCRwd : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetJJCRwd_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public string myrwd { get; set; }
        public rwdlist[] rwdlist { get; set; }
    }

    public class rwdlist
    {
        public int id { get; set; }
        public string des { get; set; }
    }
}

//获取挑战对手信息
public class Data_GetOpInfo : Data_Base
{
    public int characterId { get; set; }
}

public class Data_GetOpInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// ticket is an int, as in Data_GetArenaInfo_R.Data.
        /// </summary>
        public int ticket { get; set; }
        public opponentinfo[] opponentinfo { get; set; }
    }

    /// <summary>
    /// Same field set as Data_GetArenaInfo_R.opponentinfo, but declared again here as its own type.
    /// </summary>
    public class opponentinfo
    {
        public int cid { get; set; }
        public string opname { get; set; }
        public int oplv { get; set; }
        public int rank { get; set; }
        public int power { get; set; }
        public string heroname { get; set; }
        public int herotid { get; set; }
    }
}

//获取竞技场战斗界面
public class Data_GetPvpMatchInfo : Data_Base
{
    public int characterId { get; set; }
    public int opid { get; set; }
}

public class Data_GetPvpMatchInfo_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        /// <summary>
        /// This opponentinfo has different fields, such as templateid, stance and pos, from the
        /// arena opponentinfo classes above, despite the shared name.
        /// </summary>
        public opponentinfo[] opponentinfo { get; set; }
        public string opname { get; set; }
        public oprelationlist[] oprelationlist { get; set; }
    }

    public class opponentinfo
    {
        public int id { get; set; }
        public int templateid { get; set; }
        public int tl { get; set; }
        public int bp { get; set; }
        public string stance { get; set; }
        public string heroname { get; set; }
        public int pos { get; set; }
        public int rid { get; set; }
        public int rtid { get; set; }
        public int rdata { get; set; }
    }

    /// <summary>
    /// Same fields as Data_GetRelationTempList_R.myrelationlist, but declared again as a separate
    /// type.
    /// </summary>
    public class oprelationlist
    {
        public int id { get; set; }
        public int tid { get; set; }
        public int[] heroids { get; set; }
        public int num { get; set; }
    }

}
//竞技场战斗结算
public class Data_PvpMacthResult : Data_Base
{
    public int characterId { get; set; }
    /// <summary>
    /// iswin is a bool, unlike the int flags used elsewhere in this file.
    /// </summary>
    public bool iswin { get; set; }
}

//获取排行榜
public class Data_GetRankList : Data_Base
{
    public int characterId { get; set; }

}

public class Data_GetRankList_R : Data_Base
{
    public bool result { get; set; }
    public string message { get; set; }
    public Data data { get; set; }

    public class Data
    {
        public ranklist[] ranklist { get; set; }
    }

    public class ranklist
    {
        /// <summary>
        /// The rank field sits on each entry, so this array carries a rank value per entry in
        /// addition to its order.
        /// </summary>
        public int rank { get; set; }
        public string name { get; set; }
        public int jf { get; set; }
        public int winnum { get; set; }
    }
}
//=========================================聊天===
public class Data_LoginChatServer : Data_Base
{
    /// <summary>
    /// This request uses id and placeId rather than the characterId field that most other requests
    /// here carry.
    /// </summary>
    public int id { get; set; }
    public int placeId { get; set; }
}
