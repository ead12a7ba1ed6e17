/*
 * Covers the shop's tabs for gold, arena points, souls and gold packs, plus refreshing, the VIP
 * info pages, and jixun. OpenTab opens the shop once, switches tabs, and waits for a known row and
 * then 0.3 s more so taps land on settled rows. Refused taps a buy control, waits for the refusal
 * and dismisses it. Me reads character 101 straight from server state, so tests both set up and
 * inspect balances there.
 */
extern alias server;
using System;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    /// <summary>
    /// Counts the screen lines that contain part, where Screen.Contains would only report whether
    /// any line does.
    /// </summary>
    static int Count(string part) => Screen.Split('\n').Count(l => l.Contains(part));

    void OpenTab(string tab, string shows)
    {
        if (View<ShopView>() == null)
        {
            Tap("shop");
            UntilShows("60k金币");
            Host.Run(0.3f);
        }
        Tap(tab);
        UntilShows(shows);
        Host.Run(0.3f);
    }

    void Refused(string buy, string message)
    {
        Tap(buy);
        UntilShows(message);
        Tap("ok");
        Host.Run(0.2f);
    }

    [Fact]
    public void ShopListsEachCategory()
    {
        EnterGame();
        OpenTab("spTog", "林射手");
        Assert.True(Host.Find("sppanel") != null && Host.Find("jbpanel") == null);
        Assert.Equal(4, Count("HeroSP(Clone)/name"));
        Assert.Contains("HeroSP(Clone)/price  Text=\"1600金币\"", Screen);
        Assert.Contains("Image=zhe8", Screen);
        Assert.Contains("Image=vip5", Screen);
        Assert.Contains("下次刷新时间:", Screen);
        OpenTab("jjcTog", "体力药剂");
        Assert.Contains("JJCItem(Clone)/price  Text=\"50 竞技点\"", Screen);
        Assert.Contains("剩余竞技点：150", Screen);
        OpenTab("rlTog", "罗箭头");
        Assert.Contains("10球魂", Screen);
        Assert.Contains("当前拥有球魂：20", Screen);
        OpenTab("jbTog", "8m金币");
        Assert.Equal(6, Count("Gold(Clone)/gold"));
        // Switching tabs must request categories 2, 3 and 4 with 12001.
        Assert.True(Sent(12001, "\"shopCategory\":2") && Sent(12001, "\"shopCategory\":3") && Sent(12001, "\"shopCategory\":4"));
    }

    [Fact]
    public void BuyWithGoldArenaPointsAndSouls()
    {
        EnterGame();
        OpenTab("spTog", "林射手");
        Tap("HeroSP(Clone)/buy");
        UntilShows("购买成功");
        Until(() => Screen.Contains("HeroSP(Clone)/sold  Image=sold") && Screen.Contains("HeroSP(Clone)/buy  Text=\"购买\" Button[off]"), "bought mark");
        // 5200 less the 1600 price is 3600. The upper bound leaves room for online gold.
        Assert.InRange(Me.gold, 3600, 3700);
        Assert.Equal(5, Me.fragments.Single(f => f.tid == 1015).num);

        OpenTab("jjcTog", "体力药剂");
        Tap("JJCItem(Clone)/buy");
        // The potion takes arena points from 150 to 100. The soul purchase then leaves 10 souls
        // and raises fragment 1018 from 12 to 14.
        UntilShows("剩余竞技点：100");
        Assert.Equal(1, Me.bagitems.Single(i => i.itemid == 30001).num);

        OpenTab("rlTog", "罗箭头");
        Tap("HeroSP(Clone)/buy");
        UntilShows("qhtext  Text=\"剩余球魂：10\"");
        Assert.Contains("hbtext  Text=\"\"", Screen);
        Assert.Equal(14, Me.fragments.Single(f => f.tid == 1018).num);
        Assert.Equal(1, Count("sold  Image=sold"));
    }

    [Fact]
    public void ShortBuysAreRefused()
    {
        EnterGame();
        OpenTab("spTog", "林射手");
        Refused("HeroSP(Clone)/buy#2", "VIP等级不足");
        Refused("HeroSP(Clone)/buy#3", "金币不足");
        OpenTab("jjcTog", "体力药剂");
        Refused("JJCItem(Clone)/buy#3", "竞技点不足");
        OpenTab("rlTog", "罗箭头");
        Refused("HeroSP(Clone)/buy#2", "球魂不足");
        // All of these are refused by the client itself, so no 12002 is ever sent.
        Assert.False(Sent(12002));

        // the server's own checks: gold spent elsewhere, then a buy and a refresh
        OpenTab("spTog", "林射手");
        // Gold is lowered only on the server, so the client lets the buy through and the server
        // refuses it. The same happens for a refresh priced above any balance. Neither may leave a
        // sold mark, fragment 1015 or a shop round.
        Me.gold = 20;
        Refused("HeroSP(Clone)/buy", "金币不足");
        server.State.shopRefreshGold = 100000;
        Refused("refresh", "金币不足");
        Assert.Equal(0, Count("Image=sold"));
        Assert.DoesNotContain(Me.fragments, f => f.tid == 1015);
        Assert.Equal(0, Me.shoprounds[2]);
    }

    [Fact]
    public void RefreshGivesNewRowsAndNextTime()
    {
        EnterGame();
        OpenTab("spTog", "林射手");
        Tap("refresh");
        UntilShows("高炮台");
        Assert.DoesNotContain("何猎豹", Screen);
        // The next refresh is the first of 9, 12, 18 or 21 still ahead today, or 9 if all have
        // passed.
        int next = new[] { 9, 12, 18, 21 }.FirstOrDefault(h => DateTime.Today.AddHours(h) > DateTime.Now, 9);
        Assert.Contains("下次刷新时间:" + next + "点", Screen);
        Assert.InRange(Me.gold, 5150, 5250);
        Assert.True(Sent(12003, "\"shopCategory\":2"));
    }

    [Fact]
    public void VipInfoBrowsesLevels()
    {
        EnterGame();
        Tap("shop");
        UntilShows("60k金币");
        Tap("vipinfo");
        UntilShows("VIP1特权说明");
        // 50 of 200 experience gives the 0.25 slider value.
        Assert.Contains("exptext  Text=\"50/200\"", Screen);
        Assert.Contains("exp  Slider=0.25", Screen);
        Assert.Contains("nextimg  Image=vip2", Screen);
        // Sixteen taps in each direction run past both ends, so the pages must stop at VIP15 and
        // VIP0.
        for (int i = 0; i < 16; i++)
            Tap("VipInfoView(Clone)/next");
        Assert.Contains("VIP15特权说明", Screen);
        Assert.Contains("nextimg  Image=vip15", Screen);
        for (int i = 0; i < 16; i++)
            Tap("VipInfoView(Clone)/prev");
        Assert.Contains("VIP0特权说明", Screen);
        Assert.Contains("每日可集训 1小时", Screen);
    }

    [Fact]
    public void JixunGivesGoldUntilNoneLeft()
    {
        // With one use left, jixun grants 10800 gold, shown as 10.8k. The second tap is refused on
        // the client, so only one 1005 is sent.
        Me.jxnum = 1;
        EnterGame();
        Tap("jixun");
        UntilShows("JixunView(Clone)/viptime  Text=\"1\"");
        Assert.Contains("JixunView(Clone)/viptype  Text=\"1\"", Screen);
        Tap("use");
        UntilShows("got/gold  Text=\"10.8k\"");
        Assert.Contains("slider  Slider=1", Screen);
        Assert.Contains("viptime  Text=\"0\"", Screen);
        Assert.True(Me.gold >= 5200 + 10800 && Me.jxnum == 0);
        Tap("use");
        UntilShows("您剩余的集训时间不足");
        Assert.Single(server.Requests(), r => r.StartsWith("1005 "));
    }

    [Fact]
    public void JixunRefusedByServerWhenNoneLeft()
    {
        EnterGame();
        Tap("jixun");
        UntilShows("viptime  Text=\"3\"");
        // The client still shows three uses while the server has none, so the refusal comes from
        // the server. The gold bound allows only a small change.
        Me.jxnum = 0;
        long gold = Me.gold;
        Tap("use");
        UntilShows("您剩余的集训时间不足");
        Assert.True(Me.gold - gold < 100);
    }
}
