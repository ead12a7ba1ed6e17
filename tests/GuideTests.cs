/*
 * Walks the new-player guide for character 103 ("guide1"): opening at its stored step, paging,
 * naming the team, skipping, and the fame and compose steps. Order reads a Canvas sortingOrder: a
 * control the guide points at is raised to 16 and drops back to 1 once that step is passed. Tests
 * check both the client screen and the server's guidestep and name.
 */
extern alias server;
using EngineHost;
using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
    static int Order(Component c)
    {
        return c.GetComponent<Canvas>().sortingOrder;
    }

    void OpenGuide()
    {
        EnterGame("guide1");
        UntilShows("panel/content  Text=\"欢迎来到绿茵场！");
    }

    [Fact]
    public void GuideOpensAtItsStepAndNextWalksThePages()
    {
        OpenGuide();
        Assert.Contains("panel/name  Text=\"教练\"", Screen);
        Assert.DoesNotContain("GuideView(Clone)/arrow", Screen);
        Tap("panel/next");
        UntilShows("在线就能持续获得金币");
        Assert.Contains("GuideView(Clone)/arrow", Screen);
        Assert.Equal(16, Order(View<MainView>().timetext));
        Tap("panel/next");
        UntilShows("namepanel/nickname");
        Assert.Contains("先给你的球队起个响亮的名字吧", Screen);
        Assert.DoesNotContain("panel/next", Screen);
        Assert.Equal(1, Order(View<MainView>().timetext));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NicknameIsCheckedSetShownAndSentToChat()
    {
        OpenGuide();
        Tap("panel/next");
        Tap("panel/next");
        UntilShows("namepanel/nickname");
        // " A " trims to one character, below the 3-to-9 limit, so nothing is sent.
        Host.Type("nickname", " A ");
        Tap("setname");
        UntilShows("角色名长度需在3到9个字符之间");
        Assert.False(Sent(1006));
        Tap("MessageBoxView(Clone)/ok");
        // An existing name is refused, and the server step stays at 1.
        Host.Type("nickname", "雷霆队长");
        Tap("setname");
        UntilShows("昵称已存在");
        Assert.Equal(1, server.State.FindCharacter(103).guidestep);
        Tap("MessageBoxView(Clone)/ok");
        // The accepted name is trimmed, shown in the status bar and also sent to chat as 99004.
        Host.Type("nickname", " 绿茵新星 ");
        Tap("setname");
        UntilShows("修改成功");
        UntilShows("playerstat/name  Text=\"绿茵新星\"");
        Until(() => View<GuideView>() == null && Sent(99004), "guide closed, chat name");
        string chat = server.Requests().Find(r => r.StartsWith("99004 "));
        // Substring(6) skips the "99004 " prefix of the logged request.
        Assert.Equal("绿茵新星", (string)LitJson.JsonMapper.ToObject(chat.Substring(6))["name"]);
        Assert.Equal("绿茵新星", server.State.FindCharacter(103).name);
        Assert.Equal(2, Globals.It.MainPlayer.proMain.GuideStep);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SkippingNamingMovesTheGuideOnToTheFameStep()
    {
        OpenGuide();
        Tap("panel/next");
        Tap("panel/next");
        UntilShows("namepanel/nickname");
        Tap("skip");
        Until(() => View<GuideView>() == null && Sent(1004), "guide closed");
        // Skipping sends an empty nickname. The server gives a default team name and moves to step
        // 2.
        Assert.True(Sent(1006, "\"nickname\":\"\""));
        Assert.Equal("新手球队", server.State.FindCharacter(103).name);
        Assert.Equal(2, server.State.FindCharacter(103).guidestep);

        // Rebuilding the scene and entering again shows the guide resumes at stored step 2.
        Scene.Build();
        EnterGame("guide1");
        UntilShows("panel/content  Text=\"点击名人堂");
        Assert.Contains("GuideView(Clone)/arrow", Screen);
        MainView main = View<MainView>();
        Assert.Equal(16, Order(main.btns[2]));
        Tap("fame");
        Until(() => Sent(9003), "fame request");
        Assert.Equal(1, Order(main.btns[2]));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ComposingAtStepTwoMovesTheGuideToTheFormationStep()
    {
        // With step 2 set on the server, the fame screen lists only the one guide hero.
        server.State.FindCharacter(103).guidestep = 2;
        EnterGame("guide1");
        UntilShows("panel/content  Text=\"点击名人堂");
        Tap("fame");
        UntilShows("选中这名球员");
        Fame[] cells = View<FameView>().grid.GetComponentsInChildren<Fame>();
        Assert.Equal("萧新星", Assert.Single(cells).heroname.text);
        Host.Tap(cells[0].gameObject);
        UntilShows("碎片已经够了，点击合成");
        Tap("btncompose");
        UntilShows("合成成功！点击返回");
        server::GameServer.Character me = server.State.FindCharacter(103);
        Assert.Equal(3, me.guidestep);
        // Composing during the guide grants template 1500302 and moves the server to step 3.
        Assert.Contains(me.heroes, h => h.tid == 1500302);
        Tap("btnback");
        UntilShows("点击阵容");
        Assert.Equal(16, Order(View<MainView>().btns[1]));
        Assert.Empty(Host.Errors);
    }
}
