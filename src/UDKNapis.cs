/*
 * Each Change call shows the next string from udks, wrapping back to the first after the last.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UDKNapis : MonoBehaviour
{
    [SerializeField] private List<string> udks = new();

    [SerializeField] private TextMeshProUGUI napis;
    private int index = 0;

    public void Change()
    {
        napis.text = udks[index];
        index++;
        index %= udks.Count;
    }
}
