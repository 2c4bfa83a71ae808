/*
 * Serializable data separate from GameData, holding achievement state and other lists, shared
 * through one static instance.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public bool pierd;

    public bool ShowAllAchievements;
    public List<string> DoneAchievements = new List<string>();

    public List<int> PrzeczytaneNotatki = new List<int>();

    public static SaveData instance = new SaveData();
}
