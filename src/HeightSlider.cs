using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The height control: Value is its slider's value.
/// </summary>
public class HeightSlider : MonoBehaviour
{
    public Slider slider;

    public float Value { get { return slider.value; } }
}
