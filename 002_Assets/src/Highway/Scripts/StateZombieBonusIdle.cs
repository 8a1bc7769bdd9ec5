/*
 * Idle state for bonus zombies, shared as a singleton, which only plays the slow stand idle on
 * enter. Leaving it depends on H_Zombie's hit and collision handlers.
 */
using UnityEngine;

public class H_ZombieStateBonusIdle : State<H_Zombie>
{
    private static H_ZombieStateBonusIdle instance;
    private H_ZombieStateBonusIdle() {}

    public static H_ZombieStateBonusIdle getInstance()
    {
        if (instance == null)
        {
            instance = new H_ZombieStateBonusIdle();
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
   

    }
}
