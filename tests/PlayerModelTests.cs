/*
 * Unit tests on PlayerPropertyMain using hand-built reply data, with no host or server. They cover
 * stat updates, hero lists joined to the fame list, gold formatting, and read-mail updates.
 */
using Xunit;

public class PlayerModelTests
{
    [Fact]
    public void UpdateStatClearsPendingRefresh()
    {
        PlayerPropertyMain pro = new PlayerPropertyMain { bNeedRefresh = true };
        // Gold arrives as a string and is kept unchanged in iGold. The update also clears
        // bNeedRefresh.
        pro.UpdateStat(new Data_PlayerStat_R.Data { rolename = "甲", characterId = 7, gold = "120" });
        Assert.False(pro.bNeedRefresh);
        Assert.Equal(7, pro.iCharacterId);
        Assert.Equal("120", pro.iGold);
    }

    [Fact]
    public void HeroListTakesNamesFromFameListAndFullStamina()
    {
        PlayerPropertyMain pro = new PlayerPropertyMain();
        pro.setFameInfoList(new Data_GetFameInfo_R.Data { fameinfolist = new[] { new Data_GetFameInfo_R.fameinfolist { tid = 1001, hname = "门将甲", hpower = 90 } } });
        // The hero name comes from the fame entry with the same tid, and nowtili starts at tl.
        // Setting the list again resets a lowered nowtili back to 80.
        pro.SetHeroList(new Data_HeroList_R.Data { herolist = new[] { new Data_HeroList_R.herolist { id = 5, tid = 1001, st = "a", tl = 80 } } });
        HeroJson hero = pro.lHeroList[0];
        Assert.Equal("门将甲", hero.heroname);
        Assert.Equal(80, hero.nowtili);
        hero.nowtili = 10;
        pro.SetHeroList(new Data_HeroList_R.Data { herolist = new[] { new Data_HeroList_R.herolist { id = 5, tid = 1001, st = "a", tl = 80 } } });
        Assert.Equal(80, pro.lHeroList[0].nowtili);
    }

    [Fact]
    public void ChangeunitWritesGoldLikeTheFixedTexts()
    {
        PlayerPropertyMain pro = new PlayerPropertyMain();
        // 9999 stays whole, 20000 and 12500 become 20k and 12.5k, 1000000 becomes 1m, and 1500000
        // becomes 1.5m.
        Assert.Equal("9999", pro.changeunit(9999));
        Assert.Equal("20k", pro.changeunit(20000));
        Assert.Equal("12.5k", pro.changeunit(12500));
        Assert.Equal("1m", pro.changeunit(1000000));
        Assert.Equal("1.5m", pro.changeunit(1500000));
    }

    [Fact]
    public void ReadMailKeepsAnItemListEvenWithoutItems()
    {
        PlayerPropertyMain pro = new PlayerPropertyMain();
        pro.SetMailList(new Data_GetMails_R.Data { maillist = new[] { new Data_GetMails_R.maillist { id = 3, title = "t" } } });
        // The stored entry is updated and that same object is returned. litemids is an empty list
        // when the reply has no items.
        MailJson mail = pro.UpdateMailList(new Data_ReadMail_R.Data { id = 3, title = "t", isReaded = 1, content = "c" });
        Assert.Same(pro.lMailsList[0], mail);
        Assert.Equal(1, mail.isReaded);
        Assert.Empty(mail.litemids);
    }
}
