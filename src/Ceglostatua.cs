/*
 * Stationary enemy that always faces the player. While the player is in range, it starts an attack
 * animation every AtackCooldown seconds and applies the hit ToAtackTime after each start. Trigger
 * starts the first attack at once if the cooldown has run out. Update repeats the attack and runs
 * the delayed hit.
 */
using UnityEngine;

public class Ceglostatua : Enemy
{
    [SerializeField] private Animator anim;
    [SerializeField] private Transform atackPoint;
    [SerializeField] private Vector2 AtackSize;

    private float AtackCooldown = 3;
    private float ToAtackTime = 0.2f;

    private float timer;
    private bool atacking;

    private float ToAtackTimer;

    public override void OnPlayerExitRange()
    {
        atacking = false;
        ToAtackTimer = 0;
    }

    public override void Trigger()
    {
        atacking = true;

        if (timer <= 0)
        {
            anim.SetTrigger("Atack");
            timer = AtackCooldown;
            ToAtackTimer = ToAtackTime;
        }
    }

    public void Atack()
    {
        // The box is unrotated and centred on atackPoint; an object with several overlapping
        // colliders takes one damage per collider.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(atackPoint.position, AtackSize, 0);

        foreach (Collider2D collider in colliders)
        {
            if(collider.TryGetComponent(out HealthObject healthObject))
            {
                healthObject.OnTakeDamage(1, gameObject);
            }
        }
    }

    private void Update()
    {
        if (PlayerMovment.Instance.transform.position.x > transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        // The cooldown keeps running after the player leaves, so re-entering early waits out the
        // remainder. Example: a start at 0 lands its hit near 0.2 and the next start comes near 3.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0 && atacking)
            {
                anim.SetTrigger("Atack");
                timer = AtackCooldown;
                ToAtackTimer = ToAtackTime;
            }
        }
        if (atacking && ToAtackTimer > 0)
        {
            ToAtackTimer -= Time.deltaTime;
            if (ToAtackTimer <= 0)
            {
                Atack();
            }
        }

    }

    public override void OnParried()
    {
        
    }
}
