/*
 * Removes itself if GameData marks Wiera as defeated. Otherwise, when its animation ends, it
 * spawns WieraPrefab at its own position under the same parent and removes itself.
 */
using UnityEngine;

public class BeforeFightWiera : MonoBehaviour
{
    [SerializeField] private GameObject WieraPrefab;

    private void Awake()
    {
        if (GameData.Instance.WieraDefeated)
            Destroy(gameObject);
    }
    public void OnAnimationEnd()
    {
        var wiera = Instantiate(WieraPrefab, transform.parent);
        wiera.transform.position = transform.position;
        Destroy(gameObject);
    }
}
