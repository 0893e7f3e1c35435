// Stand-in for Unity's scene management, not Unity's: the host names the scenes and builds them (Engine).
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
    public string name;
}

// A load takes effect at the end of the frame; a scene not in the build is logged and not loaded.
public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.scenes[Engine.activeScene] };

    public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, sceneBuildIndex);

    public static void LoadScene(string sceneName) => Load(Array.IndexOf(Engine.scenes, sceneName), sceneName);

    private static void Load(int buildIndex, object scene)
    {
        if (buildIndex >= 0 && buildIndex < Engine.scenes.Length)
            Engine.pendingScene = buildIndex;
        else
            Debug.Log($"Scene {scene} is not in the build");
    }
}
