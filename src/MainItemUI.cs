/*
 * Shows a pickup card for main items. A pickup event looks up the item's name, description and
 * icon and plays Show. After OnShowContinueText is called, the next key press hides the card and
 * raises OnShowingEnd.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class MainItemUI : MonoBehaviour
{
    [SerializeField] private List<MainItemData> itemDatas;
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI itemNameText;
    [SerializeField] private TextMeshProUGUI itemDescriptionText;
    [SerializeField] private Animator anim;
    public static event System.Action OnShowingEnd;

    private void Awake()
    {
        PickableItem.OnMainItemPickUp += PickableItem_OnMainItemPickUp;
    }

    /// <summary>
    /// Set only by OnShowContinueText, so key presses before that call are ignored.
    /// </summary>
    private bool WaitingForClick;

    private void Update()
    {
        if (WaitingForClick && Input.anyKeyDown)
        {
            // Cleared first so one key press hides the card and raises the event just once.
            WaitingForClick = false;
            anim.SetTrigger("Hide");
            OnShowingEnd?.Invoke();
        }
    }

    private void PickableItem_OnMainItemPickUp(Item PickedItem)
    {
        // Reset before the lookup; if no entry matches, the card stays empty and Show is not
        // triggered.
        itemNameText.text = "";
        iconImage.color = new Color(0, 0, 0, 0);
        bool found = false;
        foreach (var item in itemDatas)
        {
            if (item.item == PickedItem)
            {
                itemNameText.text = item.name;
                itemDescriptionText.text = item.description;
                iconImage.color = Color.white;
                iconImage.sprite = item.icon;
                found = true;
                break;
            }
        }
        if (found)
        {
            anim.SetTrigger("Show");
        }
    }

    /// <summary>
    /// Public entry that arms the key wait; nothing in this class calls it.
    /// </summary>
    public void OnShowContinueText()
    {
        WaitingForClick = true;
    }

    private void OnDestroy()
    {
        PickableItem.OnMainItemPickUp -= PickableItem_OnMainItemPickUp;
    }
}
