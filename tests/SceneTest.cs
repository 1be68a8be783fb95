using UnityEngine;

// The stand-in engine is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no PlayerPrefs.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds * 10); i++)
            Engine.Step(0.1f);
    }

    /// <summary>
    /// The example's Level 1 with what the level menu leaves in PlayerPrefs, changed by setUp
    /// before any Start, run for 1.1 s, by when every delayed lookup has run.
    /// </summary>
    protected static Level StartLevel(System.Action<Level> setUp = null)
    {
        PlayerPrefs.SetString("SelectedLevelGameObjectName", "Level 1");
        PlayerPrefs.SetString("starScoreData_Level 1", "100,200,300");
        var level = Level.Build();
        setUp?.Invoke(level);
        Run(1.1f);
        return level;
    }
}
