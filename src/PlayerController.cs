/*
 * Drives the player: Update reads the cross-platform joystick each frame to move and turn the
 * transform, while a trigger searcher feeds nearby interactables into linked_ojects, which the
 * eat, ally, attack and grab actions then read. Init must run first; it builds the stat store,
 * binds its change event to the UI indicators, registers the enter/exit callbacks and starts three
 * endless coroutines for hunger, energy and health regeneration. PlayerStats keeps a current and a
 * maximum value per StatType and clamps every write to 0..max. Health reaching zero calls Death,
 * which pauses the game until Revival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour
{
    public TaskController task_controller;
    #region Points
    [HeaderAttribute("Motion")]
    /// <summary>
    /// Скорость передвижения вперёд.
    /// </summary>
    public float base_speed;
    /// <summary>
    /// Скорость передвижения назад.
    /// </summary>
    public float back_speed;
    /// <summary>
    /// Скорость поворота.
    /// </summary>
    public float rotation_speed;
    /// <summary>
    /// Скорость прыжка.
    /// </summary>
    public float jump_speed;
    public float maxVelocityChange;
    /// <summary>
    /// Трансформ головы. Используется для вращения головы вверх/вниз.
    /// </summary>
    public Transform head;
    Transform startParent;
    /// <summary>
    /// Коэффициент уменьшения инерции.
    /// </summary>
    public float inertiaCoefficient;
    //Коэффициент уменьшения инерции поворота.
    public float inertiaRotationCoefficient;
    public HeightSlider playerHeight;

    private Transform _trans;
    /// <summary>
    /// Camera points used by PositionCameraInBase: the camera jumps to cameraTargetInBase inside
    /// the base trigger and back to cameraTarget on leaving.
    /// </summary>
    [Header("Camera")]
    public Transform cameraTargetInBase;
    public Transform cameraTarget;
    private Rigidbody _rb;
    public int armor;
    public float percentArmor;
    [Header("Aux Objects")]
    public Transform jump_target;
    public InterractableSercher inter_serch;
    public Camera camera;
    public Animator anim;
    public DamagePopup damage_popup;
    /// <summary>
    /// A grabbed NPC is moved to this transform and parented to it, so it follows the player until
    /// Exempt unparents it.
    /// </summary>
    public Transform GrapTarget;
    private static PlayerController instance = null;
    [Header("UI")]
    public Image btn_eat_image;
    public Image btn_ally_image;
    public Indicator hp_indicator;
    public Indicator hunger_indicator;
    public Indicator energy_indicator;
    public Text UiLevelText;
    public Button attack;
    public CD_Button attack_button;
    public CD_Button jump_button;
    public Sprite drink_spr;
    public Sprite eat_spr;
    public Sprite ally_spr;
    public Sprite baby_spr;
    [Header("Abilites")]
    public float attack_cd;
    public float jump_cd;
    [Header("Sounds")]
    public AudioSource step_snd;
    public AudioSource playerMotionAudioSource;
    public AudioSource playerAirMotionAudioSource;
    public AudioClip attack_snd;
    public AudioClip eat_snd;
    public AudioClip drink_snd;
    public AudioClip jump_snd;
    /// <summary>
    /// True from a successful Grap until Exempt; Grap uses it to decide between picking up and
    /// releasing.
    /// </summary>
    public bool grabing;
    /// <summary>
    /// Raw Horizontal/Vertical axes stored by Update; x drives Rotation and y drives motion_speed
    /// in the same frame.
    /// </summary>
    public Vector2 joystic_value;
    /// <summary>
    /// Signed speed for the current frame in units per second, rebuilt from zero in each Update; a
    /// negative value moves the player backward.
    /// </summary>
    private float motion_speed;
    /// <summary>
    /// Both properties look the component up on first access and cache it, so GetComponent runs
    /// once per component.
    /// </summary>
    public Transform trans { get { if (_trans == null) _trans = GetComponent<Transform>(); return _trans; } }
    public Rigidbody rb { get { if (_rb == null) _rb = GetComponent<Rigidbody>(); return _rb; } }
    bool jumping;
    /// <summary>
    /// Interactables currently in range, in the order they entered; Attack and Grap act on the last
    /// matching entry, Eat and AddAlly on the first.
    /// </summary>
    private List<IInterractable> linked_ojects;
    #endregion
    [Header("Stats")]
    /// <summary>
    /// Каждые n секунд съедает 1 сытость.
    /// </summary>
    public float hunger_consume_time = 2;
    /// <summary>
    /// Каждые n секунд восстанавливает 5 энергии.
    /// </summary>
    public float energy_consume_time = 2;
    /// <summary>
    /// Урон здоровью при нулевой сытости.
    /// </summary>
    public int out_of_food_damage = 1;
    public int damage = 5;
    public int regenHp = 5;
    private float speed_multipler = 1f;
    /// <summary>
    /// Holds entries for health, hunger and energy; UpdateIndicator returns early for the other
    /// stat types because they have no entry here.
    /// </summary>
    private Dictionary<StatType, Indicator> indicators;
    /// <summary>
    /// Seconds during which AllyFound shows no further level-requirement popup after one has been
    /// shown.
    /// </summary>
    public float ally_info_popup_delay = 15f;
    private bool ally_info_popup_enable = true;
    PlayerStats stats;
    public PlayerStats Stats { get { return stats; } }
    float motionSpeed;
    Vector2 inertia;
    bool isGrounded;
    public bool IsGrounded { get { return isGrounded; } set { isGrounded = value; } }
    /// <summary>
    /// Falls back to a scene search on first use and caches the result in the static field; it
    /// stays null if no PlayerController exists.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }
            return instance;

        }
    }

    /// <summary>
    /// Raised both when Attack hits an enemy and when TakeDamege is given a sender, so listeners
    /// see either side of a fight.
    /// </summary>
    public event System.Action<NPCBehaviour> OnAttackEnemy;
    public event System.Action<NPCBehaviour> OnGrap;
    public event System.Action<NPCBehaviour> OnTimeGrap;
    public event System.Action<NPCBehaviour> OnDrop;

    /// <summary>
    /// Must be called before any member that reads linked_ojects, stats or indicators. The
    /// indicator map is filled before stats exist, so UpdateIndicator finds its target from the
    /// first change; the coroutines are started by name, so StopCoroutine with the same string can
    /// end them.
    /// </summary>
    public void Init()
    {
        linked_ojects = new List<IInterractable>();
        indicators = new Dictionary<StatType, Indicator>();

        indicators.Add(StatType.health, hp_indicator);
        indicators.Add(StatType.hunger, hunger_indicator);
        indicators.Add(StatType.energy, energy_indicator);

        stats = new PlayerStats(
            StaticData.GetStatValue(StatType.health),
            StaticData.GetStatValue(StatType.hunger),
            StaticData.GetStatValue(StatType.energy),
            StaticData.GetStatValue(StatType.damage),
            StaticData.GetStatValue(StatType.armor),
            StaticData.GetStatValue(StatType.regenHp)
        );

        // The PlayerStats constructor raises no event, so indicators keep their scene values until
        // the first stat change.
        stats.OnValueChanged += UpdateIndicator;

        // The searcher reports objects entering and leaving range through these two callbacks,
        // which keep linked_ojects in step.
        inter_serch.Init(Interractable_Enter, Interractable_Exit);

        StartCoroutine("cr_HungerConsume");
        StartCoroutine("cr_EnergyConsume");
        StartCoroutine("cr_RegenHPConsume");

        attack_button.Init(attack_cd);
        jump_button.Init(jump_cd);

        // When a spawned object dies with an eatable corpse, the eat button can appear at once if
        // that object is already listed in range, without a new enter event.
        MainConroller.Instance.spawn_controller.OnDeath += (obj) =>
        {
            if (obj.eatable_corpse)
            {
                EatableFound(obj);
            }
        };

        Gain();
    }
    /// <summary>
    /// The scale changes only on mission level 0 with a player level from 1 to 21; the level label
    /// is updated in every case.
    /// </summary>
    public void Gain()
    {
        if (StaticData.MissionLevel == 0 && StaticData.PlayerLevel > 0 && StaticData.PlayerLevel <= 21)
        {
            // Integer division makes the scale step every 7 levels: levels 1–6 give 0.5, 7–13 give
            // 0.75, 14–20 give 1.0 and 21 gives 1.25.
            Vector3 st = Vector3.one * (0.5f + 0.25f * (StaticData.PlayerLevel / 7));
            trans.localScale = st;
        }
        UiLevelText.text = StaticData.PlayerLevel.ToString();
    }

    /// <summary>
    /// Показывает кнопку еды если в ассоли найден Eatable.
    /// </summary>
    /// <param name="sender">Вызвавший ассоль.</param>
    void EatableFound(IInterractable sender)
    {
        // Only objects still listed in range count, so a corpse that dies out of range shows
        // nothing.
        if (linked_ojects.Contains(sender))
        {
            if (sender is Food)
                if ((sender as Food).enable_to_eat)
                {
                    FoodType foodType = (sender as Food).TypeOfFood;
                    // Both solid food types use the eat sprite; any other food type gets the drink
                    // sprite.
                    btn_eat_image.sprite = (foodType == FoodType.FoodEndless || foodType == FoodType.FoodSingle) ? eat_spr : drink_spr;
                    // The sprite is set first, but the button stays hidden while an NPC is held.
                    if (Grab != null && Grab.isGrap) return;
                    btn_eat_image.gameObject.SetActive(true);
                }
        }
    }

    public Vector3 position
    {
        get
        {
            return trans.position;
        }
    }

    /// <summary>
    /// Runs every physics step while a trigger contact lasts and re-checks the list for an Ally, so
    /// the ally button and popups can reappear after the popup timer ends without a fresh enter
    /// event.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        // The listed element itself must be an Ally for the cast to give one; on an empty list
        // FirstOrDefault returns null and the check below skips the call.
        Ally ally = linked_ojects.FirstOrDefault(x => x.GetMB().GetComponent<Ally>() != null) as Ally;
        if (ally)
        {
            AllyFound(ally);
        }
    }
    /// <summary>
    /// Запускает анимацицю прыжка и задает RigidBody игрока вектор прыжка.
    /// </summary>
    public void Jump()
    {
        anim.SetTrigger("Jump");
        Sounder.Instance.Play(jump_snd.name);
        // The offset to jump_target scaled by jump_speed replaces the current velocity: an offset
        // of (0, 2, 1) with jump_speed 3 gives (0, 6, 3).
        rb.velocity = ((jump_target.position - trans.position) * jump_speed);
    }

    /// <summary>
    /// Запускает анимацию атаки.
    /// </summary>
    public void Attack()
    {
        // Below 5 energy the attack button is disabled and the call ends; a call with enough
        // energy turns it back on.
        if (stats.GetCurrentValue(StatType.energy) < 5)
        {
            attack_button.button.interactable = false;
            return;
        }
        else
        {
            attack_button.button.interactable = true;
        }
        // Energy is spent and the animation and sound play even when no enemy is in range.
        stats.AddValue(StatType.energy, -5);
        // FindLast picks the most recently entered enemy, since Interractable_Enter appends; a
        // match that is not an NPCBehaviour casts to null and counts as no target.
        NPCBehaviour enemy = linked_ojects.FindLast(x => x.interractale_type == InterractableType.Enemy) as NPCBehaviour;
        anim.SetTrigger("Attack");
        Sounder.Instance.Play(attack_snd.name);
        if (enemy == null) return;
        // Damage is read from StaticData, not from stats or the damage field.
        int dmg = StaticData.GetStatValue(StatType.damage);
        Debug.Log(dmg);
        enemy.TakeDamage(dmg);
        if (OnAttackEnemy != null) OnAttackEnemy(enemy);
    }

    /// <summary>
    /// The NPC last picked by Grap. Grap assigns it before its checks, so after a refused pick it
    /// holds that candidate while grabing stays false; isGrap shows whether it is actually held.
    /// </summary>
    public NPCBehaviour Grab;
    
    /// <summary>
    /// Хватает врага или еду рядом с игроком, либо отпускает уже схваченного НПС.
    /// </summary>
    public void Grap()
    {
        if (!grabing){
               // Picks the most recently entered enemy or food; the checks below refuse anything
               // not wearable and any enemy that is neither dead nor material, returning with
               // grabing still false.
               Grab = linked_ojects.FindLast(x => x.interractale_type == InterractableType.Enemy ||
                                     x.interractale_type == InterractableType.Food) as NPCBehaviour;
                if (Grab == null)
                {
                    return;
                }
                if (Grab.isWearable!=true)
                {
                    return;
                }
                if ((Grab.interractale_type == InterractableType.Enemy) && !(Grab.isDead || Grab.isMaterial))
                {
                    return;
                }
                // Colliders, gravity and physics simulation are switched off before the NPC is
                // parented, so it moves with GrapTarget instead of under the physics engine.
                Grab.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                Grab.gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
                grabing = true;
                Grab.TakeGrap();
                Grab.gameObject.GetComponent<BoxCollider>().enabled = false;
                Grab.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                Grab.gameObject.GetComponent<Rigidbody>().useGravity = false;
                Grab.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                // While an NPC is held the attack button is disabled and its fill shown; Exempt
                // reverses both.
                attack_button.button.interactable = false;
                attack_button.fill.enabled = true;
                Grab.enabled = false;
                Grab.gameObject.transform.position = GrapTarget.position;
                Grab.gameObject.transform.parent = GrapTarget.gameObject.transform;
                StartCoroutine(cr_OnTime(Grab));
                Debug.Log("Взял: " + Grab.name);
                // The eat button is hidden for the whole hold, matching the isGrap check in
                // EatableFound.
                btn_eat_image.gameObject.SetActive(false);
                if (OnTimeGrap != null) OnTimeGrap(Grab);
                // isGrap is set last, after OnTimeGrap listeners have run.
                Grab.isGrap = true;
            } 
         else
            {
             Exempt();
            }     
    }
        public IEnumerator cr_OnTime(NPCBehaviour enemy)
        {
            yield return new WaitForSeconds(0.5f);
    }

    /// <summary>освобождает схваченного НПС</summary>
    public void Exempt()
    {
        // Does nothing when Grab is null. Undoes Grap in turn: colliders, then physics, then the
        // transform, and finally the flags.
        if (Grab != null)
        {
            Grab.gameObject.GetComponent<BoxCollider>().enabled = true;
            Grab.gameObject.GetComponent<CapsuleCollider>().enabled = true;
            // Only non-material enemies get their animator, health indicator and interpolated
            // continuous collision back; food and material objects keep the discrete settings Grap
            // applied.
            if(Grab.interractale_type == InterractableType.Enemy && !Grab.isMaterial)
            {
                Grab.anim.enabled = true;
                Grab.indicator.gameObject.SetActive(true);
                Grab.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                Grab.gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
            }
              
            Grab.gameObject.GetComponent<Rigidbody>().useGravity = true;
            Grab.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            Grab.enabled = true;
            // The NPC is dropped at the player's own position before being unparented.
            Grab.gameObject.transform.position = this.gameObject.transform.position;
            Grab.gameObject.transform.parent = null;
            Grab.enabled = true;
            Grab.TakeAbsolve();
            Grab.gameObject.transform.parent = null;
            attack_button.button.interactable = true;
            attack_button.fill.enabled = false;
            if (OnDrop != null) OnDrop(Grab);
            Grab.isGrap = false;
            grabing = false;
            // Clearing the list forgets everything in range; objects are listed again only when
            // the searcher reports them through Interractable_Enter.
            MainConroller.Instance.task_controller.StopCr();
            linked_ojects.Clear();
        }
    }
            /// <summary>
            /// Запускает корутину спячки.
            /// </summary>
            public void Sleep()
    {
        StartCoroutine("cr_sleepTime");
    }

    /// <summary>
    /// Hides the joystick and shows the sleep image for 5 seconds of scaled time, then notifies the
    /// task controller and refills energy; adding the maximum is clamped, so energy ends full from
    /// any level.
    /// </summary>
    IEnumerator cr_sleepTime()
    {
        MainConroller.Instance.sleepImage.gameObject.SetActive(true);
        FindObjectOfType<MobileControlRig>().ShowStick(false);

        yield return new WaitForSeconds(5);

        MainConroller.Instance.task_controller.Sleep();

        stats.AddValue(StatType.energy, stats.GetMaxValue(StatType.energy));
        MainConroller.Instance.sleepImage.gameObject.SetActive(false);
        MainConroller.Instance.sleepButton.gameObject.SetActive(false);
        FindObjectOfType<MobileControlRig>().ShowStick(true);
    }

    /// <summary>
    /// Добавляет игроку значения съедаемого объекта и проигрывает поедание или питьё.
    /// </summary>
    public void Eat()
    {
        //Получаем список съедобных целей и выбираем первый
        IInterractable[] eatable_objects = linked_ojects.Where(x => x.interractale_type == InterractableType.Food).ToArray();
        Food food = eatable_objects[0] as Food;

        foreach (var val in food.values)
        {
            stats.AddValue(val.type, val.value);
        }
        switch (food.TypeOfFood)
        {
            // Single water is not consumed here; on mission level 4 drinking completes the
            // mission.
            case FoodType.WaterSingle:
                Sounder.Instance.Play(drink_snd.name);
                if (StaticData.MissionLevel == 4)
                    MainConroller.Instance.task_controller.CompleteMission();
                break;
            case FoodType.WaterEndless:
                Sounder.Instance.Play(drink_snd.name);
                // Endless water grants an extra 100 energy on top of its listed values, clamped to
                // the maximum.
                stats.AddValue(StatType.energy, 100);
                if (StaticData.MissionLevel == 4)
                    MainConroller.Instance.task_controller.CompleteMission();
                food.Eated();
                break;
            case FoodType.FoodSingle:
                // Single food is eaten and removed from the list, so later searches skip it.
                if (linked_ojects.Count == 1)
                {
                    btn_eat_image.gameObject.SetActive(false);
                }
                food.Eated();
                linked_ojects.Remove(food);
                Sounder.Instance.Play(eat_snd.name);
                break;
            case FoodType.FoodEndless:
                // Endless food stays listed and only plays the eating sound.
                Sounder.Instance.Play(eat_snd.name);
                break;
            default:
                break;
        }
        anim.SetTrigger("Event");
        // eatable_objects was taken before the removal above, so the button stays visible when
        // more than one food was in range. Food that is not used up keeps it visible.
        btn_eat_image.gameObject.SetActive(eatable_objects.Length > 1);
        if (food.TypeOfFood != FoodType.FoodSingle)
            btn_eat_image.gameObject.SetActive(true);
    }

    /// <summary>
    /// A non-ally offers recruitment if StaticData allows another ally, an ally offers breeding if
    /// a child is allowed, and otherwise a level-requirement popup appears at most once per
    /// ally_info_popup_delay seconds.
    /// </summary>
    private void AllyFound(Ally ally)
    {
        //если ally НПС является компаньоном и дитем, то прекратить действие
        if (ally.ally && ally.child_flag)
        {
            return;
        }
        //если НПС, с которым следует договориться, не является дружеским 
        if (!ally.ally)
        {
            if (StaticData.ally_info.AllyAllowed)
            {
                btn_ally_image.sprite = ally_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else if (ally_info_popup_enable)
            {
                MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to get a new ally", StaticData.ally_info.NextAllyLevel));
                StartCoroutine("cr_AllyPopupInfoTimer");
            }
        }
        else
        {
            if (StaticData.ally_info.ChildAllowed)
            {
                btn_ally_image.sprite = baby_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else if (ally_info_popup_enable)
            {
                // On mission level 11 the breeding popup is not shown at all.
                if (StaticData.MissionLevel == 11) return;

                MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to breed", StaticData.ally_info.NextChildLevel));
                StartCoroutine("cr_AllyPopupInfoTimer");
            }
        }
    }

    /// <summary>
    /// Acts on the first listed Ally and expects one to be present; recruiting and breeding each
    /// raise their own counter in StaticData.ally_info.
    /// </summary>
    public void AddAlly()
    {
        Ally ally = linked_ojects.First(x => x.interractale_type == InterractableType.Ally) as Ally;
        if (!ally.ally)
        {
            ally.AddToHerd();
            StaticData.ally_info.AllyCount++;
        }
        else
        {
            MakeBaby(ally);
            StaticData.ally_info.ChildCount++;
        }
        btn_ally_image.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flags the parent with child_flag so AllyFound ignores it afterwards, then spawns a
    /// half-scale copy of its prefab 5 units along world X from the player, under the parent's own
    /// parent, already in the herd and also flagged.
    /// </summary>
    public Ally MakeBaby(Ally ally)
    {
        ally.child_flag = true;
        GameObject baby = Instantiate(ally.prefab);
        baby.transform.position = position + Vector3.right * 5;
        baby.transform.SetParent(ally.transform.parent);
        baby.transform.localScale = baby.transform.localScale * 0.5f;
        baby.name = "Child";
        Ally b = baby.GetComponent<Ally>();
        b.AddToHerd();
        b.child_flag = true;
        return b;
    }
    #region Movement
    void FixedUpdate()
    {

    }

    void AirMotion(float motionSpeed)
    {
        if (motionSpeed == 0)
            motionSpeed = inertia.y;

        float pH = playerHeight.Value * base_speed * Time.fixedDeltaTime * 20f;
    }

    void GroundMotion(float motionSpeed)
    {
        anim.SetBool("IsGrounded", true);
        playerAirMotionAudioSource.mute = true;
        playerMotionAudioSource.mute = motionSpeed == 0;
        anim.SetFloat("Speed", Mathf.Abs(motionSpeed / base_speed));
        playerMotionAudioSource.pitch = Mathf.Clamp(motionSpeed / (base_speed), 0.65f, 1f);

        trans.Translate(0, playerHeight.Value * base_speed * Time.fixedDeltaTime * 20f, motionSpeed);
    }

    float CalculateMotionInertia(float inertiaMotion, float coefficient)
    {
        // The value is rounded to 2 decimals before the test, so 0.104 becomes 0.1 and snaps to 0;
        // larger values step toward 0, so 1.0 with fixedDeltaTime 0.02 and coefficient 5 becomes
        // 0.9.
        if ((Math.Abs(Math.Round(inertiaMotion, 2)) > 0.1))
        {
            //Если инерция больше 0, то уменьшаем её со скоростью Time.fixedDeltaTime * coefficient
            if (inertiaMotion > 0)
                inertiaMotion -= Time.fixedDeltaTime * coefficient;
            //Если инерция меньше 0, то прибавляем к ней Time.fixedDeltaTime * coefficient.
            else
                inertiaMotion += Time.fixedDeltaTime * coefficient;
        }
        else
            //Если инерция не больше 0.1, то приравниваем её к 0.
            inertiaMotion = 0f;
        return inertiaMotion;
    }

    /// <summary>
    /// Step sound pitch and animation speed scale with motion_speed / base_speed: full forward
    /// gives pitch 1.5 and animation speed 1.2, while backward motion clamps to the minimums 0.1
    /// and 0.3.
    /// </summary>
    void Motion()
    {
        step_snd.mute = motion_speed == 0;
        step_snd.pitch = Mathf.Clamp(motion_speed / base_speed * 1.5f, 0.1f, 2f);
        // Moves along local Z scaled by Time.deltaTime, in frame time rather than physics time.
        trans.Translate(0, 0, motion_speed * Time.deltaTime);
        anim.SetBool("Moving", joystic_value.x != 0 || joystic_value.y != 0);
        anim.SetFloat("Speed", Mathf.Clamp(((motion_speed / base_speed) * 1.2f), 0.3f, 2f));
        // During the Attack1 state the animation speed is fixed at 1.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack1"))
        {
            anim.SetFloat("Speed", 1f);
        }

        SetSpeedOfAnimation();
    }
    void SetSpeedOfAnimation()
    {
    }
    /// <summary>
    /// Ignores |x| up to 0.5, then removes 0.3 from its size: x = 1 turns at 0.7 × rotation_speed
    /// degrees per second and x = 0.6 at 0.3 ×, so turning starts near 0.2 × rather than from zero.
    /// </summary>
    void Rotation()
    {
        float angleRot = joystic_value.x;
        if (angleRot != 0 && Mathf.Abs(angleRot) > 0.5f)
        {

            if (angleRot > 0)
                angleRot -= 0.3f;
            else
                angleRot += 0.3f;
            trans.Rotate(0, rotation_speed * angleRot * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Forward speed is the axis times base_speed and speed_multipler, backward speed the axis
    /// times back_speed with the sign kept, so y = −0.5 and back_speed 4 give −2. Motion runs
    /// before Rotation, so each frame moves along the heading from before that frame's turn.
    /// </summary>
    void Update()
    {
        joystic_value.Set(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));

        float motion = joystic_value.y;
        motion_speed = 0;
        if (motion > 0)
        {
            motion_speed += motion * base_speed * speed_multipler;
            inertia.y = motionSpeed;
        }
        if (motion < 0)
        {
            motion_speed += motion * back_speed;
            inertia.y = motionSpeed;
        }

        inertia.y = CalculateMotionInertia(inertia.y, inertiaCoefficient);

        Motion();
        Rotation();
    }

    //	Мы используем OnCollisionEnter чтоб убедиться,что прыжок сбросится только при соприкосновении с другими объектами, так как OnTrigger вызывает этот метод при недопустимом варианте, как сблдение со сферой на голове
    private void OnCollisionEnter(Collision collision)
    {
        if (!jumping)
            return;
        jumping = false;
    }

    #endregion

    /// <summary>
    /// Lists each interactable once, then lets food and allies update their buttons.
    /// </summary>
    private void Interractable_Enter(IInterractable interractable)
    {
        if (!linked_ojects.Contains(interractable)) linked_ojects.Add(interractable);

        if (interractable.interractale_type == InterractableType.Food)
        {
            EatableFound(interractable);
        }
        if (interractable.interractale_type == InterractableType.Ally)
        {
            AllyFound(interractable as Ally);
        }
    }
    /// <summary>
    /// Hides the eat or ally button only when no object of that type remains listed.
    /// </summary>
    private void Interractable_Exit(IInterractable interractable)
    {
        if (linked_ojects.Contains(interractable)) linked_ojects.Remove(interractable);

        if (interractable.interractale_type == InterractableType.Food)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Food).Count == 0)
            {
                btn_eat_image.gameObject.SetActive(false);
            }
        }

        if (interractable.interractale_type == InterractableType.Ally)
        {
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Ally).Count == 0)
            {
                btn_ally_image.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Blocks further requirement popups from AllyFound for ally_info_popup_delay seconds.
    /// </summary>
    IEnumerator cr_AllyPopupInfoTimer()
    {
        ally_info_popup_enable = false;
        yield return new WaitForSeconds(ally_info_popup_delay);
        ally_info_popup_enable = true;
    }

    /// <summary>
    /// Armor, damage and regenHp return early because indicators has no entry for them; the rest
    /// show current / max, so 30 of 120 health gives 0.25.
    /// </summary>
    void UpdateIndicator(StatType type, int val)
    {
        if (type == StatType.armor || type == StatType.damage || type == StatType.regenHp)
        {
            return;
        }

        indicators[type].Value = (float)val / stats.GetMaxValue(type);

        if (val == 0)
        {

        }
    }

    IEnumerator cr_RegenHPConsume()
    {
        // One WaitForSeconds object is reused on every pass.
        WaitForSeconds wfs = new WaitForSeconds(1);
        while (true)
        {
            yield return wfs;
            // While the player is fed (current hunger 50 or more), each second it heals 1% of the
            // health value in StaticData with integer division: 250 gives 2, and anything under
            // 100 gives 0.
            if (stats.GetCurrentValue(StatType.hunger) >= 50)
            {
                stats.AddValue(StatType.health, StaticData.GetStatValue(StatType.health) / 100);

            }


        }
    }



    IEnumerator cr_HungerConsume()
    {
        // The interval is taken from hunger_consume_time once, when the loop starts; later changes
        // to the field do not affect it.
        WaitForSeconds wfs = new WaitForSeconds(hunger_consume_time);
        while (true)
        {
            yield return wfs;
            // At zero hunger, health drops by out_of_food_damage each tick and the indicator
            // panics; reaching 0 health is death, as in TakeDamege.
            if (stats.GetCurrentValue(StatType.hunger) == 0)
            {
                stats.AddValue(StatType.health, -out_of_food_damage);
                if (stats[StatType.health] <= 0) Death();
                indicators[StatType.hunger].Panic = true;
                continue;
            }
            else
            {
                // A fed player loses 1 hunger per tick and the hunger indicator's panic flag
                // clears.
                stats.Decriment(StatType.hunger);
                indicators[StatType.hunger].Panic = false;
            }
        }
    }

    IEnumerator cr_EnergyConsume()
    {
        WaitForSeconds wfs = new WaitForSeconds(energy_consume_time);
        while (true)
        {
            yield return wfs;
            // Energy at or below 15 is not restored here; only sleep or added food values raise it
            // then, so the sleep button shows.
            if (stats.GetCurrentValue(StatType.energy) <= 15)
            {
                MainConroller.Instance.sleepButton.gameObject.SetActive(true);
                continue;
            }
            // Above 15, energy gains 5 per tick, clamped at the maximum.
            stats.AddValue(StatType.energy, 5);

        }
    }

    /// <summary>
    /// Sets the maximum before the current value, so the indexer clamps against the new maximum;
    /// both take the StaticData value, leaving the stat full.
    /// </summary>
    public void StatIncreased(StatType s_type)
    {
        stats.SetMaxValue(s_type, StaticData.GetStatValue(s_type));
        stats[s_type] = StaticData.GetStatValue(s_type);
    }

    public void TakeDamege(int dmg, NPCBehaviour sender = null)
    {
        int armor = StaticData.StatLevels[StatType.armor];
        // Armor level a reduces damage by 100 × 0.06a / (1 + 0.06a) percent, rounded: level 5
        // gives 23%, so 20 damage becomes 20 − 4.6 = 15.4, rounded to 15.
        float percentArmor = Mathf.Round(0.06f * armor / (1f + 0.06f * armor) * 100f);

        int damage = Convert.ToInt16(Mathf.Round(dmg - (dmg / 100f * percentArmor)));
        // The indexer clamps at 0, so health does not go negative and the hit that reaches 0
        // triggers Death.
        stats[StatType.health] -= damage;
        if (stats[StatType.health] <= 0)
        {
            Death();
        }
        if (sender != null && OnAttackEnemy != null) OnAttackEnemy(sender);
        damage_popup.Show();
    }

    /// <summary>
    /// Refills health through the indexer, so the health indicator updates, then undoes Death's
    /// muting and screen and resumes play.
    /// </summary>
    public void Revival()
    {
        stats[StatType.health] = Stats.GetMaxValue(StatType.health);
        playerMotionAudioSource.mute = false;
        step_snd.mute = false;
        MainConroller.Instance.dead_screen.SetActive(false);
        MainConroller.Instance.Play(true);

    }
    /// <summary>
    /// Mutes movement sounds, shows the death screen and pauses the game through MainConroller.
    /// </summary>
    public void Death()
    {
        playerMotionAudioSource.mute = true;
        step_snd.mute = true;
        MainConroller.Instance.dead_screen.SetActive(true);
        MainConroller.Instance.Pause();
        GMHZ_Show.Instance.ShowNow();
    }
}

/// <summary>
/// Holds a current and a maximum integer per StatType and clamps each write to 0..max. The indexer
/// setter raises OnValueChanged except for damage, armor and regenHp, while SetCurrentValue,
/// AddValue, Incriment and Decriment raise it for every type.
/// </summary>
public class PlayerStats
{
    Dictionary<StatType, int> current_values;
    Dictionary<StatType, int> max_values;
    public event Action<StatType, int> OnValueChanged;

    /// <summary>
    /// Every stat starts full, with its current value equal to its maximum.
    /// </summary>
    public PlayerStats(int max_hp, int max_hunger, int max_energy, int max_damage, int max_armor, int max_regenHp)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();

        max_values.Add(StatType.health, max_hp);
        max_values.Add(StatType.hunger, max_hunger);
        max_values.Add(StatType.energy, max_energy);
        max_values.Add(StatType.damage, max_damage);
        max_values.Add(StatType.armor, max_armor);
        max_values.Add(StatType.regenHp, max_regenHp);

        current_values.Add(StatType.health, max_hp);
        current_values.Add(StatType.hunger, max_hunger);
        current_values.Add(StatType.energy, max_energy);
        current_values.Add(StatType.damage, max_damage);
        current_values.Add(StatType.armor, max_armor);
        current_values.Add(StatType.regenHp, max_regenHp);
    }


    /// <summary>
    /// Конструктор Статов, получает список статов.
    /// </summary>
    /// <param name="values"></param>
    public PlayerStats(Dictionary<StatType, int> values)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();

        foreach (var val in values)
        {
            current_values.Add(val.Key, val.Value);
            max_values.Add(val.Key, val.Value);
        }
    }

    public int this[StatType type]
    {
        get { return current_values[type]; }
        set
        {
            // Clamped against the current maximum, so a negative value stores 0 and a value above
            // the maximum stores the maximum.
            int val = Mathf.Clamp(value, 0, max_values[type]);
            current_values[type] = val;
            if (OnValueChanged != null && type != StatType.damage && type != StatType.armor && type != StatType.regenHp) OnValueChanged(type, val);
        }
    }
    public int GetMaxValue(StatType type)
    {
        return max_values[type];
    }
    public int GetCurrentValue(StatType type)
    {
        return current_values[type];
    }

    /// <summary>
    /// Leaves the current value unchanged and raises no event, so a lowered maximum takes effect
    /// only on the next write.
    /// </summary>
    public void SetMaxValue(StatType type, int value)
    {
        max_values[type] = value;
    }

    public void SetCurrentValue(StatType type, int value)
    {
        value = Mathf.Clamp(value, 0, max_values[type]);
        current_values[type] = value;
        if (OnValueChanged != null) OnValueChanged(type, value);
    }

    public void AddValue(StatType type, int value)
    {
        // 95 + 10 with maximum 100 stores 100, and 3 − 5 stores 0.
        value = Mathf.Clamp(current_values[type] + value, 0, max_values[type]);
        current_values[type] = value;

        if (OnValueChanged != null) OnValueChanged(type, value);
    }

    public void Incriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type] + 1, 0, max_values[type]);
        if (OnValueChanged != null) OnValueChanged(type, current_values[type]);
    }

    public void Decriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type] - 1, 0, max_values[type]);
        if (OnValueChanged != null) OnValueChanged(type, current_values[type]);
    }
}
