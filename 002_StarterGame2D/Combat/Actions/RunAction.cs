/*
 * Marks the fight as fled by setting a flag on CombatEngine after the base action runs.
 */
using StarterGame2D.Sound;

namespace StarterGame2D.Combat.Actions
{
    public class RunAction : CombatAction
    {                
        public RunAction()
        {            
        }

        public override void Apply()
        {
            base.Apply();
            CombatEngine.HasFled = true;            
        }
    }
}
