using System.Collections;
using UnityEngine;

/// <summary>
/// Shows for show_time seconds each time the player is hurt.
/// </summary>
public class DamagePopup : MonoBehaviour
{
    public float show_time = 1;

    public void Show()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine("cr_Hide");
    }

    IEnumerator cr_Hide()
    {
        yield return new WaitForSeconds(show_time);
        gameObject.SetActive(false);
    }
}
