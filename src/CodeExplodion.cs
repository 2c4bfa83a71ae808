/*
 * Grows a sprite from scale 0.5 to 2 while fading its alpha from 1 to 0 over 0.3 s, then destroys
 * it and runs the end callback.
 */
using System;
using UnityEngine;

public class CodeExplodion : MonoBehaviour
{
    [SerializeField] private GameObject NumberParticlePrefab;

    private int NumOfParticle = 100;

    float StartSize = 0.5f;
    float EndSize = 2;
    float time = 0.3f;

    Action OnEnd;
    float timer = 0f;

    private void Awake()
    {
        transform.localScale = new Vector3(StartSize, StartSize, 1);
    }
    private void Update()
    {
        timer += Time.deltaTime;
        // At timer 0.15 the fraction is 0.5, giving scale 1.25 and alpha 0.5.
        transform.localScale = Vector3.Lerp(new Vector3(StartSize, StartSize), new Vector3(EndSize, EndSize), timer/time);
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1-timer / time);
        if(timer >= time)
        {
            Destroy(gameObject);
            OnEnd?.Invoke();
        }
    }

    public void SetOnEndAction(Action OnEnd)
    {
        this.OnEnd = OnEnd;
    }
}
