/*
 * Tests the smelting view, where fragments are picked into five slots and smelted into souls.
 * OpenSmelt logs in and waits for the two seeded rows, 1018 with 12 and 1002 with 25. Slots reads
 * each slot's herotid from the view, with 0 meaning empty.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using Xunit;

public class SmeltTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    int[] Slots => View<SmeltView>().kuangs.Select(k => k.herotid).ToArray();

    void OpenSmelt()
    {
        EnterGame();
        Tap("smelt");
        Until(() => Host.FindAll("SmeltSP(Clone)").Count == 2, "two fragment rows");
    }

    [Fact]
    public void ListShowsFragmentsAndSoulBalance()
    {
        OpenSmelt();
        Assert.True(Sent(4007, "\"characterId\":101"));
        string[] rows = Host.FindAll("SmeltSP(Clone)").Select(r => r.GetComponent<SmeltSP>())
            .Select(r => r.hnametext.text + " " + r.spnum.text).ToArray();
        Assert.Equal(new[] { "罗箭头碎片 12", "李铁壁碎片 25" }, rows);
        Assert.Contains("mysmeltnum  Text=\"当前拥有20球魂\"", Screen);
    }

    [Fact]
    public void PickFillsFiveSlotsAtMostAndSlotTapPutsBack()
    {
        OpenSmelt();
        // Alternating picks fill slots in order and stop at five, so the sixth pick is ignored.
        // The slots end with three of 1018 and two of 1002.
        for (int i = 0; i < 3; i++)
        {
            Tap("pick#1");
            Tap("pick#2");
        }
        Assert.Equal(new[] { 1018, 1002, 1018, 1002, 1018 }, Slots);
        Assert.Equal("* 3", Host.Find("picked#1").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("* 2", Host.Find("picked#2").GetComponent<UnityEngine.UI.Text>().text);
        // For five fragments, the range is 250 at most and 100+5 at least. That is 50 and 21 per
        // fragment, the same bounds as the smelt check below.
        Assert.Contains("smeltvalue  Text=\"最大值:250\n最小值:100+5(vip1)\"", Screen);

        // Taking out slot 2 leaves a gap there. The next pick fills that first empty slot, not the
        // end.
        Tap("slot2");
        Assert.Equal(new[] { 1018, 0, 1018, 1002, 1018 }, Slots);
        Assert.Equal("* 1", Host.Find("picked#2").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("slot2  Text=\"取出\" Button[off]", Screen);
        Tap("pick#2");
        Assert.Equal(new[] { 1018, 1002, 1018, 1002, 1018 }, Slots);
    }

    [Fact]
    public void SmeltUsesUpSlotFragmentsAndAddsSouls()
    {
        OpenSmelt();
        // Smelting with empty slots is refused on the client, and no 4008 is sent.
        Tap("beginsmelt");
        UntilShows("未放入球员碎片");
        Assert.False(Sent(4008));
        Tap("ok");

        Tap("pick#1");
        Tap("pick#1");
        Tap("pick#2");
        Tap("beginsmelt");
        UntilShows("本次熔炼获得");
        int got = Me.smeltnum - 20;
        // Three fragments yield between 3×21 and 3×50 souls. The counts drop from 12 and 25 to 10
        // and 24, and every slot is cleared.
        Assert.InRange(got, 3 * 21, 3 * 50);
        Assert.Contains("intro  Text=\"本次熔炼获得" + got + "球魂\"", Screen);
        Assert.Contains("mysmeltnum  Text=\"当前拥有" + Me.smeltnum + "球魂\"", Screen);
        Assert.Equal(new[] { 10, 24 }, Me.fragments.Select(f => f.num));
        Until(() => Host.FindAll("SmeltSP(Clone)").Select(r => r.GetComponent<SmeltSP>().spnum.text).SequenceEqual(new[] { "10", "24" }), "list refreshed");
        Assert.Equal(new int[5], Slots);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FragmentTakenOutOfAnySlotIsNotSmelted()
    {
        OpenSmelt();
        Tap("pick#1");
        Tap("pick#1");
        Tap("pick#2");
        Tap("slot1");
        Tap("slot3");
        Tap("beginsmelt");
        UntilShows("本次熔炼获得");
        // Emptied slots are sent as 0 in place, so spid keeps all five positions. Only the 1018 in
        // slot 2 is consumed, taking its count from 12 to 11.
        Assert.True(Sent(4008, "\"spid\":[0,1018,0,0,0]"));
        Assert.Equal(new[] { 11, 25 }, Me.fragments.Select(f => f.num));
    }
}
