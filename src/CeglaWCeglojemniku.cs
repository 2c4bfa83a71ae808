/*
 * Plays the "Wygas" animator trigger when the static lever event Dzwignia.DzwigniaPociagnieta
 * fires, or when saved data loads with GameData.SuperCegla false, so a loaded game shows the
 * pulled-lever state.
 */
using UnityEngine;

public class CeglaWCeglojemniku : MonoBehaviour
{
    [SerializeField] Animator anim;

    private void Awake()
    {
        // Subscribed in Awake, before any Start runs. Both static subscriptions are removed in
        // OnDestroy.
        LoadGameData.OnLoadGameData += LoadGameData_OnLoadGameData;
    }

    private void LoadGameData_OnLoadGameData()
    {
        if (!GameData.Instance.SuperCegla)
        {
            Dzwignia_DzwigniaPociagnieta();
        }
    }

    private void Start()
    {
        Dzwignia.DzwigniaPociagnieta += Dzwignia_DzwigniaPociagnieta;
    }

    private void Dzwignia_DzwigniaPociagnieta()
    {
        anim.SetTrigger("Wygas");
    }

    private void OnDestroy()
    {
        Dzwignia.DzwigniaPociagnieta -= Dzwignia_DzwigniaPociagnieta;
        LoadGameData.OnLoadGameData -= LoadGameData_OnLoadGameData;
    }
}
