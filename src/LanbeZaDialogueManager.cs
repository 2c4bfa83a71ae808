/*
 * Scripts an NPC's dialogue chain by swapping a single OnDialogueEnd callback according to the
 * option chosen, and keeps the next dialogue id in GameData. Choosing BUBAPAPA in dialogue 0 or 3
 * takes the player's buba and plays dialogue 1. It then moves the NPC, spawns a code ball that
 * topples MazowszeZnak and offers dialogue 4, after which the buba is returned. Any other choice
 * plays 2 and then queues 3. When the sign is destroyed, dialogue 5 is queued, and finishing it
 * hands over stalowaBuba and moves the NPC again.
 */
using System;
using UnityEngine;

public class LanbeZaDialogueManager : MonoBehaviour
{
    DialogueManager dialogueManager;
    [SerializeField]
    GameObject CodeBallPrefab;
    [SerializeField]
    PickableItem stalowaBuba;
    private void Awake()
    {
        dialogueManager = GetComponent<DialogueManager>();
        dialogueManager.OnDialogueStart += DialogueManager_OnDialogueStart;
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
        dialogueManager.OnOptionChossen += DialogueManager_OnOptionChossen;
        MazowszeZnak.OnZnakDestroyed += MazowszeZnak_OnZnakDestroyed;
        // Restores where the chain stopped; the index is written back after every dialogue end and
        // on destroy.
        dialogueManager.SetNextDialogueID(GameData.Instance.LanbeZaDialogueIndex);
    }

    private void MazowszeZnak_OnZnakDestroyed()
    {
        dialogueManager.SetNextDialogueID(5);
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        // Runs the pending scripted step first, so any SetNextDialogueID it makes is captured by
        // the save on the last line.
        OnDialogueEnd?.Invoke(DialogueId);
        if (DialogueId == 5)
        {
            stalowaBuba.PickUpItem();
            GetComponent<LanbeZaMovment>().ChangePlace();
        }
        GameData.Instance.LanbeZaDialogueIndex = dialogueManager.GetNextDialogueID();
    }

    /// <summary>
    /// Holds exactly one pending step; each chosen option replaces it and discards the previous
    /// one.
    /// </summary>
    Action<int> OnDialogueEnd;

    private void DialogueManager_OnOptionChossen(int DialogueId, string OptionKey)
    {
        switch (DialogueId)
        {
            case 0:
            case 3:
                if (OptionKey.ToUpper() == "BUBAPAPA")
                {
                    PlayerAtack.Instance.LosseBuba();
                    // Captures DialogueId (0 or 3) so the step fires only when that same dialogue
                    // ends; dialogue 1 is started and then blocked so the player cannot reopen it
                    // while the sequence runs.
                    OnDialogueEnd = (int id) => {
                        if (id == DialogueId)
                        {
                            dialogueManager.StartDialogue(1);
                            dialogueManager.BlockDialogue();
                        }
                        if (id == 1)
                        {
                            // Runs only after the teleport effect ends: the code ball's end action
                            // topples the sign, and dialogue 4 is queued and unblocked.
                            GetComponent<LanbeZaMovment>().ChangePlace(() => {
                                Instantiate(CodeBallPrefab).GetComponent<CodeBall>().SetOnEndAction(() => {
                                    MazowszeZnak.Instance.Upadek();
                                });
                                dialogueManager.SetNextDialogueID(4);
                                dialogueManager.UnBlockDialogue();
                                // Replaces this callback with the final step, so a later end of
                                // dialogue 1 does not repeat the sequence.
                                OnDialogueEnd = (int laterId) => {
                                    if (laterId == 4)
                                    {
                                        PlayerAtack.Instance.GainBuba();
                                        GetComponent<LanbeZaMovment>().ChangePlace();
                                    }
                                };
                            });
                        }
                    };
                }
                else
                {
                    // Refusal path: dialogue 2 follows, then 3 is queued so the next talk offers
                    // the choice again through case 3.
                    OnDialogueEnd = (int id) => {
                        if (id == DialogueId)
                        {
                            dialogueManager.StartDialogue(2);
                        }
                        if (id == 2)
                        {
                            dialogueManager.SetNextDialogueID(3);
                        }
                    };
                }
                break;
            default:
                // Clears any pending step for dialogues other than 0 and 3.
                OnDialogueEnd = (int id) => { };
                break;
        }
    }

    private void DialogueManager_OnDialogueStart(int DialogueId)
    {
        TurnToPlayer();
    }

    void TurnToPlayer()
    {
        // Faces left (180° about y) when the player is to the left, otherwise faces right.
        if (PlayerMovment.Instance.transform.position.x < transform.position.x)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    private void OnDestroy()
    {
        MazowszeZnak.OnZnakDestroyed -= MazowszeZnak_OnZnakDestroyed;
        GameData.Instance.LanbeZaDialogueIndex = dialogueManager.GetNextDialogueID();
    }
}
