/*
 * Exercises the arena screen end to end: standing, sign-up drawing two opponents, choosing one,
 * the PvP match and its result, the ranking, rewards and intro panels, and the server's refusals.
 * Player 101 (test1) starts at rank 3 with 4 wins, 42 points and 12 of 15 tickets, and the
 * assertions count from those numbers. Tests that shape a match first edit heroes, bonds or
 * templates in server.State under a lock on it, and only then open the arena, so the match is
 * built from the edited values. Opponent 2002 is the first drawn choice and 2003 the second.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : GameTest
{
    /// <summary>
    /// Looked up on every use, so assertions read the server's current record of player 101.
    /// </summary>
    Character Me
    {
        get { return server.State.FindCharacter(101); }
    }

    /// <summary>
    /// test1 has 12 tickets; test2 has none, which SignUpWithoutTicketsIsRefused relies on.
    /// </summary>
    void OpenArena(string user = "test1")
    {
        EnterGame(user);
        Tap("arena");
        UntilView<ArenaView>();
    }

    /// <summary>
    /// Signs up and picks the n-th of the two drawn opponents (1 蓝色风暴, 2 红魔军团).
    /// </summary>
    void SignUpAndChoose(int n)
    {
        Tap("signup");
        // Waits for the second opponent's name, so both draws are listed before a choose button is
        // tapped.
        UntilShows("红魔军团");
        Tap("choose#" + n);
    }

    /// <summary>
    /// n counts from 1 over every object matching path, so TextOf("Rank(Clone)/rank", 6) reads the
    /// sixth row.
    /// </summary>
    static string TextOf(string path, int n = 1)
    {
        return Host.FindAll(path)[n - 1].GetComponent<Text>().text;
    }

    int Count(int cmd)
    {
        // Matches the command number followed by a space, so Count(4001) counts requests starting
        // "4001 " but not ones starting 40010.
        return server.Requests().Count(r => r.StartsWith(cmd + " "));
    }

    [Fact]
    public void ArenaShowsMyStanding()
    {
        OpenArena();
        Assert.True(Sent(11001, "\"characterId\":101"));
        Assert.Equal("我的实力:" + Me.Power(), TextOf("mypower"));
        Assert.Equal("3", TextOf("myrank"));
        Assert.Equal("本周4胜 累计42积分", TextOf("mychengji"));
        Assert.Equal("12/15", TextOf("ticket"));
        Assert.Equal("4-4-2", TextOf("myformation"));
        Assert.Equal("王守门", TextOf("hname"));
        Assert.NotNull(Host.Find("signup"));
        Assert.Null(Host.Find("fight"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SignUpDrawsTwoOpponentsAndChoosingShowsOne()
    {
        OpenArena();
        SignUpAndChoose(2);
        Assert.Contains("Opponent(Clone)/name  Text=\"蓝色风暴\"", Screen);
        Assert.Contains("Opponent(Clone)/lv  Text=\"LV 11\"", Screen);
        Assert.Equal("4", TextOf("Opponent(Clone)/rank", 2));
        // Signing up takes one ticket, 12 down to 11, and stores both drawn ids on the server.
        Assert.Equal("11/15", TextOf("ticket"));
        Assert.Equal(11, Me.jjcticket);
        Assert.Equal(new[] { 2002, 2003 }, Me.jjcops);
        // The shown opponent power is the sum of the hero powers of 2003, the second draw picked
        // by SignUpAndChoose(2).
        int power = server.State.arenaPlayers.Find(p => p.cid == 2003).heroes.Sum(h => h.power);
        Assert.Equal("对手实力:" + power, TextOf("oppower"));
        Assert.Equal("梁旋风", TextOf("aghname"));
        Assert.NotNull(Host.Find("chosen"));
        UntilShows("限制时间：59min");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FightPlaysThePvpMatchAndTheArenaComesBackUpdated()
    {
        lock (server.State)
        {
            Me.heroes.ForEach(h => { h.tl = 100000; h.bp = 100000; });
        }
        OpenArena();
        SignUpAndChoose(1);
        Tap("fight");
        UntilView<PvpMatchView>();
        Assert.True(Sent(11003, "\"opid\":2002"));
        Assert.Equal("蓝色风暴", TextOf("PvpMatchView(Clone)/npcname"));
        // Blue fields eleven heroes tagged NpcMatchHero.
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("NpcMatchHero").Length);
        UntilShows("突破!");
        Until(() => Host.Find("PvpMatchView(Clone)/win") != null, "win panel");
        Assert.True(Sent(11004, "\"iswin\":true"));
        Assert.True(Sent(4001) && Count(4001) >= 2);
        // Winning moves rank 3 to 2, wins 4 to 5 and points 42 to 45; tickets go 11 to 10, so the
        // fight takes a second ticket after sign-up.
        Assert.Equal("2", TextOf("ArenaView(Clone)/myrank"));
        Assert.Equal("本周5胜 累计45积分", TextOf("mychengji"));
        Assert.Equal("10/15", TextOf("ticket"));
        Assert.NotNull(Host.Find("signup"));
        Assert.Equal(45, Me.jjcjf);
        Tap("PvpMatchView(Clone)/win/close");
        Assert.Null(View<PvpMatchView>());
        Assert.NotNull(View<ArenaView>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FightWithoutChoiceWarnsAndALossGivesNoPoints()
    {
        lock (server.State)
        {
            // Opponent 2002 is made overwhelming instead, so this match is lost.
            server.State.arenaPlayers.Find(p => p.cid == 2002).heroes.ForEach(h => { h.tl = 100000; h.bp = 100000; });
        }
        OpenArena();
        Tap("signup");
        UntilShows("红魔军团");
        Tap("fight");
        UntilShows("未选择挑战的对手");
        // The warning comes from the client alone: no 11003 request was made.
        Assert.False(Sent(11003));
        Tap("ok");
        Tap("choose#1");
        Tap("fight");
        UntilView<PvpMatchView>();
        Until(() => Host.Find("PvpMatchView(Clone)/lose") != null, "lose panel");
        Assert.True(Sent(11004, "\"iswin\":false"));
        Assert.Equal("1", TextOf("PvpMatchView(Clone)/npcscore"));
        // A loss adds no points (still 42) yet still costs the ticket, 11 to 10.
        Assert.Equal("本周4胜 累计42积分", TextOf("mychengji"));
        Assert.Equal("10/15", TextOf("ticket"));
        Assert.Equal(42, Me.jjcjf);
        Assert.Null(Host.Find("PvpMatchView(Clone)/battlefield"));
    }

    [Fact]
    public void RankingRewardsIntroFormationAndClose()
    {
        OpenArena();
        Tap("ranking");
        UntilShows("草根联队");
        // One row per character plus one per arena player, so the ranking mixes both.
        Assert.Equal(server.State.characters.Count + server.State.arenaPlayers.Count, Host.FindAll("Rank(Clone)").Count);
        Assert.Equal("铁血战队", TextOf("Rank(Clone)/name"));
        Assert.Equal("60", TextOf("Rank(Clone)/jf"));
        Assert.Equal("雷霆队长", TextOf("Rank(Clone)/name", 3));
        Assert.Equal("6", TextOf("Rank(Clone)/rank", 6));
        Assert.Equal("42", TextOf("rankpanel/myjf"));
        Tap("closerank");
        Assert.Null(Host.Find("rankpanel"));
        Tap("rewards");
        UntilShows("竞技点500");
        Assert.Equal("第2-3名: 竞技点300", TextOf("jlpanel/rwd2"));
        // Rank 3 falls in the 2-3 band, so my reward is that band's 300.
        Assert.Equal("我的排名: 第3名 (第2-3名: 竞技点300)", TextOf("jlpanel/myrwd"));
        Tap("closerewards");
        Assert.Null(Host.Find("jlpanel"));
        Tap("intro");
        Assert.NotNull(Host.Find("intropanel"));
        Tap("closeintro");
        Assert.Null(Host.Find("intropanel"));
        Tap("editformation");
        UntilView<FormationView>();
        Assert.Null(View<ArenaView>());
        Tap("FormationView(Clone)/back");
        UntilView<ArenaView>();
        // The formation is unchanged after the round trip through FormationView.
        Assert.Equal("4-4-2", TextOf("myformation"));
        Tap("closearena");
        Assert.Null(View<ArenaView>());
        Assert.Contains("MainView(Clone)/arena  Text=\"竞技场\" Button[on]", Screen);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Refusals, and a draw that runs out: the arena asks once (11001) and offers sign-up again.
    /// </summary>
    [Fact]
    public void ServerRefusesAndAnExpiredDrawIsGone()
    {
        lock (server.State)
        {
            // A draw of 2002 and 2003 already exists, stamped 3595 seconds ago, five seconds short
            // of an hour, so it runs out moments after the arena opens.
            Me.jjcops = new System.Collections.Generic.List<int> { 2002, 2003 };
            Me.jjcdrawn = State.Now() - 3595;
        }
        OpenArena();
        // The fight button is shown instead of sign-up while the draw is live.
        Assert.NotNull(Host.Find("fight"));
        // 2004 is not among the drawn ids, so the server refuses the match.
        Globals.It.SendMsg(new Data_GetPvpMatchInfo { characterId = 101, opid = 2004 }, 11003);
        UntilShows("对手不存在,请重新报名");
        Tap("ok");
        // No match was started, so the result is refused and no points are granted.
        Globals.It.SendMsg(new Data_PvpMacthResult { characterId = 101, iswin = true }, 11004);
        UntilShows("没有进行中的比赛");
        Tap("ok");
        Until(() => Host.Find("signup") != null, "the draw running out");
        // The condition is never true, so this only runs two more seconds of simulated time to
        // catch any extra 11001 request.
        Host.RunUntil(() => false, 2f);
        // Two in all: the request made on opening and the one after the draw ran out.
        Assert.Equal(2, Count(11001));
        Assert.Equal(42, Me.jjcjf);
        // Refused requests leave points at 42 and tickets at 12.
        Assert.Equal(12, Me.jjcticket);
    }

    [Fact]
    public void SignUpWithoutTicketsIsRefused()
    {
        OpenArena("test2");
        Assert.Equal("0/15", TextOf("ticket"));
        Tap("signup");
        UntilShows("挑战次数已用完");
        Assert.Null(Host.Find("fight"));
        // Nothing was drawn for player 102.
        Assert.Empty(server.State.FindCharacter(102).jjcops);
    }

    /// <summary>
    /// The keeper falls after the last tick of the clock but before the match ends (seed 0), so the
    /// clock and the delayed gameover both end the match.
    /// </summary>
    [Fact]
    public void LateGoalSendsOneResult()
    {
        lock (server.State)
        {
            Me.heroes.ForEach(h => { h.tl = 10000; h.bp = 100; });
            server.State.arenaPlayers.Find(p => p.cid == 2003).heroes.ForEach(h => { h.tl = h.pos == 1 ? 3300 : 50; h.bp = 1; });
        }
        OpenArena();
        SignUpAndChoose(2);
        // Seeding just before the fight fixes the match's random rolls, which the late goal
        // depends on.
        UnityEngine.Random.InitState(0);
        Tap("fight");
        UntilView<PvpMatchView>();
        // 95 seconds runs past the match clock, which must read 00:00 afterwards.
        Host.Run(95f);
        Until(() => Host.Find("PvpMatchView(Clone)/win") != null, "win panel");
        Host.RunUntil(() => false, 1f);
        Assert.Equal("00:00", TextOf("lefttime"));
        // Although both the clock and the delayed gameover end the match, exactly one result goes
        // out and no message box follows.
        Assert.Equal(1, Count(11004));
        Assert.Null(View<MessageBoxView>());
        // 12 minus one ticket for sign-up and one for the fight.
        Assert.Equal(10, Me.jjcticket);
    }

    ArenaPlayer Blue
    {
        get { return server.State.arenaPlayers.Find(p => p.cid == 2002); }
    }

    /// <summary>
    /// Opens the arena, picks 2002 with choose#1 and waits for the match view.
    /// </summary>
    void FightBlue()
    {
        OpenArena();
        SignUpAndChoose(1);
        Tap("fight");
        UntilView<PvpMatchView>();
    }

    /// <summary>
    /// One midfielder a side, neither tiring: after a drawn duel the pass picks each lone
    /// midfielder again, until the time runs out.
    /// </summary>
    [Fact]
    public void LoneMidfieldersPassUntilTimeOut()
    {
        lock (server.State)
        {
            // Every pos 3 hero of mine except 506 gets st "z", which benches him, leaving one
            // midfielder; all my heroes get tl 100000 and bp 1.
            Me.heroes.ForEach(h => { h.tl = 100000; h.bp = 1; h.st = h.pos == 3 && h.id != 506 ? "z" : h.st; });
            // Blue keeps only midfielder 200206, one against my one.
            Blue.heroes.RemoveAll(h => h.pos == 3 && h.id != 200206);
            Blue.heroes.ForEach(h => { h.tl = 100000; h.bp = 1; });
        }
        FightBlue();
        UntilShows("传球!");
        Until(() => Host.Find("PvpMatchView(Clone)/lose") != null, "lose panel");
        Assert.True(Sent(11004, "\"iswin\":false"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// One forward (511 benched): the rival keeper stops my midfielder, the ball goes to my
    /// forward line, and my lone forward leads the next duel.
    /// </summary>
    [Fact]
    public void LoneForwardLeadsOnTheForwardLine()
    {
        lock (server.State)
        {
            Me.FindHero(511).st = "z";
            // My midfielders get bp 5000 and everyone else bp 1, while Blue's keeper gets 100000
            // in both stats, so the keeper beats my midfielder.
            Me.heroes.ForEach(h => { h.tl = 1000; h.bp = h.pos == 3 ? 5000 : 1; });
            Blue.heroes.ForEach(h => { h.tl = h.pos == 1 ? 100000 : h.pos == 2 ? 1000 : 10; h.bp = h.pos == 1 ? 100000 : 1; });
        }
        FightBlue();
        // 林射手 appearing as my fighter shows the lone forward took the next duel.
        UntilShows("MyFighter(Clone)/name  Text=\"林射手\"");
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Two-hero bonds of template 4 (type 0) in both midfields, every roll in the band of two
    /// partners: each leader duels beside his one partner.
    /// </summary>
    [Fact]
    public void TwoHeroBondsDuelInPairs()
    {
        lock (server.State)
        {
            RelationTemplate t = server.State.relationTemplates.Find(r => r.id == 4);
            t.prob1 = 0;
            t.prob2 = 99;
            // My bond 702 is cut to 506 and 507, and the other midfielders 508 and 509 are
            // benched, leaving just that pair.
            Me.relations.Find(r => r.id == 702).heroids = new[] { 506, 507 };
            Me.FindHero(508).st = "z";
            Me.FindHero(509).st = "z";
            // Blue's first bond becomes a template 4 bond of 200206 and 200207, and 200208 and
            // 200209 are removed, mirroring my pair.
            Blue.relations[0].tid = 4;
            Blue.relations[0].heroids = new[] { 200206, 200207 };
            Blue.heroes.RemoveAll(h => h.id == 200208 || h.id == 200209);
        }
        FightBlue();
        // Two tagged fighters on each side means each leader duels beside exactly one partner.
        Until(() => GameObject.FindGameObjectsWithTag("MyFighter").Length == 2 && GameObject.FindGameObjectsWithTag("NpcFighter").Length == 2, "duel in pairs");
        Assert.Empty(Host.Errors);
    }
}
