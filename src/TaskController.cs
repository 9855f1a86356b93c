using System.Collections;
using UnityEngine;

/// <summary>
/// The missions: 0 is the tutorial, 4 the drink mission and 11 the ally mission; sleeping
/// completes sleep_mission, and carrying something for carry_time seconds completes carry_mission.
/// </summary>
public class TaskController : MonoBehaviour
{
    public WinScreen win_screen;
    public int sleep_mission = 1;
    public int carry_mission = 2;
    public float carry_time = 10;
    /// <summary>
    /// The reward grows with the mission: 100 for mission 0, 200 for mission 1.
    /// </summary>
    public int reward = 100;

    void Start()
    {
        MainConroller.Instance.player.OnTimeGrap += (npc) => StartCoroutine("cr_CarryTime");
    }

    /// <summary>
    /// Moves on to the next mission, saves, and shows the win screen with this mission's reward.
    /// </summary>
    public void CompleteMission()
    {
        StaticData.MissionLevel++;
        StaticData.Save();
        win_screen.Show(reward * StaticData.MissionLevel);
    }

    public void Sleep()
    {
        if (StaticData.MissionLevel == sleep_mission) CompleteMission();
    }

    IEnumerator cr_CarryTime()
    {
        yield return new WaitForSeconds(carry_time);
        if (StaticData.MissionLevel == carry_mission) CompleteMission();
    }

    /// <summary>
    /// Stops the carry timer when the carried object is dropped.
    /// </summary>
    public void StopCr()
    {
        StopAllCoroutines();
    }
}
