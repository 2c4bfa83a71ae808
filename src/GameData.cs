/*
 * Serializable playthrough state: the load position, an item list, world flags, boss defeat flags
 * and two indexes. Instance holds one shared object created when the class loads, and only
 * SuperCegla starts true.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public bool SuperCegla = true;
    public bool grano;
    public Vector2 OnLoadPlayerPosition;

    public List<Item> items = new List<Item>();

    public bool IsSzemranePomieszczenieOpen;
    public bool CyckiNaScianie;

    public bool BrokenMur1;
    public bool BrokenMur2;
    public bool BrokenMur3;

    public bool RedRoad;

    public bool CeglanyObroncaDefeated;
    public bool MistrzowskiCeglanyObroncaDefeated;
    public bool WieraDefeated;
    public bool HeteroseksualizmDefeated;
    public bool SercowgruzowskiDefeated;
    public bool SojerDefeated;
    public bool MazowieckiZnakDefeated;

    public int LanbeZaPositionIndex;
    public int LanbeZaDialogueIndex;

    public static GameData Instance = new GameData();
}
