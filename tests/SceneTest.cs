using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared scene and cleared saved data, and builds the example's scene.
/// </summary>
public abstract class SceneTest
{
    protected Level level;
    protected PlayerController player { get { return level.player; } }
    protected PlayerStats stats { get { return level.player.Stats; } }

    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        StaticData.Load();
        Stick(0, 0);
        GMHZ_Show.IncentivizedAvailable = true;
    }

    /// <summary>Builds the scene on the given mission (past the tutorial by default) and runs its first frame.</summary>
    protected void Start(int mission = 1)
    {
        Engine.Clear();
        StaticData.MissionLevel = mission;
        level = SceneBuilder.Build();
        level.Run(0.1f);
    }

    protected static void Stick(float horizontal, float vertical)
    {
        CrossPlatformInputManager.SetAxisValue("Horizontal", horizontal);
        CrossPlatformInputManager.SetAxisValue("Vertical", vertical);
    }

    protected static string Output(Action act)
    {
        TextWriter was = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { act(); } finally { Console.SetOut(was); }
        return output.ToString();
    }
}
