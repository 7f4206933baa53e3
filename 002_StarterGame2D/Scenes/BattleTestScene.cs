/*
 * A test scene that resets the party, grants every member a large amount of experience and
 * prepares a Denali Forest battle, then on update replaces itself on the scene stack with the
 * battle scene.
 */
using Microsoft.Xna.Framework;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;

using StarterGame2D.Entities;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Scenes
{
    //------------------------------------------------------------------------

    /// <summary>
    /// BattleTestScene
    /// </summary>
    public class BattleTestScene : GameScene
    {
        //========================================================================
        public BattleTestScene()
        {

        }

        protected override bool DoInitialize()
        {
            PartyInfoSystem.Reset();

            foreach (HeroData member in PartyInfoSystem.PartyMembers)
            {
                member.AddExperiencePoints(123456);
            }

            // trolls: a random battle of Denali Forest, both sides know Heal
            ScenarioInfoSystem.InitializeFromLocation(WorldLocation.DenaliForest);
            ScenarioInfoSystem.ResetBattleStatus();
            ScenarioInfoSystem.PrepareNextBattle();

            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            DebugText.Output("TEST BATTLE PREP");
            SoundSystem.Play(SoundDefs.BattleStart);
            // Pop comes before Push so the battle scene takes this scene's place rather than going
            // above it; GameSceneStack initializes the battle scene only once no scene is exiting,
            // this one included.
            GetSceneStack().Pop();
            GetSceneStack().Push(new BattleScene());
        }

        protected override void DoCleanup()
        {
        }

    }   // BattleTestScene

    //------------------------------------------------------------------------
} // namespace StarterGame2D.Scenes
