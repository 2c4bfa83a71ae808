/*
 * Checks the save component's round trip: SaveFile writes the two JSON files from the GameData and
 * SaveData singletons, and a new Save component reads them back when it wakes. A file that is
 * missing leaves that singleton's values as they were.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveWritesBothFilesAndAwakeLoadsThem()
    {
        Make<Save>();
        GameData.Instance.OnLoadPlayerPosition = new Vector2(3, 4);
        GameData.Instance.items.Add(Item.SilnaWola);
        SaveData.instance.DoneAchievements.Add("Ksenofobia");
        Save.SaveFile();

        // Replacing both singletons proves the values come from the files and not from memory.
        GameData.Instance = new GameData();
        SaveData.instance = new SaveData();
        Make<Save>();

        Assert.Equal(new Vector2(3, 4), GameData.Instance.OnLoadPlayerPosition);
        Assert.Equal(new[] { Item.SilnaWola }, GameData.Instance.items);
        Assert.Equal(new[] { "Ksenofobia" }, SaveData.instance.DoneAchievements);
    }

    [Fact]
    public void MissingFilesKeepTheDefaults()
    {
        // Only SaveData.json exists, so pierd is loaded from it while GameData keeps the value set
        // just before.
        File.WriteAllText(Path.Combine(dir, "SaveData.json"), JsonUtility.ToJson(new SaveData { pierd = true }));
        GameData.Instance.SuperCegla = false;
        Make<Save>();
        Assert.True(SaveData.instance.pierd);
        Assert.False(GameData.Instance.SuperCegla);
    }
}
