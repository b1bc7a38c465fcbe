// Build scene 3: Game 3.
using UnityEngine;

public static partial class Scenes
{
    static void Game3Scene()
    {
    }
}
