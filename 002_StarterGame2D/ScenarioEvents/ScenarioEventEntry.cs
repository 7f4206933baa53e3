/*
 * Base for scenario events, gating them on a list of conditions that must all hold. Activate,
 * Update and Deactivate each recheck the conditions before calling their virtual hook, so
 * subclasses override _OnActivate, _OnUpdate and _OnDeactivate while the gating stays here.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StarterGame2D.ScenarioEvents.EventConditions;

namespace StarterGame2D.ScenarioEvents
{
    public abstract class ScenarioEventEntry
    {
        private List<EventCondition> _conditions;
        public ScenarioEventEntry()
        {
            _conditions = new List<EventCondition>(4);
        }
        public void AddCondition(EventCondition condition)
        {
            _conditions.Add(condition);
        }
        private bool AreConditionsTrue()
        {
            // An empty list counts as true, and checking stops at the first false condition.
            bool bAreTrue = true;
            foreach (EventCondition condition in _conditions)
            {
                if (!condition.IsTrue())
                {
                    bAreTrue = false;
                    break;
                }
            }
            return bAreTrue;
        }
        public void Activate()
        {
            if (AreConditionsTrue())
            {
                _OnActivate();
            }
        }

        public void Deactivate()
        {
            // If the conditions have turned false since activation, _OnDeactivate is skipped, and
            // Update has already reported the event done.
            if (AreConditionsTrue())
            {
                _OnDeactivate();
            }
        }

        virtual protected void _OnActivate()
        {
        }
        virtual protected void _OnDeactivate()
        {
        }
        public bool Update(GameTime gameTime)
        {
            // If the conditions are not met, return true to indicate the event is done;
            // otherwise return _OnUpdate.
            if (!AreConditionsTrue())
            {
                return true;
            }
            return _OnUpdate(gameTime);
        }

        virtual protected bool _OnUpdate(GameTime gameTime)
        {
            return true;
        }
    }
}
