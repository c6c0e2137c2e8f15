using UnityEngine;

public static partial class Scenes
{
    static void GameplayScene()
    {
        Debug.Log("scene 4 is not set up yet");
    }
}
