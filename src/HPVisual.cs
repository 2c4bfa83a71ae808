/*
 * Shows one active icon per remaining hit point, refreshing once on Start and again whenever the
 * player takes damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class HPVisual : MonoBehaviour
{
    [SerializeField] private List<GameObject> HPIcons;

    // Start is called before the first frame update
    void Start()
    {
        PlayerHealth.Instance.OnTakeDamageEvent += Instance_OnTakeDamageEvent;
        UpdateVisuals();
    }

    private void Instance_OnTakeDamageEvent(int damage)
    {
        UpdateVisuals();
    }

    private void UpdateVisuals()
    {
        int cnt = 1;
        foreach (var item in HPIcons)
        {
            // Icons are counted from 1, so with 3 HP the first three stay active and the rest are
            // hidden.
            item.SetActive(cnt <= PlayerHealth.Instance.GetHP());
            cnt++;
        }
    }
}
