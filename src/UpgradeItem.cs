/*
 * Draws one upgrade row: SetValue sets the slider and price. At progress exactly 1.0 it hides the
 * buy button and shows MAX; otherwise it shows the button and the next value with a plus sign.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpgradeItem : MonoBehaviour
{
	public Slider slider;
	public Text price_label;
	public GameObject button;
    public Text UpgradeText;
	
	public void SetValue(float percentage, int price, int value)
	{
		// The exact comparison works with UpgradeBox's values, because 11/11f is exactly 1f.
		if(percentage == 1f)
        {
            button.SetActive(false);
            UpgradeText.text = "MAX";
        }
        else
        {
            button.SetActive(true);
            UpgradeText.text = "+" + value;
        }
		
		slider.value = percentage;
		price_label.text = price.ToString();
	}
}
