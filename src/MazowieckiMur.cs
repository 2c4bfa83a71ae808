/*
 * Removes this wall when BattleController reports the end of the boss fight, and unsubscribes when
 * destroyed.
 */
using UnityEngine;

public class MazowieckiMur : MonoBehaviour
{
    private void Start()
    {
        BattleController.OnBossFightEnd += BattleController_OnBossFightEnd;
    }

    private void BattleController_OnBossFightEnd()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        BattleController.OnBossFightEnd -= BattleController_OnBossFightEnd;
    }
}
