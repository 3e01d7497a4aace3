using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh as the start does, with PlayerPrefs in memory, and feeds it commands.
public static class Play
{
    static StringWriter output;

    public static void Start(params string[] lines)
    {
        Engine.Reset();
        HandleMute.SetMuteStatus(false);
        HandleMute.SetBgmMuteStatus(false);
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
        Do(lines);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    // What the game printed since the last call.
    public static string Log()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    // Opens level N from the title as a user would, with prefs set first; controls are on at the end.
    public static void Level(int n, params (string key, int value)[] prefs)
    {
        Start();
        if (n > 1) PlayerPrefs.SetFloat(n - 1 + "_time", 100);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        Enter(n);
    }

    // From the title into level N, started and counted down.
    public static void Enter(int n) => Do("tap 0 0", "click Level" + n, "wait 1.5", "tap 0 0", "wait 3.2");

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
