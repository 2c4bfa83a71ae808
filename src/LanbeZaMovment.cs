/*
 * Steps an NPC along a fixed list of positions, one step per ChangePlace call, and saves the index
 * in GameData. Each step leaves an explosion effect at the old spot, and the caller's action runs
 * when that effect ends. At the last position ChangePlace only saves the index, and the OnEnd
 * action is not run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanbeZaMovment : MonoBehaviour
{
    [SerializeField]
    private List<Vector2> Positions;
    [SerializeField]
    private GameObject ExplodionPrefab;
    private int ActuallPositionIndex;

    private void Awake()
    {
        // LanbeZaPositionIndex must be a valid index into Positions.
        transform.position = Positions[GameData.Instance.LanbeZaPositionIndex];
        ActuallPositionIndex = GameData.Instance.LanbeZaPositionIndex;
        MazowszeZnak.OnZnakDestroyed += MazowszeZnak_OnZnakDestroyed;
    }

    private void MazowszeZnak_OnZnakDestroyed()
    {
        if (ActuallPositionIndex == 0)
        {
            // From the first spot, destroying the sign moves it twice, the second move starting
            // when the first effect ends: index 0 to 1 to 2.
            ChangePlace(() => { ChangePlace(); });
        }
    }

    public void ChangePlace()
    {
        ChangePlace(() => { });
    }

    public void ChangePlace(Action OnEnd)
    {
        if (ActuallPositionIndex < Positions.Count - 1)
        {
            // The effect is spawned before the index changes, so it appears at the old position.
            TeleportationVisual(OnEnd);
            ActuallPositionIndex++;
            transform.position = Positions[ActuallPositionIndex];
        }
        GameData.Instance.LanbeZaPositionIndex = ActuallPositionIndex;
    }

    private void TeleportationVisual(Action OnEnd)
    {
        var explodion = Instantiate(ExplodionPrefab).GetComponent<CodeExplodion>();
        explodion.transform.position = transform.position;
        explodion.SetOnEndAction(OnEnd);
    }

    private void OnDestroy()
    {
        MazowszeZnak.OnZnakDestroyed -= MazowszeZnak_OnZnakDestroyed;
        GameData.Instance.LanbeZaPositionIndex = ActuallPositionIndex;
    }
}
