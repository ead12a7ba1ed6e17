/*
 * Drives the login screens end to end through the game client and the in-process server reached
 * through the server alias. Each test waits for on-screen text or a view to appear, taps named
 * controls, and then checks client globals, saved preferences, the requests the server received,
 * and server state. Every tap depends on the wait before it having let its target appear, so the
 * Until calls must stay ahead of the taps they guard.
 */
extern alias server;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void ServerListChoosesAndRemembersAServer()
    {
        // The default server shown is number 12. Tapping choose opens the list with one header for
        // servers 1-10 and one for 11-12.
        UntilShows("servername  Text=\"12服");
        Tap("choose");
        UntilShows("tjrightgrid/ServerTitle(Clone)/name  Text=\"6服");
        Assert.Contains("Text=\"1-10服\"", Screen);
        Assert.Contains("Text=\"11-12服\"", Screen);
        // Picking a header and then its first row selects server 10. This must repoint both the
        // game connection and the chat connection before entering.
        Tap("ServerTitles(Clone)#2");
        UntilShows("rightgrid/ServerTitle(Clone)/name  Text=\"1服");
        Tap("rightgrid/ServerTitle(Clone)#1");
        UntilShows("servername  Text=\"10服");
        Assert.Equal("127.0.0.1", Globals.It.NetManager.sIP);
        Assert.Equal(11010, Globals.It.ChatNetManager.iPort);
        Tap("enter");
        UntilView<DengluView>();
        // Entering stores the chosen server number under KEY_LASTLOGIN. Rebuilding the scene reads
        // it back, so the list opens on server 10 instead of the default 12.
        Assert.Equal(10, PlayerPrefs.GetInt("KEY_LASTLOGIN"));

        Scene.Build();
        UntilShows("servername  Text=\"10服");
    }

    [Fact]
    public void RegisterCreatesARoleAndEntersTheGame()
    {
        UntilShows("servername  Text=\"12");
        Tap("enter");
        UntilView<DengluView>();
        // Registering test1 must show the name-taken message. The second attempt uses a fresh name
        // and goes through.
        Host.Type("username", "test1");
        Host.Type("password", "x");
        Tap("register");
        UntilShows("用户名已存在");
        Tap("MessageBoxView(Clone)/ok");
        Host.Type("username", "newbie");
        Tap("register");
        // Registration alone must reach the main screen. Requests 1002 and 1003 go out on the way,
        // 1004 is waited for, and the server must then hold the new account.
        Until(() => View<MainView>() != null && Sent(1004), "main screen");
        Assert.True(Sent(1002) && Sent(1003));
        Assert.NotNull(server.State.FindAccountByName("newbie"));
    }

    [Fact]
    public void LoginShowsThePlayerOnTheMainScreen()
    {
        UntilShows("servername  Text=\"12");
        Tap("enter");
        UntilView<DengluView>();
        Host.Type("username", "test1");
        Host.Type("password", "wrong");
        Tap("login");
        // A wrong password must raise the error box. Once that box is dismissed, EnterGame
        // performs a proper login.
        UntilShows("用户名或密码错误");
        Tap("MessageBoxView(Clone)/ok");
        EnterGame();
        Assert.True(Sent(9001) && Sent(4001) && Sent(10001));
        // The club name and challenge state are waited for one at a time. The remaining panel
        // fields are then read from a single Screen snapshot.
        UntilShows("playerstat/clgname  Text=\"北岸联队\"");
        UntilShows("playerstat/clgcd  Text=\"可挑战\"");
        string screen = Screen;
        Assert.Contains("playerstat/name  Text=\"雷霆队长\"", screen);
        Assert.Contains("playerstat/level  Text=\"12\"", screen);
        Assert.Contains("playerstat/power  Text=\"3430\"", screen);
        Assert.Contains("playerstat/vipimg  Image=vip1", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CreateRoleChecksTheNameLength()
    {
        UntilShows("servername  Text=\"12");
        Tap("enter");
        UntilView<DengluView>();
        // Sets a user id and opens role creation directly, without logging in. A two-character
        // name must be refused on the client, with no 1002 request carrying it.
        Globals.It.MainPlayer.proMain.iUserID = 3;
        Globals.It.ShowCreateRoleView();
        UntilView<CreateRoleView>();
        Host.Find("CreateRoleView(Clone)/rolename").GetComponent<UnityEngine.UI.Text>().text = "ab";
        Tap("CreateRoleView(Clone)/enter");
        UntilShows("角色名长度");
        Assert.False(Sent(1002, "ab"));
        Tap("MessageBoxView(Clone)/ok");
        // The name is written straight into the Text component rather than through Host.Type. A
        // three-character name is accepted, leads to the main screen, and leaves no creation view
        // behind.
        Host.Find("CreateRoleView(Clone)/rolename").GetComponent<UnityEngine.UI.Text>().text = "新队长";
        Tap("CreateRoleView(Clone)/enter");
        Until(() => View<MainView>() != null, "main screen");
        UntilShows("playerstat/name  Text=\"新队长\"");
        Assert.Null(View<CreateRoleView>());
    }

    [Fact]
    public void MainScreenTimersAndPause()
    {
        // Backdates the last challenge by 30 s. After 1.5 s more, the countdown still begins
        // 00:00:5 and the challenge button starts disabled.
        server.State.FindCharacter(101).clglast = server::GameServer.State.Now() - 30;
        EnterGame();
        Host.Run(1.5f);
        Assert.Contains("clgcd  Text=\"00:00:5", Screen);
        Assert.Contains("challenge  Text=\"挑战\" Button[off]", Screen);
        // Counts the 1004 requests so far. The runs add up to 1.5 + 10 + 60 + 230 = 301.5 s, and
        // within that time another 1004 must appear.
        int stats = server.Requests().Count(r => r.StartsWith("1004 "));
        Host.Run(10);
        Assert.Contains("playerstat/gold  Text=\"523", Screen);
        Host.Run(60);
        Assert.Contains("clgcd  Text=\"可挑战\"", Screen);
        Assert.Contains("challenge  Text=\"挑战\" Button[on]", Screen);
        Host.Run(230);
        Until(() => server.Requests().Count(r => r.StartsWith("1004 ")) > stats, "1004 after 300 s");
        // A pause followed by a resume must send 998, with a 1004 as the newest request after it.
        Host.Pause(true);
        Host.Pause(false);
        Until(() => Sent(998), "998");
        Until(() => server.Requests().Last().StartsWith("1004 "), "1004 after resume");
        Tap("bag");
        UntilShows("尚未开放");
    }

    [Fact]
    public void PopupsCloseAsTheySay()
    {
        UntilShows("servername  Text=\"12");
        int called = 0;
        // called counts callbacks across all the popups. The warning's OK runs it once, the
        // alert's close does not, and the alert's OK does, which gives 2.
        Globals.It.ShowWarn("提示文字", () => called++);
        UntilShows("提示文字");
        Tap("MessageBoxView(Clone)/ok");
        Host.Step();
        Assert.Equal(1, called);
        Assert.Null(View<MessageBoxView>());

        Globals.It.ShowAlert("确定吗", () => called++);
        UntilView<AlertBoxView>();
        Tap("AlertBoxView(Clone)/close");
        Globals.It.ShowAlert("确定吗", () => called++);
        UntilView<AlertBoxView>();
        Tap("AlertBoxView(Clone)/ok");
        Assert.Equal(2, called);

        Globals.It.ShowSuccess("成功");
        Globals.It.ShowMask();
        Until(() => View<SuccessView>() != null && View<MaskView>() != null, "toast and mask");
        // The success toast and the mask must both be gone within three seconds.
        Host.Run(3);
        Assert.Null(View<SuccessView>());
        Assert.Null(View<MaskView>());

        // The waiting text appears only after a delay. It is absent at 0.5 s, present by 1.5 s,
        // and gone one frame after HideWaiting.
        Globals.It.ShowWaiting();
        Host.Run(0.5f);
        Assert.DoesNotContain("请稍候", Screen);
        Host.Run(1);
        Assert.Contains("请稍候", Screen);
        Globals.It.HideWaiting();
        Host.Step();
        Assert.DoesNotContain("请稍候", Screen);

        Globals.It.ShowLoad(0.1f);
        UntilView<LoadingView>();
        // A second ShowLoad must update the existing bar to 0.6 within half a second. HidLoad
        // removes the bar on the next frame.
        Globals.It.ShowLoad(0.6f);
        Host.Run(0.5f);
        Assert.Contains("Lodingbar  Slider=0.6", Screen);
        Globals.It.HidLoad();
        Host.Step();
        Assert.DoesNotContain("Lodingbar", Screen);
    }
}
