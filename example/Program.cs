using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using EngineHost;
using UnityEngine;

/// <summary>
/// Runs the scene's frame loop at Application.targetFrameRate and takes one typed line at a time:
/// tap NAME, type NAME TEXT, drag FROM TO, wait SECONDS, pause, resume, screen, quit. The screen is
/// printed after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Quiet = Array.IndexOf(args, "--log") < 0;
        Scene.Build();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Run(2f);
        Console.WriteLine(Host.Dump());
        foreach (string line in lines.GetConsumingEnumerable())
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            string result = Do(words);
            if (result == null)
                break;
            Run(0.5f);
            Console.WriteLine("> " + line.Trim() + (result == "" ? "" : "  (" + result + ")"));
            Console.WriteLine(Host.Dump());
        }
    }

    /// <summary>
    /// Carries out one command; null means quit, a non-empty text is a remark on it.
    /// </summary>
    static string Do(string[] w)
    {
        switch (w[0])
        {
            case "tap": return w.Length > 1 && Host.Tap(string.Join(" ", w, 1, w.Length - 1)) ? "" : "nothing to tap";
            case "type": return w.Length > 1 && Host.Type(w[1], w.Length > 2 ? w[2] : "") ? "" : "no input";
            case "drag": return w.Length > 2 && Host.Drag(w[1], w[2]) ? "" : "nothing to drag";
            case "wait": Run(w.Length > 1 ? float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) : 1f); return "";
            case "pause": Host.Pause(true); return "";
            case "resume": Host.Pause(false); return "";
            case "screen": return "";
            case "quit": return null;
            default: return "unknown command";
        }
    }

    /// <summary>
    /// Runs frames in real time, paced at the target frame rate.
    /// </summary>
    static void Run(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Host.Step();
            Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 40));
        }
    }
}
