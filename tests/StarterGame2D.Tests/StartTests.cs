/*
 * Checks that starting the game leaves InitialScene first, content rooted at "data", the general
 * resource level loaded, a dialog view registered and the sound bank loaded.
 */
using System.Collections;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using StarterGame2D.Dialog;
using StarterGame2D.Scenes;
using Xunit;

namespace StarterGame2D.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainRunsInitializeLoadContentBeginRunThenInitialScene()
        {
            GameHost.Run(Steps());
        }

        private IEnumerator Steps()
        {
            Assert.IsType<InitialScene>(GameHost.FirstScene);
            Assert.Equal("data", GameHost.Game.Content.RootDirectory);
            Assert.Contains(@"data\levels\GeneralResource.txscene", GameHost.Game.SceneLoader.LoadedScenes);
            GUISceneview dialogView = TorqueObjectDatabase.Instance.FindObjects<GUISceneview>().Find(v => v.RenderMask.Name == "dialog");
            Assert.NotNull(dialogView);
            // Reads SoundSystem's private static soundBank field; non-null means the bank was
            // loaded at start.
            Assert.NotNull(typeof(StarterGame2D.Sound.SoundSystem).GetField("soundBank", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
            yield return null;
        }
    }
}
