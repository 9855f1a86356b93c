/*
 * Turns the trigger messages on its object into calls of two callbacks, passing the IInterractable
 * found on the other collider's object and ignoring colliders without one. Init has to supply both
 * callbacks before the first message arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's trigger: reports each IInterractable whose collider enters or leaves it.
/// </summary>
public class InterractableSercher : MonoBehaviour
{
    Action<IInterractable> enter;
    Action<IInterractable> exit;

    public void Init(Action<IInterractable> enter, Action<IInterractable> exit)
    {
        this.enter = enter;
        this.exit = exit;
    }

    void OnTriggerEnter(Collider col)
    {
        IInterractable interractable = col.GetComponent<IInterractable>();
        if (interractable != null) enter(interractable);
    }

    void OnTriggerExit(Collider col)
    {
        IInterractable interractable = col.GetComponent<IInterractable>();
        if (interractable != null) exit(interractable);
    }
}
