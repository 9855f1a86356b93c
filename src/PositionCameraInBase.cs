/*
 * Moves the player's camera to the base camera point when an object tagged Player enters this
 * trigger, and back to the normal point when it leaves.
 */
using UnityEngine;

public class PositionCameraInBase : MonoBehaviour
{

    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.tag != "Player")
            return;
        MainConroller.Instance.player.camera.transform.position = MainConroller.Instance.player.cameraTargetInBase.transform.position;
    }

    void OnTriggerExit(Collider trigger)
    {
        if (trigger.tag != "Player")
            return;
        MainConroller.Instance.player.camera.transform.position = MainConroller.Instance.player.cameraTarget.transform.position;
    }
}
