/*
 * Shows a text label for show_time seconds, then fades its alpha to zero over flash_time seconds
 * and deactivates the object. Calling Show again stops a running fade and restarts the timing with
 * the new text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour
{
	public Text label;
    public float show_time;
    public float flash_time;
    
    public void Show(string text)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        label.text = text;
        StartCoroutine("cr_Show");
    }

    IEnumerator cr_Show()
    {
        Color col = Color.white;
        float t = flash_time;
        label.color = col;
        yield return new WaitForSeconds(show_time);
        while (t > 0)
        {
            yield return null;
            t -= Time.deltaTime;
            // With show_time 2 and flash_time 1, alpha falls from 1 to 0 over the third second.
            col.a = t / flash_time;
            label.color = col;
        }

        gameObject.SetActive(false);
    }
}
