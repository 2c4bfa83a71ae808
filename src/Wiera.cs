using UnityEngine;

/// <summary>
/// Boss that cycles three attacks: a leap with three shots fired from the air, a charged shot, and
/// thrown coins that are shot to redirect bullets toward the player.
/// </summary>
public class Wiera : Boss
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private LineRenderer LeftArm;
    [SerializeField] private LineRenderer RightArm;
    [SerializeField] private Transform ArmEndPoint;
    [SerializeField] private Transform PistolArea;
    [SerializeField] private Transform Visuals;
    [SerializeField] private Transform ShootPoint;
    [SerializeField] private Transform ShootParticlePrefab;
    [SerializeField] private Transform ShootLinePrefab;
    [SerializeField] private SpriteRenderer PistolSprite;
    [SerializeField] private WieraCoin CoinPrefab;
    [SerializeField] private Transform InflacjaTekstPrefab;

    /// <summary>
    /// Set in Awake, so only one Wiera is expected per scene; coins call back through this.
    /// </summary>
    public static Wiera instance { get; private set; }
    
    private Vector2 AimTarget;
    private bool GooingToAirAtack = false;
    private bool AirAtacking = false;
    private int AirAtacksLeft = 0;
    private bool SuperAtacking = false;
    private float SuperAtackTimer = 0;
    private bool CoinShooting = false;
    private int CoinsLeft;

    private void Awake()
    {
        instance = this;
    }
    protected override void Start()
    {
        // Once defeated, the boss is removed before base.Start runs, so it never sets up again on
        // reload.
        if (GameData.Instance.WieraDefeated)
        {
            Destroy(gameObject);
            return;
        }
        base.Start();
        AimTarget = PlayerMovment.Instance.transform.position;
        CoolOffTimeForAtackTime = 0.5f;
    }
    protected override void Update()
    {
        base.Update();
        HandleAiming();
        HandleArms();
        HandleAirAtack();
        HandleSuperShoot();
        HandleCoinShooting();
        // In the editor only, T starts an air attack on demand, outside the random attack cycle.
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.T)) StartAirAtack();
#endif
    }
    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        NextAtack();
    }
    private void NextAtack()
    {
        // Range's upper bound is exclusive for ints, so this picks 1, 2 or 3 with equal odds.
        int Atack = UnityEngine.Random.Range(1, 4);
        if (Atack == 1) StartAirAtack();
        else if (Atack == 2) StartSuperShoot();
        else if (Atack == 3) StartCoinShooting();
    }
    private void HandleAirAtack()
    {
        // The air phase begins near the top of the leap, once upward speed drops below 0.3.
        if (GooingToAirAtack && rb.velocity.y < 0.3f)
        {
            GooingToAirAtack = false;
            // Freezing the body and removing gravity holds her in the air while she fires.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.gravityScale = 0;
            AirAtacking = true;
            AimTarget = PistolArea.position + new Vector3(5, -2);
            AirAtacksLeft = 3;
        }

        if (AirAtacking)
        {
            Vector3 EndPoint = new();
            // Three remaining shots sweep the aim from +0.75 through 0 to -0.75 below the pistol
            // area, one shot per end point.
            if (AirAtacksLeft <= 1)
                EndPoint = PistolArea.position + new Vector3(-0.75f, -2);
            else if (AirAtacksLeft <= 2)
                EndPoint = PistolArea.position + new Vector3(0, -2);
            else if (AirAtacksLeft <= 3)
                EndPoint = PistolArea.position + new Vector3(0.75f, -2);


            if (AirAtacksLeft > 0)
            {
                AimTarget = Vector3.Lerp(AimTarget, EndPoint, 7 * Time.deltaTime);
                // A shot fires only after the lerped aim settles within 0.1 of its end point, so
                // the pause between shots depends on frame rate.
                if (Vector3.Distance(AimTarget, EndPoint) < 0.1f)
                {
                    Shoot();
                    AirAtacksLeft--;
                }
            }
            else
            {
                // With even odds she shifts one unit toward the player and fires another burst of
                // three; otherwise the attack ends.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    float diff = PlayerMovment.Instance.transform.position.x - transform.position.x;
                    // The sign of diff, ±1; a player exactly level in x counts as to the right.
                    int direction = diff >= 0 ? 1 : -1;
                    transform.position += Vector3.right * direction;
                    AirAtacksLeft = 3;
                }
                else
                    AirAtackEnd();
            }

        }
    }
    public void AirAtackEnd()
    {
        AirAtacking = false;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        rb.gravityScale = 1;
        // Each finished attack adds to CoolOffTime before the cool-off starts, which lengthens the
        // wait before the next attack.
        CoolOffTime += 0.5f;
        StartCoolOff();
    }
    private void StartAirAtack()
    {
        GooingToAirAtack = true;
        float diff = PlayerMovment.Instance.transform.position.x - transform.position.x;
        int direction = diff >= 0 ? 1 : -1;
        // Resets the velocity so the leap force starts from the same state every time.
        rb.velocity = new Vector2(0, 1);
        rb.AddForce(new Vector2(500 * direction, 500));     
    }

    private void StartSuperShoot()
    {
        PistolSprite.ToSolidColor(new Color(0.5f, 0.5f, 0, 0.5f));
        SuperAtacking = true;
        AimTarget = PlayerMovment.Instance.transform.position;
        SuperAtackTimer = 0;
    }
    private void HandleSuperShoot()
    {
        if (SuperAtacking)
        {
            SuperAtackTimer += Time.deltaTime;

            // The charge reuses the coin launch interval, 0.7 s, as its duration. Alpha rises by
            // 1/LunchCoinTime per second, so it climbs from 0.5 past full opacity over the charge.
            PistolSprite.color += new Color(0, 0, 0, 1.0f / LunchCoinTime * Time.deltaTime);
            if (SuperAtackTimer >= LunchCoinTime)
            {
                SuperShoot();
                SuperAtacking = false;
                CoolOffTime += 0.5f;
                StartCoolOff();
                PistolSprite.BackToNormalColor(new Color(1, 1, 1, 1.0f));
            }
        }
    }
    private void HandleAiming()
    {
        if (AimTarget.x < transform.position.x)
            Visuals.transform.rotation = Quaternion.Euler(0, 180, 0);
        else
            Visuals.transform.rotation = Quaternion.identity;
        // The pistol's +x axis points at the aim target, which is what makes ShootPoint.right the
        // firing direction.
        PistolArea.right = AimTarget - (Vector2)PistolArea.transform.position;
    }
    private void HandleArms()
    {
        LeftArm.SetPosition(1, ArmEndPoint.position - LeftArm.transform.position);
        RightArm.SetPosition(1, ArmEndPoint.position - RightArm.transform.position);
    }
    public void Shoot()
    {
        // Hits come back ordered by distance, so the loop stops at the first coin or solid
        // collider.
        RaycastHit2D[] Hits = Physics2D.RaycastAll(ShootPoint.position, ShootPoint.right);
        Vector2 EndPoint = ShootPoint.position + ShootPoint.right * 20;
        Vector2 ExtraPoint = new();
        foreach (RaycastHit2D Hit in Hits)
        {
            if (Hit.collider.CompareTag("Player"))
            {
                Hit.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject, true);     
            }
            // A coin redirects the shot toward the player. The line ends at the coin, a second
            // segment runs 20 units on, and the coin is used up.
            if (Hit.collider.CompareTag("WieraCoin"))
            {
                Vector2 newDir = ((Vector2)PlayerMovment.Instance.transform.position - (Vector2)Hit.collider.transform.position).normalized;
                RaycastHit2D[] Hits2 = Physics2D.RaycastAll(Hit.collider.transform.position, newDir);
                EndPoint = Hit.point;
                ExtraPoint = (Vector2)Hit.collider.transform.position + newDir * 20;
                foreach (RaycastHit2D Hit2 in Hits2)
                {
                    if (Hit2.collider.CompareTag("Player"))
                    {
                        Hit2.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject, false);
                    }

                }
                Destroy(Hit.collider.gameObject);
                break;
            }

            // Triggers and her own collider don't stop the bullet; anything else solid cuts the
            // line short.
            if (!Hit.collider.isTrigger && Hit.collider.gameObject != gameObject)
            {
                EndPoint = Hit.point;
                break;
            }
        }


        Instantiate(ShootParticlePrefab).SetPositionAndRotation(ShootPoint.position, ShootPoint.rotation);
        Transform shootLine = Instantiate(ShootLinePrefab);
        shootLine.position = ShootPoint.position;
        shootLine.GetComponent<LineRenderer>().SetPosition(1, EndPoint - (Vector2)ShootPoint.position);
        // A zero vector means no coin was hit. The line prefab needs a third point for this
        // segment.
        if (ExtraPoint != new Vector2())
            shootLine.GetComponent<LineRenderer>().SetPosition(2, ExtraPoint - (Vector2)ShootPoint.position);
    }
    /// <summary>
    /// The charged shot passes through everything and hits every player collider along the ray.
    /// </summary>
    public void SuperShoot()
    {
        RaycastHit2D[] Hits = Physics2D.RaycastAll(ShootPoint.position, ShootPoint.right);
        Vector2 EndPoint = ShootPoint.position + ShootPoint.right * 20;
        foreach (RaycastHit2D Hit in Hits)
        {
            if (Hit.collider.CompareTag("Player"))
            {
                Hit.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject, false);
            }
        }

        Instantiate(ShootParticlePrefab).SetPositionAndRotation(ShootPoint.position, ShootPoint.rotation);
        Transform shootLine = Instantiate(ShootLinePrefab);
        shootLine.position = ShootPoint.position;
        shootLine.GetComponent<LineRenderer>().SetPosition(1, EndPoint - (Vector2)ShootPoint.position);
    }
    private void StartCoinShooting()
    {
        CoinShooting = true;
        CoinsLeft = UnityEngine.Random.Range(2, 6);
        // Runs of two or three coins get "inflacja" half the time, which adds a closing step after
        // the last coin.
        if(CoinsLeft <= 3 && UnityEngine.Random.Range(1, 3) == 1) inflacja = true;
        LunchCoinTimer = LunchCoinTime;
    }
    private void HandleCoinShooting()
    {
        if (CoinShooting)
        {
            LunchCoinTimer -= Time.deltaTime;
            if(LunchCoinTimer <= 0)
            {
                if(CoinsLeft > 0)
                {
                    CoinsLeft--;
                    LunchCoin();
                    LunchCoinTimer = LunchCoinTime;
                    // Without inflacja the attack ends with the last coin; with it, one more
                    // interval passes before the split.
                    if (CoinsLeft <= 0 && !inflacja)
                    {
                        CoinShooting = false;
                        CoolOffTime += 3;
                        StartCoolOff();
                    }
                }
                else if(inflacja)
                {
                    inflacja = false;
                    Transform inflacjaText = Instantiate(InflacjaTekstPrefab);
                    inflacjaText.position = transform.position + new Vector3(0, 2);
                    // Every coin still alive spawns a copy thrown upward.
                    WieraCoin.inflacja();
                    CoinShooting = false;
                    CoolOffTime += 5;
                    StartCoolOff();
                }
            }
        }
    }
    private const float LunchCoinTime = 0.7f;
    private float LunchCoinTimer = 0;
    private bool inflacja = false;
    private void LunchCoin()
    {
        // Aims 4 units above the player so the coin arcs; HandleAiming is called at once so
        // ShootPoint points there before the spawn.
        AimTarget = PlayerMovment.Instance.transform.position + new Vector3(0, 4);
        HandleAiming();
        WieraCoin coin = Instantiate(CoinPrefab);
        coin.transform.position = ShootPoint.position;
        coin.transform.right = ShootPoint.right;
    }
    public void ShootCoin(WieraCoin coin)
    {
        AimTarget = coin.transform.position;
        HandleAiming();
        Shoot();
    }
    protected override string GetName()
    {
        return "Wiera: Arabski Strzelec";
    }

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        // EndBattleCry is never invoked here; only the duration is given.
        BattleCryTime = 2;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            collision.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject, true);
        }
    }
    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(87.91f, -2.66f);
    }
    protected override void Death()
    {
        GameData.Instance.WieraDefeated = true;
        OsiagnieciaPanel.GetAchievement("Nie tobie rzucać coinami");
        base.Death();
    }
}
