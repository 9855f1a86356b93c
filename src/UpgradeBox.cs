/*
 * Shows and buys stat upgrades. Init maps each StatType to its UpgradeItem row. Show fills every
 * row with its level progress, price and next value, and also updates the gold labels and the crit
 * lock icon. IncreaseStat takes the StatType as an int, for example from a Button event, charges
 * the price if gold suffices, raises the level, notifies PlayerController, saves, and refreshes
 * this box and statisticBox.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UpgradeBox : MonoBehaviour
{
	public UpgradeItem health;
	public UpgradeItem hunger;
	public UpgradeItem energy;
	public UpgradeItem damage;
	public UpgradeItem armor;
	public UpgradeItem  regenHp;

	[Space(5)]
	public Text gold;

	[Space(5)]
	public Text mainGold;

	public Image crit;
	[Space(5)]
	public Sprite crit_locked;
	public Sprite crit_unlocked;

	Dictionary<StatType, UpgradeItem> items;

	public StatisticBox statisticBox;

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		// A fresh dictionary on each call avoids the duplicate-key exception Add would throw if
		// Init ran twice.
		items = new Dictionary<StatType, UpgradeItem>();

		items.Add(StatType.health, health);
		items.Add(StatType.hunger, hunger);
		items.Add(StatType.energy, energy);
		items.Add(StatType.damage, damage);
		items.Add(StatType.armor, armor);
		items.Add(StatType.regenHp, regenHp);


		Show();
	}

	public void Show()
	{
		gold.text = StaticData.GoldCurrent.ToString();
		mainGold.text = StaticData.GoldCurrent.ToString();

		foreach(var it in items)
		{
			// Level divided by 11: level 11 gives exactly 1.0, which UpgradeItem shows as MAX, and
			// level 5 gives about 0.45.
			float progress = StaticData.StatLevels[it.Key] / 11f;

			it.Value.SetValue(progress, StaticData.GetUpgradePrice(it.Key), StaticData.GetStatValueNext(it.Key));
		}

		// The crit icon shows unlocked from player level 21.
		crit.sprite = StaticData.PlayerLevel >= 21 ? crit_unlocked : crit_locked;
	}

	public void IncreaseStat(int s_type)
	{
		StatType t = (StatType)s_type;
		// With too little gold the method returns before anything changes or is saved.
		if (StaticData.GoldCurrent < StaticData.GetUpgradePrice(t))
			return;

		StaticData.GoldCurrent -= StaticData.GetUpgradePrice(t);

		StaticData.StatLevels[t]++;
		PlayerController.Instance.StatIncreased(t);
		StaticData.Save();
		Show();
		statisticBox.Show();


	}
}
