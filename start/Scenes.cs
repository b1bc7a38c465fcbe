// The build scenes 0-3 as the start builds them: the main menu and the three games.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(0, MainMenuScene);
        Engine.RegisterScene(1, Game1Scene);
        Engine.RegisterScene(2, Game2Scene);
        Engine.RegisterScene(3, Game3Scene);
    }
}
