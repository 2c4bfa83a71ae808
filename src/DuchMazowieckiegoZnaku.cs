/*
 * Boss that teleports between attacks. NextAtack picks one of four attacks at random, moves the
 * boss beside or above the player, faces it and raises Show. OnShowEnd fires the chosen attack's
 * event, and relay callbacks spawn and launch shards or land the pipe hit. OnAtackEnd then starts
 * a cool-off or raises Hide, and OnHideEnd picks the next attack. Death drops a reward item and
 * saves the defeat and wall flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuchMazowieckiegoZnaku : Boss
{
    [SerializeField] Transform PipeAtackPoint;
    [SerializeField] Vector2 PipeAtackSize;

    [SerializeField] Transform ShardSpawnPoint;
    [SerializeField] Transform AirShardSpawnPoint1;
    [SerializeField] Transform AirShardSpawnPoint2;
    [SerializeField] Transform AirShardSpawnPoint3;
    [SerializeField] Transform AirShardSpawnPoint4;
    [SerializeField] Transform AirShardSpawnPoint5;
    [SerializeField] ShardProjectile ShardPrefab;

    /// <summary>
    /// The y used for every ground placement.
    /// </summary>
    [SerializeField] float GroundYLevel;
    /// <summary>
    /// A ground position is kept only if the boss's collider box fits inside this area there.
    /// </summary>
    [SerializeField] Box BattleArena;
    [SerializeField] Transform VisualTransform;
    [SerializeField] PickableItem RewoardItemPrefab;

    public event System.Action Show;
    public event System.Action Hide;
    public event System.Action PipeMele;
    public event System.Action AirShoot;
    public event System.Action JumpShoot;
    public event System.Action Shoot;

    System.Action EndBattleCry;

    /// <summary>
    /// Shards spawned but not yet launched. Each launch clears the list, so the next spawn starts a
    /// new batch.
    /// </summary>
    List<ShardProjectile> Shards = new List<ShardProjectile>();

    enum AtackType
    {
        None,
        PipeMele,
        AirShoot,
        JumpShoot,
        Shoot
    }
    AtackType atack;


    /// <summary>
    /// Picks a random side (Random.Range(1, 3) yields 1 or 2) and tests the boss's collider box at
    /// the ground point on that side. If the box fits inside BattleArena, that point is used;
    /// otherwise the other side is returned unchecked. Example: player at x 10 with distance 3 and
    /// side 1 gives (7, GroundYLevel), falling back to (13, GroundYLevel).
    /// </summary>
    Vector2 FindClearPositionOnGround(float DistanceFromPlayer)
    {
        Vector2 position1 = PlayerMovment.Instance.transform.position - new Vector3(DistanceFromPlayer, 0);
        position1.y = GroundYLevel;

        Vector2 position2 = PlayerMovment.Instance.transform.position + new Vector3(DistanceFromPlayer, 0);
        position2.y = GroundYLevel;
        if(Random.Range(1, 3) == 1)
        {
            Box box = GetComponent<BoxCollider2D>().ToBox();
            box.position = position1;
            if (box.IsInside(BattleArena))
            {
                return position1;
            }
            return position2;
        }
        else
        {
            Box box = GetComponent<BoxCollider2D>().ToBox();
            box.position = position2;
            if (box.IsInside(BattleArena))
            {
                return position2;
            }
            return position1;
        }
    }

    void NextAtack()
    {
        // Integer Range(1, 5) yields 1–4, the four real attacks. The same attack may come twice in
        // a row.
        atack = (AtackType)Random.Range(1, 5);
        switch (atack)
        {
            case AtackType.PipeMele:
                transform.position = FindClearPositionOnGround(1.5f);
                transform.rotation = PlayerMovment.Instance.transform.position.x > transform.position.x ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 180, 0);
                break;
            case AtackType.AirShoot:
                // Air attack: 5 units above the player, with up to 1 unit of horizontal jitter.
                transform.position = PlayerMovment.Instance.transform.position + new Vector3(Random.Range(-1f, 1f), 5);
                transform.rotation = Quaternion.identity;
                break;
            case AtackType.JumpShoot:
            case AtackType.Shoot:
                transform.position = FindClearPositionOnGround(3);
                transform.rotation = PlayerMovment.Instance.transform.position.x > transform.position.x ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 180, 0);
                break;
        }

        // The attack itself begins only when the show animation reports back through OnShowEnd.
        Show.Invoke();
    }

    void StartAtack()
    {
        switch (atack)
        {
            case AtackType.PipeMele:
                PipeMele?.Invoke();
                break;
            case AtackType.AirShoot:
                AirShoot?.Invoke();
                break;
            case AtackType.JumpShoot:
                JumpShoot?.Invoke();
                break;
            case AtackType.Shoot:
                Shoot?.Invoke();
                break;
        }
    }

    public void OnBattleCryEnd()
    {
        EndBattleCry?.Invoke();
        Hide.Invoke();
    }
    public void OnHideEnd()
    {
        // Hide can finish during a cool-off, for example the battle-cry Hide right after Start
        // began the first cool-off. The next attack then comes from EndCoolOff instead.
        if(CoolOffActive)
        {
            return;
        }
        if(EnoughTimeToStartCoolOff())
        {
            StartCoolOff();
        }
        else
        {
            NextAtack();
        }
    }
    public void OnShowEnd()
    {
        StartAtack();
    }
    public void ShowShard()
    {
        // Parented to VisualTransform so it moves with the boss until Luch detaches it.
        ShardProjectile shard = Instantiate(ShardPrefab, VisualTransform);
        shard.transform.position = ShardSpawnPoint.position;
        // Aimed along the boss's facing, which NextAtack turned toward the player.
        shard.transform.right = transform.right;
        Shards.Add(shard);
    }
    public void LunchShard()
    {
        foreach (var shard in Shards)
        {
            // Skips shards destroyed before launch, since Unity's equality treats destroyed
            // objects as null.
            if(shard!= null)
            shard.Luch();
        }
        Shards.Clear();
    }
    public void ShowAirShards()
    {
        ShardProjectile shard = Instantiate(ShardPrefab, transform);
        shard.transform.position = AirShardSpawnPoint1.position;
        // Each air shard points outward from the boss's centre along its spawn offset.
        shard.transform.right = shard.transform.position - transform.position;
        Shards.Add(shard);
        //Shard2
        shard = Instantiate(ShardPrefab, transform);
        shard.transform.position = AirShardSpawnPoint2.position;
        shard.transform.right = shard.transform.position - transform.position;
        Shards.Add(shard);
        //Shard3
        shard = Instantiate(ShardPrefab, transform);
        shard.transform.position = AirShardSpawnPoint3.position;
        shard.transform.right = shard.transform.position - transform.position;
        Shards.Add(shard);
        //Shard4
        shard = Instantiate(ShardPrefab, transform);
        shard.transform.position = AirShardSpawnPoint4.position;
        shard.transform.right = shard.transform.position - transform.position;
        Shards.Add(shard);
        //Shard5
        shard = Instantiate(ShardPrefab, transform);
        shard.transform.position = AirShardSpawnPoint5.position;
        shard.transform.right = shard.transform.position - transform.position;
        Shards.Add(shard);
    }
    public void LunchAirShards()
    {
        foreach(var shard in Shards)
        {
            if (shard != null)
                shard.Luch();
        }
        Shards.Clear();
    }
    public void OnPiepeHit()
    {
        foreach(var col in Physics2D.OverlapBoxAll(PipeAtackPoint.position, PipeAtackSize, 0))
        {
            if(col.CompareTag("Player"))
            {
                // Only colliders tagged Player take the 2 pipe damage, read through their
                // HealthObject component.
                col.GetComponent<HealthObject>().OnTakeDamage(2, gameObject, true);
            }
        }
    }

    public void OnAtackEnd()
    {
        // Air and jump shots always hide without checking the meter. Only the pipe and ground shot
        // can start a cool-off directly.
        if (atack != AtackType.AirShoot && atack != AtackType.JumpShoot)
        {
            if (EnoughTimeToStartCoolOff())
            {
                StartCoolOff();
            }
            else
            {
                Hide?.Invoke();
            }
        }
        else
        {
            Hide?.Invoke();
        }
    }

    protected override void Death()
    {
        // The reward item appears where the boss stood.
        var loot = Instantiate(RewoardItemPrefab);
        loot.transform.position = transform.position;
        GameData.Instance.MazowieckiZnakDefeated = true;
        GameData.Instance.BrokenMur1 = true;
        OsiagnieciaPanel.GetAchievement("Ksenofobia");
        base.Death();
    }

    protected override string GetName()
    {
        return "Duch Mazowieckiego Znaku";
    }

    protected override void StartCoolOff()
    {
        base.StartCoolOff();
        // Overrides the camera correction from base.StartCoolOff: the boss is placed on the ground
        // 3 units from the player and shown.
        transform.position = FindClearPositionOnGround(3);
        Show.Invoke();
    }

    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        NextAtack();
    }

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        // EndBattleCry is stored and called by OnBattleCryEnd when the animation ends.
        BattleCryTime = 5;
        this.EndBattleCry = EndBattleCry;
    }
    public override void OnParried()
    {
        base.OnParried();
    }

    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(-6.6f, -2.74f);
    }
}
