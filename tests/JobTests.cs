using System;
using Assets.RewardSpin.Script;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, driven as the player and the host would.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// With the health stat level at 7, health and its indicator start full and the level label
    /// reads "7". The figure 205 fits a maximum of 100 plus 15 per level, the same step the upgrade
    /// fact shows. A timeScale of 0 is how the tutorial holds the game paused.
    /// </summary>
    [Fact]
    public void Start_initialises_the_player_and_opens_the_tutorial_paused()
    {
        StaticData.StatLevels[StatType.health] = 7;
        Start(0);
        Assert.Equal(205, stats[StatType.health]);
        Assert.Equal(1, player.hp_indicator.Value);
        Assert.Equal("7", player.UiLevelText.text);
        Assert.Equal(0.75f, player.transform.localScale.x);
        Assert.True(level.main.tutorial.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// After one second of full forward stick the player has moved 5 units along z. A sideways
    /// value of 0.5 leaves the turn unchanged, while 1 turns the player by 63 degrees.
    /// </summary>
    [Fact]
    public void Stick_moves_forward_and_turns_beyond_the_dead_zone()
    {
        Start();
        Stick(0, 1);
        level.Run(1);
        Assert.Equal(5, player.position.z, 3);
        Stick(0.5f, 0);
        level.Run(1);
        // This reads the y component of the rotation quaternion, not an angle: 0 means no turn
        // about the vertical axis has happened.
        Assert.Equal(0, player.transform.rotation.y, 3);
        Stick(1, 0);
        level.Run(1);
        Assert.Equal(63, player.transform.eulerAngles.y, 2);
    }

    /// <summary>
    /// The jump sets the body's velocity directly to 6 up and 3 forward. The jump button stays
    /// unusable until somewhere between 0 and 2.1 seconds have passed.
    /// </summary>
    [Fact]
    public void Jump_sets_the_velocity_toward_the_jump_target_and_cools_down()
    {
        Start();
        level.Tap("jump");
        Assert.Equal(6, player.rb.velocity.y, 3);
        Assert.Equal(3, player.rb.velocity.z, 3);
        Assert.Equal(true, player.anim.parameters["Jump"]);
        Assert.False(level.buttons["jump"].interactable);
        level.Run(2.1f);
        Assert.True(level.buttons["jump"].interactable);
    }

    /// <summary>
    /// The first hit costs 5 of 100 energy and leaves the enemy at 10 health. Waiting 1.1 seconds
    /// lets the attack be used again, and the second hit kills. The dead enemy then brings up the
    /// eat button with its eating sprite.
    /// </summary>
    [Fact]
    public void Attack_spends_energy_and_kills_the_enemy_whose_corpse_can_be_eaten()
    {
        Start();
        level.Near(level.enemy);
        level.Tap("attack");
        Assert.Equal(95, stats[StatType.energy]);
        Assert.Equal(10, level.enemy.health);
        Assert.False(player.btn_eat_image.gameObject.activeSelf);
        level.Run(1.1f);
        level.Tap("attack");
        Assert.True(level.enemy.isDead);
        Assert.True(player.btn_eat_image.gameObject.activeSelf);
        Assert.Equal(player.eat_spr, player.btn_eat_image.sprite);
    }

    /// <summary>
    /// The grabbed corpse becomes a child of GrapTarget, and attacking is blocked while carrying.
    /// </summary>
    [Fact]
    public void Grab_carries_a_corpse_at_the_grab_target_and_a_second_tap_drops_it()
    {
        Start(2);
        level.enemy.TakeDamage(100);
        level.Near(level.enemy);
        level.Tap("grab");
        Assert.Same(player.GrapTarget, level.enemy.transform.parent);
        Assert.False(level.buttons["attack"].interactable);
        Stick(0, 1);
        level.Run(1);
        Stick(0, 0);
        // Because the corpse is parented, one second of walking moves it along with the grab
        // target.
        Assert.Equal(player.GrapTarget.position.z, level.enemy.transform.position.z, 3);
        level.Tap("grab");
        Assert.Null(level.enemy.transform.parent);
        // Dropping unparents the corpse. SetParent keeps its world position, which still matches
        // the player's z.
        Assert.Equal(player.position.z, level.enemy.transform.position.z, 3);
        Assert.True(level.buttons["attack"].interactable);
        level.Run(10.5f);
        // After the early drop the mission stays at 2. Only holding the corpse through the second
        // 10.5-second run moves it to 3.
        Assert.Equal(2, StaticData.MissionLevel);

        level.Near(level.enemy);
        level.Tap("grab");
        level.Run(10.5f);
        Assert.Equal(3, StaticData.MissionLevel);
    }

    /// <summary>
    /// An endless food source leaves the eat button shown; a single one is used up.
    /// </summary>
    [Fact]
    public void Eating_adds_the_food_and_drinking_completes_mission_4_and_empties_the_barrel()
    {
        Start(4);
        stats[StatType.hunger] = 20;
        level.food.TypeOfFood = FoodType.FoodEndless;
        level.Near(level.food);
        level.Tap("eat");
        Assert.True(player.btn_eat_image.gameObject.activeSelf);
        level.food.TypeOfFood = FoodType.FoodSingle;
        level.Tap("eat");
        // The hunger figures run 20 to 80 here and 80 to 90 below, after the drink.
        Assert.Equal(80, stats[StatType.hunger]);
        // This uses == null instead of Assert.Null because a destroyed object is still a live
        // reference; only Object's overloaded == reports it as null.
        Assert.True(level.food == null);
        Assert.False(player.btn_eat_image.gameObject.activeSelf);

        stats[StatType.energy] = 0;
        level.Near(level.water);
        Assert.Equal(player.drink_spr, player.btn_eat_image.sprite);
        level.Tap("eat");
        Assert.Equal(100, stats[StatType.energy]);
        Assert.Equal(90, stats[StatType.hunger]);
        Assert.Equal(5, StaticData.MissionLevel);
        // The used barrel is hidden and loses its water tag. After play resumes, 30.5 seconds
        // bring both back.
        Assert.False(level.water.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("Untagged", level.water.tag);
        level.main.Play(true);
        level.Run(30.5f);
        Assert.True(level.water.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("water", level.water.tag);
    }

    /// <summary>
    /// Sleeping shows the sleep image and hides the stick for 5 seconds, after which energy is
    /// full. It also moves mission 1 on to 2.
    /// </summary>
    [Fact]
    public void Sleep_hides_the_stick_for_5_seconds_then_fills_energy()
    {
        Start(1);
        stats[StatType.energy] = 10;
        level.Tap("sleep");
        Assert.True(level.main.sleepImage.gameObject.activeSelf);
        Assert.False(level.rig.stick.activeSelf);
        level.Run(5.1f);
        Assert.Equal(100, stats[StatType.energy]);
        Assert.False(level.main.sleepImage.gameObject.activeSelf);
        Assert.True(level.rig.stick.activeSelf);
        Assert.False(level.main.sleepButton.gameObject.activeSelf);
        Assert.Equal(2, StaticData.MissionLevel);

        level.main.Play(true);
        stats[StatType.energy] = 10;
        // The sleep button comes back within 2.1 seconds once energy is low again.
        level.Run(2.1f);
        Assert.True(level.main.sleepButton.gameObject.activeSelf);
    }

    /// <summary>
    /// A player below level 3 gets a popup and no ally button.
    /// </summary>
    [Fact]
    public void An_ally_is_recruited_and_then_breeds_a_child_next_to_the_player()
    {
        Start();
        level.Near(level.ally);
        Assert.Equal("You must be at lest level 3 to get a new ally", level.main.popup.label.text);
        Assert.False(player.btn_ally_image.gameObject.activeSelf);

        // The level check follows the health stat level, the same value the level label shows in
        // the first fact. Level 5 passes, and leaving and coming back near makes the check run
        // again.
        StaticData.StatLevels[StatType.health] = 5;
        level.Away(level.ally);
        level.Near(level.ally);
        Assert.Equal(player.ally_spr, player.btn_ally_image.sprite);
        level.Tap("ally");
        Assert.True(level.ally.ally);
        Assert.Equal(1, StaticData.ally_info.AllyCount);
        Assert.False(player.btn_ally_image.gameObject.activeSelf);

        // Staying next to an ally that has been recruited offers the baby button in place of the
        // recruit button.
        level.Stay(level.ally);
        Assert.Equal(player.baby_spr, player.btn_ally_image.sprite);
        level.Tap("ally");
        Assert.Equal(1, StaticData.ally_info.ChildCount);
        GameObject child = GameObject.Find("Child");
        // The child appears 5 units along x, at half scale, already an ally.
        Assert.Equal(5, child.transform.position.x, 3);
        Assert.Equal(0.5f, child.transform.localScale.x);
        Assert.True(child.GetComponent<Ally>().ally);
    }

    /// <summary>
    /// In 2.1 seconds from these values, hunger falls 100 to 99, energy rises 50 to 55 and health
    /// rises 50 to 52.
    /// </summary>
    [Fact]
    public void Over_time_hunger_falls_energy_returns_and_health_regenerates_while_fed()
    {
        Start();
        stats[StatType.energy] = 50;
        stats[StatType.health] = 50;
        level.Run(2.1f);
        Assert.Equal(99, stats[StatType.hunger]);
        Assert.Equal(55, stats[StatType.energy]);
        Assert.Equal(52, stats[StatType.health]);

        stats[StatType.hunger] = 0;
        stats[StatType.energy] = 15;
        level.Run(2);
        // With hunger at 0, health falls by 1 instead of rising, the hunger indicator panics and
        // energy holds at 15. The bar reads 51 of 100, 0.51.
        Assert.Equal(51, stats[StatType.health]);
        Assert.True(player.hunger_indicator.Panic);
        Assert.Equal(15, stats[StatType.energy]);
        Assert.Equal(0.51f, player.hp_indicator.Value, 3);
        stats[StatType.health] = 1;
        level.Run(2);
        // Starving from 1 health ends in the dead screen.
        Assert.True(level.main.dead_screen.activeSelf);
    }

    [Fact]
    public void A_near_enemy_hurts_the_player_who_dies_and_revives()
    {
        // An enemy 2 units in front takes 10 health within 0.1 seconds and shows the damage popup.
        Start();
        level.enemy.transform.position = new Vector3(0, 0, 2);
        level.Run(0.1f);
        Assert.Equal(90, stats[StatType.health]);
        Assert.True(player.damage_popup.gameObject.activeSelf);

        stats[StatType.health] = 5;
        string output = Output(() => level.Run(1.1f));
        Assert.Equal(0, stats[StatType.health]);
        Assert.True(level.main.dead_screen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Death pauses time and shows an interstitial ad, checked through its console line.
        Assert.Contains("Interstitial ad shown", output);

        // Reviving restores full health and normal time.
        level.Tap("revive");
        Assert.Equal(100, stats[StatType.health]);
        Assert.False(level.main.dead_screen.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// With 100 gold, one health upgrade costs all of it and raises the maximum and current health
    /// to 115.
    /// </summary>
    [Fact]
    public void Buying_an_upgrade_spends_gold_raises_the_stat_and_redraws_both_boxes()
    {
        StaticData.GoldCurrent = 100;
        Start();
        level.Tap("upgrade health");
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.Equal(115, stats.GetMaxValue(StatType.health));
        Assert.Equal(115, stats[StatType.health]);
        UpgradeItem item = level.upgrade_box.health;
        Assert.Equal("0", level.upgrade_box.gold.text);
        // Both boxes now show the next level: price 200, step +15, slider at 1/11, and the
        // statistic box reads 115.
        Assert.Equal("200", item.price_label.text);
        Assert.Equal("+15", item.UpgradeText.text);
        Assert.Equal(1f / 11, item.slider.value, 4);
        Assert.Equal("115", level.upgrade_box.statisticBox.values[0].text);
        StaticData.StatLevels[StatType.health] = 0;
        // Zeroing the level in memory and loading gives 1 back, which shows the purchase was
        // saved.
        StaticData.Load();
        Assert.Equal(1, StaticData.StatLevels[StatType.health]);
    }

    [Fact]
    public void The_wheel_spins_for_an_ad_to_a_drawn_prize_and_pays_it()
    {
        Start();
        level.Tap("wheel");
        Assert.True(level.wheel.panel.activeSelf);
        level.Run(0.1f);
        string output = Output(() => level.Tap("spin"));
        // Splitting on the marker gives two parts, so exactly one rewarded ad was shown.
        Assert.Equal(2, output.Split("Rewarded ad shown").Length);
        // The close button is locked while the wheel turns and unlocks within 10.5 seconds.
        Assert.False(level.wheel.closeButton.interactable);
        level.Run(10.5f);
        Assert.True(level.wheel.closeButton.interactable);
        int gold = StaticData.GoldCurrent;
        int prize = Array.FindIndex(RewardSpinScript.instance.spinWheelSetup.rewardsList, r => r.count == gold);
        // The prize is found as the reward whose count equals the gold received. The wheel's z
        // angle is then 90 degrees per reward index, so 0 gold shows the lose popup and any other
        // prize the win popup.
        Assert.Equal(prize * 90, Math.Round(SpinWheel.instance.transform.eulerAngles.z) % 360);
        Assert.Equal(gold == 0, level.wheel.popupLose.activeSelf);
        Assert.Equal(gold != 0, level.wheel.popupWin.activeSelf);
        StaticData.GoldCurrent = -1;
        StaticData.Load();
        Assert.Equal(gold, StaticData.GoldCurrent);

        level.Tap("close");
        level.Run(0.1f);
        // With the ad marked as not watched, spinning leaves close usable and pays nothing.
        GMHZ_Show.NextIncentivizedUnwatched = true;
        level.Tap("spin");
        Assert.True(level.wheel.closeButton.interactable);
        level.Run(10.5f);
        Assert.Equal(gold, StaticData.GoldCurrent);
    }

    /// <summary>
    /// A watched ad pays 50 gold, which is shown and saved. Once ads are marked unavailable, the
    /// button locks by the next frame.
    /// </summary>
    [Fact]
    public void The_earn_button_pays_50_gold_for_a_watched_ad_and_follows_availability()
    {
        Start();
        level.Tap("earn");
        Assert.Equal(50, StaticData.GoldCurrent);
        Assert.Equal("50", level.upgrade_box.mainGold.text);
        StaticData.Load();
        Assert.Equal(50, StaticData.GoldCurrent);
        GMHZ_Show.IncentivizedAvailable = false;
        level.Run(0.1f);
        Assert.False(level.buttons["earn"].interactable);
    }

    [Fact]
    public void A_completed_mission_shows_the_win_screen_which_credits_and_doubles_the_reward()
    {
        // Completing mission 4 moves it to 5, pauses time, offers the next level and shows the
        // rate prompt.
        Start(4);
        string output = Output(() => level.main.task_controller.CompleteMission());
        Assert.Equal(5, StaticData.MissionLevel);
        Assert.True(level.win_screen.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(level.win_screen.NextLevel.activeSelf);
        Assert.Contains("Rate us prompt shown", output);
        level.Run(1.1f);
        // The reward of 500 is credited after 1.1 seconds. The first double makes it 1000, a
        // second tap adds nothing, and the total is saved.
        Assert.Equal(500, StaticData.GoldCurrent);
        Assert.Equal("500", level.win_screen.money.text);
        level.Tap("double");
        Assert.Equal(1000, StaticData.GoldCurrent);
        Assert.Equal("1000", level.win_screen.money.text);
        level.Run(0.1f);
        level.Tap("double");
        Assert.Equal(1000, StaticData.GoldCurrent);
        StaticData.Load();
        Assert.Equal(1000, StaticData.GoldCurrent);
    }

    /// <summary>
    /// Tapping the tutorial closes it and its window, completes mission 0 and resumes time.
    /// </summary>
    [Fact]
    public void The_tutorial_click_completes_the_first_mission_and_resumes_play()
    {
        Start(0);
        Assert.StartsWith("Tap map to open it", level.main.tutorial.message.text);
        level.Tap("tutorial");
        Assert.False(level.main.tutorial.gameObject.activeSelf);
        Assert.False(level.main.tutorial.window.gameObject.activeSelf);
        Assert.Equal(1, StaticData.MissionLevel);
        Assert.True(level.win_screen.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// The popup is fully opaque when shown, partly faded after 2.5 seconds, and hidden after 3.5.
    /// </summary>
    [Fact]
    public void The_info_popup_shows_its_text_then_fades_and_hides()
    {
        Start();
        level.Near(level.ally);
        PopupInfo popup = level.main.popup;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(1, popup.label.color.a);
        level.Run(2.5f);
        Assert.InRange(popup.label.color.a, 0.01f, 0.99f);
        level.Run(1);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void The_camera_moves_to_the_base_target_while_the_player_is_in_the_base()
    {
        Start();
        Collider body = player.GetComponent<Collider>();
        // Trigger messages go through SendMessage with the collider as the argument. Food entering
        // leaves the camera at its normal target; only the player's own collider moves it to the
        // in-base target, and leaving moves it back.
        level.base_trigger.gameObject.SendMessage("OnTriggerEnter", level.food.GetComponent<Collider>());
        Assert.Equal(player.cameraTarget.position, player.camera.transform.position);
        level.base_trigger.gameObject.SendMessage("OnTriggerEnter", body);
        Assert.Equal(player.cameraTargetInBase.position, player.camera.transform.position);
        level.base_trigger.gameObject.SendMessage("OnTriggerExit", body);
        Assert.Equal(player.cameraTarget.position, player.camera.transform.position);
    }

    /// <summary>
    /// Clouds stay stopped until the player is higher than 70. Though the player has turned 90
    /// degrees, the clouds' rotation gains no y component.
    /// </summary>
    [Fact]
    public void Clouds_play_above_height_70_and_keep_their_facing()
    {
        Start();
        ParticleSystem clouds = level.clouds.GetComponent<ParticleSystem>();
        Assert.False(clouds.isPlaying);
        player.transform.position = new Vector3(0, 80, 0);
        player.transform.Rotate(0, 90, 0);
        level.Run(0.1f);
        Assert.True(clouds.isPlaying);
        Assert.Equal(0, level.clouds.transform.rotation.y, 4);
        player.transform.position = new Vector3(0, 10, 0);
        level.Run(0.1f);
        Assert.False(clouds.isPlaying);
    }

    /// <summary>
    /// The stub Rigidbody has no gravity and adds each impulse to velocity, so velocity.y divided
    /// by jumpForce counts the hops. The wide range allows for the random draw.
    /// </summary>
    [Fact]
    public void An_NPC_hops_on_about_half_the_frames()
    {
        Start();
        level.Run(10);
        Assert.InRange(level.enemy.GetComponent<Rigidbody>().velocity.y / level.npc_jump.jumpForce, 25, 75);
    }

    [Fact]
    public void Links_open_their_URLs_and_a_second_manager_destroys_itself()
    {
        Start();
        string output = Output(() => { level.Tap("game link"); level.Tap("free games link"); });
        Assert.Contains("Open URL: https://example.com/game", output);
        Assert.Contains("Open URL: https://example.com/free-games", output);
        // A second URLsManager removes itself by the next frame, and the first stays as the
        // instance.
        URLsManager second = new GameObject("URLsManager 2").AddComponent<URLsManager>();
        level.Run(0.1f);
        Assert.True(second == null);
        Assert.True(URLsManager.instance);
    }

    /// <summary>
    /// The down button moves the vlog element to sibling index 5, and up moves it to 0.
    /// </summary>
    [Fact]
    public void Vlog_moves_its_element_to_the_back_or_to_index_5()
    {
        Start();
        level.Tap("vlog down");
        Assert.Equal(5, level.vlog.transform.GetSiblingIndex());
        level.Tap("vlog up");
        Assert.Equal(0, level.vlog.transform.GetSiblingIndex());
    }

    [Fact]
    public void Gold_stat_levels_mission_and_allies_survive_a_restart()
    {
        // 600 gold buys three health upgrades at 100, 200 and 300. Then an ally is recruited, and
        // the tutorial completes mission 0, whose reward credits 100 after 1.1 seconds.
        StaticData.GoldCurrent = 600;
        Start(0);
        for (int i = 0; i < 3; i++) level.Tap("upgrade health");
        level.Near(level.ally);
        level.Tap("ally");
        level.Tap("tutorial");
        level.Run(1.1f);

        // Zeroing these values in memory and clearing the scene leaves only what was saved. Load
        // and a fresh build must bring back 100 gold, mission 1, one ally and a maximum health of
        // 145, which is 100 plus 3 levels of 15. The tutorial then stays closed.
        StaticData.GoldCurrent = 0;
        StaticData.MissionLevel = 0;
        StaticData.StatLevels[StatType.health] = 0;
        StaticData.ally_info.AllyCount = 0;
        Engine.Clear();
        StaticData.Load();
        level = SceneBuilder.Build();
        level.Run(0.1f);
        Assert.Equal(100, StaticData.GoldCurrent);
        Assert.Equal(1, StaticData.MissionLevel);
        Assert.Equal(1, StaticData.ally_info.AllyCount);
        Assert.Equal(145, stats.GetMaxValue(StatType.health));
        Assert.False(level.main.tutorial.gameObject.activeSelf);
    }
}
