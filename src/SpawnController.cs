using System;
using UnityEngine;

/// <summary>
/// Hands on the death of each NPC in the level.
/// </summary>
public class SpawnController : MonoBehaviour
{
    public event Action<NPCBehaviour> OnDeath;

    public void Died(NPCBehaviour npc)
    {
        if (OnDeath != null) OnDeath(npc);
    }
}
