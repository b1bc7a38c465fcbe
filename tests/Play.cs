// Plays the game as the start program does, in process: the scenes, the device and the output.
using System;
using System.IO;
using PlayFab;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A fresh device and server, the main menu loaded and its first frame run.</summary>
    public static void Start()
    {
        Engine.Reset();
        PlayFabServer.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs the commands and gives what was printed.</summary>
    public static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string line in lines) Device.Run(line, output);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>The component on the first object of that name, active or not.</summary>
    public static T Get<T>(string name, int n = 1)
    {
        return Device.Find(name, n, o => o.GetComponent<T>() != null, false).GetComponent<T>();
    }

    public static string Text(string name, int n = 1)
    {
        return Get<TMP_Text>(name, n).text;
    }

    public static bool Shown(string name, int n = 1)
    {
        return Device.Find(name, n, o => true, false).activeInHierarchy;
    }
}
