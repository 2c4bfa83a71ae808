/*
 * Makes a collectible that records its Item in GameData, spawns a pickup effect, and announces the
 * pickup through a general event plus either the main or the non-main event, then destroys itself.
 * Items already in the saved list are removed on load. PickUpItem lets scripts grant the item
 * without player interaction.
 */
using System;
using UnityEngine;

public class PickableItem : Interactable
{
    [SerializeField]
    private Item item;
    [SerializeField]
    Transform PickUpParticlePrefab;

    public static event Action<Item> OnItemPickUp;
    public static event Action<Item> OnMainItemPickUp;
    public static event Action<Item> OnNotMainItemPickUp;

    private void Awake()
    {
        if (GameData.Instance.items.Contains(item))
        {
            Destroy(gameObject);
        }
    }

    [SerializeField]
    private bool IsMainItem = true;

    public void PickUpItem()
    {
        Interact();
    }

    protected override void Interact()
    {
        Instantiate(PickUpParticlePrefab).position = transform.position;
        GameData.Instance.items.Add(item);
        OnItemPickUp?.Invoke(item);
        // IsMainItem defaults to true, so only objects flagged otherwise raise
        // OnNotMainItemPickUp.
        if (IsMainItem)
            OnMainItemPickUp?.Invoke(item);
        else
            OnNotMainItemPickUp?.Invoke(item);
        Destroy(gameObject);
    }
}
