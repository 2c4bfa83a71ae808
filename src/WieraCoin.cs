/*
 * Coin thrown by Wiera: while frozen in its first phase it runs the base FixedUpdate, and once
 * past the player's x it is unfrozen and asks Wiera to shoot it at or below the player's height.
 * Every live coin subscribes to a static event that makes it spawn a thrown copy.
 */
using UnityEngine;

public class WieraCoin : Projectile
{
    [SerializeField] private Rigidbody2D rb;
    private bool FirstPhase = true;
    private bool Shooted = false;

    private static event System.Action Inflacja;
    public static void inflacja()
    {
        // Copies subscribe in their Awake during this call, but the invocation list was fixed when
        // Invoke began, so they don't copy themselves in the same call.
        Inflacja?.Invoke();
    }
    private void Awake()
    {
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        Inflacja += WieraCoin_Inflacja;
    }

    private void WieraCoin_Inflacja()
    {
        // The copy runs its own Awake and subscribes too; Instantiate copies only the serialised
        // fields, so the copy is put in the falling phase before it is thrown.
        GameObject coin = Instantiate(gameObject);
        coin.GetComponent<WieraCoin>().FirstPhase = false;
        coin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        coin.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-3f, 3f), 6);
    }
    protected override void FixedUpdate()
    {
        if(FirstPhase) base.FixedUpdate();
    }
    protected override void Update()
    {
        base.Update();
        if (FirstPhase)
        {
            bool Right = transform.right.x >= 0;
            // A coin facing right at x 2 with the player at x 5 stays in its first phase until its
            // x passes 5.
            if ((Right && transform.position.x > PlayerMovment.Instance.transform.position.x) || (!Right && transform.position.x < PlayerMovment.Instance.transform.position.x))
            {
                FirstPhase = false;
                rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
        else
        {
            if(transform.position.y <= PlayerMovment.Instance.transform.position.y)
            {
                if (!Shooted)
                {
                    Wiera.instance.ShootCoin(this);
                    Shooted = true;
                }
            }
        }
    }

    private void OnDestroy()
    {
        Inflacja -= WieraCoin_Inflacja;
    }
}
