/*
 * Deals its damage to the player's HealthObject on contact, for both trigger overlaps and solid
 * collisions, and passes on whether the hit can be parried.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ContactDamage : MonoBehaviour
{
    [SerializeField] private int damage = 1;
    [SerializeField] private bool canBeParried;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Only Player-tagged objects are hurt, and such an object needs a HealthObject because
            // the GetComponent result is used directly.
            collision.gameObject.GetComponent<HealthObject>().OnTakeDamage(damage, gameObject, canBeParried);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            collision.collider.gameObject.GetComponent<HealthObject>().OnTakeDamage(damage, gameObject, canBeParried);
        }
    }
}
