/*
 * Runs a destructible sign boss. Damage swaps its sprite across HP bands and opens a band's
 * dialogue on the hit that first enters it, and death spawns remains and raises OnZnakDestroyed.
 * Upadek plays a fall; OnUpadekEnd then makes it immune to damage and offers dialogue 0. When
 * dialogue 0 ends it triggers the NiszczMur animation, and dialogue 4 follows and repeats.
 * GameData flags remove the wall and the sign on load.
 */
using System;
using UnityEngine;

public class MazowszeZnak : HealthObject
{
    public static event Action OnZnakDestroyed;
    public static MazowszeZnak Instance { get; private set; }

    [SerializeField]
    Animator anim;
    [SerializeField]
    Sprite NormalSprite;
    [SerializeField]
    Sprite NiszczonySprite1;
    [SerializeField]
    Sprite NiszczonySprite2;
    [SerializeField]
    Sprite NiszczonySprite3;

    [SerializeField]
    GameObject PozostalosciZnaku;

    [SerializeField]
    GameObject Mur;
    
    DialogueManager dialogueManager;

    private void Awake()
    {
        Instance = this;
        dialogueManager = GetComponent<DialogueManager>();
        dialogueManager.OnDialogueEnd += DialogueManager_OnDialogueEnd;
        if (GameData.Instance.BrokenMur1)
        {
            // Also plays the explode sound on each load where the wall was already broken.
            ZniszczMur();
        }
        if (GameData.Instance.MazowieckiZnakDefeated)
        {
            Destroy(gameObject);
        }
    }

    private void DialogueManager_OnDialogueEnd(int DialogueId)
    {
        if (DialogueId == 0)
        {
            anim.SetTrigger("NiszczMur");
            // Dialogue 4 is queued again each time it ends, so it repeats on every later talk.
            dialogueManager.SetNextDialogueID(4);
        }
        if (DialogueId == 4)
        {
            dialogueManager.SetNextDialogueID(4);
        }
    }

    public void ZniszczMur()
    {
        Destroy(Mur);
        GameData.Instance.BrokenMur1 = true;
        AudioManager.instance.PlaySound("Explode");
    }
    public void Upadek()
    {
        AudioManager.instance.PlaySound("Explode");
        anim.SetTrigger("Upadek");
    }
    /// <summary>
    /// Set once the fall finishes; CanTakeDamage then refuses all damage.
    /// </summary>
    bool OnGround;
    public void OnUpadekEnd()
    {
        OnGround = true;
        dialogueManager.UnBlockDialogue();
        dialogueManager.SetNextDialogueID(0);
    }
    
    protected override bool CanTakeDamage()
    {
        return !OnGround;
    }

    public override void OnTakeDamage(int damage, GameObject damageDealer, bool CanBeParried = true)
    {
        base.OnTakeDamage(damage, damageDealer, CanBeParried);
        // HP + damage is treated as the value before this hit, so a band's dialogue starts only on
        // the crossing hit. HP 320 hit for 30 drops to 290, showing sprite 1 and starting dialogue
        // 1, and a further hit to 270 changes nothing. HP 350 hit for 200 drops to 150 and starts
        // only dialogue 2.
        if (HP <= 100)
        {
            GetComponent<SpriteRenderer>().sprite = NiszczonySprite3;
            if (HP + damage > 100)
            {
                dialogueManager.StartDialogueEvenIfBlocked(3);
            }
        }
        else if (HP <= 200)
        {
            GetComponent<SpriteRenderer>().sprite = NiszczonySprite2;
            if (HP + damage > 200)
            {
                dialogueManager.StartDialogueEvenIfBlocked(2);
            }
        }
        else if (HP <= 300)
        {
            GetComponent<SpriteRenderer>().sprite = NiszczonySprite1;
            if (HP + damage > 300)
            {
                dialogueManager.StartDialogueEvenIfBlocked(1);
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = NormalSprite;
        }
        
    }

    protected override void Death()
    {
        // Remains are placed before base.Death runs, so they take this object's position.
        Instantiate(PozostalosciZnaku).transform.position = transform.position;
        OnZnakDestroyed?.Invoke();
        base.Death();
    }
}
