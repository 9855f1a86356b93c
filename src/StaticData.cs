using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The saved game: gold, a level from 0 to 11 per stat, the mission and the ally counts. It loads
/// on first use, and Save writes it through PlayerPrefs.
/// </summary>
public static class StaticData
{
    /// <summary>
    /// Missions run from 0 to 11; MissionLevel reaches MaxLevel once the last is won.
    /// </summary>
    public const int MaxLevel = 12;
    // A stat at level l is its base plus l steps: health is 100 at level 0 and 250 at level 10.
    static readonly int[] base_values = { 100, 100, 100, 10, 0, 1 };
    static readonly int[] steps = { 15, 10, 10, 5, 1, 1 };

    public static int GoldCurrent;
    public static int MissionLevel;
    public static Dictionary<StatType, int> StatLevels;
    public static AllyInfo ally_info;

    static StaticData()
    {
        Load();
    }

    public static void Load()
    {
        GoldCurrent = PlayerPrefs.GetInt("gold", 0);
        MissionLevel = PlayerPrefs.GetInt("mission", 0);
        StatLevels = new Dictionary<StatType, int>();
        for (int i = 0; i < steps.Length; i++)
            StatLevels.Add((StatType)i, PlayerPrefs.GetInt("stat" + i, 0));
        ally_info = new AllyInfo { AllyCount = PlayerPrefs.GetInt("allies", 0), ChildCount = PlayerPrefs.GetInt("children", 0) };
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("gold", GoldCurrent);
        PlayerPrefs.SetInt("mission", MissionLevel);
        foreach (var level in StatLevels)
            PlayerPrefs.SetInt("stat" + (int)level.Key, level.Value);
        PlayerPrefs.SetInt("allies", ally_info.AllyCount);
        PlayerPrefs.SetInt("children", ally_info.ChildCount);
        PlayerPrefs.Save();
    }

    public static void AddGold(int count)
    {
        GoldCurrent += count;
    }

    /// <summary>
    /// The number of upgrades bought: 0 in a new game.
    /// </summary>
    public static int PlayerLevel { get { return StatLevels.Values.Sum(); } }

    public static int GetStatValue(StatType type)
    {
        return base_values[(int)type] + steps[(int)type] * StatLevels[type];
    }

    /// <summary>
    /// What the next level adds.
    /// </summary>
    public static int GetStatValueNext(StatType type)
    {
        return steps[(int)type];
    }

    /// <summary>
    /// 100 for the first level, 100 more for each after it.
    /// </summary>
    public static int GetUpgradePrice(StatType type)
    {
        return 100 * (StatLevels[type] + 1);
    }
}

/// <summary>
/// A new ally is allowed every 3 player levels and a new child every 5, counted from those the
/// herd already has.
/// </summary>
public class AllyInfo
{
    public int AllyCount;
    public int ChildCount;

    public int NextAllyLevel { get { return 3 * (AllyCount + 1); } }
    public int NextChildLevel { get { return 5 * (ChildCount + 1); } }
    public bool AllyAllowed { get { return StaticData.PlayerLevel >= NextAllyLevel; } }
    public bool ChildAllowed { get { return StaticData.PlayerLevel >= NextChildLevel; } }
}
