/*
 * Brick boss driven by the Boss cool-off meter. After each cool-off, or after an attack when the
 * meter is low, it picks a random attack different from the last one, turns toward the player and
 * raises StartAtack. Callbacks from the animation side (OnDashingStart/End, OnNormalAtackSlash,
 * OnAtackEnd) run the rest. A jump attack turns off gravity, freezes the body and lerps the boss
 * to a point above the player; on arrival it raises JumpAtackSlash and restores physics. A saved
 * defeat makes the boss destroy itself on start.
 */
using UnityEngine;

public class CeglanyObronca : Boss
{
    //Atack vars
    [SerializeField] Transform NormalAtackPoint;
    [SerializeField] Transform JumpAtackPoint;
    [SerializeField] Vector2 NormalAtackSize;
    [SerializeField] Vector2 JumpAtackSize;


    [SerializeField] Rigidbody2D rb;

    float DashSpeed = 10f;
    bool Dashing;

    Vector2 JumpAtackTargetPosition;
    bool Jumping;

    AtackType Atack;

    public event System.Action<AtackType> StartAtack;
    public event System.Action JumpAtackSlash;

    protected override void Start()
    {
        // Checked before base.Start, so a defeated boss never registers a fight with
        // BattleController.
        if(GameData.Instance.CeglanyObroncaDefeated)
        {
            Destroy(gameObject);
            return;
        }
        base.Start();
        // Set after base.Start, so the first cool-off still equals the battle cry. From then on
        // the meter fills at 0.5 per second, so about 4 seconds of attacking reaches the threshold
        // of 2.
        CoolOffTimeForAtackTime = 0.5f;
        MinTimeToCoolOff = 2f;
        rb.gravityScale = 1f;
        Atack = AtackType.None;
    }

    protected override void Update()
    {
        base.Update();
        if(Dashing)
        {
            // transform.right follows the Y rotation set in NextAtack, so the dash heads toward
            // the player's side at 10 units per second.
            transform.position += transform.right * DashSpeed * Time.deltaTime;
        }

        if(Jumping)
        {
            // Each frame covers a fixed fraction (2·deltaTime) of the remaining distance, so the
            // boss slows as it nears the target. The 0.3 distance threshold is what ends the jump.
            transform.position = Vector3.Lerp(transform.position, JumpAtackTargetPosition, 2f * Time.deltaTime);
            float MinDistation = 0.3f;
            if(Vector3.Distance(transform.position, JumpAtackTargetPosition) <= MinDistation)
            {
                JumpAtackSlash?.Invoke();
                rb.gravityScale = 1f;
                Jumping = false;
                // Replaces the position-and-rotation freeze from StartJumpAtack, leaving only
                // rotation frozen.
                rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        NextAtack();
    }
    public void OnAtackEnd()
    {
        if(EnoughTimeToStartCoolOff())
        {
            StartCoolOff();
            return;
        }
        NextAtack();
    }
    public void OnDashingStart()
    {
        Dashing = true;
    }
    public void OnDashingEnd()
    {
        Dashing = false;
    }

    public void OnNormalAtackSlash()
    {
        Collider2D[] cols = Physics2D.OverlapBoxAll(NormalAtackPoint.position, NormalAtackSize, 0);
        // During a jump attack, the jump hitbox replaces the normal one.
        if (Atack == AtackType.JumpAtack)
        {
            cols = Physics2D.OverlapBoxAll(JumpAtackPoint.position, JumpAtackSize, 0);
        }
        foreach (Collider2D col in cols)
        {
            // Skips the boss's own collider and deals 1 damage to every other HealthObject in the
            // box.
            if(col.gameObject != gameObject && col.TryGetComponent(out HealthObject health))
            {
                health.OnTakeDamage(1, gameObject, true);
            }
        }
    }

    public enum AtackType
    {
        None,
        NormalAtack,
        DashAtack,
        JumpAtack
    }

    void NextAtack()
    {
        // Integer Random.Range excludes its upper bound, so values 1–3 give NormalAtack, DashAtack
        // or JumpAtack and never None. The loop rerolls until the attack differs from the previous
        // one.
        AtackType NextAtack = (AtackType)Random.Range(1, 4);
        while (NextAtack == Atack)
        {
            NextAtack = (AtackType)Random.Range(1, 4);
        }
        // A 180° Y rotation faces the boss left when the player is to its left.
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }
        Atack = NextAtack;
        if (Atack == AtackType.JumpAtack)
        {
            StartJumpAtack();
        }
        // Raised for every attack type, including JumpAtack, after the jump has already started.
        StartAtack?.Invoke(NextAtack);
    }

    void StartJumpAtack()
    {
        rb.gravityScale = 0;
        rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        float direction = PlayerMovment.Instance.transform.position.x-transform.position.x;
        // Sign of the x offset; a player at exactly the same x counts as to the right.
        float normalDirection = direction >= 0 ? 1 : -1;
        // Example: player at x 10 and boss at x 4 give normalDirection 1, so the target is (9,
        // player y + 5), one unit back toward the boss's side.
        JumpAtackTargetPosition = PlayerMovment.Instance.transform.position + new Vector3(-normalDirection, 5);
        Jumping = true;
    }

    protected override string GetName()
    {
        return "Ceglany Obrońca";
    }

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        // EndBattleCry is not kept, so the battle cry ends only through the Boss Update timer,
        // after 2 seconds.
        BattleCryTime = 2f;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Contact damage: any HealthObject the boss collides with takes 1 damage.
        if(collision.gameObject.TryGetComponent(out HealthObject health))
        {
            health.OnTakeDamage(1, gameObject, true);
        }
    }
    public override void OnParried()
    {
        base.OnParried();
    }

    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(175f, 10.2f);
    }

    protected override void Death()
    {
        // Saved so that Start destroys the boss on later loads.
        GameData.Instance.CeglanyObroncaDefeated = true;
        OsiagnieciaPanel.GetAchievement("Ceglany Pogromca");
        base.Death();
    }
}
