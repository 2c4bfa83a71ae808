/*
 * Runs boss fights. StartBossFight shows the boss name, picks the fight music, enables the
 * blocking objects and listens for the boss's death. That death, or a BossFightEnded call naming
 * the current boss, ends the fight, disables the blockers and picks the closing music. Static
 * events tell listeners when a fight starts, when it ends and when the name display ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BattleController : MonoBehaviour
{
    public static BattleController Instance { get; private set; }
    [SerializeField] private TextMeshProUGUI BossNameText;
    private bool BossFightActive;
    private HealthObject BossObject;

    public static event Action OnBossFightStart;
    public static event Action OnBossFightEnd;
    public static event Action OnBattleCryEnd;

    [SerializeField] private List<GameObject> FightBlockList = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
        // The name text starts fully transparent and is shown only between StartBossFight and
        // EndBattleCry.
        BossNameText.color = new Color(0, 0, 0, 0);
    }

    public void StartBossFight(string BossName, HealthObject BossObject)
    {
        BossNameText.text = BossName;
        BossNameText.color = Color.white;

        BossFightActive = true;
        BossObject.OnDeathEvent += BossObject_OnDeathEvent;

        AudioManager.instance.StopAllSounds();
        // Two specific boss names get their own tracks, and any other name uses the generic fight
        // music.
        if(BossName == "Sojer")
        {
            AudioManager.instance.PlaySound("DawidzieOST");
        }
        else if(BossName == "Dr. Sercowgruzowski")
        {
            AudioManager.instance.PlaySound("IgorzeOST");
        }
        else
        {
            AudioManager.instance.PlaySound("BossFightOST");
        }

        this.BossObject = BossObject;

        foreach (var item in FightBlockList)
        {
            item.SetActive(true);
        }

        OnBossFightStart?.Invoke();
    }

    public void EndBattleCry()
    {
        BossNameText.color = new Color(0, 0, 0, 0);
        OnBattleCryEnd?.Invoke();
    }

    private void BossObject_OnDeathEvent()
    {
        // Unsubscribing first means a later death event from the same object does not end the
        // fight again.
        BossObject.OnDeathEvent -= BossObject_OnDeathEvent;
        EndBossFight();
    }

    private void EndBossFight()
    {
        BossFightActive = false;
        // The component checks run before BossObject is cleared because they need the reference.
        bool isSojer = BossObject.TryGetComponent(out Sojer sojer);
        bool isIgor = BossObject.TryGetComponent(out DrSercowgruzowski dr);
        BossObject = null;

        foreach (var item in FightBlockList)
        {
            item.SetActive(false);
        }

        // A boss with the second special component leaves the current music playing, and neither
        // special boss gets the victory jingle.
        if(!isIgor)
        {
            AudioManager.instance.StopAllSounds();
        }

        if(!isSojer && !isIgor)
        {
            // The victory jingle chains into normal music via its end callback, unless a new
            // fight has started and stopped it.
            AudioManager.instance.PlaySound("BossFightEnd", delegate
            {
                if (!BossFightActive)
                {
                    AudioManager.instance.PlaySound("NormalOST");
                }
            });
        }
        OnBossFightEnd?.Invoke();
    }

    /// <summary>
    /// Ignores any object other than the current boss, including calls made after the fight has
    /// already ended and the reference was cleared.
    /// </summary>
    public void BossFightEnded(HealthObject BossObject)
    {
        if(BossObject == this.BossObject)
        {
            EndBossFight();
        }
    }
}
