/*
 * Builds a fixed test setup, then hands over to ScenarioScene. Initialization resets the party to
 * three members and gives it twelve spice types. It then marks one quest item found, equips a
 * spice on each member, adds experience to each, and sets CyprusTemple as the world location. The
 * first update replaces this scene on the stack with a new ScenarioScene.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TGE = GarageGames.Torque.Core.TorqueEngineComponent;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;

using StarterGame2D.Components;
using StarterGame2D.Entities;
using StarterGame2D.Sound;
using StarterGame2D.ScreenEffects;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Scenes
{
    //------------------------------------------------------------------------

    /// <summary>
    /// ScenarioTestScene
    /// </summary>
    public class ScenarioTestScene : GameScene
    {
        //========================================================================
        public ScenarioTestScene()
        {

        }

        protected override bool DoInitialize()
        {
            // The equip and experience steps below address members by index 0, 1 and 2, matching
            // the add order Hero, Sidekick, Vixen after this reset.
            PartyInfoSystem.ResetParty();
            PartyInfoSystem.AddPartyMember(CreatureTypes.Hero);
            PartyInfoSystem.AddPartyMember(CreatureTypes.Sidekick);
            PartyInfoSystem.AddPartyMember(CreatureTypes.Vixen);

            PartyInfoSystem.AddPartySpice(SpiceTypes.RedZone);
            PartyInfoSystem.AddPartySpice(SpiceTypes.PureSport);
            PartyInfoSystem.AddPartySpice(SpiceTypes.HighEndurance);
            PartyInfoSystem.AddPartySpice(SpiceTypes.ClassicScent);
            PartyInfoSystem.AddPartySpice(SpiceTypes.RedZonePlus);
            PartyInfoSystem.AddPartySpice(SpiceTypes.PureSportPlus);
            PartyInfoSystem.AddPartySpice(SpiceTypes.HighEndurancePlus);
            PartyInfoSystem.AddPartySpice(SpiceTypes.ClassicScentPlus);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Fiji);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Matterhorn);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Cyprus);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Denali);

            // FourthEventClear is the only quest item set as found in this setup.
            WorldInfoSystem.SetFound(QuestItemTypes.FourthEventClear);

            PartyInfoSystem.PartyMembers[0].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.Fiji);
            PartyInfoSystem.PartyMembers[1].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.Cyprus);
            PartyInfoSystem.PartyMembers[2].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.Matterhorn);

            // Each member gets the same 123456 experience points.
            PartyInfoSystem.PartyMembers[0].AddExperiencePoints(123456);
            PartyInfoSystem.PartyMembers[1].AddExperiencePoints(123456);
            PartyInfoSystem.PartyMembers[2].AddExperiencePoints(123456);

            // The chosen location is set first, and ScenarioInfoSystem is then initialized from
            // that same location.
            WorldInfoSystem.SetChosenWorldLocation(WorldLocation.CyprusTemple);
            WorldInfo.ScenarioInfoSystem.InitializeFromLocation(WorldLocation.CyprusTemple);

            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            // Runs on the first update: the scene pops itself and pushes ScenarioScene, so this
            // setup lasts a single update.
            DebugText.Output("TEST SCENARIO PREP");
            GetSceneStack().Pop();
            GetSceneStack().Push(new ScenarioScene());
        }

        protected override void DoCleanup()
        {
        }

    }   // ScenarioTestScene

    //------------------------------------------------------------------------
} // namespace StarterGame2D.Scenes
