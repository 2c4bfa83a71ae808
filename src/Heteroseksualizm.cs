/*
 * Runs a boss that switches between a boy form and a girl form. Each OnAtackEnd animation event
 * flips isBoy, sets a one-second cooldown and starts it. When the cooldown ends, NextAtack turns
 * toward the player and fires an Animator trigger for the current form. The animations call
 * OnThrowBoobs, OnSlash, OnLaser and OnAura to deal the actual hits. Separately, Update keeps
 * spawning HSBoyThing and HSGirlThing pairs, moves any slash dash and applies laser damage every
 * frame.
 */
using UnityEngine;

public class Heteroseksualizm : Boss
{
    [SerializeField] private Animator anim;

    [SerializeField] private Transform GirlThingPrefab;
    [SerializeField] private Transform BoyThingPrefab;

    [SerializeField] private Transform BoobsPrefab;
    [SerializeField] private Transform BoobsThrowPoint;

    [SerializeField] private Transform SlashPoint;
    [SerializeField] private Vector2 SlashSize;

    [SerializeField] private Transform LaserPoint;
    [SerializeField] private LineRenderer LaserPrefab;
    [SerializeField] private Transform LaserHitboxPoint;
    [SerializeField] private Vector2 LaserHitboxSize;

    [SerializeField] private Transform AuraEfectsPrefab;
    [SerializeField] private Transform AuraPoint;
    [SerializeField] private float AuraRange;

    [SerializeField] private GameObject LoveAnimation;

    /// <summary>
    /// Starts false, so attacks begin from the girl set.
    /// </summary>
    private bool isBoy;

    /// <summary>
    /// Spawn heights fall 4 to 7 units above the boss's current y, which is read again at every
    /// spawn.
    /// </summary>
    private float SpawnAboveMinHeight => transform.position.y + 4;

    private float SpawnAboveMaxHeight => transform.position.y + 7;
    private const float SpawnAboveRate = 0.3f;
    /// <summary>
    /// Starts at 0, so the first pair spawns on the first Update; each spawn resets it to 1 / 0.3 ≈
    /// 3.33 seconds.
    /// </summary>
    private float SpawningAboveTimer;

    private const float SlashDashStartVelocityX = 8;
    private const float SlashDashSpeedLose = 16f;
    /// <summary>
    /// OnSlash sets this to 8, and it drops by 16 per second, so a dash lasts about 0.5 s and
    /// covers about 2 units (8·0.5 − 16·0.5²/2).
    /// </summary>
    private float SlashDashVeclocityX;

    private LineRenderer Laser;
    /// <summary>
    /// True while the spawned LineRenderer exists; Unity's null comparison makes it false once that
    /// object is destroyed.
    /// </summary>
    private bool isLaserActive => Laser != null;

    protected override void Update()
    {
        base.Update();
        HandleSpawningAbove();
        HandleSlashDash();
        HandleLaser();
    }

    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        NextAtack();
    }
    private void NextAtack()
    {
        if(PlayerMovment.Instance.transform.position.x < transform.position.x)
            transform.rotation = Quaternion.Euler(0, 180, 0);
        else
            transform.rotation = Quaternion.identity;

        if(isBoy)
        {
            anim.SetTrigger("BoyTripleMele");
        }
        else
        {
            // With int bounds Random.Range excludes the maximum, so this gives 1 or 2: an even
            // split between the throw and the aura.
            if (Random.Range(1, 3) == 1)
                anim.SetTrigger("GirlBoobsThrow");
            else
                anim.SetTrigger("GirlsAura");
        }
    }

    private void HandleSpawningAbove()
    {
        if (SpawningAboveTimer <= 0)
        {
            var SpawnY = Random.Range(SpawnAboveMinHeight, SpawnAboveMaxHeight);
            // The pair starts 20 units right and 20 units left of the boss at the same height, so
            // the two can meet and set off HSBoyThing's beam.
            Instantiate(BoyThingPrefab).position = new Vector3(transform.position.x + 20, SpawnY);
            Instantiate(GirlThingPrefab).position = new Vector3(transform.position.x - 20, SpawnY);
            SpawningAboveTimer = 1 / SpawnAboveRate;
        }
        SpawningAboveTimer -= Time.deltaTime;
    }

    private void HandleSlashDash()
    {
        // The current velocity moves the boss first and is reduced afterward; the dash stops once
        // the value reaches 0 or below.
        if (SlashDashVeclocityX > 0)
        {
            transform.position += new Vector3(SlashDashVeclocityX * transform.DirX(), 0) * Time.deltaTime;
            SlashDashVeclocityX -= Time.deltaTime * SlashDashSpeedLose;
        }
    }

    private void HandleLaser()
    {
        if(isLaserActive)
        {
            // Every HealthObject in the box except the boss is hit on each frame the laser exists,
            // so damage repeats per frame rather than once.
            var OverlapedObjects = Physics2D.OverlapBoxAll(LaserHitboxPoint.position, LaserHitboxSize, 0);
            foreach(var o in OverlapedObjects)
            {
                if (o.gameObject == gameObject) continue;
                if (o.TryGetComponent<HealthObject>(out var healthObject))
                    healthObject.OnTakeDamage(1, gameObject);
            }
        }
    }

    public void OnThrowBoobs()
    {
        Instantiate(BoobsPrefab).SetPositionAndRotation(BoobsThrowPoint.position, transform.rotation);
    }
    public void OnSlash()
    {
        // The overlap is read once, at the event, and then the dash starts; the dash itself deals
        // no damage.
        var OverlapedObjects = Physics2D.OverlapBoxAll(SlashPoint.position, SlashSize, 0);
        SlashDashVeclocityX = SlashDashStartVelocityX;
        foreach(var o in OverlapedObjects)
        {
            if (o.gameObject == gameObject) continue;
            if (o.TryGetComponent<HealthObject>(out var healthObject))
                healthObject.OnTakeDamage(1, gameObject);
        }
    }
    public void OnLaser()
    {
        Laser = Instantiate(LaserPrefab);
        Laser.transform.position = LaserPoint.position;
        // The second point lies 20 units along x, with its sign taken from transform.DirX().
        Laser.SetPosition(1, new Vector3(20 * transform.DirX(), 0));
    }
    public void OnAura()
    {
        Instantiate(AuraEfectsPrefab).position = AuraPoint.position;
        // Every HealthObject within AuraRange of AuraPoint, other than the boss, takes 1 damage
        // once per aura event.
        var OverlapedObjects = Physics2D.OverlapCircleAll(AuraPoint.position, AuraRange);
        foreach (var o in OverlapedObjects)
        {
            if (o.gameObject == gameObject) continue;
            if (o.TryGetComponent<HealthObject>(out var healthObject))
                healthObject.OnTakeDamage(1, gameObject);
        }
    }
    public void OnAtackEnd()
    {
        // The form flips before the cooldown so that the next NextAtack uses the other form.
        isBoy = !isBoy;
        CoolOffTime = 1;
        StartCoolOff();
    }


    protected override string GetName() => "Heteroseksualizm";

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        BattleCryTime = 2f;
    }

    protected override void Death()
    {
        // The love animation is switched on before base.Death runs.
        LoveAnimation.SetActive(true);
        base.Death();
    }
    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(246.82f, 56.31f);
    }
}
