/*
 * Picks which dialogue the DialogueManager shows next. Once option "TAK" has been chosen in
 * dialogue 0, each end of dialogue 0 selects dialogue 1; every other ending selects 0.
 */
using UnityEngine;

public class BiurkoPremiera : MonoBehaviour
{
    [SerializeField] DialogueManager dialogueManager;

    /// <summary>
    /// Set only by choosing "TAK" in dialogue 0 and never cleared, so after that dialogues 0 and 1
    /// alternate.
    /// </summary>
    bool read;

    private void Start()
    {
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        if(DialogueId == 0 && read)
        {
            dialogueManager.SetNextDialogueID(1);
        }
        else
        {
            dialogueManager.SetNextDialogueID(0);
        }
    }

    private void DialogueManager_OnOptionChossen(int DialogueId, string OptionKey)
    {
        if(DialogueId == 0 && OptionKey.ToUpper() == "TAK")
        {
            read = true;
        }
    }
}
