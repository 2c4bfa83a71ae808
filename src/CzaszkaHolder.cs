/*
 * Drives a dialogue that offers the red road. Answering yes removes the road object, blocks
 * further dialogue and records RedRoad in GameData. Dialogue 1 becomes available once Item.Czaszka
 * is held, either from the saved items checked in Awake or when it is picked up later. A saved
 * RedRoad choice removes the road and blocks the dialogue right away.
 */
using UnityEngine;

public class CzaszkaHolder : MonoBehaviour
{
    [SerializeField]
    DialogueManager dialogueManager;
    [SerializeField]
    GameObject Droga;
    private void Awake()
    {
        PickableItem.OnNotMainItemPickUp += PickableItem_OnNotMainItemPickUp;
        dialogueManager.SetNextDialogueID(0);
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
        if (GameData.Instance.RedRoad)
        {
            Destroy(Droga);
            dialogueManager.BlockDialogue();
        }
        else if (GameData.Instance.items.Contains(Item.Czaszka))
        {
            dialogueManager.SetNextDialogueID(1);
        }
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        // Resets to dialogue 0 after it ends, so the same opening plays on each visit until the
        // item is held.
        if (DialogueId == 0)
        {
            dialogueManager.SetNextDialogueID(0);
        }
    }

    private void DialogueManager_OnOptionChossen(int DialogueID, string OptionKey)
    {
        // Compared case-insensitively; any other option leaves the road in place.
        if (OptionKey.ToUpper() == "TAK")
        {
            GameData.Instance.RedRoad = true;
            Destroy(Droga);
            dialogueManager.BlockDialogue();
            AudioManager.instance.PlaySound("Czerwony");
        }
    }

    private void PickableItem_OnNotMainItemPickUp(Item PickedItem)
    {
        if (PickedItem == Item.Czaszka)
        {
            dialogueManager.SetNextDialogueID(1);
        }
    }

    private void OnDestroy()
    {
        PickableItem.OnNotMainItemPickUp -= PickableItem_OnNotMainItemPickUp;
    }
}
