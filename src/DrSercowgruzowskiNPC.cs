/*
 * Runs the scene around DrSercowgruzowski in two stages. On the first entry into RangeArea it
 * starts a cutscene and chains three voice clips, each started from the previous clip's callback.
 * The last clip enables the boss script and ends the cutscene. When the boss raises onRunEndEvent,
 * the stage moves to AfterFight and entry is re-armed. The next entry then plays a greeting,
 * followed by an ending chosen by GameData.SuperCegla, and saves the boss as defeated.
 * OnSuperCeglaBoom separately removes the wall and saves that it is broken.
 */
using UnityEngine;

public class DrSercowgruzowskiNPC : MonoBehaviour
{
    [SerializeField] DrSercowgruzowski BossScript;
    [SerializeField] EnemyRangeArea RangeArea;
    [SerializeField] Animator anim;
    [SerializeField] GameObject mur;

    Etapy etap = Etapy.Monolog;

    bool AreaEntered;

    private void Start()
    {
        RangeArea.OnPlayerEnterArea += RangeArea_OnPlayerEnterArea;
        if(GameData.Instance.BrokenMur3)
        {
            Destroy(mur);
        }
        // A saved defeat deactivates the whole object, so neither stage plays again after loading.
        if(GameData.Instance.SercowgruzowskiDefeated)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnSuperCeglaBoom()
    {
        Destroy(mur);
        GameData.Instance.BrokenMur3 = true;
        AudioManager.instance.PlaySound("Explode");
        AudioManager.instance.PlaySound("BossFightEnd", () =>
        {
            AudioManager.instance.PlaySound("NormalOST");
        });
        // The achievement depends on whether SuperCegla is still true at the moment of the
        // explosion.
        if (GameData.Instance.SuperCegla)
        {
            OsiagnieciaPanel.GetAchievement("Epickie Spełnienie");
        }
        else
        {
            OsiagnieciaPanel.GetAchievement("Samobójstwo? Nie na mojej warcie");
        }
    }

    private void RangeArea_OnPlayerEnterArea()
    {
        // Stops repeated entries from restarting the current stage until the boss's run end resets
        // the flag.
        if (!AreaEntered)
        {
            if (etap == Etapy.Monolog)
            {
                PlayerMovment.Instance.StartCutScene();
                AudioManager.instance.StopAllSounds();
                AudioManager.instance.PlaySound("JakTo", () =>
                {
                    AudioManager.instance.PlaySound("NieSpodziewalemSie", () =>
                    {
                        AudioManager.instance.PlaySound("IgorPorzegnanie", OnMonologEnd);
                    });
                });
            }
            else if(etap == Etapy.AfterFight)
            {
                AudioManager.instance.StopAllSounds();
                AudioManager.instance.PlaySound("IgorPowitanie", () =>
                {
                    if(GameData.Instance.SuperCegla)
                    {
                        anim.SetTrigger("SuperCegla");
                        AudioManager.instance.PlaySound("SuperCegla");
                    }
                    else
                    {
                        anim.SetTrigger("ZwyklaCegla");
                        AudioManager.instance.PlaySound("ZwyklaCegla", () =>
                        {
                            AudioManager.instance.PlaySound("AyCaramba");
                        });
                    }
                });
                // Saved as soon as the greeting starts, not after the clips finish.
                GameData.Instance.SercowgruzowskiDefeated = true;
            }
            AreaEntered = true;
        }
    }

    private void OnMonologEnd()
    {
        BossScript.enabled = true;
        // Subscribed only once the monolog ends, together with enabling the boss.
        BossScript.onRunEndEvent += BossScript_onRunEndEvent;
        PlayerMovment.Instance.EndCutScene();
    }

    private void BossScript_onRunEndEvent()
    {
        etap = Etapy.AfterFight;
        AreaEntered = false;
    }

    enum Etapy
    {
        Monolog,
        AfterFight
    }
}
