/*
 * Boss variant without attack logic. Enabling it plays the run animation. The first cool-off, as
 * long as its 3-second battle cry, ends by triggering the fight animator. OnRunEnd closes the
 * fight with BattleController, raises onRunEndEvent and disables the component.
 */
using UnityEngine;

public class DrSercowgruzowski : Boss
{
    [SerializeField] Animator anim;
    [SerializeField] Animator fightAnim;

    public event System.Action onRunEndEvent;

    private void Awake()
    {
        // A threshold of 1000 makes EnoughTimeToStartCoolOff false for a very long time. It is set
        // in Awake, before Boss.Start.
        MinTimeToCoolOff = 1000;
    }

    private void OnEnable()
    {
        anim.SetTrigger("run");
    }

    public void OnRunEnd()
    {
        BattleController.Instance.BossFightEnded(this);
        onRunEndEvent?.Invoke();
        // Disabling stops Update, so the Boss meter and the battle-cry timer stop advancing.
        enabled = false;
    }

    protected override void EndCoolOff()
    {
        base.EndCoolOff();
        fightAnim.SetTrigger("fight");
    }

    protected override string GetName()
    {
        return "Dr. Sercowgruzowski";
    }

    protected override void SetBattleCryEnd(out float BattleCryTime, System.Action EndBattleCry)
    {
        BattleCryTime = 3;
    }

    protected override Vector2 GetOnLoadPosition()
    {
        return new Vector2(414.5f, -2.74f);
    }
}
