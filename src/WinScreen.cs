using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WinScreen : MonoBehaviour
{
	public Text money;
	public Text mainGold;
	public Animator anim;
    public GameObject NextLevel;
    public Button DoubleReward;

	int reward;
	bool doubled;
	float money_anim_time = 1;
	
	[ContextMenu("Show")]
	public void Show(int reward)
	{
		MainConroller.Instance.Pause();
        // The next-level button appears only while levels remain.
        NextLevel.SetActive(StaticData.MissionLevel < StaticData.MaxLevel);

        gameObject.SetActive(true);
		Sounder.Instance.Play("event");
		this.reward = reward;
		doubled = false;
		anim.Play("WinScreen");

        // The rate prompt appears on odd levels from 5: 5, 7, 9 and so on.
        if (StaticData.MissionLevel >= 5 && StaticData.MissionLevel % 2 != 0)
            AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
    }

    public void DoubleReaward()
    {
        // cr_MoneyTick credits the base reward. This adds it once more, so the shown amount is
        // reward * 2, and hides the button so that only one ad doubles it.
        doubled = true;
        money.text = (reward * 2).ToString();
        StaticData.GoldCurrent += reward;
		StaticData.Save();
        mainGold.text = StaticData.GoldCurrent.ToString();
    }

    private void Update()
    {
        // This is polled every frame because ad availability can change while the screen is open.
        DoubleReward.gameObject.SetActive(GMHZ_Show.IncentivizedAvailable && !doubled);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so an ad completed elsewhere does not credit this screen.
        // RemoveAllListeners keeps the button from stacking handlers on each enable.
        GMHZ_Show.IncentivizedComplited += DoubleReaward;
        DoubleReward.onClick.RemoveAllListeners();
        DoubleReward.onClick.AddListener(GetDoubleReward);
    }

    private void OnDisable()
    {
        GMHZ_Show.IncentivizedComplited -= DoubleReaward;
    }

    public void GetDoubleReward()
    {
        GMHZ_Show.Instance.ShowIncentivized();
    }

    /// <summary>
    /// This starts the count-up. Gold is credited only when the count finishes.
    /// </summary>
    public void AE_ShowMoney()
	{
		StartCoroutine("cr_MoneyTick");
	}
	
	IEnumerator cr_MoneyTick()
	{
		float t = 0;
		int val_at_tick = 0;
		
		while(t < money_anim_time)
		{
			float percent = t / money_anim_time;

			val_at_tick = (int)(reward * percent);

			money.text = val_at_tick.ToString();

			// Unscaled time keeps the count moving even though Show paused the game.
			t += Time.unscaledDeltaTime;
			yield return null;
		}
		
		// The loop stops short of 100%, so the exact final value is set here, doubled if an ad
		// already doubled it.
		money.text = (doubled ? reward * 2 : reward).ToString();
		StaticData.GoldCurrent += reward;
		StaticData.Save();
		mainGold.text = StaticData.GoldCurrent.ToString();
	}
}
