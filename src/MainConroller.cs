using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's start: initialises the player and, on the first mission, opens the tutorial with
/// play paused. Pause stops scaled time and Play(true) resumes it.
/// </summary>
public class MainConroller : MonoBehaviour
{
    private static MainConroller instance;
    public PlayerController player;
    public TaskController task_controller;
    public SpawnController spawn_controller;
    public TutorialController tutorial;
    public PopupInfo popup;
    public GameObject dead_screen;
    public Image sleepImage;
    public Button sleepButton;

    public static MainConroller Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<MainConroller>();
            return instance;
        }
    }

    void Start()
    {
        player.Init();
        if (StaticData.MissionLevel == 0)
        {
            Pause();
            tutorial.Show();
        }
    }

    public void Play(bool play)
    {
        Time.timeScale = play ? 1 : 0;
    }

    public void Pause()
    {
        Play(false);
    }
}
