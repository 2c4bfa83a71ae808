/*
 * Runs a boss NPC whose first dialogue, when it ends, fades the screen to white, raises
 * StartBattle and fades back. The elimination animation is started through the static instance and
 * ends in OnAnimationEnd. That records the defeat and the broken wall in GameData, grants
 * silnaWola, and removes the wall and Laura. On load, the same flags remove the wall and Laura
 * immediately.
 */
using System;
using UnityEngine;

public class Laura : MonoBehaviour
{
    public static Laura instance { get; private set; }
    public static event Action StartBattle;

    [SerializeField]
    DialogueManager dialogueManager;
    [SerializeField]
    GameObject Mur;

    [SerializeField]
    Animator anim;
    [SerializeField]
    PickableItem silnaWola;

    public void EliminateLauraAnimation()
    {
        anim.SetTrigger("EliminateLaura");
        AudioManager.instance.PlaySound("Explode");
    }
    public void OnAnimationEnd()
    {
        // Flags are set before the item pickup and the destruction, so a save made afterwards
        // keeps Laura and the wall gone.
        GameData.Instance.HeteroseksualizmDefeated = true;
        GameData.Instance.BrokenMur2 = true;
        silnaWola.PickUpItem();
        Destroy(Mur);
        Destroy(gameObject);
    }

    private void Awake()
    {
        instance = this;
        if (GameData.Instance.BrokenMur2)
        {
            Destroy(Mur);
        }
        if (GameData.Instance.HeteroseksualizmDefeated)
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
    }
    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        if (DialogueId == 0)
        {
            PlayerHealth.Instance.OnTakeDamage(0, gameObject, false);
            // StartBattle fires only once the screen is fully white, and the fade back starts
            // after it.
            CameraAnimator.instance.StartAnimation(CameraAnimator.Animations.EndWhite, () =>
            {
                StartBattle?.Invoke();
                CameraAnimator.instance.StartAnimation(CameraAnimator.Animations.BeginWhite, () => { });
            });
        }
    }
}
