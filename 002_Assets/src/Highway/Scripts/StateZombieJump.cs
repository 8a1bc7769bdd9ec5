/*
 * Singleton state that plays the jump clip and, after 0.3 s on the zombie's own timer, moves to
 * JumpFly if canRealCatch is set; otherwise the zombie stays in Jump. The timer lives on the owner
 * because one instance serves every zombie.
 */
using UnityEngine;

public class H_ZombieStateJump : State<H_Zombie>
{
    const float delayTime = 0.3f;

    private static H_ZombieStateJump instance;
    private H_ZombieStateJump() {}

    public static H_ZombieStateJump getInstance()
    {
        if (instance == null)
        {
            instance = new H_ZombieStateJump();
        }
   
        return instance;
    }

    public override void enter(H_Zombie owner)
    {
        owner.animCtrl.jump();
        owner.timeRegulator.setTimePeriod(delayTime);
        owner.timeRegulator.reset();
    }
    public override void onMessage(H_Zombie owner, Telegram telegram)
    {
    
    }
    public override void update(H_Zombie owner, float deltaTime)
    {
        if (owner.timeRegulator.isReady(deltaTime))
        {
            if (owner.canRealCatch)
            {
                owner.stateMachine.changeState(H_ZombieStateJumpFly.getInstance());
            }
        }
    }
}
