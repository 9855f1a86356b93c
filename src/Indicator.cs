using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar: Value is the filled part from 0 to 1, Panic shows its warning.
/// </summary>
public class Indicator : MonoBehaviour
{
    public Slider slider;
    public GameObject panic;

    public float Value { get { return slider.value; } set { slider.value = value; } }
    public bool Panic { get { return panic.activeSelf; } set { panic.SetActive(value); } }
}
