using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the player's stats as StaticData holds them, one Text per StatType in its order.
/// </summary>
public class StatisticBox : MonoBehaviour
{
    public Text[] values;

    public void Show()
    {
        for (int i = 0; i < values.Length; i++)
            values[i].text = StaticData.GetStatValue((StatType)i).ToString();
    }
}
