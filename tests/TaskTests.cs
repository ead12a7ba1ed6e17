/*
 * Checks the task view's three rows against the tasks seeded on the server: starting, counting
 * down, ending early for gold, claiming, refreshing all, and server refusals. OpenTasks sets gold
 * inside a lock on server.State before login and waits until the grid holds three rows. Row reads
 * the task at a grid position.
 */
extern alias server;
using System.Linq;
using EngineHost;
using server::GameServer;
using Xunit;

public class TaskTests : GameTest
{
    Character Me => server.State.FindCharacter(101);

    static Task Row(int i) => View<TaskView>().grid.transform.GetChild(i).GetComponent<Task>();

    void OpenTasks(long gold = 5200)
    {
        lock (server.State) Me.gold = gold;
        EnterGame();
        Tap("task");
        Until(() => View<TaskView>() != null && View<TaskView>().grid.transform.childCount == 3, "task rows");
        // The extra half second lets timers and buttons settle before tests read them.
        Host.Run(0.5f);
    }

    [Fact]
    public void ListShowsThreeTasksWithHeroTimeAndReward()
    {
        OpenTasks();
        Assert.True(Sent(8001, "\"characterId\":101"));
        Assert.Equal(new[] { "罗箭头", "球探考察", "派球探去看罗箭头的比赛", "2m", "x1" },
            new[] { Row(0).heroname.text, Row(0).taskname.text, Row(0).des.text, Row(0).time.text, Row(0).num.text });
        Assert.Equal("李铁壁", Row(1).heroname.text);
        // level 12 is short of the third task's 15: flagged, start disabled
        Assert.Contains("{不足}", Row(2).des.text);
        Assert.Contains("Task(Clone)/btnstart  Text=\"开始\" Button[off]", Screen);
    }

    [Fact]
    public void StartedTaskCountsDownToClaim()
    {
        OpenTasks();
        Tap("btnstart");
        Until(() => Row(0).endbtn.activeSelf, "running task");
        Assert.Equal(1, Me.tasks[0].isstart);
        // The first task runs two minutes. At 61 s the time reads 0m but claim stays hidden. By
        // 122 s it is claimable and the end button is gone.
        Host.Run(61);
        Assert.Equal("0m", Row(0).time.text);
        Assert.False(Row(0).lingqubtn.activeSelf);
        Host.Run(61);
        Assert.True(Row(0).lingqubtn.activeSelf);
        Assert.False(Row(0).endbtn.activeSelf);
    }

    [Fact]
    public void EndNowCostsWhatTheAlertSays()
    {
        OpenTasks(200000);
        Assert.True(Host.Tap(Row(1).btnstart));
        Until(() => Row(1).endbtn.activeSelf, "running task");
        Assert.True(Host.Tap(Row(1).endbtn));
        // Ending task 12 early costs 50k. Closing the alert sends no 8004. OK sends it, and the
        // server sets isstart to 2 and takes 50000 of the 200000.
        UntilShows("是否花费50k金币立即结束当前委托任务");
        Tap("AlertBoxView(Clone)/close");
        Host.Run(1);
        Assert.False(Sent(8004));
        Assert.True(Host.Tap(Row(1).endbtn));
        UntilShows("是否花费50k金币");
        Tap("AlertBoxView(Clone)/ok");
        Until(() => Row(1).lingqubtn.activeSelf, "claim button");
        Assert.True(Sent(8004, "\"taskid\":12"));
        Assert.Equal(2, Me.tasks[1].isstart);
        Assert.InRange(Me.gold, 150000, 151000);
    }

    [Fact]
    public void ClaimAddsFragmentsAndShowsNextTask()
    {
        // Puts the first task 200 s into its run on the server, so it is claimable on opening.
        // Claiming adds one 1018 fragment, taking it from 12 to 13, and replaces task 11.
        lock (server.State) { Me.tasks[0].isstart = 1; Me.tasks[0].start = State.Now() - 200; }
        OpenTasks();
        Assert.True(Row(0).lingqubtn.activeSelf);
        Tap("lingqubtn");
        Until(() => Row(0).taskname.text == "门将训练", "next task");
        Assert.Equal(13, Me.fragments.Single(f => f.tid == 1018).num);
        Assert.Equal("赵飞扑", Row(0).heroname.text);
        Assert.True(Row(0).btnstart.activeSelf);
        Assert.DoesNotContain(Me.tasks, t => t.id == 11);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RefreshAllReplacesTasksAndIsRefusedWhileOneRuns()
    {
        OpenTasks(200000);
        Tap("refreshall");
        // Refreshing all costs 10k, and every new task id is above 100. While a task runs, the
        // client refuses a refresh, so only one 8002 is ever sent.
        UntilShows("是否花费10k金币刷新当前3个委托任务");
        Tap("AlertBoxView(Clone)/ok");
        Until(() => Row(0).taskname.text == "门将训练", "new tasks");
        Assert.Equal(new[] { "媒体采访", "慈善赛" }, new[] { Row(1).taskname.text, Row(2).taskname.text });
        Assert.DoesNotContain("球探考察", Screen);
        Assert.True(Me.tasks.All(t => t.id > 100));
        Assert.InRange(Me.gold, 190000, 191000);

        Assert.True(Host.Tap(Row(0).btnstart));
        Until(() => Row(0).endbtn.activeSelf, "running task");
        Tap("refreshall");
        UntilShows("委托任务正在进行，无法刷新");
        Assert.Single(server.Requests(), r => r.StartsWith("8002 "));

        Tap("btnclose");
        Host.Run(0.5f);
        Assert.Null(View<TaskView>());
        Assert.Contains("MainView(Clone)/task  Text=\"任务\" Button[on]", Screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShortGoldAndUnfinishedClaimAreRefused()
    {
        OpenTasks();
        Assert.True(Host.Tap(Row(1).btnstart));
        Until(() => Row(1).endbtn.activeSelf, "running task");
        Assert.True(Host.Tap(Row(1).endbtn));
        UntilShows("是否花费50k金币");
        Tap("AlertBoxView(Clone)/ok");
        // With only 5200 gold, the server refuses the 50k early end. The task stays at isstart 1
        // and the gold is unchanged.
        UntilShows("金币不足");
        Assert.Equal(1, Me.tasks[1].isstart);
        Assert.Equal(5200L, Me.gold);
        Tap("MessageBoxView(Clone)/ok");

        // the client's clock runs ahead of the server's: the claim is refused
        Tap("btnstart");
        Until(() => Row(0).endbtn.activeSelf, "running task");
        Host.Run(125);
        Tap("lingqubtn");
        UntilShows("委托任务尚未完成");
        // The refused claim leaves fragments and the task id untouched.
        Assert.Equal(12, Me.fragments.Single(f => f.tid == 1018).num);
        Assert.Equal(11, Me.tasks[0].id);
    }
}
