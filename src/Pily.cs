/*
 * Trigger hazard: any collider tagged Player that enters takes 5 damage, with false as the third
 * argument.
 */
using UnityEngine;

public class Pily : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<HealthObject>().OnTakeDamage(5, gameObject, false);
        }
    }
}
