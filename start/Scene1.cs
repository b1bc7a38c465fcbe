// Build scene 1: Game 1.
using UnityEngine;

public static partial class Scenes
{
    static void Game1Scene()
    {
    }
}
