/*
 * Removes this blocking object once the player has Item.StalowaBuba, checked against the saved
 * items at start and on each later main-item pickup.
 */
using UnityEngine;

public class DamianBlocker : MonoBehaviour
{
    private void Start()
    {
        // Subscribed before the check, so the unsubscribe in OnDestroy pairs with it even when the
        // object is destroyed at once.
        PickableItem.OnMainItemPickUp += PickableItem_OnMainItemPickUp;
        //buba = stalowa buba
        if (GameData.Instance.items.Contains(Item.StalowaBuba))
        {
            Destroy(gameObject);
        }
    }

    private void PickableItem_OnMainItemPickUp(Item PickedItem)
    {
        if (PickedItem == Item.StalowaBuba)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        PickableItem.OnMainItemPickUp -= PickableItem_OnMainItemPickUp;
    }
}
