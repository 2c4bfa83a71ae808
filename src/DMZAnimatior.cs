/*
 * Links DuchMazowieckiegoZnaku and its Animator in both directions. Each of the boss's six events
 * sets one animator trigger, and each public method relays to the boss method of the same name.
 * The boss's show, attack and hide cycle moves forward only when these relays are called.
 */
using UnityEngine;

public class DMZAnimatior : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] DuchMazowieckiegoZnaku dmz;

    private void Awake()
    {
        // Subscribed in Awake, which runs before any Start, because the boss's own Start already
        // raises Show through its StartCoolOff override.
        dmz.Show += Dmz_Show;
        dmz.Hide += Dmz_Hide;
        dmz.PipeMele += Dmz_PipeMele;
        dmz.AirShoot += Dmz_AirShoot;
        dmz.Shoot += Dmz_Shoot;
        dmz.JumpShoot += Dmz_JumpShoot;
    }

    private void Dmz_JumpShoot()
    {
        anim.SetTrigger("JumpShardShoot");
    }

    private void Dmz_Shoot()
    {
        anim.SetTrigger("ShardShoot");
    }

    private void Dmz_AirShoot()
    {
        anim.SetTrigger("AirAtack");
    }

    private void Dmz_PipeMele()
    {
        anim.SetTrigger("PipeMeleAtack");
    }

    private void Dmz_Hide()
    {
        anim.SetTrigger("Hide");
    }

    private void Dmz_Show()
    {
        anim.SetTrigger("Show");
    }

    public void OnBattleCryEnd()
    {
        // The boss then ends the battle cry through BattleController and raises Hide.
        dmz.OnBattleCryEnd();
    }
    public void OnHideEnd()
    {
        dmz.OnHideEnd();
    }
    public void OnShowEnd()
    {
        dmz.OnShowEnd();
    }
    public void ShowShard()
    {
        dmz.ShowShard();
    }
    public void LunchShard()
    {
        dmz.LunchShard();
    }
    public void ShowAirShards()
    {
        dmz.ShowAirShards();
    }
    public void LunchAirShards()
    {
        dmz.LunchAirShards();
    }
    public void OnPiepeHit()
    {
        dmz.OnPiepeHit();
    }
    public void OnAtackEnd()
    {
        dmz.OnAtackEnd();
    }
}
