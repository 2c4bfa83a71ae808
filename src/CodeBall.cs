/*
 * Flies a ball from StartPosition to EndPosition for half a second, then spawns the explosion
 * prefab where it stands, destroys itself and runs the end callback.
 */
using UnityEngine;

public class CodeBall : MonoBehaviour
{
    [SerializeField] private Vector2 StartPosition;
    [SerializeField] private Vector2 EndPosition;
    [SerializeField] private AnimationCurve SpeedCurve;
    [SerializeField] private GameObject CodeExplodion;

    float timer = 0f;
    private System.Action OnEnd;
    private void Awake()
    {
        transform.position = StartPosition;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The curve maps elapsed seconds to the lerp fraction, which Lerp clamps to 0..1.
        transform.position = Vector3.Lerp(StartPosition, EndPosition, SpeedCurve.Evaluate(timer));
        if (timer >= 0.5f)
        {
            GameObject Codeexplodion = Instantiate(CodeExplodion);
            Codeexplodion.transform.position = transform.position;
            Destroy(gameObject);
            OnEnd?.Invoke();
        }
    }

    public void SetOnEndAction(System.Action onEnd) { OnEnd = onEnd; }
}
