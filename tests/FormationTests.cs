/*
 * Exercises the formation screen for character 101: field slots (DeskHero, keyed by stance), a
 * paged bench (BenchHero), switching formations, saving and bond study. EnterFormation waits for
 * the team strength label so the screen is filled before any lookup. Helpers find slots and bench
 * heroes by stance or name. Tests mix client actions with raw requests to check that the server
 * refuses locked formations, wrong positions, early study results and a second study.
 */
extern alias server;
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using Xunit;

public class FormationTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    void EnterFormation()
    {
        EnterGame();
        Tap("formation");
        UntilView<FormationView>();
        UntilShows("球队实力");
    }

    static List<DeskHero> Slots() => Host.FindAll("DeskHero(Clone)").Select(g => g.GetComponent<DeskHero>()).ToList();
    static DeskHero Slot(string stance) => Slots().Single(d => d.hstance == stance);
    static List<BenchHero> Bench() => Host.FindAll("bench/benchHero(Clone)").Select(g => g.GetComponent<BenchHero>()).ToList();
    static GameObject Bench(string name) => Bench().Single(b => b.heroname.text == name).gameObject;

    [Fact]
    public void ScreenShowsSlotsBenchPagesBondsAndLock()
    {
        // Eight extra forwards make a bench of 10: 8 on page one and 2 on page two.
        for (int i = 0; i < 8; i++)
        {
            Me.heroes.Add(new Hero { id = 900 + i, tid = 1020, pos = 4, power = 200 });
        }
        EnterFormation();
        Assert.Contains("fname  Text=\"4-4-2\"", Screen);
        Assert.Contains("unlock  Text=\"初始阵型\"", Screen);
        Assert.Contains("球队实力 3430", Screen);
        Assert.Equal(11, Slots().Count(d => d.hid != 0));
        Assert.Equal("林射手", Slot("d1").heroname.text);
        Assert.Equal(8, Bench().Count);
        Tap("NextPage");
        Host.Step();
        Assert.Equal(2, Bench().Count);
        // bonds 701 (b1-b3) and 702 (d1, d2) are complete: their slots are marked
        Assert.True(Slot("b1").rimg.enabled && Slot("b1").isrelationopen && Slot("d2").isrelationopen);
        Assert.False(Slot("a").rimg.enabled);
        // 4-3-3 after paging: the bench starts at page 1 again (10 + the c4 midfielder)
        Tap("btnNext");
        Host.Step();
        Assert.Contains("fname  Text=\"4-3-3\"", Screen);
        Assert.Equal(8, Bench().Count);
        Tap("NextPage");
        Host.Step();
        Assert.Equal(3, Bench().Count);
        Tap("btnNext");
        Tap("btnNext");
        Host.Step();
        Assert.Contains("fname  Text=\"4-4-1-1\"", Screen);
        // 4-4-1-1 is locked, so no slots or bench heroes are built.
        Assert.Contains("lock  Image=lock", Screen);
        Assert.Empty(Slots());
        Assert.Empty(Bench());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DragSwapsSamePositionOnly()
    {
        EnterFormation();
        // A same-position swap puts 高炮台 in d1 and 林射手 on the bench. It enables save and breaks
        // bond 702 on d2.
        Assert.True(Host.Drag(Bench("高炮台"), Slot("d1").gameObject));
        Host.Step();
        Assert.Equal("高炮台", Slot("d1").heroname.text);
        Assert.NotNull(Bench("林射手"));
        Assert.Contains("save  Text=\"保存\" Button[on]", Screen);
        Assert.False(Slot("d2").isrelationopen);
        Host.Drag(Slot("c1").gameObject, Slot("c2").gameObject);
        Assert.Equal("吴魔术", Slot("c1").heroname.text);
        Assert.Equal("周大师", Slot("c2").heroname.text);
        // A swap across positions is refused, and d2 keeps its hero.
        Host.Drag(Bench("马司令"), Slot("d2").gameObject);
        UntilShows("不同位置的球员不能互换");
        Assert.Equal("何猎豹", Slot("d2").heroname.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SwitchFormationAndSave()
    {
        EnterFormation();
        Tap("btnNext");
        Host.Step();
        // 4-3-3 opens forward slot d3 empty, so saving is refused until it is filled.
        Assert.Equal(0, Slot("d3").hid);
        Tap("save");
        UntilShows("上场球员不足11人");
        Assert.False(Sent(4003));
        Tap("ok");
        Host.Drag(Bench("高炮台"), Slot("d3").gameObject);
        Tap("save");
        // Waits until a 1004 request follows the first 4003 save, showing the client refreshed
        // after saving.
        Until(() => server.Requests().FindLastIndex(r => r.StartsWith("1004 ")) > server.Requests().FindIndex(r => r.StartsWith("4003 ")) && Sent(4003), "save and refresh");
        Until(() => Globals.It.MainPlayer.proMain.ifid == 2, "the stat reply");
        Host.Run(0.5f);
        Assert.Equal(2, Me.fid);
        Assert.Equal("d3", Me.FindHero(513).st);
        // Hero 509, left off the field, is stored as benched.
        Assert.Equal("z", Me.FindHero(509).st);
        Assert.Equal(2, Globals.It.MainPlayer.proMain.ifid);
        Assert.Contains("fname  Text=\"4-3-3\"", Screen);
        Assert.Equal("高炮台", Slot("d3").heroname.text);
        Assert.Contains("save  Text=\"保存\" Button[off]", Screen);
    }

    [Fact]
    public void SaveRefusesLockedFormationAndWrongPosition()
    {
        EnterFormation();
        // The current slots are sent first with locked fid 4, then with one stance changed to b9
        // and fid 1. Both are refused and leave the server unchanged.
        List<Formationjson> list = Slots().Select(d => new Formationjson { id = d.hid, stance = d.hstance }).ToList();
        Globals.It.SendMsg(new Data_Formation { characterId = 101, herolist = list, fid = 4 }, 4003);
        UntilShows("该阵型尚未解锁");
        Tap("ok");
        list[0].stance = "b9";
        Globals.It.SendMsg(new Data_Formation { characterId = 101, herolist = list, fid = 1 }, 4003);
        UntilShows("球员位置不符");
        Assert.Equal("a", Me.FindHero(501).st);
        Assert.Equal(1, Me.fid);
    }

    static void Pick(string name)
    {
        // Steps first so the picker's hero list exists before it is searched.
        Host.Step();
        Host.Tap(Host.FindAll("Rhero(Clone)").First(g => g.GetComponent<Rhero>().name.text == name));
    }

    [Fact]
    public void BondStudyGivesABondThatMarksTheSlots()
    {
        EnterFormation();
        Tap("relation");
        UntilView<RelationView>();
        UntilShows("二人默契");
        // addnum and subnum switch between two- and three-hero bonds. Back at two, starting with
        // empty seats is refused.
        Tap("addnum");
        Assert.Contains("三人默契", Screen);
        Tap("subnum");
        Tap("start");
        UntilShows("球员不足，请补满后开始培养默契");
        Tap("ok");
        Tap("add");
        Pick("周大师");
        Tap("add#2");
        Pick("吴魔术");
        Tap("start");
        UntilShows("培养中:剩余0m");
        Assert.Equal(new[] { 506, 507 }, Me.study.heroids);
        Assert.Contains("result  Text=\"查看结果\" Button[off]", Screen);
        // 21 host seconds finish the study on the client. Its server start is then moved back 100
        // s so the server also counts it as done.
        Host.Run(21);
        UntilShows("默契培养已完成");
        Me.study.start -= 100;
        Tap("result");
        Relation rel = null;
        // The new bond is found by hero 506, and the dialog must show its template name.
        Until(() => (rel = Me.relations.Find(r => r.heroids.Contains(506))) != null, "bond");
        UntilShows(server.State.relationTemplates.Find(t => t.id == rel.tid).rname);
        Assert.Null(Me.study);
        Tap("ok");
        Until(() => Slot("c1").isrelationopen && Slot("c2").rtid == rel.tid && Slot("c2").rimg.enabled, "bond marks");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StudyRefusesEarlyResultAndSecondStart()
    {
        EnterFormation();
        // A 60 s study starting now is placed in server state, so an early result and a second
        // start must both fail.
        Me.study = new RelationStudy { id = 1, heroids = new[] { 506, 507 }, start = State.Now(), time = 60 };
        Tap("relation");
        UntilShows("培养中:剩余0m");
        Assert.Equal("周大师", Host.Find("mpanel/RelationCard(Clone)/heroinfo/hname").GetComponent<UnityEngine.UI.Text>().text);
        Globals.It.SendMsg(new Data_GetRelationResult { characterId = 101 }, 10004);
        UntilShows("默契培养尚未完成");
        Tap("ok");
        Globals.It.SendMsg(new Data_BeginRelationStudy { characterId = 101, heroids = new List<Rjson> { new Rjson { id = 0, heroid = 508 }, new Rjson { id = 1, heroid = 509 } } }, 10003);
        UntilShows("您的球员正在培养默契中...");
        Assert.Equal(new[] { 506, 507 }, Me.study.heroids);
        Assert.Empty(Me.relations.FindAll(r => r.heroids.Contains(506)));
    }
}
