/*
 * Swaps the NPC form for the fight form when the dialogue with id 0 ends. The end of any other
 * dialogue is ignored.
 */
using UnityEngine;

public class SojerNPC : MonoBehaviour
{
    [SerializeField] private GameObject FightForm;
    [SerializeField] private GameObject NPCForm;
    [SerializeField] private DialogueManager dialogueManager;

    private void Start()
    {
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        if (DialogueId == 0)
        {
            NPCForm.SetActive(false);
            FightForm.SetActive(true);
        }
    }
}
