/*
 * Checks saving, loading, storage errors, the trial start and the new game by running scenes
 * through GameHost, each test wrapped in ProfileTests.RunRestoring. SaveThenContinue sets world,
 * party and hero state, writes it, wipes it, and reads it back through the title's Continue
 * option, comparing field by field. Fail sets up one fault on disk, device or gamer before
 * starting a read or write scene, then checks the error scene's message. PlayTrial and NewGame
 * check the state a scene sets up before the world map appears.
 */
using System.Collections;
using System.IO;
using System.Linq;
using ExtensionLib.GameScene;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Profile;
using StarterGame2D.Scenes;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Save and load through storage and their errors, the trial start and the new game.
    /// </summary>
    public class SaveLoadTests
    {
        /// <summary>
        /// Its presence shows that a save was written; Restore removes it along with the folder.
        /// </summary>
        private static readonly string WorldFile = Path.Combine(ProfileTests.SaveFolder, "worldData.xml");

        [Fact]
        public void SavedWorldPartyAndSpiceAreReadBackByContinue()
        {
            // The hero entry from EntityDatabase is shared and the test changes its spells and
            // experience. Restore resets neither, so both are saved here and put back in the
            // finally block.
            HeroData hero = (HeroData)EntityDatabase.GetCreature(CreatureTypes.Hero);
            int[] knowledge = hero.SpellKnowledge;
            int experience = hero.ExperiencePoints;
            try
            {
                ProfileTests.RunRestoring(SaveThenContinue(hero));
            }
            finally
            {
                hero.SpellKnowledge = knowledge;
                hero.ExperiencePoints = experience;
            }
        }

        private IEnumerator SaveThenContinue(HeroData hero)
        {
            // Trial mode goes off because the trial message says saving is disabled in Trial Mode.
            Guide.IsTrialMode = false;
            yield return ProfileTests.SignIn();
            WorldInfoSystem.Reset();
            WorldInfoSystem.SetUnlocked(WorldLocation.DenaliForest);
            WorldInfoSystem.SetCleared(WorldLocation.FijiIsland);
            WorldInfoSystem.SetFound(QuestItemTypes.GoblinPoetry);
            WorldInfoSystem.DefaultWorldLocationSelection = WorldLocation.DenaliForest;
            PartyInfoSystem.Reset();
            // After the reset the party is hero and sidekick, so Vixen becomes index 2, matching
            // the read-back order asserted later.
            PartyInfoSystem.AddPartyMember(CreatureTypes.Vixen);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Cyprus);
            PartyInfoSystem.PartyMembers[0].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.PureSport);
            // Index 2 is Vixen; leaving it without spice checks that a null slot survives the
            // round trip.
            PartyInfoSystem.PartyMembers[2].EquippedSpice = null;
            hero.ExperiencePoints = 1234;
            // Twelve entries with only Heal1 at 100; after loading, Heal1 is expected in the
            // hero's inherent spells.
            int[] known = new int[12];
            known[(int)SpellTypes.Heal1] = 100;
            hero.SpellKnowledge = known;

            // NextScene is set before the scene starts, so the title follows the save message.
            StandardMessageScene.NextScene = new TitleScene();
            yield return GameHost.StartScene(new WriteSaveDataScene());
            yield return GameHost.Until(() => ProfileTests.Shown(DialogTypes.StandardText), 120, "saving message");
            Assert.Equal("Writing Save Data...", ProfileTests.DialogText(DialogTypes.StandardText));
            yield return GameHost.Until(() => GameHost.Top is TitleScene, 600, "title after saving");
            Assert.True(File.Exists(WorldFile));

            // forget it all, then Continue from the title
            WorldInfoSystem.Reset();
            PartyInfoSystem.ResetParty();
            hero.ExperiencePoints = 0;
            hero.SpellKnowledge = new int[12];
            yield return ProfileTests.OpenTitleMenu();
            // The menu text must begin with Continue, so the entry picked by the neutral tick
            // below is Continue.
            yield return GameHost.Until(() => ProfileTests.DialogText(DialogTypes.TextMenu).StartsWith("Continue\n"), 300, "Continue");
            yield return null; // the title enables the option on its next update
            // A tick built from MoveOf(0, 0, 0) acts as the A press here, as it does in PlayTrial.
            GameHost.Tick(GameHost.MoveOf(0, 0, 0));
            yield return GameHost.Until(() => GameHost.Top is ReadSaveDataScene, 300, "reading");
            yield return GameHost.Until(() => GameHost.Top is WorldMapScene, 600, "world map");

            Assert.True(WorldInfoSystem.IsUnlocked(WorldLocation.DenaliForest));
            Assert.True(WorldInfoSystem.IsCleared(WorldLocation.FijiIsland));
            Assert.False(WorldInfoSystem.IsCleared(WorldLocation.FijiVillage));
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.GoblinPoetry));
            Assert.Equal(WorldLocation.DenaliForest, WorldInfoSystem.DefaultWorldLocationSelection);
            Assert.Equal(new[] { CreatureTypes.Hero, CreatureTypes.Sidekick, CreatureTypes.Vixen }, PartyInfoSystem.PartyMembers.Select(m => m.Type));
            Assert.Equal(SpiceTypes.PureSport, PartyInfoSystem.PartyMembers[0].EquippedSpice.Type);
            // The sidekick's ClassicScent was never set in this test, so it comes from the party
            // reset and has to survive the save.
            Assert.Equal(SpiceTypes.ClassicScent, PartyInfoSystem.PartyMembers[1].EquippedSpice.Type);
            Assert.Null(PartyInfoSystem.PartyMembers[2].EquippedSpice);
            Assert.Equal(1234, hero.ExperiencePoints);
            Assert.Contains(EntityDatabase.GetSpell(SpellTypes.Heal1), hero.InherentSpellList);
            // The four spices asserted after the trial and new-game resets, followed by Cyprus
            // from AddPartySpice; the types list and the spice objects must agree.
            SpiceTypes[] spice = { SpiceTypes.RedZone, SpiceTypes.PureSport, SpiceTypes.HighEndurance, SpiceTypes.ClassicScent, SpiceTypes.Cyprus };
            Assert.Equal(spice, PartyInfoSystem.PartySpiceTypes);
            Assert.Equal(spice, PartyInfoSystem.PartySpice.Select(s => s.Type));
        }

        /// <summary>
        /// Each row pairs a fault label, matched in Fail's switch, with the error text expected.
        /// </summary>
        [Theory]
        [InlineData("corrupt file", "Error reading data. Returning to Title")]
        [InlineData("blocked file", "Error writing data. Returning to Title")]
        [InlineData("unplugged", "Unabled to locate device for read/write. Returning to Title")]
        [InlineData("no gamer", "No Gamer Profile signed in. Returning to Title")]
        public void StorageErrorsReachTheErrorSceneWithTheirMessage(string fault, string message)
        {
            ProfileTests.RunRestoring(Fail(fault, message));
        }

        private IEnumerator Fail(string fault, string message)
        {
            Guide.IsTrialMode = false;
            yield return ProfileTests.SignIn();
            // The folder must exist before the corrupt file or the blocking directory can be
            // created in it.
            Directory.CreateDirectory(ProfileTests.SaveFolder);
            GameScene scene = new ReadSaveDataScene();
            switch (fault)
            {
                case "corrupt file":
                    // Text that is not a valid save, so reading worldData.xml fails.
                    File.WriteAllText(WorldFile, "not a save");
                    break;
                case "blocked file":
                    // A directory takes a save file's name, so writing that file fails; only this
                    // case swaps in the write scene.
                    Directory.CreateDirectory(Path.Combine(ProfileTests.SaveFolder, "partyMembers.xml"));
                    scene = new WriteSaveDataScene();
                    break;
                case "unplugged":
                    StorageDevice.Connected = false;
                    break;
                case "no gamer":
                    GUICanvas.DeviceNumber = 1; // started on pad two, where nobody signed in
                    // With pad two as start device and the gamer cleared, nobody is assigned.
                    CurrentProfileHandler.ClearCurrentGamer();
                    break;
            }
            // The scene starts only after the fault is in place.
            yield return GameHost.StartScene(scene);
            yield return GameHost.Until(() => GameHost.Top is ErrorMessageScene && ProfileTests.Shown(DialogTypes.StandardText), 600, "error scene");
            Assert.Equal(message, ProfileTests.DialogText(DialogTypes.StandardText));
        }

        [Fact]
        public void SavingWithoutDeviceSaysSoAndGoesOn()
        {
            ProfileTests.RunRestoring(SaveUnplugged());
        }

        private IEnumerator SaveUnplugged()
        {
            Guide.IsTrialMode = false;
            yield return ProfileTests.SignIn();
            // The device is disconnected after sign-in, so the profile read has already finished.
            StorageDevice.Connected = false;
            StandardMessageScene.NextScene = new TitleScene();
            yield return GameHost.StartScene(new WriteSaveDataScene());
            yield return GameHost.Until(() => ProfileTests.Shown(DialogTypes.StandardText), 120, "saving message");
            Assert.Equal("No storage device selected. Saving is disabled.", ProfileTests.DialogText(DialogTypes.StandardText));
            // The wait is for leaving the write scene, not for the title. The next assert then
            // shows that the message scene still goes on to NextScene.
            yield return GameHost.Until(() => !(GameHost.Top is WriteSaveDataScene), 600, "next scene");
            Assert.IsType<TitleScene>(GameHost.Top);
            // No file is written when the device is missing.
            Assert.False(File.Exists(WorldFile));
        }

        [Fact]
        public void PlayTrialPreparesTheTrialPartyAndWorldThenGoesToTheWorldMap()
        {
            ProfileTests.RunRestoring(PlayTrial());
        }

        /// <summary>
        /// No trial mode is set here; this relies on trial being on, as Restore leaves it, so the
        /// title menu offers Play Trial.
        /// </summary>
        private IEnumerator PlayTrial()
        {
            WorldInfoSystem.Reset();
            PartyInfoSystem.ResetParty();
            yield return ProfileTests.OpenTitleMenu();
            GameHost.Tick(GameHost.MoveOf(0, 0, 0)); // A on "Play Trial"
            yield return GameHost.Until(() => GameHost.Top is PrepTrialDataScene && ProfileTests.Shown(DialogTypes.StandardText), 300, "trial message");
            Assert.Equal("You are currently playing this game in Trial Mode.  Saving your game is disabled in Trial Mode.", ProfileTests.DialogText(DialogTypes.StandardText));

            // These are checked while the trial message is shown, so the trial state is prepared
            // before the message.
            Assert.True(WorldInfoSystem.IsCleared(WorldLocation.FijiIsland));
            Assert.True(WorldInfoSystem.IsUnlocked(WorldLocation.FijiVillage));
            Assert.Equal(WorldLocation.FijiVillage, WorldInfoSystem.DefaultWorldLocationSelection);
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.FirstEventClear));
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.GoblinPicture));
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.GoblinPoetry));
            Assert.Equal(new[] { CreatureTypes.Hero, CreatureTypes.Sidekick }, PartyInfoSystem.PartyMembers.Select(m => m.Type));
            Assert.Equal(SpiceTypes.RedZone, PartyInfoSystem.PartyMembers[0].EquippedSpice.Type);
            Assert.Equal(SpiceTypes.ClassicScent, PartyInfoSystem.PartyMembers[1].EquippedSpice.Type);
            Assert.Contains(EntityDatabase.GetSpell(SpellTypes.StoneStrike1), PartyInfoSystem.PartyMembers[0].InherentSpellList);
            Assert.Contains(EntityDatabase.GetSpell(SpellTypes.WaterBlast1), PartyInfoSystem.PartyMembers[1].InherentSpellList);
            // Every member must be level 2 or higher, not one exact level.
            Assert.All(PartyInfoSystem.PartyMembers, m => Assert.True(m.Level >= 2));
            Assert.Equal(new[] { SpiceTypes.RedZone, SpiceTypes.PureSport, SpiceTypes.HighEndurance, SpiceTypes.ClassicScent }, PartyInfoSystem.PartySpiceTypes);

            yield return GameHost.Until(() => GameHost.Top is WorldMapScene, 600, "world map");
        }

        [Fact]
        public void NewGameResetsWorldAndPartyThenGoesToTheWorldMap()
        {
            ProfileTests.RunRestoring(NewGame());
        }

        /// <summary>
        /// World and party are dirtied first so the checks can show that the new game resets them.
        /// </summary>
        private IEnumerator NewGame()
        {
            WorldInfoSystem.SetUnlocked(WorldLocation.CyprusTemple);
            WorldInfoSystem.SetCleared(WorldLocation.FijiVillage);
            PartyInfoSystem.ResetParty();
            PartyInfoSystem.AddPartyMember(CreatureTypes.Vixen);
            yield return GameHost.StartScene(new LongAgoScene());

            // Checked right after the scene starts, so LongAgoScene sets this state up when it is
            // started.
            Assert.False(WorldInfoSystem.IsUnlocked(WorldLocation.CyprusTemple));
            Assert.False(WorldInfoSystem.IsCleared(WorldLocation.FijiVillage));
            Assert.True(WorldInfoSystem.IsUnlocked(WorldLocation.FijiVillage));
            // The new game starts selected on FijiIsland, whereas the trial start selects
            // FijiVillage.
            Assert.Equal(WorldLocation.FijiIsland, WorldInfoSystem.DefaultWorldLocationSelection);
            Assert.Equal(new[] { CreatureTypes.Hero, CreatureTypes.Sidekick }, PartyInfoSystem.PartyMembers.Select(m => m.Type));
            Assert.Equal(SpiceTypes.RedZone, PartyInfoSystem.PartyMembers[0].EquippedSpice.Type);
            Assert.Equal(SpiceTypes.ClassicScent, PartyInfoSystem.PartyMembers[1].EquippedSpice.Type);
            Assert.Equal(new[] { SpiceTypes.RedZone, SpiceTypes.PureSport, SpiceTypes.HighEndurance, SpiceTypes.ClassicScent }, PartyInfoSystem.PartySpiceTypes);

            yield return GameHost.Until(() => GameHost.Top is WorldMapScene, 600, "world map");
        }
    }
}
