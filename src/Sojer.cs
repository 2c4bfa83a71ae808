/*
 * Runs a boss that, after each cooldown, faces the player and picks one of four attack animations
 * at random, playing a matching sound with each. The slash animation calls OnSlash, which hits
 * everything in the slash box and starts a short forward dash. OnAtackEnd sets a one-second
 * cooldown. On death the boss records its defeat and spawns an after-death object, handing it both
 * door objects to swap later.
 */
using UnityEngine;

public class Sojer : Boss
{
    [SerializeField] private Animator anim;

    [SerializeField] private Transform SlashPoint;
    [SerializeField] private Vector2 SlashSize;

    [SerializeField] private GameObject SojerAfterDeathPrefab;

    [SerializeField] private GameObject Dzwi;
    [SerializeField] private GameObject DzwiZamkniete;

    private const float SlashDashStartVelocityX = 8;
    private const float SlashDashSpeedLose = 16f;
    /// <summary>
    /// OnSlash sets this to 8, and it drops by 16 per second, so a dash lasts about 0.5 s and
    /// covers about 2 units.
    /// </summary>
    private float SlashDashVeclocityX;

    protected override void Start()
    {
        base.Start();
        // The sound plays after base.Start, every time this boss starts.
        AudioManager.instance.PlaySound("SlowaPiesni");
    }

    protected override void Update()
    {
        base.Update();
        HandleSlashDash();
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

        // Int bounds exclude 5, so this gives 1 to 4 with equal odds; a 4 falls through to the
        // last branch.
        int Atack = Random.Range(1, 5);
        if(Atack == 1)
        {
            anim.SetTrigger("Szabla");
            AudioManager.instance.PlaySound("ZaMonarchie");
        }
        else if(Atack == 2)
        {
            anim.SetTrigger("ACoGdyby");
            AudioManager.instance.PlaySound("ACoGdyby");
        }
        else if (Atack == 3)
        {
            anim.SetTrigger("Swastiken");
            AudioManager.instance.PlaySound("NotGooingToSay");
        }
        else
        {
            anim.SetTrigger("Ceglospad");
            AudioManager.instance.PlaySound("CeglaWJaja");
        }
    }

    private void HandleSlashDash()
    {
        if (SlashDashVeclocityX > 0)
        {
            transform.position += new Vector3(SlashDashVeclocityX * transform.DirX(), 0) * Time.deltaTime;
            SlashDashVeclocityX -= Time.deltaTime * SlashDashSpeedLose;
        }
    }

    public void OnSlash()
    {
        // The box is read before the boss turns, so turning toward the player here only affects
        // the dash direction and what follows it.
        var OverlapedObjects = Physics2D.OverlapBoxAll(SlashPoint.position, SlashSize, 0);
        SlashDashVeclocityX = SlashDashStartVelocityX;
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
            transform.rotation = Quaternion.Euler(0, 180, 0);
        else
            transform.rotation = Quaternion.identity;
        // Every HealthObject in the box takes 1 damage, except the boss itself.
        foreach (var o in OverlapedObjects)
        {
            if (o.gameObject == gameObject) continue;
            if (o.TryGetComponent<HealthObject>(out var healthObject))
                healthObject.OnTakeDamage(1, gameObject);
        }
    }

    public void OnAtackEnd()
    {
        CoolOffTime = 1;
        StartCoolOff();
    }

    protected override string GetName() => "Sojer";

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        BattleCryTime = 3.5f;
    }

    protected override Vector2 GetOnLoadPosition() => new(494.5f, 8.3f);

    protected override void Death()
    {
        GameData.Instance.SojerDefeated = true;
        // The after-death object takes the boss's position and both doors; it swaps the doors
        // after its own animation.
        GameObject go = Instantiate(SojerAfterDeathPrefab);
        go.transform.position = transform.position;
        go.GetComponent<SojerAfterDeath>().SetUp(DzwiZamkniete, Dzwi);
        base.Death();
    }
}
