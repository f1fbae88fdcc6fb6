// The start: plays Unity's host part at the console. It loads the scene named as its argument
// (intro, the first scene, by default), reads one command a line from standard input, plays it
// and prints what a player would see. Debug lines print as they come, a run of the same one
// folded into a count, as Unity's console collapses them.
using System;
using UnityEngine;

public static class Program
{
    static string lastLog;
    static int repeats;

    public static void Main(string[] args)
    {
        Application.logMessageReceived += Print;
        Scenes.Register();
        Console.WriteLine(Scenes.usage);
        Play("load " + (args.Length > 0 ? args[0] : "intro"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Play(line);
            }
        }
    }

    static void Play(string line)
    {
        Console.WriteLine("> " + line);
        bool played = Scenes.Command(line);
        Fold();
        Console.WriteLine(played ? Scenes.View() : "not a command here: " + line + "\n" + Scenes.usage);
    }

    static void Print(string message, string stackTrace, LogType type)
    {
        if (message == lastLog)
        {
            repeats++;
            return;
        }
        Fold();
        lastLog = message;
        Console.WriteLine((type == LogType.Error ? "error: " : "log: ") + message);
    }

    static void Fold()
    {
        if (repeats > 0)
        {
            Console.WriteLine("log: (the same, " + repeats + " more)");
        }
        lastLog = null;
        repeats = 0;
    }
}
