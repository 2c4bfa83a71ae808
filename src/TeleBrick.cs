/*
 * Sends the player to TeleCollector's position with a teleport sound on each collision with this
 * object; the camera is not flagged to snap.
 */
using UnityEngine;

public class TeleBrick : MonoBehaviour
{
    [SerializeField]
    Transform TeleCollector;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            AudioManager.instance.PlaySound("teleport");
            collision.collider.transform.position = TeleCollector.transform.position;
        }
    }
}
