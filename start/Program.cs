// The start: plays the engine's and the scenes' part. It registers a builder for each build scene,
// loads the main menu and runs the player loop, one input command a line from standard input,
// until the game quits or the input ends.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            Device.Run(line, Console.Out);
        }
    }
}
