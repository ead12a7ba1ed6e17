/*
 * Tests the hall of fame. Each test sets character 101's fragment count for template 1002, opens
 * FameView and waits for one cell per hero template. Cells steps the host once before reading,
 * Names joins cell names for order checks, and Select taps a cell by name. Tests cover ordering,
 * position filters, selection details, and composing a hero from fragments, including a server
 * refusal when the fragments have dropped.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using Xunit;

public class FameTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    static Fame[] Cells()
    {
        // One step lets the grid catch up with the last tap before cells are read.
        Host.Step();
        return View<FameView>().grid.GetComponentsInChildren<Fame>();
    }

    static string Names(Fame[] cells) => string.Join(",", cells.Select(c => c.heroname.text));

    static void Select(string name) => Assert.True(Host.Tap(Cells().First(c => c.heroname.text == name).gameObject));

    void OpenFame(int fragments = 25)
    {
        // Set before entering, so the fame request made on opening returns this count.
        lock (server.State) Me.fragments.Single(f => f.tid == 1002).num = fragments;
        EnterGame();
        Tap("fame");
        Until(() => View<FameView>() != null && Cells().Length == server.State.heroTemplates.Count, "fame cells");
    }

    [Fact]
    public void HallShowsOwnedThenFragmentsThenTheRest()
    {
        OpenFame();
        Assert.True(Sent(9003, "\"characterId\":101"));
        Fame[] cells = Cells();
        // Owned heroes come first with power shown (the first 13). After them come the fragment
        // holders with blank power, then the rest.
        Assert.Equal(new[] { "王守门", "GK", "300" }, new[] { cells[0].heroname.text, cells[0].pos.text, cells[0].heropower.text });
        Assert.All(cells.Take(13), c => Assert.NotEqual("", c.heropower.text));
        Assert.Equal("李铁壁,罗箭头,赵飞扑", Names(cells.Skip(13).Take(3).ToArray()));
        Assert.Equal(new[] { "GK", "" }, new[] { cells[13].pos.text, cells[13].heropower.text });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FiltersShowOnlyThatPosition()
    {
        OpenFame();
        Tap("gkbtn");
        Assert.Equal("王守门,李铁壁,赵飞扑", Names(Cells()));
        Assert.Contains("FameView(Clone)/gkbtn  Text=\"门将\" Button[off]", Screen);
        Tap("cbbtn");
        Assert.Equal("张铁卫,刘磐石,陈长城,杨闪电,黄钢盾", Names(Cells()));
        Tap("mfbtn");
        // Midfield is checked by count and position label rather than by names.
        Assert.True(Cells().Length == server.State.heroTemplates.Count(t => t.pos == 3) && Cells().All(c => c.pos.text == "MF"));
        Tap("cfbtn");
        Assert.Equal("林射手,何猎豹,高炮台,罗箭头,梁旋风,宋尖刀,萧新星", Names(Cells()));
        Tap("allbtn");
        Assert.Equal(server.State.heroTemplates.Count, Cells().Length);
    }

    [Fact]
    public void SelectShowsFragmentsAndOwnership()
    {
        OpenFame();
        Select("李铁壁");
        Assert.Contains("left/heroname  Text=\"李铁壁\"", Screen);
        // 25 of the 50 needed fragments, so the compose button stays off.
        Assert.Contains("left/fragnum  Text=\"拥有碎片数量：25\"", Screen);
        Assert.Contains("left/des  Text=\"集齐50个碎片，可以合成李铁壁。\"", Screen);
        Assert.Contains("left/btncompose  Text=\"合成\" Button[off]", Screen);
        Select("王守门");
        Assert.Contains("left/textisgot  Text=\"球员已拥有\"", Screen);
        Assert.Equal(0f, Cells().First(c => c.heroname.text == "李铁壁").choose.color.a);
        Assert.Contains("left/btncompose  Text=\"合成\" Button[off]", Screen);
    }

    [Fact]
    public void ComposeAddsTheHeroAndShowsItOwned()
    {
        // 60 fragments against a cost of 50: composing leaves 10 and adds the hero.
        OpenFame(60);
        Select("李铁壁");
        Assert.Contains("left/btncompose  Text=\"合成\" Button[on]", Screen);
        Tap("btncompose");
        UntilShows("恭喜您获得球员<color=red>李铁壁</color>!");
        Assert.True(Sent(9002, "\"itemid\":20002"));
        // Waits for a second hero-list request and for the client list to hold template 1002
        // before checking the order.
        Until(() => server.Requests().Count(r => r.StartsWith("4001 ")) == 2 && Globals.It.MainPlayer.proMain.lHeroList.Exists(h => h.templateid == 1002), "hero list");
        Assert.Equal(10, Me.fragments.Single(f => f.tid == 1002).num);
        Assert.Single(Me.heroes, h => h.tid == 1002);
        Assert.Equal("王守门,李铁壁", Names(Cells().Take(2).ToArray()));
        Assert.Equal("280", Cells()[1].heropower.text);
        Assert.Contains("left/textisgot  Text=\"球员已拥有\"", Screen);

        Tap("btnback");
        Host.Step();
        Assert.Null(View<FameView>());
        Assert.Contains("MainView(Clone)/fame  Text=\"名人堂\" Button[on]", Screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ComposeIsRefusedWhenTheFragmentsAreGone()
    {
        OpenFame(60);
        Select("李铁壁");
        // Fragments drop to 30 on the server after the button was enabled, so only the server's
        // check refuses and nothing changes.
        lock (server.State) Me.fragments.Single(f => f.tid == 1002).num = 30;
        Tap("btncompose");
        UntilShows("碎片不足，无法合成李铁壁");
        Assert.DoesNotContain(Me.heroes, h => h.tid == 1002);
        Assert.Equal(30, Me.fragments.Single(f => f.tid == 1002).num);
    }
}
