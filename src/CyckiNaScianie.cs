/*
 * Drives a wall-drawing interaction through a DialogueManager. If GameData already records the
 * drawing, it is shown and dialogue is blocked. Otherwise, holding or later picking up Item.Farba
 * switches the next dialogue to 1. Choosing "TAK" saves the flag, grants an achievement, shows the
 * drawing and blocks further dialogue.
 */
using UnityEngine;

public class CyckiNaScianie : MonoBehaviour
{
    [SerializeField] GameObject rysunek;
    [SerializeField] DialogueManager dialogueManager;

    private void Awake()
    {
        if(GameData.Instance.CyckiNaScianie)
        {
            rysunek.SetActive(true);
            dialogueManager.BlockDialogue();
        }
        else if(GameData.Instance.items.Contains(Item.Farba))
        {
            dialogueManager.SetNextDialogueID(1);
        }

        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
        PickableItem.OnItemPickUp += PickableItem_OnItemPickUp;
    }

    private void PickableItem_OnItemPickUp(Item PickedItem)
    {
        if(PickedItem == Item.Farba)
        {
            dialogueManager.SetNextDialogueID(1);
        }
    }

    private void DialogueManager_OnOptionChossen(int DialogueId, string OptionKey)
    {
        // Checked for any dialogue id. The comparison ignores case through ToUpper.
        if (OptionKey.ToUpper() == "TAK")
        {
            GameData.Instance.CyckiNaScianie = true;
            OsiagnieciaPanel.GetAchievement("Artysta Polski proszę państwa");
            rysunek.SetActive(true);
            dialogueManager.BlockDialogue();
        }
    }

    private void OnDestroy()
    {
        // Only the static pickup event is removed here.
        PickableItem.OnItemPickUp -= PickableItem_OnItemPickUp;
    }
}
