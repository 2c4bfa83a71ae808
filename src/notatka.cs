/*
 * Note driven by a DialogueManager on the same object. Starting its dialogue plays the note sound,
 * and ending it records this note's id in SaveData.PrzeczytaneNotatki. Once the list holds num
 * distinct ids, an achievement is granted.
 */
using UnityEngine;

public class notatka : MonoBehaviour
{
    [SerializeField] int id;

    const int num = 12;

    DialogueManager dialogueManager;

    private void Awake()
    {
        dialogueManager = GetComponent<DialogueManager>();
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
        dialogueManager.OnDialogueStart += DialogueManager_OnDialogueStart;
    }

    private void DialogueManager_OnDialogueStart(int DialogueId)
    {
        AudioManager.instance.PlaySound("notatka");
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        // Duplicate ids are skipped, so rereading never raises the count. Because of >=, the
        // achievement call repeats for each new id after the twelfth.
        if(!SaveData.instance.PrzeczytaneNotatki.Contains(id))
        {
            SaveData.instance.PrzeczytaneNotatki.Add(id);
            if (SaveData.instance.PrzeczytaneNotatki.Count >= num)
            {
                OsiagnieciaPanel.GetAchievement("Co ty pierdolisz?");
            }
        }
    }
}
