/*
 * Shows a short pickup notice for non-main items. It matches the picked item against a list of
 * icon entries and fills in the name and icon.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class NotMainItemUI : MonoBehaviour
{
    [SerializeField] private List<IconsForItem> icons;
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI itemNameText;
    [SerializeField] private Animator anim;
    private void Awake()
    {
        PickableItem.OnNotMainItemPickUp += PickableItem_OnNotMainItemPickUp;
    }

    private void PickableItem_OnNotMainItemPickUp(Item PickedItem)
    {
        // Reset first so an unmatched item shows an empty name and a transparent icon.
        itemNameText.text = "";
        iconImage.color = new Color(0, 0, 0, 0);
        foreach (var item in icons)
        {
            if (item.item == PickedItem)
            {
                itemNameText.text = item.name;
                iconImage.color = Color.white;
                iconImage.sprite = item.icon;
                break;
            }
        }
        // Unlike the main item card, Show runs even when no entry matched.
        anim.SetTrigger("Show");
    }

    private void OnDestroy()
    {
        PickableItem.OnNotMainItemPickUp -= PickableItem_OnNotMainItemPickUp;
    }
}
