using UnityEngine;

/// <summary>
/// An NPC of the world. While alive it hits the player when near; it takes the player's attacks,
/// and once dead an eatable corpse counts as Food.
/// </summary>
public class NPCBehaviour : Food
{
    public bool isWearable;
    public bool isDead;
    public bool isMaterial;
    public bool isGrap;
    public bool eatable_corpse;
    public Animator anim;
    public Indicator indicator;
    public int health = 20;
    public int damage = 10;
    public float attack_distance = 3;
    public float attack_cd = 1;
    float attack_timer;

    public override InterractableType interractale_type
    {
        get { return isDead && eatable_corpse ? InterractableType.Food : InterractableType.Enemy; }
    }

    void Update()
    {
        // Update stops while the player carries it (enabled is false then).
        if (isDead || isMaterial) return;
        attack_timer -= Time.deltaTime;
        if (attack_timer > 0 || (PlayerController.Instance.position - transform.position).magnitude > attack_distance) return;
        attack_timer = attack_cd;
        PlayerController.Instance.TakeDamege(damage, this);
    }

    public void TakeDamage(int dmg)
    {
        if (isDead) return;
        health -= dmg;
        if (health > 0) return;
        isDead = true;
        anim.SetTrigger("Death");
        indicator.gameObject.SetActive(false);
        MainConroller.Instance.spawn_controller.Died(this);
    }

    public void TakeGrap()
    {
        anim.enabled = false;
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// A dead NPC keeps its bar hidden when it is dropped.
    /// </summary>
    public void TakeAbsolve()
    {
        if (isDead) indicator.gameObject.SetActive(false);
    }
}
