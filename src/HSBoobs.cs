/*
 * A projectile that deals 1 damage to any Player-tagged collider it hits with a solid collision.
 */
using UnityEngine;

public class HSBoobs : Projectile
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
            collision.collider.GetComponent<HealthObject>().OnTakeDamage(1, gameObject);
    }
}
