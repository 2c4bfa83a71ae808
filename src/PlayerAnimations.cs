/*
 * Turns player events into animator state: movement and parry drive bools, attacks fire a trigger,
 * dashing toggles a trail, and losing or gaining the buba swaps the whole animator controller.
 * Love's abandon event starts the EliminateLaura animation. Its public steps show the charge
 * particle, spawn the blast and start Laura's own animation, then raise OnEliminateLauraEnd.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
    [SerializeField]
    Animator anim;
    [SerializeField]
    private RuntimeAnimatorController PlayerZBuba;
    [SerializeField]
    private RuntimeAnimatorController PlayerBezBuby;

    [SerializeField]
    PlayerMovment playerMovment;
    [SerializeField]
    PlayerAtack PlayerAtack;
    [SerializeField]
    Transform ParryParticlePrefab;
    [SerializeField]
    Transform ParryParticlePoint;
    [SerializeField]
    GameObject DashTrial;
    [SerializeField]
    GameObject EliminateLauraParticle;
    [SerializeField]
    Transform EliminateLauraBoomPrefab;

    public static event System.Action OnEliminateLauraEnd;

    private void Start()
    {
        playerMovment.OnStartMoving += PlayerMovment_OnStartMoving;
        playerMovment.OnStopMoving += PlayerMovment_OnStopMoving;
        playerMovment.Dashing += PlayerMovment_Dashing;
        // Uses the serialized field rather than the singleton, so this reference must be assigned
        // in the inspector.
        PlayerAtack.OnNormalAtack += PlayerAtack_OnNormalAtack;
        // global:: reaches the PlayerAtack type for its static Instance, because the field with
        // the same name hides the type inside this class.
        global::PlayerAtack.Instance.OnLostBuba += Instance_OnLostBuba;
        global::PlayerAtack.Instance.OnGainBuba += Instance_OnGainBuba;
        PlayerParry.ParryingChanged += PlayerParry_ParryingChanged;
        PlayerParry.OnAtackParried += PlayerParry_OnAtackParried;
        Love.OnLoveAbadon += Love_OnLoveAbadon;
        // Starts with the buba controller; the lost and gain handlers swap it afterwards.
        anim.runtimeAnimatorController = PlayerZBuba;
    }

    public void EliminateLauraCharge()
    {
        EliminateLauraParticle.SetActive(true);
    }

    public void EliminateLauraBoom()
    {
        EliminateLauraParticle.SetActive(false);
        Instantiate(EliminateLauraBoomPrefab);
        // Calls Laura's static instance directly, so a Laura must exist in the scene at this
        // point.
        Laura.instance.EliminateLauraAnimation();
    }

    public void EliminateLauraEnd()
    {
        OnEliminateLauraEnd.Invoke();
    }

    private void Love_OnLoveAbadon()
    {
        anim.SetTrigger("EliminateLaura");
    }

    private void PlayerMovment_Dashing(bool dashing)
    {
        DashTrial.SetActive(dashing);
    }

    private void PlayerParry_OnAtackParried()
    {
        Instantiate(ParryParticlePrefab).position = ParryParticlePoint.position;
    }

    private void PlayerParry_ParryingChanged(bool parrying)
    {
        anim.SetBool("Parry", parrying);
    }

    private void Instance_OnGainBuba()
    {
        anim.runtimeAnimatorController = PlayerZBuba;
    }

    private void Instance_OnLostBuba()
    {
        anim.runtimeAnimatorController = PlayerBezBuby;
    }

    private void PlayerAtack_OnNormalAtack()
    {
        anim.SetTrigger("Atack");
    }

    private void PlayerMovment_OnStopMoving()
    {
        anim.SetBool("Move", false);
    }

    private void PlayerMovment_OnStartMoving()
    {
        anim.SetBool("Move", true);
    }

    private void OnDestroy()
    {
        PlayerParry.ParryingChanged -= PlayerParry_ParryingChanged;
        PlayerParry.OnAtackParried -= PlayerParry_OnAtackParried;
        Love.OnLoveAbadon -= Love_OnLoveAbadon;
    }
}
