/*
 * Debug menu for jumping straight into test scenes. The constructor fills the menu with five
 * labels. The directional, A and Start handlers forward positive presses to the menu. DoUpdate
 * prints a heading, lets the menu process input and, when an entry is confirmed, hands its label
 * to PushTestScene. Labels are matched there as exact strings, so renaming an entry means renaming
 * its switch case as well.
 */
using System;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Util;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using ExtensionLib.Utilities.DebugMenu;
using StarterGame2D.Utility;
using StarterGame2D.Components;
using StarterGame2D.Combat;
using StarterGame2D.WorldInfo;
using StarterGame2D.Entities;
using StarterGame2D.Sound;
using StarterGame2D.ScreenEffects;
using StarterGame2D.ScenarioEvents;

namespace StarterGame2D.Scenes
{
    public class TestSelectionScene : GameScene
    {
        private DebugMenu m_TestSceneMenu;

        public TestSelectionScene()
        {
            m_TestSceneMenu = new DebugMenu(16);
            m_TestSceneMenu.AddEntry(new DebugMenuEntry("Scenario", ""));
            m_TestSceneMenu.AddEntry(new DebugMenuEntry("Battle", ""));
            m_TestSceneMenu.AddEntry(new DebugMenuEntry("Title", ""));
            m_TestSceneMenu.AddEntry(new DebugMenuEntry("WorldMap", ""));
            m_TestSceneMenu.AddEntry(new DebugMenuEntry("GAME", ""));
        }
     
        #region GameScene Implementation

        protected override System.Boolean DoInitialize()
        {
            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            DebugText.Output("SELECT TEST");

            // Only a true result from the menu's Update leads to a scene change; the chosen label
            // then comes from GetSelectedEntry.
            System.Boolean selected = m_TestSceneMenu.Update();
            if (selected)
            {
                PushTestScene(m_TestSceneMenu.GetSelectedEntry());
            }
        }

        protected override void DoCleanup()
        {
        }

        #endregion

        /// <summary>
        /// Test scenes are pushed on top of this one, so popping them returns to the menu. "GAME"
        /// instead pops this scene and pushes InitialScene in its place. Unknown labels do nothing.
        /// </summary>
        protected void PushTestScene(System.String testName)
        {
            switch (testName)
            {
                case "Battle":
                    GetSceneStack().Push(new BattleTestScene());
                    break;
                case "Scenario":
                    GetSceneStack().Push(new ScenarioTestScene());
                    break;
                case "Title":
                    GetSceneStack().Push(new TitleScene());
                    break;
                case "WorldMap":
                    GetSceneStack().Push(new WorldMapScene());
                    break;
                case "GAME":
                    GetSceneStack().Pop();
                    GetSceneStack().Push(new InitialScene());
                    break;
                default:
                    break;
            }
        }

        #region Input Handling

        /// <summary>
        /// Each button handler acts only on a positive value and always calls the base handler
        /// afterwards, so GameScene's own handling of the button still runs.
        /// </summary>
        protected override void OnUpButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressUp();
            }
            base.OnUpButton(val);
        }

        protected override void OnDownButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressDown();
            }
            base.OnDownButton(val);
        }

        protected override void OnLeftButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressLeft();
            }
            base.OnLeftButton(val);
        }

        protected override void OnRightButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressRight();
            }
            base.OnRightButton(val);
        }

        protected override void OnAButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressDecide();
            }
            base.OnAButton(val);
        }

        /// <summary>
        /// Start confirms the highlighted entry just as A does.
        /// </summary>
        protected override void OnStartButton(System.Single val)
        {
            if (val > 0)
            {
                m_TestSceneMenu.PressDecide();
            }
            base.OnStartButton(val);
        }

        #endregion
    }
}
