/*
 * Trigger volume that raises OnPlayerEnterArea and OnPlayerExitArea when a Player-tagged collider
 * enters or leaves it, letting enemies start and stop acting.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EnemyRangeArea : MonoBehaviour
{
    public event Action OnPlayerEnterArea;
    public event Action OnPlayerExitArea;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            OnPlayerEnterArea?.Invoke();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            OnPlayerExitArea?.Invoke();
        }
    }
}
