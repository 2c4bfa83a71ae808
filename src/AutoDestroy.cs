/*
 * Destroys its GameObject once the inspector-set time has counted down to zero, or at once through
 * DestroyObject.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField] private float time;

    private void Update()
    {
        time -= Time.deltaTime;

        if(time <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
