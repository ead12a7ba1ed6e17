/*
 * Keeps the client's copy of the main player's state. Each setter takes the data of one server
 * reply and copies its fields over, and the list setters rebuild their list from scratch, treating
 * a null array as empty. The fame catalogue links the calls together: SetHeroList takes hero names
 * from it by template id, and setMyFameInfoList merges per-player fields into it. setFameInfoList
 * therefore has to run before both of them. UpdateStat also clears bNeedRefresh, and changeunit
 * formats gold amounts for display.
 */
using System.Collections.Generic;

/// <summary>
/// The main player's state, filled from the server replies (Globals.It.MainPlayer.proMain).
/// </summary>
public class PlayerPropertyMain
{
    public int iUserID;
    public int iCharacterId;
    public string sRoleName;
    public int iLevel;
    public float fExp;
    public float fMaxExp;
    /// <summary>
    /// Gold is kept as the decimal string the server sends, not as a number, and it reads "0" until
    /// a reply fills it; guajigold works the same way.
    /// </summary>
    public string iGold = "0";
    public int ijjcgold;
    public int ismeltnum;
    public int iPower;
    public int ifid;
    public int imaxfid;
    public int iviptype;
    public int ijxnum;
    public float fVipExp;
    public float fVipMaxExp;
    public int GuideStep;
    public int issign;
    public string guajigold = "0";
    public int guajitime;
    public int iclgid;
    public int iclgcd;
    public int iclgtime;
    public string sclgstime;
    public string sclgname;
    public int iclggold;
    public int onlinegold;
    public string servertime = string.Empty;
    /// <summary>
    /// UpdateStat clears this flag, and nothing in this class sets it.
    /// </summary>
    public bool bNeedRefresh;
    public int nowHeroid;
    public int nowtaskid;
    public Fame nowfame;

    /// <summary>
    /// Each setter replaces its list with a new object instead of clearing the old one, so a
    /// reference taken before a reload keeps the old entries.
    /// </summary>
    public List<HeroJson> lHeroList = new List<HeroJson>();
    public List<HeroJson> lNpcHeroList = new List<HeroJson>();
    public List<HeroJson> relationhero = new List<HeroJson>();
    public List<MailJson> lMailsList = new List<MailJson>();
    public List<TaskJson> lTaskList = new List<TaskJson>();
    public List<FameInfoJson> lFameInfoList = new List<FameInfoJson>();
    public List<GoldShopJson> lGoldShopList = new List<GoldShopJson>();

    public void SetLogin(Data_UserLogin_R.Data data)
    {
        iUserID = data.userId;
    }

    public void SetRoleEnterGame(Data_RoleEnterGame_R.Data data)
    {
        // The challenge fields, issign and the lists are left untouched here; only UpdateStat and
        // the list setters fill them.
        sRoleName = data.name;
        iCharacterId = data.characterid;
        iLevel = data.level;
        fExp = data.exp;
        fMaxExp = data.maxexp;
        iGold = data.gold;
        ijjcgold = data.jjcgold;
        ismeltnum = data.smeltnum;
        iPower = data.power;
        guajigold = data.guajigold;
        guajitime = data.guajitime;
        ifid = data.fid;
        imaxfid = data.maxfid;
        iviptype = data.viptype;
        ijxnum = data.jxnum;
        fVipExp = data.vipexp;
        fVipMaxExp = data.vipmaxexp;
        GuideStep = data.guidestep;
    }

    /// <summary>
    /// The 1004 reply is the refresh itself, so the pending-refresh flag is cleared here.
    /// </summary>
    public void UpdateStat(Data_PlayerStat_R.Data data)
    {
        // Unlike SetRoleEnterGame, this leaves guajigold and guajitime alone, so they keep the
        // values set when entering the game.
        sRoleName = data.rolename;
        iCharacterId = data.characterId;
        iLevel = data.level;
        fExp = data.exp;
        fMaxExp = data.maxexp;
        iGold = data.gold;
        ijjcgold = data.jjcgold;
        ismeltnum = data.smeltnum;
        iPower = data.power;
        ifid = data.fid;
        imaxfid = data.maxfid;
        iclgid = data.clgid;
        iclgcd = data.clgcd;
        iclgtime = data.clgtime;
        sclgstime = data.clgstime;
        sclgname = data.clgname;
        iclggold = data.clggold;
        iviptype = data.viptype;
        ijxnum = data.jxnum;
        fVipExp = data.vipexp;
        fVipMaxExp = data.vipmaxexp;
        GuideStep = data.guidestep;
        issign = data.issign;
        bNeedRefresh = false;
    }

    /// <summary>
    /// The hero list carries no names: they come from the fame catalogue by template id.
    /// </summary>
    public void SetHeroList(Data_HeroList_R.Data data)
    {
        lHeroList = new List<HeroJson>();
        foreach (Data_HeroList_R.herolist h in data.herolist ?? new Data_HeroList_R.herolist[0])
        {
            // A hero whose template is not in lFameInfoList gets an empty name, which is what
            // happens if setFameInfoList has not run yet.
            FameInfoJson fame = lFameInfoList.Find(f => f.tid == h.tid);
            // nowtili starts equal to tili because the reply carries only tl.
            lHeroList.Add(new HeroJson
            {
                id = h.id, templateid = h.tid, heroname = fame == null ? "" : fame.hname, stance = h.st, pos = h.pos,
                level = h.lv, maxlv = h.maxlv, heropower = h.power, cost = h.cost, tili = h.tl, nowtili = h.tl,
                bipin = h.bp, rid = h.rid, rtid = h.rtid, rdata = h.rdata
            });
        }
    }

    public void SetNpcHeroList(Data_Challenge_R.Data data)
    {
        lNpcHeroList = new List<HeroJson>();
        foreach (Data_Challenge_R.heroinfo h in data.herosinfo.heroinfo)
        {
            // NPC heroes bring their names in the reply, so no catalogue lookup is needed; their
            // level, power and cost are not set.
            lNpcHeroList.Add(new HeroJson
            {
                id = h.heroid, templateid = h.templateid, tili = h.tili, nowtili = h.tili, bipin = h.bipin,
                stance = h.stance, heroname = h.heroname, pos = h.pos
            });
        }
    }

    public void SetMailList(Data_GetMails_R.Data data)
    {
        lMailsList = new List<MailJson>();
        foreach (Data_GetMails_R.maillist m in data.maillist ?? new Data_GetMails_R.maillist[0])
        {
            // These entries hold only headers; content, gold and items are filled in by
            // UpdateMailList when a mail is read.
            lMailsList.Add(new MailJson { id = m.id, title = m.title, isReaded = m.isReaded, sendTime = m.sendTime });
        }
    }

    /// <summary>
    /// Fills the listed mail with the read reply and returns it; the item list is never null.
    /// </summary>
    public MailJson UpdateMailList(Data_ReadMail_R.Data data)
    {
        // The listed entry is updated in place, so the returned object is the same one held in
        // lMailsList; a mail not yet listed is appended.
        MailJson mail = lMailsList.Find(m => m.id == data.id);
        if (mail == null)
        {
            mail = new MailJson { id = data.id };
            lMailsList.Add(mail);
        }
        mail.title = data.title;
        mail.isReaded = data.isReaded;
        mail.sendTime = data.sendTime;
        mail.content = data.content;
        mail.gold = data.gold;
        mail.jjcgold = data.jjcgold;
        mail.islingqu = data.islingqu;
        // The item list is rebuilt on every read, so reading the same mail twice does not
        // duplicate its items.
        mail.litemids = new List<MailJson.itemids>();
        foreach (Data_ReadMail_R.itemids i in data.itemids ?? new Data_ReadMail_R.itemids[0])
        {
            mail.litemids.Add(new MailJson.itemids { itemtempid = i.itemtempid, compoundid = i.compoundid, count = i.count });
        }
        return mail;
    }

    public void setTaskList(Data_GetTask_R.Data data)
    {
        lTaskList = new List<TaskJson>();
        foreach (Data_GetTask_R.tasklist t in data.tasklist ?? new Data_GetTask_R.tasklist[0])
        {
            lTaskList.Add(new TaskJson
            {
                id = t.id, heroname = t.heroname, taskname = t.taskname, description = t.description, time = t.time,
                heroid = t.heroid, isstart = t.isstart, cd = t.cd, fragment = t.fragment, ismeet = t.ismeet
            });
        }
    }

    public void setFameInfoList(Data_GetFameInfo_R.Data data)
    {
        // Replacing the list drops the pos, isgot, fnum and itemid values merged in by
        // setMyFameInfoList, so that call must come after this one.
        lFameInfoList = new List<FameInfoJson>();
        foreach (Data_GetFameInfo_R.fameinfolist f in data.fameinfolist ?? new Data_GetFameInfo_R.fameinfolist[0])
        {
            lFameInfoList.Add(new FameInfoJson { tid = f.tid, hname = f.hname, hpower = f.hpower });
        }
    }

    /// <summary>
    /// Merges the player's own state into the catalogue entries by template id.
    /// </summary>
    public void setMyFameInfoList(Data_GetMyFameInfo_R.Data data)
    {
        foreach (Data_GetMyFameInfo_R.fameinfolist f in data.fameinfolist ?? new Data_GetMyFameInfo_R.fameinfolist[0])
        {
            FameInfoJson fame = lFameInfoList.Find(x => x.tid == f.tid);
            if (fame == null)
            {
                // A template missing from the catalogue is added with only these four fields, so
                // its hname and hpower stay unset.
                fame = new FameInfoJson { tid = f.tid };
                lFameInfoList.Add(fame);
            }
            fame.pos = f.pos;
            fame.isgot = f.isgot;
            fame.fnum = f.fnum;
            fame.itemid = f.itemid;
        }
    }

    public void setGoldShopList(Data_GetShopInfo_R.Data data)
    {
        lGoldShopList = new List<GoldShopJson>();
        foreach (Data_GetShopInfo_R.shopinfo s in data.shopinfo ?? new Data_GetShopInfo_R.shopinfo[0])
        {
            lGoldShopList.Add(new GoldShopJson { id = s.id, price = s.price, gold = s.gold });
        }
    }

    /// <summary>
    /// Gold as the UI writes it: 9999 as is, 20000 as "20k", 1500000 as "1.5m".
    /// </summary>
    public string changeunit(long gold)
    {
        // Both scaled branches keep at most one decimal and always use '.', whatever the locale:
        // 1500000 gives "1.5m", 12340 gives "12.3k", and 999999 rounds up to "1000k" rather than
        // "1m".
        if (gold >= 1000000)
            return (gold / 1000000.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "m";
        if (gold >= 10000)
            return (gold / 1000.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "k";
        // Amounts below 10000, negatives included, come back as the plain integer.
        return gold.ToString();
    }
}
