/*
 * Singleton idle state for attack zombies. Each frame, a zombie still willing to jump and inside
 * canJumpCatch's window asks the car for a hang point on its side. If it gets one it switches to
 * Jump; if not, willJump is cleared and it stops trying until the next reset.
 */
using UnityEngine;

public class H_ZombieStateStand : State<H_Zombie>
{
    private static H_ZombieStateStand instance;
    private H_ZombieStateStand() {}

    public static H_ZombieStateStand getInstance()
    {
        if (instance == null)
        {
            instance = new H_ZombieStateStand();
        }
   
        return instance;
    }

    public override void enter(H_Zombie owner)
    {
        owner.animCtrl.standIdle();
    }
    public override void onMessage(H_Zombie owner, Telegram telegram)
    {
    
    }
    public override void update(H_Zombie owner, float deltaTime)
    {
        if (owner.willJump && owner.canJumpCatch())
        {

            owner.jumpTarget = MonoInstance<H_Car>.instance.getZombieHang(owner.isInLeft, owner);

            if (owner.jumpTarget != null)
            {
                owner.stateMachine.changeState(H_ZombieStateJump.getInstance());
            }
            else
            {
                owner.willJump = false;
            }
        }

    }
}
