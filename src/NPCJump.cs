/*
 * Makes the Rigidbody hop at random: each frame, a roll from 0 to 99 above 50 (49 of 100 values)
 * applies an upward impulse of jumpForce.
 */
using UnityEngine;

public class NPCJump : MonoBehaviour
{

	public float jumpForce; 
		Rigidbody rb;
    Vector3 jump;
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // The jump vector is built once here, so changing jumpForce after Start has no effect.
        jump = new Vector3(0.0f, jumpForce, 0.0f);
    }


    // Update is called once per frame
    void Update()
    {
        int i = Random.Range(0, 100);
        if (i > 50)
        {
            Jump();
        }

    }
    public void Jump()
    {
        rb.AddForce(jump, ForceMode.Impulse);
    }
}
