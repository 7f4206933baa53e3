/*
 * Character event whose activation runs the base activation, then finds the SpiceLordComponent on
 * the target character's scene object and calls MorphToBeast. Deactivation and update only defer
 * to the base.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using StarterGame2D.Components;

namespace StarterGame2D.ScenarioEvents
{
	public class MorphToBeastEvent : CharacterEventEntry
	{
		public MorphToBeastEvent(string targetCharacter, float delayAmount)
			: base( targetCharacter, delayAmount)
		{
		}

		protected override void _OnActivate()
		{
			base._OnActivate();

            // The target character's object must carry a SpiceLordComponent, since the result is
            // used without a null check.
            SpiceLordComponent lord = this.Character.SceneObject.Components.FindComponent<SpiceLordComponent>();
            lord.MorphToBeast();
		}

		protected override void _OnDeactivate()
		{
			base._OnDeactivate();
		}

		protected override bool _OnUpdate(Microsoft.Xna.Framework.GameTime gameTime)
		{
            return base._OnUpdate( gameTime );
		}
    }
}
