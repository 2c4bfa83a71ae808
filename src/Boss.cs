/*
 * Abstract base for boss fights built on HealthObject. Start registers the fight with
 * BattleController, takes the battle-cry length from the subclass and opens with a cool-off of
 * that same length. Update keeps a cool-off meter: outside a cool-off CoolOffTime grows at
 * CoolOffTimeForAtackTime per second, and during one it drains at one per second until EndCoolOff.
 * Subclasses call EnoughTimeToStartCoolOff after attacks to decide when to rest again.
 */
using UnityEngine;

public abstract class Boss : HealthObject
{
    protected float CoolOffTime;
    protected float CoolOffTimeForAtackTime = 0.3f;
    protected float MinTimeToCoolOff = 5f;

    protected bool CoolOffActive;

    float BattleCryTimer = 2f;

    protected abstract string GetName();
    protected abstract void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry);
    protected abstract Vector2 GetOnLoadPosition();

    protected virtual void Update()
    {
        if (CoolOffActive)
        {
            HandleCoolOff();
        }
        else
        {
            // With the default rate of 0.3, 20 seconds outside a cool-off builds 6 seconds of
            // meter, which passes the default MinTimeToCoolOff of 5.
            CoolOffTime += Time.deltaTime * CoolOffTimeForAtackTime;
        }

        // Counts down once. When it crosses zero it ends the battle cry through BattleController,
        // separately from the cool-off.
        if(BattleCryTimer > 0)
        {
            BattleCryTimer -= Time.deltaTime;
            if(BattleCryTimer <= 0)
            {
                BattleController.Instance.EndBattleCry();
            }
        }
    }

    void HandleCoolOff()
    {
        if(CoolOffTime <= 0)
        {
            EndCoolOff();
            return;
        }
        CoolOffTime -= Time.deltaTime;
    }

    protected virtual void StartCoolOff()
    {
        CoolOffActive = true;
        // If the boss's collider box lies outside the camera's current box, the boss is moved to
        // the closest position inside it. Any exception is swallowed, so the cool-off still
        // starts.
        try
        {
            if (!CameraController.instance.IsInsideCurretBox(GetComponent<BoxCollider2D>().ToBox()))
            {
                transform.position = CameraController.instance.FindClossestPositionInsideCurretBox(GetComponent<BoxCollider2D>().ToBox());
            }
        }
        catch { }
    }
    protected virtual void EndCoolOff()
    {
        CoolOffActive = false;
    }
    protected bool EnoughTimeToStartCoolOff()
    {
        return CoolOffTime > MinTimeToCoolOff;
    }

    protected virtual void Start()
    {
        BattleController.Instance.StartBossFight(GetName(), this);
        SetBattleCryEnd(out BattleCryTimer, BattleController.Instance.EndBattleCry);
        // The first cool-off lasts exactly as long as the battle cry.
        CoolOffTime = BattleCryTimer;
        StartCoolOff();
        GameData.Instance.OnLoadPlayerPosition = GetOnLoadPosition();
    }

    public virtual void OnParried()
    {

    }
}
