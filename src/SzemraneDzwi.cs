/*
 * Controls a door whose dialogue offers to open it. A yes answer marks it open in GameData and
 * plays the Open animation, and OnAnimationEnd removes the door. Dialogue 1 is offered once
 * Item.MazowszeKey is picked up. When OnLoadGameData fires, an already open door is removed at
 * once, and a held key restores dialogue 1.
 */
using UnityEngine;

public class SzemraneDzwi : MonoBehaviour
{
    [SerializeField]
    DialogueManager dialogueManager;
    [SerializeField]
    Animator anim;

    private void Awake()
    {
        PickableItem.OnNotMainItemPickUp += PickableItem_OnNotMainItemPickUp;
        dialogueManager.SetNextDialogueID(0);
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
        LoadGameData.OnLoadGameData += LoadGameData_OnLoadGameData;
    }

    private void LoadGameData_OnLoadGameData()
    {
        if (GameData.Instance.IsSzemranePomieszczenieOpen)
        {
            // Skips the animation and removes the door directly, since GameData already records it
            // as open.
            OnAnimationEnd();
        }
        else if(GameData.Instance.items.Contains(Item.MazowszeKey))
        {
            dialogueManager.SetNextDialogueID(1);
        }
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        if(DialogueId == 0)
        {
            // Queues dialogue 0 again after it ends, so it repeats until the key changes it.
            dialogueManager.SetNextDialogueID(0);
        }
    }

    private void DialogueManager_OnOptionChossen(int DialogueID, string OptionKey)
    {
        // Any option keyed TAK opens the door, whatever the dialogue id.
        if(OptionKey.ToUpper() == "TAK")
        {
            OpenDoor();
        }
    }

    private void OpenDoor()
    {
        GameData.Instance.IsSzemranePomieszczenieOpen = true;
        anim.SetTrigger("Open");
    }

    public void OnAnimationEnd()
    {
        Destroy(gameObject);
    }

    private void PickableItem_OnNotMainItemPickUp(Item PickedItem)
    {
        if(PickedItem == Item.MazowszeKey)
        {
            dialogueManager.SetNextDialogueID(1);
        }
    }

    private void OnDestroy()
    {
        PickableItem.OnNotMainItemPickUp -= PickableItem_OnNotMainItemPickUp;
        LoadGameData.OnLoadGameData -= LoadGameData_OnLoadGameData;
    }
}
