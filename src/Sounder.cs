using UnityEngine;

/// <summary>
/// Plays the game's clips by name on one AudioSource.
/// </summary>
public class Sounder : MonoBehaviour
{
    private static Sounder instance;
    public AudioSource source;
    public AudioClip[] clips;

    public static Sounder Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<Sounder>();
            return instance;
        }
    }

    public void Play(string clip_name)
    {
        source.clip = System.Array.Find(clips, c => c.name == clip_name);
        source.Play();
    }
}
