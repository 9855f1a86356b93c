/*
 * Builds a level's scene entirely in code and returns a Level that keeps handles to the parts that
 * tests and the example act on. Build sets the static level first, because Btn registers every
 * button by name in level.buttons; each Build call therefore replaces the previous Level. UI parts
 * hang under one Canvas root and get a RectTransform from Add, while world objects sit at the
 * scene root with their colliders. Popups, screens and the wheel panel start inactive, so taps on
 * buttons inside them do nothing until something activates them.
 */
using System;
using System.Collections.Generic;
using Assets.RewardSpin.Script;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using VALRABEX.Plugins.RewardSpin;

/// <summary>
/// What a level's scene holds, made in code (Unity would load it from the scene file), with the
/// buttons wired as the scene would wire them. Tests and the example build it the same way.
/// </summary>
public class Level
{
    public MainConroller main;
    public PlayerController player;
    public UpgradeBox upgrade_box;
    public WinScreen win_screen;
    public RewardSpinUIHandler wheel;
    public MobileControlRig rig;
    public Food food;
    public Food water;
    public NPCBehaviour enemy;
    public Ally ally;
    public PlayerClouds clouds;
    public PositionCameraInBase base_trigger;
    public NPCJump npc_jump;
    public Vlog vlog;
    /// <summary>
    /// Keyed by the name passed to Btn; reusing a name replaces the earlier entry.
    /// </summary>
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary; a known button that is
    /// hidden, disabled or not interactable is silently ignored by Button.Tap.
    /// </summary>
    public void Tap(string button) { buttons[button].Tap(); }

    /// <summary>Runs frames of 0.1 s for the given real time.</summary>
    public void Run(float seconds)
    {
        // The frame count is Math.Round(seconds × 10): Run(2) runs 20 frames, Run(0.1f) runs one,
        // and anything below 0.05 s runs none, so time always advances in whole 0.1 s steps.
        for (int i = 0; i < Math.Round(seconds * 10); i++) Engine.Frame(0.1f);
    }

    /// <summary>The host's trigger messages: thing's collider enters or leaves the player's search trigger.</summary>
    public void Near(Component thing) { player.inter_serch.gameObject.SendMessage("OnTriggerEnter", thing.GetComponent<Collider>()); }
    /// <summary>
    /// Like Near, this goes to the search child, whose handler reports the thing only if its
    /// collider's object carries an IInterractable.
    /// </summary>
    public void Away(Component thing) { player.inter_serch.gameObject.SendMessage("OnTriggerExit", thing.GetComponent<Collider>()); }
    /// <summary>The host's OnTriggerStay to the player while thing's collider is inside its trigger.</summary>
    public void Stay(Component thing) { player.gameObject.SendMessage("OnTriggerStay", thing.GetComponent<Collider>()); }
}

public static class SceneBuilder
{
    /// <summary>
    /// Shared by the helpers below so that Btn can register into the Level being built; Build sets
    /// it before anything else.
    /// </summary>
    static Level level;

    /// <summary>
    /// The given types are added as components at creation; a null parent leaves the object at the
    /// scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Every UI part gets a RectTransform first, then the requested component on the same object.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(RectTransform)).AddComponent<T>();
    }

    static Text Label(string name, Transform parent) { return Add<Text>(name, parent); }

    /// <summary>
    /// Registers the button under its name even without a listener; a button made without onClick
    /// gets no listener here.
    /// </summary>
    static Button Btn(string name, Transform parent, Action onClick = null)
    {
        Button b = Add<Button>(name, parent);
        if (onClick != null) b.onClick.AddListener(onClick);
        level.buttons[name] = b;
        return b;
    }

    /// <summary>
    /// A full bar, with the slider at 1, and its panic child hidden, so Panic reads false until it
    /// is set.
    /// </summary>
    static Indicator Bar(string name, Transform parent)
    {
        Indicator i = Add<Indicator>(name, parent);
        i.slider = i.gameObject.AddComponent<Slider>();
        i.slider.value = 1;
        i.panic = Make("Panic", i.transform);
        i.panic.SetActive(false);
        return i;
    }

    /// <summary>
    /// The fill starts hidden; CD_Button.Init supplies the duration and hooks the tap, so until
    /// Init is called a tap does not lock the button.
    /// </summary>
    static CD_Button Cooldown(Button b)
    {
        CD_Button cd = b.gameObject.AddComponent<CD_Button>();
        cd.button = b;
        cd.fill = Add<Image>("Fill", b.transform);
        cd.fill.enabled = false;
        return cd;
    }

    /// <summary>
    /// Sounder.Play finds a clip by name, so these names are the keys it matches.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// A single FoodValue entry, so eating adds value to just that one stat.
    /// </summary>
    static FoodValue[] Values(StatType type, int value) { return new[] { new FoodValue { type = type, value = value } }; }

    public static Level Build()
    {
        // A fresh Level; the static reference has to be set before the first Btn call below.
        level = new Level();
        Transform ui = Make("Canvas", null, typeof(RectTransform)).transform;

        MainConroller main = level.main = new GameObject("Main").AddComponent<MainConroller>();
        main.task_controller = main.gameObject.AddComponent<TaskController>();
        main.spawn_controller = main.gameObject.AddComponent<SpawnController>();
        Sounder sounder = main.gameObject.AddComponent<Sounder>();
        sounder.source = main.gameObject.AddComponent<AudioSource>();
        // Order matters: the player takes clips 1 to 4 by index below, so inserting a clip shifts
        // the attack, eat, drink and jump sounds.
        sounder.clips = new[] { Clip("event"), Clip("attack"), Clip("eat"), Clip("drink"), Clip("jump") };

        // The player, with its search trigger, targets and camera.
        GameObject pgo = new GameObject("Player", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator));
        pgo.tag = "Player";
        PlayerController p = level.player = main.player = pgo.AddComponent<PlayerController>();
        p.base_speed = 5;
        p.back_speed = 2;
        p.rotation_speed = 90;
        p.jump_speed = 3;
        p.attack_cd = 1;
        p.jump_cd = 2;
        p.anim = pgo.GetComponent<Animator>();
        p.step_snd = pgo.AddComponent<AudioSource>();
        p.playerMotionAudioSource = pgo.AddComponent<AudioSource>();
        p.playerAirMotionAudioSource = pgo.AddComponent<AudioSource>();
        p.attack_snd = sounder.clips[1];
        p.eat_snd = sounder.clips[2];
        p.drink_snd = sounder.clips[3];
        p.jump_snd = sounder.clips[4];
        // The search trigger is a child with its own BoxCollider; Near and Away send their
        // messages here, and InterractableSercher needs Init with both callbacks before the first
        // message.
        p.inter_serch = Make("Search", pgo.transform, typeof(BoxCollider)).AddComponent<InterractableSercher>();
        p.jump_target = Make("JumpTarget", pgo.transform).transform;
        // Offsets are local to the player, who starts at the origin: the jump target sits 2 up and
        // 1 ahead.
        p.jump_target.localPosition = new Vector3(0, 2, 1);
        p.GrapTarget = Make("GrapTarget", pgo.transform).transform;
        p.GrapTarget.localPosition = new Vector3(0, 1, 1);
        p.cameraTarget = Make("CameraTarget", pgo.transform).transform;
        // The follow target is 3 up and 6 behind; the base target below is 10 up and 2 behind.
        p.cameraTarget.localPosition = new Vector3(0, 3, -6);
        p.cameraTargetInBase = Make("CameraTargetInBase", pgo.transform).transform;
        p.cameraTargetInBase.localPosition = new Vector3(0, 10, -2);
        p.camera = new GameObject("Camera").AddComponent<Camera>();
        // With the player at the origin, the camera starts at (0, 3, -6), already on its follow
        // target.
        p.camera.transform.position = p.cameraTarget.position;
        level.clouds = Make("Clouds", pgo.transform, typeof(ParticleSystem)).AddComponent<PlayerClouds>();

        // The HUD.
        p.hp_indicator = Bar("Health", ui);
        p.hunger_indicator = Bar("Hunger", ui);
        p.energy_indicator = Bar("Energy", ui);
        p.UiLevelText = Label("Level", ui);
        // One Text shared by the win screen, the upgrade box, the earn button and the wheel, so
        // they all write gold into the same label.
        Text main_gold = Label("Gold", ui);
        p.attack = Btn("attack", ui, p.Attack);
        // The attack Button is kept both directly and inside its cooldown wrapper.
        p.attack_button = Cooldown(p.attack);
        p.jump_button = Cooldown(Btn("jump", ui, p.Jump));
        Btn("grab", ui, p.Grap);
        // The button is registered before it is hidden, so Tap("eat") does nothing until the
        // button is activated, because Button.Tap needs it active in the hierarchy; the ally
        // button below works the same way.
        p.btn_eat_image = Btn("eat", ui, p.Eat).gameObject.AddComponent<Image>();
        p.btn_eat_image.gameObject.SetActive(false);
        p.btn_ally_image = Btn("ally", ui, p.AddAlly).gameObject.AddComponent<Image>();
        p.btn_ally_image.gameObject.SetActive(false);
        p.eat_spr = new Sprite { name = "eat" };
        p.drink_spr = new Sprite { name = "drink" };
        p.ally_spr = new Sprite { name = "ally" };
        p.baby_spr = new Sprite { name = "baby" };
        p.damage_popup = Add<DamagePopup>("DamagePopup", ui);
        p.damage_popup.gameObject.SetActive(false);
        main.popup = Add<PopupInfo>("Popup", ui);
        main.popup.label = main.popup.gameObject.AddComponent<Text>();
        main.popup.show_time = 2;
        main.popup.flash_time = 1;
        main.popup.gameObject.SetActive(false);
        main.dead_screen = Make("DeadScreen", ui, typeof(RectTransform));
        // The revive button is a child of the dead screen, so it only responds once that screen is
        // shown.
        Btn("revive", main.dead_screen.transform, p.Revival);
        main.dead_screen.SetActive(false);
        main.sleepImage = Add<Image>("SleepImage", ui);
        main.sleepImage.gameObject.SetActive(false);
        main.sleepButton = Btn("sleep", ui, p.Sleep);
        level.rig = Add<MobileControlRig>("MobileControlRig", ui);
        level.rig.stick = Make("Stick", level.rig.transform, typeof(RectTransform));

        // The win screen; its animation raises AE_ShowMoney.
        WinScreen win = level.win_screen = main.task_controller.win_screen = Add<WinScreen>("WinScreen", ui);
        win.anim = win.gameObject.AddComponent<Animator>();
        win.anim.events["WinScreen"] = "AE_ShowMoney";
        win.money = Label("Money", win.transform);
        win.mainGold = main_gold;
        win.NextLevel = Make("NextLevel", win.transform, typeof(RectTransform));
        // The double-reward button gets no listener here.
        win.DoubleReward = Btn("double", win.transform);
        win.gameObject.SetActive(false);

        // Upgrades, one button a stat in StatType's order.
        UpgradeBox box = level.upgrade_box = Add<UpgradeBox>("UpgradeBox", ui);
        box.gold = Label("BoxGold", box.transform);
        box.mainGold = main_gold;
        box.crit = Add<Image>("Crit", box.transform);
        box.crit_locked = new Sprite { name = "crit_locked" };
        box.crit_unlocked = new Sprite { name = "crit_unlocked" };
        UpgradeItem[] items = new UpgradeItem[6];
        for (int i = 0; i < 6; i++)
        {
            // A per-iteration copy: the lambda below captures stat, whereas capturing the loop
            // variable i would hand every button the value 6 that is left after the loop.
            int stat = i;
            // Items are named after the enum, so item 3 is "damage" and its button "upgrade
            // damage".
            UpgradeItem it = items[i] = Add<UpgradeItem>(((StatType)i).ToString(), box.transform);
            it.slider = it.gameObject.AddComponent<Slider>();
            it.price_label = Label("Price", it.transform);
            it.UpgradeText = Label("Upgrade", it.transform);
            // IncreaseStat receives the stat as an int, which has to match StatType's order.
            it.button = Btn("upgrade " + (StatType)i, it.transform, () => box.IncreaseStat(stat)).gameObject;
        }
        // These index assignments rely on the same order; for example, items[5] is the regenHp
        // item.
        box.health = items[0];
        box.hunger = items[1];
        box.energy = items[2];
        box.damage = items[3];
        box.armor = items[4];
        box.regenHp = items[5];
        box.statisticBox = Add<StatisticBox>("StatisticBox", box.transform);
        box.statisticBox.values = new Text[6];
        // StatisticBox.Show writes GetStatValue((StatType)i) into values[i]; in a new game label 0
        // shows 100 and label 3 shows 10.
        for (int i = 0; i < 6; i++) box.statisticBox.values[i] = Label("Stat" + i, box.statisticBox.transform);

        // The tutorial, shown by MainConroller on the first mission.
        TutorialController tut = main.tutorial = Add<TutorialController>("Tutorial", ui);
        tut.message = Label("Message", tut.transform);
        tut.arrow = Make("Arrow", tut.transform, typeof(RectTransform)).transform as RectTransform;
        tut.popup = Make("TutorialPopup", tut.transform, typeof(RectTransform)).transform as RectTransform;
        // The window sits under the canvas rather than the tutorial, so hiding the tutorial object
        // does not hide it.
        tut.window = Make("Window", ui, typeof(RectTransform)).transform as RectTransform;
        // The clicker is inside the tutorial object, which starts inactive, so Tap("tutorial")
        // does nothing until the tutorial is activated.
        tut.clicker = Btn("tutorial", tut.transform, tut.OnClick);
        tut.gameObject.SetActive(false);

        EarnButton earn = Add<EarnButton>("EarnButton", ui);
        earn.moneyText = main_gold;
        earn.earnButton = Btn("earn", earn.transform);

        // The reward wheel.
        RewardSpinScript spin = Add<RewardSpinScript>("RewardSpin", ui);
        RewardSpinUIHandler wheel = level.wheel = spin.rewardSpinUIHandler = spin.gameObject.AddComponent<RewardSpinUIHandler>();
        spin.spinWheelSetup = ScriptableObject.CreateInstance<SpinWheelSetup>();
        spin.spinWheelSetup.speed = 2;
        // The chances add up to 100 (20 + 40 + 30 + 10); count is the prize amount for each entry.
        spin.spinWheelSetup.rewardsList = new[]
        {
            new RewardItem { count = 0, chance = 20 }, new RewardItem { count = 50, chance = 40 },
            new RewardItem { count = 100, chance = 30 }, new RewardItem { count = 200, chance = 10 },
        };
        wheel.moneyText = main_gold;
        wheel.spinWheelBtn = Btn("wheel", ui);
        wheel.panel = Make("WheelPanel", spin.transform, typeof(RectTransform));
        SpinWheel sw = Add<SpinWheel>("Wheel", wheel.panel.transform);
        // A straight curve from (0, 0) to (1, 1).
        sw.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        sw.animationCurves = new List<AnimationCurve>();
        // The spin and close buttons sit inside the panel, which is hidden at the end of this
        // block, so only the top-level wheel button responds at first.
        wheel.spinBtn = Btn("spin", wheel.panel.transform);
        wheel.closeButton = Btn("close", wheel.panel.transform, wheel.OnCloseClick);
        wheel.popupWin = Make("PopupWin", wheel.panel.transform, typeof(RectTransform));
        wheel.textTitle = Label("Title", wheel.popupWin.transform);
        wheel.textCount = Label("Count", wheel.popupWin.transform);
        // Each format places the won count at {0}.
        wheel.formatTitle = new[] { "You won {0} coins!", "Prize: {0} coins" };
        wheel.popupWin.SetActive(false);
        wheel.popupLose = Make("PopupLose", wheel.panel.transform, typeof(RectTransform));
        wheel.popupLose.SetActive(false);
        wheel.soundCoins = spin.gameObject.AddComponent<AudioSource>();
        wheel.panel.SetActive(false);

        URLsManager links = new GameObject("URLsManager").AddComponent<URLsManager>();
        links.gameURL = "https://example.com/game";
        links.freeGamesURL = "https://example.com/free-games";
        // These buttons call URLsManager's open methods directly.
        Btn("game link", ui, links.OpenGameURL);
        Btn("free games link", ui, links.OpenFreeGamesURL);
        level.vlog = Add<Vlog>("Vlog", ui);
        Btn("vlog up", ui, level.vlog.UpGameObject);
        Btn("vlog down", ui, level.vlog.DownGameObject);

        // The world.
        level.food = new GameObject("Berries", typeof(BoxCollider)).AddComponent<Food>();
        // The berries keep the default FoodType, FoodSingle, so Food.Eated destroys them after one
        // meal.
        level.food.values = Values(StatType.hunger, 30);
        level.food.transform.position = new Vector3(5, 0, 5);
        // The water_barrel component makes Food.Eated call barrel.Use instead of destroying the
        // object.
        GameObject barrel = new GameObject("WaterBarrel", typeof(BoxCollider), typeof(MeshRenderer), typeof(water_barrel));
        barrel.tag = "water";
        level.water = barrel.AddComponent<Food>();
        level.water.TypeOfFood = FoodType.WaterEndless;
        // Drinking also adds to hunger, because StatType has no separate stat for water.
        level.water.values = Values(StatType.hunger, 10);
        barrel.transform.position = new Vector3(-5, 0, 5);

        // NPCBehaviour extends Food; with eatable_corpse set, its type turns from Enemy to Food
        // once it dies, which takes 20 damage at its default health.
        NPCBehaviour wolf = level.enemy = new GameObject("Wolf", typeof(Rigidbody), typeof(BoxCollider), typeof(CapsuleCollider), typeof(Animator)).AddComponent<NPCBehaviour>();
        wolf.anim = wolf.GetComponent<Animator>();
        wolf.indicator = Bar("WolfHealth", wolf.transform);
        wolf.isWearable = true;
        wolf.eatable_corpse = true;
        wolf.values = Values(StatType.hunger, 50);
        // This is 40 units from the player's starting point, far outside the default
        // attack_distance of 3, so the wolf does not attack until the player comes close.
        wolf.transform.position = new Vector3(0, 0, 40);
        level.npc_jump = wolf.gameObject.AddComponent<NPCJump>();
        level.npc_jump.jumpForce = 4;

        // The ally's prefab waits under an inactive holder, out of play, as an asset would.
        GameObject prefabs = new GameObject("Prefabs");
        // Because the holder is inactive, anything under it is inactive in the hierarchy.
        prefabs.SetActive(false);
        level.ally = new GameObject("Deer", typeof(BoxCollider)).AddComponent<Ally>();
        level.ally.prefab = Make("DeerPrefab", prefabs.transform, typeof(BoxCollider));
        // The prefab carries its own Ally, separate from the deer placed in the world.
        level.ally.prefab.AddComponent<Ally>();
        level.ally.transform.position = new Vector3(10, 0, 0);

        level.base_trigger = new GameObject("Base", typeof(BoxCollider)).AddComponent<PositionCameraInBase>();
        // The base trigger sits 30 units behind the player's starting point.
        level.base_trigger.transform.position = new Vector3(0, 0, -30);
        return level;
    }
}
