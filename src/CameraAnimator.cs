/*
 * Singleton that fires an Animator trigger named after an Animations value, then runs the caller's
 * callback when any of the four end handlers is called.
 */
using UnityEngine;

public class CameraAnimator : MonoBehaviour
{
    [SerializeField] private Animator anim;


    public static CameraAnimator instance {  get; private set; }

    private System.Action OnAnimationEnd;

    public enum Animations
    {
        Begin,
        End,
        BeginWhite,
        EndWhite
    }
    private void Awake()
    {
        instance = this;
    }

    public void OnBeginAnimEnd()
    {
        OnAnimationEnd?.Invoke();
    }
    public void OnBeginWhiteAnimEnd()
    {
        OnAnimationEnd?.Invoke();
    }

    public void OnEndAnimEnd()
    {
        OnAnimationEnd?.Invoke();
    }

    public void OnEndWhiteAnimEnd()
    {
        OnAnimationEnd?.Invoke();
    }

    public void StartAnimation(Animations animations, System.Action OnAnimationEnd)
    {
        anim.SetTrigger(animations.ToString());
        // The callback isn't cleared after it runs, so each later end handler call invokes it
        // again until the next StartAnimation.
        this.OnAnimationEnd = OnAnimationEnd;
    }
}
