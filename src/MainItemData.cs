using UnityEngine;

/// <summary>
/// Serializable, so Unity stores the item, its texts and its icon.
/// </summary>
[System.Serializable]
public class MainItemData
{
    public Item item;
    public string name;
    public string description;
    public Sprite icon;
}
