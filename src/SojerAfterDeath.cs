/*
 * Holds the two door objects from SetUp. When its animation ends, it plays a sound and, in the
 * callback given to PlaySound, hides the closed door and shows the other.
 */
using UnityEngine;

public class SojerAfterDeath : MonoBehaviour
{
    GameObject DzwiZamkniete;
    GameObject Dzwi;

    public void SetUp(GameObject DzwiZamkniete, GameObject Dzwi)
    {
        this.Dzwi = Dzwi;
        this.DzwiZamkniete = DzwiZamkniete;
    }
    /// <summary>
    /// SetUp must run before this event; Sojer.Death calls it right after spawning.
    /// </summary>
    public void OnAnimationEnd()
    {
        AudioManager.instance.PlaySound("MalyDejwidDorosl", () =>
        {
            DzwiZamkniete.SetActive(false);
            Dzwi.SetActive(true);
        });
    }
}
