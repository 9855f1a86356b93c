/*
 * Pays 50 gold for a finished rewarded ad shown from its own button. Each tap subscribes
 * GiveReward and requests an ad. GiveReward unsubscribes itself after paying, and NoReward
 * unsubscribes it when the ad is not finished. Update keeps the button interactable only while an
 * ad is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnButton : MonoBehaviour
{
    public Text moneyText;
    public Button earnButton;

    void Start()
    {
        GMHZ_Show.IncentivizedIncomplited += NoReward;
    }


    void NoReward()
    {
        GMHZ_Show.IncentivizedComplited -= GiveReward;
    }

    void OnDestroy()
    {
        GMHZ_Show.IncentivizedIncomplited -= NoReward;
        GMHZ_Show.IncentivizedComplited -= GiveReward;
    }


    void ChangeMoneyText(int newVal)
    {
        moneyText.text = StaticData.GoldCurrent.ToString();
    }

    void GiveReward()
    {
        Debug.Log("GiveReward");
        StaticData.GoldCurrent += 50;
        StaticData.Save();
        moneyText.text = StaticData.GoldCurrent.ToString();
        GMHZ_Show.IncentivizedComplited -= GiveReward;
    }

    void OnEnable()
    {
        // Clearing first keeps a single click handler across repeated enables.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButtonHandler);
        ChangeMoneyText(StaticData.GoldCurrent);
    }

    public  void EarnButtonHandler()
    {
        GMHZ_Show.IncentivizedComplited += GiveReward;
        GMHZ_Show.Instance.ShowIncentivized();
    }

    private void Update()
    {
        earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
    }
}
