/*
 * When a Player-tagged collider enters its trigger, this deals 1 damage, passing false as the
 * third argument.
 */
using UnityEngine;

public class Swastiken : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            collision.GetComponent<HealthObject>().OnTakeDamage(1, gameObject, false);
    }
}
