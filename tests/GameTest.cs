extern alias server;
using System;
using System.IO;
using System.Linq;
using EngineHost;
using server::GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One scene and one server stand-in a test: the scene is built as the start builds it, and the
/// player taps through it by object name.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly Server server;

    protected GameTest()
    {
        Host.Quiet = true;
        // Each test gets its own new temporary prefs folder, so prefs saved in one test do not
        // carry into the next.
        Host.PrefsFolder = Directory.CreateTempSubdirectory("prefs").FullName;
        server = Server.Start();
        server.Log = _ => { };
        Scene.Build();
    }

    public void Dispose()
    {
        Host.Reset();
        server.Stop();
    }

    protected static string Screen
    {
        get { return Host.Dump(); }
    }

    protected static void Until(Func<bool> condition, string what)
    {
        // Gives the condition up to 15 of the host's run time. A failure message carries the
        // current dump plus any host errors.
        Assert.True(Host.RunUntil(condition, 15f), "waited for " + what + "\n" + Host.Dump() + string.Join("\n", Host.Errors));
    }

    protected static void UntilShows(string text)
    {
        Until(() => Host.Dump().Contains(text), text);
    }

    protected static void Tap(string name)
    {
        Assert.True(Host.Tap(name), "nothing to tap: " + name + "\n" + Host.Dump());
    }

    protected static T View<T>() where T : Component
    {
        GameObject go = Host.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<T>() != null);
        return go == null ? null : go.GetComponent<T>();
    }

    protected static void UntilView<T>() where T : Component
    {
        Until(() => View<T>() != null, typeof(T).Name);
    }

    protected bool Sent(int cmd, string part = "")
    {
        // The leading number plus a space keeps 4001 from matching 40010. An empty part matches
        // any request with that command.
        return server.Requests().Any(r => r.StartsWith(cmd + " ") && r.Contains(part));
    }

    /// <summary>
    /// From the start: the server list, enter, log in, and wait for the main screen.
    /// </summary>
    protected void EnterGame(string user = "test1", string pwd = "123456")
    {
        // The scene may open on the login view or on the server list. "enter" is tapped only in
        // the second case.
        Until(() => View<DengluView>() != null || Host.Dump().Contains("servername  Text=\"1"), "server list");
        if (View<DengluView>() == null)
        {
            Tap("enter");
            UntilView<DengluView>();
        }
        Assert.True(Host.Type("username", user));
        Assert.True(Host.Type("password", pwd));
        Tap("login");
        Until(() => View<MainView>() != null && Sent(4001) && Sent(99001) && Sent(10001), "main screen");
        Host.Run(0.3f);
    }
}
