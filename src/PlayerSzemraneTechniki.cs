/*
 * Counts the player's normal attacks into a combo that resets after 0.6 s without an attack. A
 * successful parry within that time, after at least two attacks and with item SzemraneTechniki
 * owned, triggers a slash. The slash deals 10 damage to each HealthObject in a box at SlashPoint,
 * hits the other HitableObjects there, spawns the effect and raises OnSzemraneTechnikiAtack.
 */
using UnityEngine;

public class PlayerSzemraneTechniki : MonoBehaviour
{
    public static event System.Action OnSzemraneTechnikiAtack;

    [SerializeField] private Transform SlashPoint;
    [SerializeField] private Vector2 SlashSize;

    [SerializeField] private GameObject VisualEffect;

    private const float ResetTime = 0.6f;
    private float TimeSinceLastHit = 0;
    private int hits = 0;

    private void Start()
    {
        PlayerParry.OnAtackParried += PlayerParry_OnAtackParried;
        // Subscribed in Start rather than Awake, so that PlayerAtack.Instance has already been set
        // by its own Awake.
        PlayerAtack.Instance.OnNormalAtack += Instance_OnNormalAtack;

    }

    private void Update()
    {
        TimeSinceLastHit += Time.deltaTime;
    }

    private void Instance_OnNormalAtack()
    {
        // Attacks at 0, 0.4 and 0.9 s count 3, since each gap is under 0.6 s; a longer gap
        // restarts the count at 1.
        if (TimeSinceLastHit > ResetTime)
        {
            hits = 1;
            TimeSinceLastHit = 0;

        }
        else
        {
            hits++;
            TimeSinceLastHit = 0;
        }
    }

    private void PlayerParry_OnAtackParried()
    {
        if (hits >= 2 && GameData.Instance.items.Contains(Item.SzemraneTechniki) && TimeSinceLastHit <= ResetTime)
        {
            // The combo is used up, so the next slash needs new attacks.
            hits = 0;
            TimeSinceLastHit = 0;
            Slash();
        }
    }

    private void Slash()
    {
        Collider2D[] Hits = Physics2D.OverlapBoxAll(SlashPoint.position, SlashSize, 0);
        foreach (Collider2D Hit in Hits)
        {
            if (Hit.gameObject == gameObject)
            {
                continue;
            }

            if (Hit.TryGetComponent(out HealthObject healthObject))
            {
                healthObject.OnTakeDamage(10, gameObject);
                continue;
            }


            if (Hit.TryGetComponent(out HitableObject hitableObject))
            {
                hitableObject.OnHit();
                continue;
            }
        }

        GameObject Slash = Instantiate(VisualEffect);
        Slash.transform.position = SlashPoint.position;

        OnSzemraneTechnikiAtack?.Invoke();

    }

    private void OnDestroy()
    {
        PlayerParry.OnAtackParried -= PlayerParry_OnAtackParried;
        PlayerAtack.Instance.OnNormalAtack -= Instance_OnNormalAtack;
    }
}
