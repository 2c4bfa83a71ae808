/*
 * Runs a boss whose attacks form a chain. NextAtack picks a follow-up from the last stored attack,
 * starts any movement phase itself and raises StartAtack so the animation side plays it. Animation
 * events then call the public On methods. Update moves each phase through flags: a dash, a thrown
 * sword flying until it touches Ground, a jump beside the sword, a push that drops bricks, and a
 * glide back to the sword. The shared SwordObject is destroyed when it is pushed, when it is
 * retrieved, or on death.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MistrzowskiCeglanyObronca : Boss
{
    [SerializeField] private Rigidbody2D rb;
    [Header("Atack1")]

    [SerializeField] private Transform NormalAtackPoint;
    [SerializeField] private Transform JumpAtackPoint;
    [SerializeField] private Vector2 NormalAtackSize;
    [SerializeField] private Vector2 JumpAtackSize;

    [SerializeField] private GameObject InArmSword;
    [SerializeField] private Projectile BrickProjectilePrefab;
    [SerializeField] private Transform BrickShootPoint;

    /// <summary>
    /// Set and cleared by the OnStartDashing and OnEndDashing animation events; while true, Update
    /// moves the boss along transform.right at DashSpeed.
    /// </summary>
    private bool Dashing;
    private float DashSpeed = 10;

    [Header("Atack2")]
    [SerializeField] private Transform SwordObjectPrefab;
    /// <summary>
    /// Only one thrown sword exists at a time. The jump and retrieve phases only move while it is
    /// set, so they rely on an earlier throw having created it.
    /// </summary>
    private Transform SwordObject;
    private bool SwordThrowing;
    private float SwordThrowSpeed = 10;

    [Header("Atack3")]
    [SerializeField] private Vector2 SwordPushOffset;
    private bool PushingSword;
    private bool Jumping;
    private float SwordPushSpeed = 30;
    private float SwordPushTimer;
    private float NextSwordPushTimerValue = 0.1f;
    [SerializeField] private Transform SwordPushBrickPoint;

    private bool SwordGoing;

    /// <summary>
    /// Holds the last attack other than BrickThrow, and NextAtack uses it to choose the next step
    /// of the chain.
    /// </summary>
    private AtackType atack = AtackType.None;

    public event System.Action<AtackType> StartAtack;
    public event System.Action SwordPush;

    protected override void Start()
    {
        // Returning here skips base.Start, so a defeated boss never begins its fight setup.
        if (GameData.Instance.MistrzowskiCeglanyObroncaDefeated)
        {
            Destroy(gameObject);
            return;
        }
        base.Start();
        CoolOffTimeForAtackTime = 0.5f;
        MinTimeToCoolOff = 2;
        rb.gravityScale = 1;
        atack = AtackType.None;
    }
    protected override void Update()
    {
        base.Update();
        if(Dashing)
        {
            transform.position += transform.right * DashSpeed * Time.deltaTime;
        }
        // While the sword flies, its box is checked against the player's box every frame, so the
        // player can take damage on many frames of one throw.
        if(SwordThrowing && SwordObject != null)
        {
            SwordObject.position += SwordObject.right * SwordThrowSpeed * Time.deltaTime;
            Box BoxToWallCheck = SwordObject.GetComponent<BoxCollider2D>().ToBox();
            Box BoxToPlayerCheck = PlayerMovment.Instance.GetComponent<BoxCollider2D>().ToBox();

            List<Collider2D> ObjectsInTheWay = new();
            SwordObject.GetComponent<BoxCollider2D>().OverlapCollider(new(), ObjectsInTheWay);

            foreach (var col in ObjectsInTheWay)
            {
                // Touching any Ground-tagged collider stops the sword where it is, and it stays
                // there for a later jump or retrieve.
                if (col.CompareTag("Ground"))
                {
                    SwordThrowing = false;
                    break;
                }
            }

            if (BoxToWallCheck.IsColliding(BoxToPlayerCheck))
            {
                PlayerHealth.Instance.OnTakeDamage(1, gameObject);
            }
        }
        if(Jumping && SwordObject != null)
        {
            Vector2 JumpPos = (Vector2)SwordObject.position + SwordPushOffset;
            // Each frame closes a fraction 4·deltaTime of the remaining gap, so the approach slows
            // near the target; at 60 fps that is about 6.7% per frame.
            transform.position = Vector3.Lerp(transform.position, JumpPos, 4 * Time.deltaTime);

            var PosDifference = 0.1f;
            // Within 0.1 units the jump ends and SwordPush fires, so the animation side plays the
            // push.
            if(Vector3.Distance(transform.position, JumpPos) <= PosDifference)
            {
                Jumping = false;
                SwordPush?.Invoke();
            }
        }
        if(PushingSword)
        {
            transform.position += transform.right * SwordPushSpeed * Time.deltaTime;

            SwordPushTimer += Time.deltaTime;
            // Subtracting the interval instead of zeroing keeps the leftover time. For example,
            // 0.105 s against a 0.1 s interval leaves 0.005 s toward the next brick, and each
            // later interval is redrawn between 0.01 and 0.02 s.
            if(SwordPushTimer >= NextSwordPushTimerValue)
            {
                SwordPushTimer -= NextSwordPushTimerValue;
                NextSwordPushTimerValue = UnityEngine.Random.Range(0.01f, 0.02f);
                var proj = Instantiate(BrickProjectilePrefab);
                // Each brick faces downward, so it falls from SwordPushBrickPoint along the path
                // of the push.
                proj.transform.right = Vector3.down;
                proj.SetUp(8, 5);
                proj.transform.position = SwordPushBrickPoint.position;
            }
        }
        if(SwordGoing && SwordObject != null)
        {
            Vector2 JumpPos = SwordObject.position;
            // This uses the same easing as the jump but at rate 8, and it aims at the sword itself
            // instead of an offset point.
            transform.position = Vector3.Lerp(transform.position, JumpPos, 8 * Time.deltaTime);

            var PosDifference = 1f;
            // Within 1 unit the sword is picked up: physics is restored, the in-arm sword shows
            // again and the thrown one is destroyed. The chain then continues as it does after an
            // animation-driven attack end.
            if (Vector3.Distance(transform.position, JumpPos) <= PosDifference)
            {
                SwordGoing = false;
                rb.gravityScale = 1;
                rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                InArmSword.SetActive(true);
                Destroy(SwordObject.gameObject);
                if (EnoughTimeToStartCoolOff())
                    StartCoolOff();
                else
                    NextAtack();
            }
        }
    }

    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        NextAtack();
    }

    private void NextAtack()
    {
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
            transform.rotation = Quaternion.Euler(0, 180, 0);
        else
            transform.rotation = Quaternion.identity;
        AtackType NewAtack;

        // Random.Range(1, 3) gives 1 or 2. After None, SwordPush or SwordGoing, the choice is
        // FirstPattern or SwordThorw; after FirstPattern it is BrickThrow or SwordPush; after
        // SwordThorw it is BrickThrow or SwordGoing.
        if (atack != AtackType.FirstPattern && atack != AtackType.SwordThorw)
        {
            if (Random.Range(1, 3) == 1)
            {
                NewAtack = AtackType.FirstPattern;
            }
            else
            {
                NewAtack = AtackType.SwordThorw;
            }
        }
        else
        {
            if (atack == AtackType.FirstPattern)
            {
                if (Random.Range(1, 3) == 1)
                {
                    NewAtack = AtackType.BrickThrow;
                }
                else
                {
                    NewAtack = AtackType.SwordPush;
                    // Movement phases start here, before StartAtack is raised, because they run in
                    // Update and not from an animation.
                    OnStartSwordPush();
                }
            }
            else
            {
                if (Random.Range(1, 3) == 1)
                {
                    NewAtack = AtackType.BrickThrow;
                }
                else
                {
                    NewAtack = AtackType.SwordGoing;
                    OnSwordGoing();
                }
            }
        }


        // BrickThrow is not stored, so the next choice is drawn from the same follow-up pair
        // again. FirstPattern, then BrickThrow, can lead to another BrickThrow or to SwordPush.
        if (NewAtack != AtackType.BrickThrow)
        {
            atack = NewAtack;
        }

        StartAtack?.Invoke(NewAtack);
    }

    public void OnSlash()
    {
        var AtackPoint = NormalAtackPoint;
        var AtackSize = NormalAtackSize;
        // During SwordPush the slash uses the jump hitbox, because the boss is then positioned
        // beside the sword rather than on the ground.
        if (atack == AtackType.SwordPush)
        {
            AtackPoint = JumpAtackPoint;
            AtackSize = JumpAtackSize;
        }

        var OverlapedObjects = Physics2D.OverlapBoxAll(AtackPoint.position, AtackSize, 0);
        foreach (var o in OverlapedObjects)
        {
            if (o.gameObject == gameObject) continue;
            if (o.TryGetComponent<HealthObject>(out var healthObject))
                healthObject.OnTakeDamage(1, gameObject);
        }
    }


    public void OnStartDashing()
    {
        Dashing = true;
    }
    public void OnEndDashing()
    {
        Dashing = false;
    }

    public void OnThrowSwordUp()
    {
        InArmSword.SetActive(false);
        SwordObject = Instantiate(SwordObjectPrefab);
        SwordObject.transform.position = InArmSword.transform.position;
        // A sword thrown up flies straight upward until it meets Ground.
        SwordObject.right = Vector3.up;
        SwordThrowing = true;
    }

    public void OnThrowSword()
    {
        InArmSword.SetActive(false);
        SwordObject = Instantiate(SwordObjectPrefab);
        SwordObject.transform.position = InArmSword.transform.position;
        // This sword flies along the boss's facing, which NextAtack sets toward the player.
        SwordObject.right = transform.right;
        SwordThrowing = true;
    }

    public void OnThrowBrick()
    {
        var proj = Instantiate(BrickProjectilePrefab);
        proj.transform.SetPositionAndRotation(BrickShootPoint.position, transform.rotation);
        proj.SetUp(8, 5);
    }

    private void OnStartSwordPush()
    {
        // The offset's x sign puts the jump spot on the far side of the sword from the player, so
        // the push along transform.right runs toward the player. With a player on the left, an
        // offset of (2, 1) stays (2, 1), and the push then runs left.
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
            SwordPushOffset.x = Mathf.Abs(SwordPushOffset.x);
        }
        else
        {
            transform.rotation = Quaternion.identity;
            SwordPushOffset.x = -Mathf.Abs(SwordPushOffset.x);
        }
        // No gravity and frozen constraints stop the Rigidbody2D from fighting the direct
        // transform moves; OnSwordPushingEnd restores them.
        rb.gravityScale = 0;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;

        Jumping = true;
    }
    public void OnSwordPush()
    {
        PushingSword = true;
        InArmSword.SetActive(true);
        // After this the destroyed sword compares equal to null, so the jump and retrieve branches
        // in Update stay inactive.
        Destroy(SwordObject.gameObject);
    }
    public void OnSwordPushingEnd()
    {
        rb.gravityScale = 1;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        PushingSword = false;
    }

    public void OnAtackEnd()
    {
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
            transform.rotation = Quaternion.Euler(0, 180, 0);
        else
            transform.rotation = Quaternion.identity;
        // EnoughTimeToStartCoolOff decides between resting now and chaining straight into the next
        // attack.
        if (EnoughTimeToStartCoolOff())
            StartCoolOff();
        else
            NextAtack();
    }

    private void OnSwordGoing()
    {
        SwordGoing = true;
    }

    protected override void Death()
    {
        // The thrown sword is a separate object, so it is removed explicitly here and is not left
        // in the scene.
        if (SwordObject != null)
            Destroy(SwordObject.gameObject);
        // Start checks this flag, so a later load destroys the boss at once.
        GameData.Instance.MistrzowskiCeglanyObroncaDefeated = true;
        OsiagnieciaPanel.GetAchievement("Ceglana paranoia");
        base.Death();
    }

    protected override string GetName() => "Mistrzowski Ceglany Obrońca";

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        BattleCryTime = 2;
    }

    public override void OnParried()
    {
        // A parry only stops the sword's flight; the sword stays in the scene where it halted.
        if (SwordThrowing) SwordThrowing = false;
    }

    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(72.63f, 56.49f);
    }

    public enum AtackType
    {
        None,
        FirstPattern,
        SwordPush,
        SwordThorw,
        BrickThrow,
        SwordGoing,
    }
}
