using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ExtensionLib.Utilities
{
    /// <summary>
    /// A game that shows an exception (its type, message and stack trace) until its window is closed.
    /// </summary>
    public class ExceptionGame : Game
    {
        /// <summary>
        /// Static so a gamer services component can be handed over before this game exists.
        /// </summary>
        private static GamerServicesComponent s_GamerServices;

        private GraphicsDeviceManager m_Graphics;
        private SpriteBatch m_SpriteBatch;
        private SpriteFont m_Font;
        private string m_Text;

        public ExceptionGame(Exception exception)
        {
            m_Graphics = new GraphicsDeviceManager(this);
            m_Graphics.PreferredBackBufferWidth = 1280;
            m_Graphics.PreferredBackBufferHeight = 720;

            // The DebugText font is loaded from under this root.
            Content.RootDirectory = "data";

            // A StackTrace of null, as on an exception that was never thrown, concatenates as
            // empty text.
            m_Text = exception.GetType().FullName + "\n" + exception.Message + "\n\n" + exception.StackTrace;

            // the game that threw may not have got as far as creating the gamer services
            if (s_GamerServices != null)
                Components.Add(s_GamerServices);
        }

        public static GamerServicesComponent GamerServices
        {
            set { s_GamerServices = value; }
            get { return s_GamerServices; }
        }

        protected override void LoadContent()
        {
            m_SpriteBatch = new SpriteBatch(GraphicsDevice);
            m_Font = Content.Load<SpriteFont>(@"Fonts/DebugText");

            // characters the font lacks (in paths, messages) are drawn as '?' rather than throwing
            m_Font.DefaultCharacter = '?';

            base.LoadContent();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Text starts at the top-left of the title-safe area rather than at the viewport
            // corner.
            Rectangle tsa = GraphicsDevice.Viewport.TitleSafeArea;

            m_SpriteBatch.Begin();
            m_SpriteBatch.DrawString(m_Font, m_Text, new Vector2(tsa.Left, tsa.Top), Color.White);
            m_SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
