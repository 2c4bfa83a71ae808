/*
 * Persists SaveData and GameData as two JSON files in the persistent data folder. They are loaded
 * when this object wakes, the object is kept across scene loads, and both are written on
 * application quit or whenever SaveFile is called. A missing file leaves the matching instance
 * unchanged.
 */
using UnityEngine;
using System.IO;

public class Save : MonoBehaviour
{

    static string path;
    static string GameDataPath { get => path + "GameData.json"; }
    static string SaveDataPath { get => path + "SaveData.json"; }

    private void Awake()
    {
        // path must be set before SaveFile or LoadFile build their file paths, so these static
        // methods depend on this Awake having run.
        path = Application.persistentDataPath + Path.AltDirectorySeparatorChar;
        DontDestroyOnLoad(gameObject);
        LoadFile();
    }

    public static void SaveFile()
    {
        string SaveDataJson = JsonUtility.ToJson(SaveData.instance);
        // Each StreamWriter overwrites its file, creating it if absent.
        using (StreamWriter SaveDataStreamWriter = new StreamWriter(SaveDataPath))
        {
            SaveDataStreamWriter.Write(SaveDataJson);
            string GameDataJson = JsonUtility.ToJson(GameData.Instance);
            using (StreamWriter GameDataStreamWriter = new StreamWriter(GameDataPath))
            {
                GameDataStreamWriter.Write(GameDataJson);
                SaveDataStreamWriter.Close();
                GameDataStreamWriter.Close();
            }
        }
    }

    public static void LoadFile()
    {
        if (File.Exists(SaveDataPath))
        {
            using (StreamReader SaveDataStreamReader = new StreamReader(SaveDataPath))
            {
                string SaveDataJson = SaveDataStreamReader.ReadToEnd();
                SaveData.instance = JsonUtility.FromJson<SaveData>(SaveDataJson);
            }
        }
        if (File.Exists(GameDataPath))
        {
            using (StreamReader GameDataStreamReader = new StreamReader(GameDataPath))
            {
                string GameDataJson = GameDataStreamReader.ReadToEnd();
                // Replaces the whole instance with the deserialized object.
                GameData.Instance = JsonUtility.FromJson<GameData>(GameDataJson);
            }
        }
    }

    private void OnApplicationQuit()
    {
        SaveFile();
    }
}
