// The scenes and resources that the game's scripts expect, built in code as the engine would load them:
// SceneBeforeBoot, Scene1, carSelectScene and carWinScene, and the car models under "collectionC/carN".
using UnityEngine;

public static class Scenes
{
    /// <summary>A fresh engine with a screen of the given size and every scene and resource registered.</summary>
    public static void Boot(int width, int height)
    {
        Host.Reset();
        Host.SetScreen(width, height);
        Host.RegisterScene("SceneBeforeBoot", MenuScenes.BuildBoot);
        Host.RegisterScene("Scene1", MainScene.Build);
        Host.RegisterScene("carSelectScene", MenuScenes.BuildCarSelect);
        Host.RegisterScene("carWinScene", MenuScenes.BuildCarWin);
        Cars.Register();
    }

    /// <summary>Loads the first scene, as the player does on start.</summary>
    public static void Start() => Host.LoadScene("SceneBeforeBoot");
}
