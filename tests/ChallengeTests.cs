/*
 * Drives the match screen end to end against the server state. Each test seeds stamina (tl) and
 * power (bp) for character 101's heroes and challenge 3's heroes under a lock on server.State,
 * enters the game, taps the challenge button and waits for the outcome. Challenge does the seeding
 * and opens MatchView, TextOf reads a label by path, and Count tallies logged server requests by
 * command number. Assertions check both the client screen and the server-side character
 * afterwards, including that result request 3002 is sent once on a win and never on a loss.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTests : GameTest
{
    /// <summary>
    /// Looks the character up on every access, so assertions made after a match see the server's
    /// current values.
    /// </summary>
    Character Me
    {
        get { return server.State.FindCharacter(101); }
    }

    /// <summary>
    /// Sets stamina and power of the player's team and of the current challenge's team, then taps
    /// the main screen's challenge button once its cooldown is over.
    /// </summary>
    void Challenge(int mytl, int mybp, int npctl, int npcbp)
    {
        // Seeding happens under the lock and before EnterGame, so the match the client opens
        // starts from these values.
        lock (server.State)
        {
            Me.heroes.ForEach(h => { h.tl = mytl; h.bp = mybp; });
            server.State.FindChallenge(3).heroes.ForEach(h => { h.tl = npctl; h.bp = npcbp; });
        }
        EnterGame();
        UntilShows("可挑战");
        Tap("challenge");
        UntilView<MatchView>();
    }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Matches the command number followed by a space: for cmd 4001, "4001 {...}" counts but "40010
    /// {...}" does not.
    /// </summary>
    int Count(int cmd)
    {
        return server.Requests().Count(r => r.StartsWith(cmd + " "));
    }

    [Fact]
    public void ChallengeShowsBothTeamsAndRunsTheClock()
    {
        EnterGame();
        UntilShows("可挑战");
        Tap("challenge");
        UntilView<MatchView>();
        // Tapping the button sends request 3001 naming challenge 3.
        Assert.True(Sent(3001, "\"challengeid\":3"));
        Assert.Equal("雷霆队长", TextOf("myname"));
        Assert.Equal("北岸联队", TextOf("npcname"));
        Assert.Equal("01:30", TextOf("lefttime"));
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("MyMatchHero").Length);
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("NpcMatchHero").Length);
        // Once the match view is open, the server records challenge 3 as the one being played.
        Assert.Equal(3, Me.clgplaying);
        Host.Run(5f);
        // After five host seconds the clock is expected to read 01:27.
        Assert.Equal("01:27", TextOf("lefttime"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TirelessTeamsDuelAndPassUntilTimeOut()
    {
        // Huge stamina on both sides with power 1 means every duel deals -1 and nobody tires. Play
        // keeps passing until the clock runs out, which ends in a loss.
        Challenge(100000, 1, 100000, 1);
        // Snapshot of hero-list requests taken while the match runs; the end of the match must add
        // exactly one more.
        int lists = Count(4001);
        UntilShows("MyFighter(Clone)/dmg  Text=\"-1\"");
        UntilShows("NpcFighter(Clone)/dmg  Text=\"-1\"");
        Assert.Contains(TextOf("MyFighter(Clone)/name"), new[] { "周大师", "吴魔术", "郑节拍", "孙引擎" });
        UntilShows("传球!");
        Until(() => Host.Find("lose") != null, "lose panel");
        Assert.Equal("00:00", TextOf("lefttime"));
        Until(() => Count(4001) == lists + 1, "hero list refresh");
        // On a loss no result request goes out, and the battlefield is already gone when the lose
        // panel shows.
        Assert.False(Sent(3002));
        Assert.Null(Host.Find("battlefield"));
        Tap("lose/close");
        Assert.Null(View<MatchView>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WinByBreakthroughsAndGoalShowsRewards()
    {
        // A tireless, strong team against a weak, tired one breaks through and scores for a 1-0
        // win.
        Challenge(100000, 100000, 100, 40);
        int lists = Count(4001);
        UntilShows("突破!");
        UntilShows("进球!");
        Assert.Equal("1", TextOf("myscore"));
        Until(() => Host.Find("win") != null, "win panel");
        // Exactly one result request on a win; the server then grants rewards and unlocks
        // challenge 4 and formation 4.
        Assert.Equal(1, Count(3002));
        Assert.Equal("260", TextOf("win/gotexp"));
        Assert.Equal("开放新阵型", TextOf("win/openformation"));
        Assert.Equal("东港流浪者", TextOf("win/openclg"));
        // A loss leaves experience at 340 (see the loss test), so the 260 reward brings it to 600.
        Assert.Equal(600, Me.exp);
        Assert.Equal(7700, Me.gold);
        Assert.Equal(4, Me.clgid);
        Assert.Equal(4, Me.maxfid);
        Until(() => Count(4001) == lists + 1, "hero list refresh");
        Tap("win/close");
        Assert.Null(View<MatchView>());
        UntilShows("东港流浪者");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LossPanelLeadsToTrainingAndFormation()
    {
        lock (server.State)
        {
            // clgtime is zeroed so the button is ready again when the test replays the challenge
            // after the first loss.
            Me.clgtime = 0;
        }
        Challenge(100, 40, 100000, 100000);
        Until(() => Host.Find("lose") != null, "lose panel");
        Assert.Equal("1", TextOf("npcscore"));
        Assert.False(Sent(3002));
        // Experience is unchanged because no result request was sent.
        Assert.Equal(340, Me.exp);
        Tap("lose/trainheroes");
        UntilView<TrainingView>();
        Assert.Null(View<MatchView>());
        UntilShows("可挑战");
        Tap("challenge");
        UntilView<MatchView>();
        Until(() => Host.Find("lose") != null, "lose panel");
        Tap("lose/changeformation");
        UntilView<FormationView>();
        Assert.Null(View<MatchView>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ServerRefusesChallengeInCooldownAndResultWithoutMatch()
    {
        // Character 102 starts with the button off. The test sends raw requests to check the
        // server's own refusals.
        EnterGame("test2");
        UntilShows("challenge  Text=\"挑战\" Button[off]");
        Globals.It.SendMsg(new Data_Challenge { characterId = 102, challengeid = 2 }, 3001);
        UntilShows("挑战冷却中");
        Tap("ok");
        // A result request without a match in progress is refused and leaves clgid and exp
        // unchanged.
        Globals.It.SendMsg(new Data_MacthResult { characterId = 102, challengeid = 2 }, 3002);
        UntilShows("没有进行中的挑战");
        Character c = server.State.FindCharacter(102);
        Assert.Equal(2, c.clgid);
        Assert.Equal(120, c.exp);
        Assert.Null(View<MatchView>());
    }

    /// <summary>
    /// One striker (4-4-1): the NPC keeper takes the ball, its defender attacks my only forward,
    /// and a pass picks my forward line again while he is the leader.
    /// </summary>
    [Fact]
    public void OneStrikerFormationPlaysToTheEnd()
    {
        lock (server.State)
        {
            // Hero 511 goes to the bench ("z").
            Me.FindHero(511).st = "z";
            Me.heroes.ForEach(h => { h.tl = 1000; h.bp = h.pos == 3 ? 5000 : 1; });
            // Only my midfielders (pos 3) get real power. The NPC keeper (pos 1) is overwhelming,
            // NPC defenders (pos 2) are middling, and the rest are nearly exhausted.
            server.State.FindChallenge(3).heroes.ForEach(h => { h.tl = h.pos == 1 ? 100000 : h.pos == 2 ? 1000 : 10; h.bp = h.pos == 1 ? 100000 : 1; });
        }
        EnterGame();
        UntilShows("可挑战");
        Tap("challenge");
        UntilView<MatchView>();
        // Runs past the 90-second clock before waiting. The NPC score stays 0, so the loss comes
        // from the clock.
        Host.Run(95f);
        Until(() => Host.Find("lose") != null, "lose panel");
        Assert.Equal("0", TextOf("npcscore"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The keeper falls after the last tick of the clock but before the match ends (seed 0: a goal
    /// at 90.5 s of 91), so the clock and the delayed gameover both end the match.
    /// </summary>
    [Fact]
    public void LateGoalEndsTheMatchOnce()
    {
        lock (server.State)
        {
            Me.heroes.ForEach(h => { h.tl = 10000; h.bp = 100; });
            server.State.FindChallenge(3).heroes.ForEach(h => { h.tl = h.pos == 1 ? 3300 : 50; h.bp = 1; });
        }
        EnterGame();
        UntilShows("可挑战");
        // Seeded after entering and right before the tap, so the match's random draws start from
        // seed 0.
        UnityEngine.Random.InitState(0);
        Tap("challenge");
        UntilView<MatchView>();
        Host.Run(95f);
        Until(() => Host.Find("win") != null, "win panel");
        // One more second with a never-true condition gives a second end-of-match path time to
        // fire. The asserts then show only one result request and no message box.
        Host.RunUntil(() => false, 1f);
        Assert.Equal("00:00", TextOf("lefttime"));
        Assert.Equal("1", TextOf("myscore"));
        Assert.Equal(1, Count(3002));
        Assert.Null(View<MessageBoxView>());
        Assert.Equal(4, Me.clgid);
    }

    /// <summary>
    /// Template 1021 has no head art: both midfields are built and duel without heads.
    /// </summary>
    [Fact]
    public void HeroesWithoutHeadArtStillPlay()
    {
        lock (server.State)
        {
            // Adds a template without head art and gives it to every midfielder on both teams.
            server.State.heroTemplates.Add(new HeroTemplate { tid = 1021, name = "无名氏", power = 300, pos = 3 });
            Me.heroes.ForEach(h => h.tid = h.pos == 3 ? 1021 : h.tid);
            server.State.FindChallenge(3).heroes.ForEach(h => h.tid = h.pos == 3 ? 1021 : h.tid);
        }
        Challenge(100000, 1, 100000, 1);
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("MyMatchHero").Length);
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("NpcMatchHero").Length);
        UntilShows("MyFighter(Clone)/name  Text=\"无名氏\"");
        UntilShows("NpcFighter(Clone)/name  Text=\"无名氏\"");
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A benched hero (朱飞翼) in the challenge team stays off the court and out of the duels.
    /// </summary>
    [Fact]
    public void BenchedNpcHeroNeverDuels()
    {
        lock (server.State)
        {
            // Leaves a single NPC midfielder (90306) and adds a benched midfielder with template
            // 1014.
            server.State.FindChallenge(3).heroes.RemoveAll(h => h.pos == 3 && h.id != 90306);
            server.State.FindChallenge(3).heroes.Add(new Hero { id = 90312, tid = 1014, st = "z", pos = 3 });
        }
        UnityEngine.Random.InitState(0);
        Challenge(100000, 1, 100000, 1);
        // Collects every NPC duelist name seen on each poll until the lose panel appears.
        System.Collections.Generic.HashSet<string> duelists = new System.Collections.Generic.HashSet<string>();
        Until(() =>
        {
            Host.FindAll("NpcFighter(Clone)/name").ForEach(n => duelists.Add(n.GetComponent<Text>().text));
            return Host.Find("lose") != null;
        }, "lose panel");
        Assert.Contains("孙引擎", duelists);
        Assert.DoesNotContain("朱飞翼", duelists);
    }
}
