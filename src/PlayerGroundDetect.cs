/*
 * Tracks whether the player's feet trigger touches any non-trigger collider. It also switches on
 * the climb collider once item PaznokciePawla is owned, whether it is already in the saved items
 * at Start or picked up later.
 */
using UnityEngine;

public class PlayerGroundDetect : MonoBehaviour
{
    [SerializeField] private BoxCollider2D normalCollider;
    [SerializeField] private BoxCollider2D climbCollider;

    #region Properties
    public bool OnGround { get; private set; }

    #endregion

    private void Awake()
    {
        normalCollider.enabled = true;
        climbCollider.enabled = false;
    }

    private void Start()
    {
        PickableItem.OnMainItemPickUp += PickableItem_OnMainItemPickUp;

        if (GameData.Instance.items.Contains(Item.PaznokciePawla))
        {
            climbCollider.enabled = true;

        }
    }

    private void PickableItem_OnMainItemPickUp(Item PickedItem)
    {
        if(PickedItem == Item.PaznokciePawla)
        {
            climbCollider.enabled = true;
        }
    }

    /// <summary>
    /// Trigger colliders are ignored so other trigger zones do not count as ground; Stay sets the
    /// flag again on each physics step while a solid collider stays overlapped.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
            OnGround = true;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.isTrigger)
            OnGround = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger)
            OnGround = false;
    }

    private void OnDestroy()
    {
        PickableItem.OnMainItemPickUp -= PickableItem_OnMainItemPickUp;
    }
}
