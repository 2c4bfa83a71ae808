/*
 * Enemy that, while the player is inside its range area, runs toward the player with ramped
 * horizontal speed and turns to face them. It bounces back when it touches the player or takes
 * damage.
 */
using UnityEngine;

public class Cegloczlek : Enemy
{
    [SerializeField] private Animator anim;
    [SerializeField] private Rigidbody2D rb;

    public override void OnPlayerExitRange()
    {
        Triggered = false;
    }

    public override void Trigger()
    {
        Triggered = true;
    }

    private void Update()
    {
        if (Triggered)
        {
            // Only the sign of the x difference is used; height difference is ignored.
            Vector2 offset = PlayerMovment.Instance.transform.position - transform.position;

            if (offset.x > 0)
            {
                // MoveDirAmount ramps toward +1 or -1 at accelerationAmount per second, so a full
                // reversal from -1 to 1 takes about one second at the default 2.
                if (MoveDirAmount < 1)
                {
                    MoveDirAmount += Time.deltaTime * accelerationAmount;
                }
                else
                {
                    MoveDirAmount = 1;
                }

                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                if (MoveDirAmount > -1)
                {
                    MoveDirAmount -= Time.deltaTime * accelerationAmount;
                }
                else
                {
                    MoveDirAmount = -1;
                }

                transform.rotation = Quaternion.Euler(0, 180, 0);
            }

            // The y velocity is kept so gravity still acts; for example, MoveDirAmount 0.5 gives 4
            // units per second at speed 8.
            rb.velocity = new Vector2(MoveDirAmount * speed, rb.velocity.y);
            anim.SetBool("AtackRun", true);

        }
        else
        {
            anim.SetBool("AtackRun", false);
        }
    }

    private float speed = 8;
    private float accelerationAmount = 2;
    private float MoveDirAmount = 0;
    private bool Triggered = false;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            collision.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject);
            // Negating both the velocity and the ramp value throws the enemy back, and Update then
            // accelerates it toward the player again.
            rb.velocity *= -1;
            MoveDirAmount *= -1;
        }
    }

    public override void OnTakeDamage(int damage, GameObject damageDealer, bool CanBeParried = true)
    {
        base.OnTakeDamage(damage, damageDealer, CanBeParried);
        rb.velocity *= -1;
        MoveDirAmount *= -1;
    }

    public override void OnParried()
    {
        
    }
}
