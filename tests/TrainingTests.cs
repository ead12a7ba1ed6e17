/*
 * Tests the training view, which lists 13 heroes, each with either a level-up or a breakthrough
 * button. MaxLevelHero sets hero 512 at its cap of 60, adds 1013 fragments, sets gold, and zeroes
 * clggold. Row finds a row by hid, and OpenTraining logs in and waits for all 13 rows.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using Xunit;

public class TrainingTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    /// <summary>Hero 512 (马司令) at its max level with the given fragments and gold; no online gold.</summary>
    void MaxLevelHero(int fragments, long gold)
    {
        Me.clggold = 0;
        Me.gold = gold;
        Hero h = Me.FindHero(512);
        h.lv = h.maxlv = 60;
        Me.fragments.Add(new Fragment { tid = 1013, num = fragments });
    }

    /// <summary>
    /// First throws if no row carries that hid.
    /// </summary>
    HeroTrain2 Row(int hid) => Host.SceneObjects.Select(o => o.GetComponent<HeroTrain2>()).First(r => r != null && r.hid == hid);

    void OpenTraining()
    {
        EnterGame();
        Tap("train");
        Until(() => Host.FindAll("HeroTrain2(Clone)").Count == 13, "13 training rows");
    }

    [Fact]
    public void ListShowsEveryHeroWithLevelUpOrBreakthroughByLevel()
    {
        MaxLevelHero(0, 5200);
        OpenTraining();
        HeroTrain2 row = Row(509);
        // Hero 509 at level 2 offers level-up for 400. Hero 512 at its cap offers only
        // breakthrough, and it is the only such row.
        Assert.Equal(new[] { "孙引擎", "LV2", "288", "400金币" }, new[] { row.heroname.text, row.herolv.text, row.heropower.text, row.lvupcost.text });
        Assert.True(row.btnlvup.gameObject.activeSelf && !row.btntupo.gameObject.activeSelf);
        Assert.True(Row(512).btntupo.gameObject.activeSelf && !Row(512).btnlvup.gameObject.activeSelf);
        Assert.Single(Host.FindAll("tupo"));
    }

    [Fact]
    public void LevelUpRaisesLevelAndTakesGold()
    {
        // With clggold at 0, the exact result of 5200 - 400 = 4800 can be checked.
        Me.clggold = 0;
        OpenTraining();
        Assert.True(Host.Tap(Row(509).btnlvup.gameObject));
        Until(() => View<MaskView>() != null, "mask");
        Until(() => Row(509).herolv.text == "LV3", "level 3 in the list");
        // At level 3, power rises from 288 to 296 and the next cost is 600.
        Assert.Equal("296", Row(509).heropower.text);
        Assert.Equal("600金币", Row(509).lvupcost.text);
        UntilShows("playerstat/gold  Text=\"4800\"");
        Assert.Equal(4800, Me.gold);
        Assert.True(Sent(4002, "\"heroid\":509"));
    }

    [Fact]
    public void LevelUpRefusedWhenGoldShortOrAtMaxLevel()
    {
        Me.clggold = 0;
        // 300 gold is short of the 400 cost. Later, a maxlv of 2 set on the server makes the
        // server ask for a breakthrough.
        Me.gold = 300;
        OpenTraining();
        Assert.True(Host.Tap(Row(509).btnlvup.gameObject));
        UntilShows("金币不足");
        Assert.Equal(2, Me.FindHero(509).lv);
        Assert.Equal(300, Me.gold);
        Tap("ok");

        Me.gold = 5000;
        Me.FindHero(509).maxlv = 2;
        Assert.True(Host.Tap(Row(509).btnlvup.gameObject));
        UntilShows("请先突破");
        Assert.Equal(2, Me.FindHero(509).lv);
        Assert.Equal(5000, Me.gold);
    }

    [Fact]
    public void BreakthroughShowsCostsThenRaisesMaxLevel()
    {
        MaxLevelHero(12, 5200);
        OpenTraining();
        Tap("tupo");
        UntilShows("tupopanel/dotupo  Text=\"突破\" Button[on]");
        // Costs read have/need: 8 of 6 for tupojh, 12 of 10 fragments, and 3000 gold. Success
        // leaves 2 tupojh, 2 fragments and 2200 gold, and lifts the cap from 60 to 70.
        Assert.Contains("num  Text=\"8/6\"", Screen);
        Assert.Contains("num  Text=\"12/10\"", Screen);
        Assert.Contains("gold  Text=\"3000\"", Screen);
        Tap("dotupo");
        UntilShows("突破成功");
        Until(() => Row(512).btnlvup.gameObject.activeSelf, "level-up button after breakthrough");
        Assert.Null(Host.Find("tupopanel"));
        Hero h = Me.FindHero(512);
        Assert.Equal(70, h.maxlv);
        Assert.Equal(2200, Me.gold);
        Assert.Equal(2, Me.tupojh);
        Assert.Equal(2, Me.fragments.Find(f => f.tid == 1013).num);
    }

    [Fact]
    public void BreakthroughDisabledWhenShortOfItemsAndRefusedWhenShortOfGold()
    {
        MaxLevelHero(3, 5200);
        OpenTraining();
        Tap("tupo");
        UntilShows("tupopanel/dotupo  Text=\"资源不足\" Button[off]");
        // With 3 of 10 fragments, the button is disabled and the count shows in red. With 10
        // fragments but 1000 gold, the server refuses, leaving maxlv and tupojh unchanged.
        Assert.Contains("<color=red>3/10</color>", Screen);

        Tap("closetupo");
        Me.fragments.Find(f => f.tid == 1013).num = 10;
        Me.gold = 1000;
        Tap("tupo");
        UntilShows("dotupo  Text=\"突破\" Button[on]");
        Tap("dotupo");
        UntilShows("金币不足");
        Assert.Equal(60, Me.FindHero(512).maxlv);
        Assert.Equal(8, Me.tupojh);
    }

    [Fact]
    public void CloseReturnsToMainScreen()
    {
        OpenTraining();
        // The main screen's train button is disabled while the view is open and enabled again
        // after it closes.
        Assert.Contains("train  Text=\"训练\" Button[off]", Screen);
        Tap("closetrain");
        Until(() => View<TrainingView>() == null, "training view closed");
        Assert.Contains("train  Text=\"训练\" Button[on]", Screen);
        Assert.Empty(Host.Errors);
    }
}
