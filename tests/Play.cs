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

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
