/*
 * Interactable that plays dialogues from its list by id through the shared DialogueField.
 * Interacting starts NextDialogueID when no dialogue is running, that id exists and the manager
 * isn't blocked; the end callback clears the running flag, advances NextDialogueID and raises
 * events. Each start, choice and end is raised both on static events for any manager and on this
 * instance's events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogueManager : Interactable
{
    [SerializeField] private List<Dialogue> dialogueList;
    [SerializeField] private bool DialogueBlocked;
    private bool isDialogueActive;
    [SerializeField] private int NextDialogueID;

    /// <summary>
    /// Resolved on every access, so it follows whichever DialogueField last set the static
    /// instance.
    /// </summary>
    private DialogueField DialogueField => DialogueField.Instance;

    #region Events
    
    public static event EventHandler<int> OnAnyDialogueStart;
    public static event EventHandler<int> OnAnyDialogueEnd;
    public static event Action<DialogueManager,int, string> OnAnyOptionChossen;

    public event Action<int> OnDialogueStart;
    public event Action<int> OnDialogueEnd;
    public event Action<int, string> OnOptionChossen;

    #endregion
    protected override void Interact()
    {
        StartDialogue(NextDialogueID);
    }

    protected override bool CanInteract()
    {
        return base.CanInteract() && CanStartDialogue(NextDialogueID);
    }

    public void StartDialogue(int id)
    {
        if (!CanStartDialogue(id)) return;
        isDialogueActive = true;
        // The dialogue is found by its id field, as the check matches it.
        DialogueField.StartDialogue(dialogueList.Find(dialogue => dialogue.id == id), () => DialogueEnd(id), (string OptionKey) => OptionChossen(id, OptionKey));
        OnAnyDialogueStart?.Invoke(this, id);
        OnDialogueStart?.Invoke(id);
    }
    public void StartDialogueEvenIfBlocked(int id)
    {
        bool blocked = DialogueBlocked;
        UnBlockDialogue();
        StartDialogue(id);
        // Restores the earlier block afterwards; the start still fails if a dialogue is running or
        // the id is missing.
        if(blocked)BlockDialogue();
    }

    private void OptionChossen(int id, string OptionKey)
    {
        OnAnyOptionChossen?.Invoke(this, id, OptionKey);
        OnOptionChossen?.Invoke(id, OptionKey);
    }
    private void DialogueEnd(int id)
    {
        isDialogueActive = false;
        // Moves on only when the next id exists, so the last dialogue repeats: with ids 0 and 1,
        // ending 0 sets 1, and ending 1 keeps 1. It steps from NextDialogueID, not from the id
        // that just ended.
        if (dialogueListHasID(NextDialogueID + 1))
            NextDialogueID++;
        OnAnyDialogueEnd?.Invoke(this, id);
        OnDialogueEnd?.Invoke(id);
    }
    private bool dialogueListHasID(int id)
    {
        bool hasID = false;
        foreach (Dialogue dialogue in dialogueList)
        {
            if(dialogue.id == id)
            {
                hasID = true;
                break;
            }
        }
        return hasID;
    }
    private bool CanStartDialogue(int id)
    {
        return !isDialogueActive && dialogueListHasID(id) && !DialogueBlocked;
    }
    public void SetNextDialogueID(int Id)
    {
        NextDialogueID = Id;
    }
    public int GetNextDialogueID()
    {
        return NextDialogueID;
    }
    public void BlockDialogue()
    {
        DialogueBlocked = true;
    }
    public void UnBlockDialogue()
    {
        DialogueBlocked = false;
    }

}
