using EngineHost;
using UnityEngine;

/// <summary>
/// Builds the scene's root object as the Unity scene holds it: Globals with DoDestory.
/// </summary>
public static class Scene
{
    public static Globals Build()
    {
        Host.Reset();
        GameObject root = new GameObject("Globals");
        root.AddComponent<DoDestory>();
        Globals globals = root.AddComponent<Globals>();
        globals.klanguage = kLanguage.Chinese;
        globals.waitingView = Resources.Load("Common/WaitingView") as GameObject;
        globals.bgAudio = new AudioClip();
        return globals;
    }
}
