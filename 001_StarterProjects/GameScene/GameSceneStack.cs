using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.GameUtil;

namespace ExtensionLib.GameScene
{
    public class GameSceneStack
    {
        // the game running the scenes
        private static TorqueGame s_Game = null;

        // the scenes on the stack, the last one is on top
        private List<GameScene> m_SceneList = new List<GameScene>();

        // the scenes that were popped or covered and are fading out
        private List<GameScene> m_ExitingSceneList = new List<GameScene>();

        public GameSceneStack(TorqueGame game)
        {
            // The game is held statically, so constructing another stack replaces the game that
            // Game returns for every stack.
            s_Game = game;
        }

        public static TorqueGame Game
        {
            get { return s_Game; }
        }

        /// <summary>
        /// Put a scene on top of the stack. The scene below fades out and is cleaned up but stays on the stack;
        /// the new scene is initialized once no scene is fading out any more.
        /// </summary>
        public void Push(GameScene scene)
        {
            if (m_SceneList.Count > 0)
            {
                GameScene top = m_SceneList[m_SceneList.Count - 1];

                // A scene is exited at most once: one that is already fading out, or one that is
                // not active, is left alone.
                if (top.IsActive() && !m_ExitingSceneList.Contains(top))
                {
                    top.Exit();
                    m_ExitingSceneList.Add(top);
                }
            }

            scene.SetSceneStack(this);
            m_SceneList.Add(scene);
        }

        /// <summary>
        /// Take the top scene off the stack. It fades out and is cleaned up; the scene below it is initialized
        /// again once no scene is fading out any more.
        /// </summary>
        public void Pop()
        {
            // The stack must not be empty, because indexing an empty list throws.
            GameScene top = m_SceneList[m_SceneList.Count - 1];
            m_SceneList.RemoveAt(m_SceneList.Count - 1);

            if (top.IsActive() && !m_ExitingSceneList.Contains(top))
            {
                top.Exit();
                m_ExitingSceneList.Add(top);
            }
        }

        public void Update(GameTime gameTime)
        {
            // fade out the exiting scenes, clean them up once they are done
            for (int i = 0; i < m_ExitingSceneList.Count; )
            {
                GameScene scene = m_ExitingSceneList[i];

                scene.Update(gameTime);

                if (scene.IsDisposable())
                {
                    scene.Cleanup();
                    m_ExitingSceneList.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }

            // the top scene starts once the scenes before it are gone
            if (m_SceneList.Count > 0 && m_ExitingSceneList.Count == 0)
            {
                GameScene top = m_SceneList[m_SceneList.Count - 1];

                if (!top.IsActive())
                    top.Initialize();

                // Checked again so that a scene is updated only if Initialize actually left it
                // active.
                if (top.IsActive())
                    top.Update(gameTime);
            }
        }
    }
}
