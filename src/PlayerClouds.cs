/*
 * Plays this object's cloud particles only while the player is above height 70 and stops them
 * below it. At exactly 70 neither branch runs, so the current state is kept. The world rotation is
 * reset to its starting value every frame, so a rotating parent does not turn the clouds.
 */
using UnityEngine;

public class PlayerClouds : MonoBehaviour
{
    Quaternion initialQuaternion;
    ParticleSystem clouds;
    public int e { get; set; }
    void Start()
    {
        initialQuaternion = this.gameObject.transform.rotation;
        clouds = this.gameObject.GetComponent<ParticleSystem>();
        clouds.Stop();
    }

    private void Update()
    {
        if(MainConroller.Instance.player.transform.position.y < 70 && clouds.isPlaying)
            clouds.Stop();
        else if (MainConroller.Instance.player.transform.position.y > 70 && clouds.isStopped)
        {
            clouds.startLifetime = clouds.startLifetime;
            clouds.Play();
        }

        this.gameObject.transform.rotation = initialQuaternion;

    }
}
