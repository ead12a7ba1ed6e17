/*
 * Checks the mail window against the server's seeded mail for character 101: listing, reading,
 * claiming attachments as gold, arena points or fragments, deleting, and the server's own
 * refusals. OpenMail logs in and waits for the first mail title. Read taps a row by its position
 * and waits for the body text, so row numbers follow the seed order noted above Read, and reading
 * marks the mail read on the server.
 */
extern alias server;
using EngineHost;
using server::GameServer;
using UnityEngine.UI;
using Xunit;

public class MailTests : GameTest
{
    /// <summary>
    /// Returns the exact text of one component, for checks that need more than a substring of
    /// Screen.
    /// </summary>
    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    void OpenMail()
    {
        EnterGame();
        Tap("mail");
        UntilShows("grid/Mail(Clone)/title  Text=\"维护补偿\"");
    }

    // Rows in seed order: 301 gold, 302 arena points, 303 two items, 304 one item, 305 plain (read).
    void Read(int row, string content)
    {
        Tap("Mail(Clone)#" + row);
        UntilShows("mailtext  Text=\"" + content);
    }

    [Fact]
    public void ListShowsTitlesDatesAndReadState()
    {
        OpenMail();
        // The list must show five rows, both the unread and the read icon, and the read mail's
        // title greyed out.
        Assert.Equal(5, Host.FindAll("grid/Mail(Clone)").Count);
        Assert.Contains("Mail(Clone)/date  Text=\"2024-6-5\"", Screen);
        Assert.Contains("Mail(Clone)  Button[on] Image=mail_unread", Screen);
        Assert.Contains("Mail(Clone)  Button[on] Image=mail_readed", Screen);
        Assert.Contains("Text=\"欢迎来到绿茵世界\" color=0.5,0.5,0.5,1", Screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ReadShowsTextRewardsAndClaimButton()
    {
        OpenMail();
        // Mail 303 carries two item rewards, shown as x5 and x3. Unclaimed attachments show claim
        // and hide delete. Reading sets isReaded on the server first, and only later changes the
        // row icon.
        Read(3, "送你两位球星的碎片。");
        Assert.Contains("rwdgrid/RwdIcon(Clone)/count  Text=\"x5\"", Screen);
        Assert.Contains("rwdgrid/RwdIcon(Clone)/count  Text=\"x3\"", Screen);
        Assert.NotNull(Host.Find("lingqu"));
        Assert.Null(Host.Find("delete"));
        Assert.Equal(1, server.State.FindCharacter(101).mails.Find(m => m.id == 303).isReaded);
        Until(() => Host.Find("Mail(Clone)#3").GetComponent<Image>().sprite.name == "mail_readed", "row looks read");

        Read(2, "恭喜你在竞技场");
        // Arena points show as a bare count beside an icon, with no sp child.
        Assert.Equal("50", TextOf("rwdgrid/RwdIcon(Clone)/count"));
        Assert.NotNull(Host.Find("rwdgrid/RwdIcon(Clone)/icon"));
        Assert.Null(Host.Find("rwdgrid/RwdIcon(Clone)/sp"));

        // A mail with no attachment offers delete instead of claim.
        Read(5, "欢迎加入");
        Assert.Null(Host.Find("lingqu"));
        Assert.NotNull(Host.Find("delete"));
    }

    [Fact]
    public void ClaimAddsGoldAndMarksClaimed()
    {
        OpenMail();
        Character c = server.State.FindCharacter(101);
        long before = c.gold;
        Read(1, "服务器维护补偿");
        Assert.Equal("1000", TextOf("rwdgrid/RwdIcon(Clone)/count"));
        // Claiming must add exactly 1000 gold on the server, swap claim for delete, and clear the
        // reward icons. A fresh 1004 must follow, after which the main screen gold catches up.
        int stats = server.Requests().FindAll(r => r.StartsWith("1004 ")).Count;
        Tap("lingqu");
        UntilShows("领取成功");
        Assert.Equal(before + 1000, c.gold);
        Assert.NotNull(Host.Find("delete"));
        Assert.Null(Host.Find("lingqu"));
        Assert.Empty(Host.FindAll("RwdIcon(Clone)"));
        Until(() => server.Requests().FindAll(r => r.StartsWith("1004 ")).Count > stats
            && long.Parse(TextOf("playerstat/gold")) >= before + 1000, "gold on the main screen");
    }

    [Fact]
    public void SingleItemMailCanBeClaimedIntoFragments()
    {
        OpenMail();
        Read(4, "李铁壁的碎片已送达。");
        Assert.Equal("x10", TextOf("rwdgrid/RwdIcon(Clone)/count"));
        Tap("lingqu");
        UntilShows("领取成功");
        // Ten fragments of 1002 take the seeded count from 25 to 35.
        Assert.Equal(35, server.State.FindCharacter(101).fragments.Find(f => f.tid == 1002).num);
    }

    [Fact]
    public void DeleteRemovesRowAndCloseReturns()
    {
        OpenMail();
        Read(5, "欢迎加入");
        Tap("delete");
        // Waits for the row to vanish, then waits another 0.2 s so the grid has settled. The grid
        // must then have four rows, matching the server.
        Until(() => !Screen.Contains("欢迎来到绿茵世界"), "row gone");
        Host.Run(0.2f);
        Assert.Equal(4, Host.FindAll("grid/Mail(Clone)").Count);
        Assert.Equal(4, server.State.FindCharacter(101).mails.Count);
        Tap("MailView(Clone)/close");
        Host.Run(0.2f);
        Assert.Null(View<MailView>());
        Assert.NotNull(View<MainView>());
    }

    [Fact]
    public void ServerRefusesSecondClaimAndDeletingUnclaimed()
    {
        OpenMail();
        Character c = server.State.FindCharacter(101);
        // Raw 5004 and 5005 requests bypass the UI, so only server checks apply. Deleting mail 302
        // before claiming it is refused and leaves five mails. A second claim of 302 is refused
        // and leaves the arena points unchanged.
        Globals.It.SendMsg(new Data_DeleteMail { characterId = 101, mailId = 302 }, 5004);
        UntilShows("请先领取附件");
        Assert.Equal(5, c.mails.Count);
        Tap("ok");
        Read(2, "恭喜你在竞技场");
        Tap("lingqu");
        UntilShows("领取成功");
        int points = c.jjcgold;
        Globals.It.SendMsg(new Data_LQMailItem { characterId = 101, mailId = 302 }, 5005);
        UntilShows("附件已领取");
        Assert.Equal(points, c.jjcgold);
    }
}
