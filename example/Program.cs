/*
 * Builds one level and drives it the way a player would, printing the saved data and scene state
 * after each stage. Time only moves through Level.Run in 0.1 s frames, so the tutorial taps and
 * the stick push each happen between runs.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plays Unity's part: builds the level's scene, runs its frames from MainConroller's start, taps
/// through the tutorial, pushes the stick forward and prints what the game did.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Level level = SceneBuilder.Build();
        // Math.Round(0.1 × 10) is 1, so this runs exactly one 0.1 s frame before the first print.
        level.Run(0.1f);
        Console.WriteLine("Started: mission {0}, level {1}, gold {2}, time scale {3}",
            StaticData.MissionLevel, level.player.UiLevelText.text, StaticData.GoldCurrent, Time.timeScale);
        // The clicker button is a child of the tutorial object, so Button.Tap only fires while
        // this condition holds.
        while (level.main.tutorial.gameObject.activeSelf)
        {
            Console.WriteLine("Tutorial: " + level.main.tutorial.message.text);
            level.Tap("tutorial");
        }
        level.Run(2);
        Console.WriteLine("Win screen shown: {0}, reward {1}, gold {2}, mission {3}",
            level.win_screen.gameObject.activeSelf, level.win_screen.money.text, StaticData.GoldCurrent, StaticData.MissionLevel);

        Console.WriteLine("Player at " + level.player.position);
        // The axis keeps this value until it is set back to 0 below, across all 30 frames of
        // Run(3).
        CrossPlatformInputManager.SetAxisValue("Vertical", 1);
        level.Run(3);
        CrossPlatformInputManager.SetAxisValue("Vertical", 0);
        Console.WriteLine("Stick forward for 3 s: player at " + level.player.position);
        PlayerStats stats = level.player.Stats;
        Console.WriteLine("Health {0}/{1}, hunger {2}/{3}, energy {4}/{5}",
            stats[StatType.health], stats.GetMaxValue(StatType.health), stats[StatType.hunger],
            stats.GetMaxValue(StatType.hunger), stats[StatType.energy], stats.GetMaxValue(StatType.energy));
        Console.WriteLine("Gold {0}, mission {1}", StaticData.GoldCurrent, StaticData.MissionLevel);
        return 0;
    }
}
