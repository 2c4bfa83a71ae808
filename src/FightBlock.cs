/*
 * Barrier that each enable resets to a pass-through trigger. Once the player leaves any
 * FightBlock, a static event shared by every instance turns all of them solid, closing the player
 * in.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class FightBlock : MonoBehaviour
{
    private void Awake()
    {
        Entered += FightBlock_Entered;
    }

    private void FightBlock_Entered()
    {
        GetComponent<BoxCollider2D>().isTrigger = false;
    }

    private void OnEnable()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GetComponent<BoxCollider2D>().isTrigger = false;
            Entered?.Invoke();
        }
    }

    private static event Action Entered;

    private void OnDestroy()
    {
        Entered -= FightBlock_Entered;
    }
}
