/*
 * Starts the normal soundtrack, then raises OnLoadGameData when GameData.Instance != new
 * GameData() holds, so listeners can restore saved state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGameData : MonoBehaviour
{
    public static event Action OnLoadGameData;

    private void Start()
    {
        AudioManager.instance.PlaySound("NormalOST");
        if (GameData.Instance != new GameData())
        {
            OnLoadGameData?.Invoke();
        }
    }
}
