/*
 * Checks the game's rules against the scene that SceneTest builds: stat clamping, armor damage,
 * player scale by level, prize draws, wheel UI, button state, upgrade buying and StaticData
 * formulas. The base constructor clears saved data and reloads StaticData before each test. Tests
 * that need a scene change StaticData first and then call Start, so the built scene reads those
 * values. The others work only on objects they create.
 */
using System.Linq;
using UnityEngine;
using VALRABEX.Plugins.RewardSpin;
using Assets.RewardSpin.Script;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void PlayerStats_clamps_every_write_to_0_and_max_and_SetMaxValue_keeps_the_current_value()
    {
        // The assertions below show a maximum of 100 for health, hunger and energy, which all
        // start in range.
        PlayerStats s = new PlayerStats(100, 100, 100, 10, 0, 1);
        s[StatType.health] = 150;
        Assert.Equal(100, s[StatType.health]);
        s[StatType.health] = -5;
        Assert.Equal(0, s[StatType.health]);
        s.SetCurrentValue(StatType.hunger, 120);
        Assert.Equal(100, s[StatType.hunger]);
        s.SetCurrentValue(StatType.hunger, -1);
        Assert.Equal(0, s[StatType.hunger]);
        s.AddValue(StatType.energy, 500);
        Assert.Equal(100, s[StatType.energy]);
        s.AddValue(StatType.energy, -500);
        Assert.Equal(0, s[StatType.energy]);
        // Decriment at 0 stays at 0, and Incriment at the maximum stays at the maximum.
        s.Decriment(StatType.energy);
        Assert.Equal(0, s[StatType.energy]);
        s.AddValue(StatType.energy, 100);
        s.Incriment(StatType.energy);
        Assert.Equal(100, s[StatType.energy]);

        // Lowering the maximum below the current value leaves that value at 100. Raising it to 200
        // lets 100 plus 150 clamp to 200, not 250.
        s.SetMaxValue(StatType.energy, 50);
        Assert.Equal(100, s[StatType.energy]);
        s.SetMaxValue(StatType.energy, 200);
        s.AddValue(StatType.energy, 150);
        Assert.Equal(200, s[StatType.energy]);
    }

    [Fact]
    public void Armor_level_5_turns_40_damage_into_31_and_death_comes_at_exactly_0()
    {
        // Armor is set before Start so the built scene uses it. With armor level 5, 40 damage
        // costs 31 health: 100 becomes 69.
        StaticData.StatLevels[StatType.armor] = 5;
        Start();
        player.TakeDamege(40);
        Assert.Equal(69, stats[StatType.health]);
        // 32 minus 31 leaves 1, which is still alive; 31 minus 31 lands exactly on 0 and shows the
        // dead screen.
        stats[StatType.health] = 32;
        player.TakeDamege(40);
        Assert.Equal(1, stats[StatType.health]);
        Assert.False(level.main.dead_screen.activeSelf);
        stats[StatType.health] = 31;
        player.TakeDamege(40);
        Assert.True(level.main.dead_screen.activeSelf);
    }

    [Fact]
    public void Gain_scales_by_level_steps_only_from_1_to_21_on_mission_0()
    {
        Start(0);
        // Each pair is a health level and the expected scale. Levels 0 and 22 expect 9, the preset
        // scale, so Gain must leave the scale alone outside 1 to 21.
        var steps = new[] { (1, 0.5f), (6, 0.5f), (7, 0.75f), (13, 0.75f), (14, 1f), (20, 1f), (21, 1.25f), (0, 9f), (22, 9f) };
        foreach (var (playerLevel, scale) in steps)
        {
            StaticData.StatLevels[StatType.health] = playerLevel;
            // The scale is reset to 9 on each pass so that an untouched scale shows up as 9.
            player.transform.localScale = Vector3.one * 9;
            player.Gain();
            Assert.Equal(scale, player.transform.localScale.x);
            Assert.Equal(playerLevel.ToString(), player.UiLevelText.text);
        }
        // On mission 1 even level 7 leaves the scale at 9, so scaling happens only on mission 0.
        StaticData.MissionLevel = 1;
        StaticData.StatLevels[StatType.health] = 7;
        player.Gain();
        Assert.Equal(9f, player.transform.localScale.x);
    }

    [Fact]
    public void SpinWheelSetup_never_draws_a_prize_of_chance_0_and_without_chances_draws_every_prize()
    {
        SpinWheelSetup setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
        setup.rewardsList = new[]
        {
            new RewardItem { count = 10, chance = 0 }, new RewardItem { count = 20, chance = 1 },
            new RewardItem { count = 30, chance = 0 }, new RewardItem { count = 40, chance = 3 },
        };
        // Over 400 draws, the chance-0 items at indices 0 and 2 never appear. Distinct and OrderBy
        // reduce the draws to the sorted set of indices.
        var drawn = Enumerable.Range(0, 400).Select(i => setup.GetRandItem()).Distinct().OrderBy(i => i);
        Assert.Equal(new[] { 1, 3 }, drawn);
        setup.useChances = false;
        drawn = Enumerable.Range(0, 400).Select(i => setup.GetRandItem()).Distinct().OrderBy(i => i);
        Assert.Equal(new[] { 0, 1, 2, 3 }, drawn);
        // An index below the range gives the first count and one past the end gives the last.
        Assert.Equal(10, setup.GetReward(-1));
        Assert.Equal(40, setup.GetReward(4));
    }

    [Fact]
    public void RewardSpinUIHandler_titles_prize_0_apart_and_closes_a_popup_before_the_panel()
    {
        Start();
        RewardSpinUIHandler wheel = level.wheel;
        // Prize index 0 gets the "You won" title and any other index gets the "Prize:" title; a
        // count of 0 shows the lose popup instead of the win popup.
        wheel.SetReward(0, 50);
        Assert.Equal("You won 50 coins!", wheel.textTitle.text);
        wheel.SetReward(2, 100);
        Assert.Equal("Prize: 100 coins", wheel.textTitle.text);
        Assert.Equal("100", wheel.textCount.text);
        wheel.SetReward(1, 0);
        Assert.True(wheel.popupLose.activeSelf);
        Assert.False(wheel.popupWin.activeSelf);

        // The first SetActive(false) only closes the open popup and the second closes the panel.
        wheel.SetActive(true);
        wheel.SetActive(false);
        Assert.False(wheel.popupLose.activeSelf);
        Assert.True(wheel.panel.activeSelf);
        wheel.SetActive(false);
        Assert.False(wheel.panel.activeSelf);
    }

    [Fact]
    public void PlayerController_buttons_follow_what_is_in_range()
    {
        Start(10);
        Food apple = new GameObject("Apple", typeof(BoxCollider)).AddComponent<Food>();
        // With two foods in range, leaving one keeps the eat button; leaving both hides it.
        level.Near(level.food);
        level.Near(apple);
        level.Away(level.food);
        Assert.True(player.btn_eat_image.gameObject.activeSelf);
        level.Away(apple);
        Assert.False(player.btn_eat_image.gameObject.activeSelf);

        // With only 4 energy the attack button is disabled, and the enemy's health is expected to
        // be 20.
        stats[StatType.energy] = 4;
        level.Near(level.enemy);
        level.Tap("attack");
        Assert.False(level.buttons["attack"].interactable);
        Assert.Equal(20, level.enemy.health);

        level.enemy.TakeDamage(100);
        level.Tap("grab");
        level.Near(level.food);
        Assert.False(player.btn_eat_image.gameObject.activeSelf);

        level.Near(level.ally);
        // The label is cleared so that any write by Stay becomes visible.
        level.main.popup.label.text = "";
        level.Stay(level.ally);
        Assert.Equal("", level.main.popup.label.text);
        // After 15.1 seconds a Stay near an ally shows the level-5 breeding message.
        level.Run(15.1f);
        level.ally.ally = true;
        level.Stay(level.ally);
        Assert.Equal("You must be at lest level 5 to breed", level.main.popup.label.text);

        // A fresh scene on mission 11 opens no popup when the ally comes into range.
        Start(11);
        level.ally.ally = true;
        level.Near(level.ally);
        Assert.False(level.main.popup.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeBox_buys_nothing_without_the_price_and_shows_MAX_at_level_11()
    {
        // 99 gold is not enough to buy the health upgrade, so neither gold nor the level changes.
        StaticData.GoldCurrent = 99;
        StaticData.StatLevels[StatType.damage] = 11;
        Start();
        level.Tap("upgrade health");
        Assert.Equal(99, StaticData.GoldCurrent);
        Assert.Equal(0, StaticData.StatLevels[StatType.health]);
        Assert.Equal("MAX", level.upgrade_box.damage.UpgradeText.text);
        Assert.False(level.upgrade_box.damage.button.activeSelf);
        Assert.Equal(1, level.upgrade_box.damage.slider.value);
    }

    [Fact]
    public void StaticData_values_prices_and_ally_rules()
    {
        // At health level 10 the value is 250, the next step adds 15 and the price is 1100. Armor,
        // still at level 0, costs 100.
        StaticData.StatLevels[StatType.health] = 10;
        Assert.Equal(250, StaticData.GetStatValue(StatType.health));
        Assert.Equal(15, StaticData.GetStatValueNext(StatType.health));
        Assert.Equal(1100, StaticData.GetUpgradePrice(StatType.health));
        Assert.Equal(100, StaticData.GetUpgradePrice(StatType.armor));
        Assert.Equal(10, StaticData.PlayerLevel);

        AllyInfo allies = StaticData.ally_info;
        // 3 allies put the next ally at level 12 and block another ally, while 2 allow one. For
        // children, 1 allows another and 2 do not.
        allies.AllyCount = 3;
        Assert.Equal(12, allies.NextAllyLevel);
        Assert.False(allies.AllyAllowed);
        allies.AllyCount = 2;
        Assert.True(allies.AllyAllowed);
        allies.ChildCount = 1;
        Assert.True(allies.ChildAllowed);
        allies.ChildCount = 2;
        Assert.False(allies.ChildAllowed);
    }
}
