/*
 * Use takes the barrel out of play for time seconds. The wait coroutine hides the mesh, disables
 * the collider and clears the tag, then re-enables both and sets the tag to water.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class water_barrel : MonoBehaviour
{	
	public bool global_water;
	public int time = 30;

	public bool enable = true;

	public void Use()
	{
		enable = false;
		// The coroutine is started by name, so the method must keep the name wait.
		StartCoroutine("wait");
	}

	IEnumerator wait()
	{
		MeshRenderer mesh = GetComponent<MeshRenderer>();
		Collider col = GetComponent<Collider>();

		mesh.enabled = false;
		col.enabled = false;
		tag = "Untagged";

		yield return new WaitForSeconds(time);

		mesh.enabled = true;
		col.enabled = true;
		tag = "water";
	}
}
