// Build scene 2: Game 2.
using UnityEngine;

public static partial class Scenes
{
    static void Game2Scene()
    {
    }
}
