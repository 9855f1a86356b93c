using UnityEngine;

/// <summary>
/// A creature that joins the player's herd; once in it, it can breed a child from prefab.
/// </summary>
public class Ally : MonoBehaviour, IInterractable
{
    public bool ally;
    public bool child_flag;
    public GameObject prefab;

    public InterractableType interractale_type { get { return InterractableType.Ally; } }

    public MonoBehaviour GetMB()
    {
        return this;
    }

    public void AddToHerd()
    {
        ally = true;
    }
}
