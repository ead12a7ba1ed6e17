/*
 * Drives the client through the activity and sign-in screens and checks both what is drawn and
 * what the server recorded. Each test starts with EnterGame, taps named objects, waits with Until
 * or UntilShows, then asserts either on Screen, whose lines read as a path, two spaces, then a
 * component and its value, or on the server's Character 101, reached through the server extern
 * alias. The sign-in tests also post Data_SignUp straight through Globals.It.SendMsg with command
 * 14002, bypassing the buttons, to check that the server refuses a second sign-in and any day
 * other than today.
 */
extern alias server;
using System;
using EngineHost;
using server::GameServer;
using UnityEngine.UI;
using Xunit;

public class ActivityTests : GameTest
{
    /// <summary>
    /// Reads the Text of what Host.Find returns; the tests add #n to a path to mean the nth match,
    /// so Sign(Clone)/count#5 is the count label of day 5.
    /// </summary>
    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void ActivitiesShowInfoRewardsAndGoToShop()
    {
        EnterGame();
        Tap("activity");
        UntilShows("FActivity(Clone)/title  Text=\"停服维护公告\"");
        // The grid holds three activity entries, and the notice is the one shown first.
        Assert.Equal(3, Host.FindAll("fgrid/FActivity(Clone)").Count);

        // The second entry carries rewards: its detail lists reward icons (5000 and x10), shows
        // lingqu and hides go.
        Tap("FActivity(Clone)#2");
        Assert.Contains("title  Text=\"开服七天乐\"", Screen);
        Assert.Contains("content  Text=\"开服七天内登录即可领取金币和球星碎片。\"", Screen);
        Assert.Contains("bgpanel  Image=activity_reward", Screen);
        Assert.Contains("itemsgrid/RwdIcon(Clone)/count  Text=\"5000\"", Screen);
        Assert.Contains("itemsgrid/RwdIcon(Clone)/count  Text=\"x10\"", Screen);
        Assert.NotNull(Host.Find("ActivityView(Clone)/lingqu"));
        Assert.Null(Host.Find("ActivityView(Clone)/go"));

        Tap("FActivity(Clone)#1");
        // Gives the view a tenth of a second of simulated time to rebuild before the first entry's
        // detail is checked.
        Host.Run(0.1f);
        Assert.Contains("bgpanel  Image=activity_notice", Screen);
        Assert.Empty(Host.FindAll("itemsgrid/RwdIcon(Clone)"));
        Assert.Null(Host.Find("ActivityView(Clone)/lingqu"));
        // go on the notice opens the gold shop, seen as request 12001 with shopCategory 1.
        Tap("ActivityView(Clone)/go");
        Until(() => Sent(12001, "\"shopCategory\":1"), "gold shop request");

        Tap("ActivityView(Clone)/close");
        Assert.Null(View<ActivityView>());
        Assert.NotNull(View<MainView>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SignInfoShowsSignedDaysTodayAndComingRewards()
    {
        EnterGame();
        Tap("sign");
        UntilShows("本月签到球员:罗箭头");
        // One cell per day of the current month, so the expected count follows the run date, e.g.
        // 31 in January.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), Host.FindAll("grid/Sign(Clone)").Count);
        Assert.Equal("4", TextOf("Sign(Clone)/daynum#4"));
        Assert.Equal("sign_signed", Host.Find("Sign(Clone)#4").GetComponent<Image>().sprite.name);
        // Day 4 shows sign_signed and exactly one cell, day 5, is tappable, so player 101 has four
        // days signed and day 5 is today.
        Assert.Single(Host.FindAll("Sign(Clone)"), g => g.GetComponent<Button>().interactable);
        Assert.True(Host.Find("Sign(Clone)#5").GetComponent<Button>().interactable);
        Assert.Equal("2000金币", TextOf("Sign(Clone)/count#5"));
        Assert.Equal("V1", TextOf("Sign(Clone)/vipmark/viptext#1"));
        Assert.Equal("碎片*10", TextOf("Sign(Clone)/num#7"));
        Assert.Equal("sign_sp", Host.Find("Sign(Clone)#7").GetComponent<Image>().sprite.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SignTodayAddsRewardOnce()
    {
        EnterGame();
        Character c = server.State.FindCharacter(101);
        Tap("sign");
        UntilShows("本月签到球员");
        long before = c.gold;
        Tap("Sign(Clone)#5");
        Until(() => TextOf("Sign(Clone)/daynum#5") == "5", "today shown signed");
        Assert.Equal(before + 4000, c.gold); // VIP 1 doubles day 5's 2000
        Assert.Equal(1, c.issign);
        Assert.DoesNotContain(Host.FindAll("Sign(Clone)"), g => g.GetComponent<Button>().interactable);
        // Also waits for the main screen: the gold label catches up and signimg is hidden once
        // today is signed.
        Until(() => long.Parse(TextOf("playerstat/gold")) >= before + 4000
            && !Host.Find("playerstat/signimg").GetComponent<Image>().enabled, "main screen refreshed");

        // A second sign-in posted straight to the server; after the refusal text, gold must be
        // unchanged and signday still 5.
        Globals.It.SendMsg(new Data_SignUp { characterId = 101, dayid = 6 }, 14002);
        UntilShows("今天已经签到过了");
        Assert.Equal(before + 4000, c.gold);
        Assert.Equal(5, c.signday);
    }

    [Fact]
    public void SigningAnotherDayIsRefused()
    {
        EnterGame();
        Character c = server.State.FindCharacter(101);
        long before = c.gold;
        // Day 7 is not today (day 5 is), so no gold is added and issign stays 0.
        Globals.It.SendMsg(new Data_SignUp { characterId = 101, dayid = 7 }, 14002);
        UntilShows("只能签到今天");
        Assert.Equal(before, c.gold);
        Assert.Equal(0, c.issign);
    }
}
