using UnityEngine;

/// <summary>
/// Serializable, so Unity stores its fields: an Item paired with its name and icon.
/// </summary>
[System.Serializable]
public class IconsForItem
{
    public Item item;
    public string name;
    public Sprite icon;
}
