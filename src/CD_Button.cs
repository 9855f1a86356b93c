using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with a cooldown: each tap locks it and shows fill for cd seconds.
/// </summary>
public class CD_Button : MonoBehaviour
{
    public Button button;
    public Image fill;
    float cd;

    public void Init(float cd)
    {
        this.cd = cd;
        button.onClick.AddListener(() => StartCoroutine(cr_Cooldown()));
    }

    IEnumerator cr_Cooldown()
    {
        button.interactable = false;
        fill.enabled = true;
        yield return new WaitForSeconds(cd);
        button.interactable = true;
        fill.enabled = false;
    }
}
