/*
 * Draws a text as a game component. LoadContent loads the font named by FontPath and creates a
 * sprite batch. Each Draw splits the text into lines, wrapping them by measured width, then draws
 * them once offset in the shadow color and once in the main color. Each line is aligned on its own
 * against Position.X, and lines are stacked by the font's line spacing.
 */
using System.Collections.Generic;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtensionLib.TextRendering
{
    public enum SpriteFontDrawableAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    /// <summary>
    /// Draws a text with a SpriteFont on the game's window: aligned around Position (screen pixels), with a drop
    /// shadow when DropShadowOffset is not zero, its words wrapped at WrapWidth pixels when WrapWidth is not zero.
    /// </summary>
    public class SpriteFontDrawable : DrawableGameComponent
    {
        private SpriteBatch m_SpriteBatch;
        private SpriteFont m_Font;

        private string m_Text;
        private string m_FontPath;
        private SpriteFontDrawableAlignment m_Alignment = SpriteFontDrawableAlignment.Left;
        private Vector2 m_Position = Vector2.Zero;
        private Color m_Color = Color.White;
        private Color m_DropShadowColor = Color.Black;
        private Vector2 m_DropShadowOffset = Vector2.Zero;
        private int m_WrapWidth = 0;

        public SpriteFontDrawable(Game game)
            : base(game)
        {
        }

        public string Text
        {
            set { m_Text = value; }
            get { return m_Text; }
        }

        /// <summary>
        /// Content name of the font, loaded with the game's ContentManager (e.g. Fonts/TestFont).
        /// </summary>
        public string FontPath
        {
            set { m_FontPath = value; }
            get { return m_FontPath; }
        }

        public SpriteFontDrawableAlignment Alignment
        {
            set { m_Alignment = value; }
            get { return m_Alignment; }
        }

        public Vector2 Position
        {
            set { m_Position = value; }
            get { return m_Position; }
        }

        public Color Color
        {
            set { m_Color = value; }
            get { return m_Color; }
        }

        public Color DropShadowColor
        {
            set { m_DropShadowColor = value; }
            get { return m_DropShadowColor; }
        }

        public Vector2 DropShadowOffset
        {
            set { m_DropShadowOffset = value; }
            get { return m_DropShadowOffset; }
        }

        /// <summary>
        /// Width in pixels at which words wrap; 0 for no wrapping.
        /// </summary>
        public int WrapWidth
        {
            set { m_WrapWidth = value; }
            get { return m_WrapWidth; }
        }

        protected override void LoadContent()
        {
            m_SpriteBatch = new SpriteBatch(GraphicsDevice);
            // FontPath must be set before the component loads its content; the font is loaded only
            // here, so later FontPath changes are not picked up until content is loaded again.
            m_Font = Game.Content.Load<SpriteFont>(m_FontPath);
        }

        protected override void UnloadContent()
        {
            if (m_SpriteBatch != null)
                m_SpriteBatch.Dispose();
        }

        public override void Draw(GameTime gameTime)
        {
            // Null or empty text draws nothing and skips Begin and End.
            if (string.IsNullOrEmpty(m_Text))
                return;

            // Lines are rebuilt on every Draw, so changes to Text or WrapWidth show on the next
            // frame.
            List<string> lines = GetLines();

            m_SpriteBatch.Begin();

            // The shadow is drawn first so the main text covers it within the same batch.
            if (m_DropShadowOffset != Vector2.Zero)
                DrawLines(lines, m_Position + m_DropShadowOffset, m_DropShadowColor);

            DrawLines(lines, m_Position, m_Color);

            m_SpriteBatch.End();
        }

        private void DrawLines(List<string> lines, Vector2 pos, Color color)
        {
            // the colors are given with straight alpha, the sprite batch blends premultiplied alpha
            Color drawColor = Color.FromNonPremultiplied(color.R, color.G, color.B, color.A);

            foreach (string line in lines)
            {
                float x = pos.X;
                float width = m_Font.MeasureString(line).X;

                if (m_Alignment == SpriteFontDrawableAlignment.Center)
                    x -= width * 0.5f;
                else if (m_Alignment == SpriteFontDrawableAlignment.Right)
                    x -= width;

                // Truncating to int puts the text on whole pixels.
                m_SpriteBatch.DrawString(m_Font, line, new Vector2((int)x, (int)pos.Y), drawColor);

                // pos is a copy, so stepping Y down per line leaves the caller's position
                // untouched.
                pos.Y += m_Font.LineSpacing;
            }
        }

        private List<string> GetLines()
        {
            List<string> lines = new List<string>();

            foreach (string paragraph in m_Text.Split('\n'))
            {
                // Without wrapping, each paragraph becomes one line.
                if (m_WrapWidth <= 0)
                {
                    lines.Add(paragraph);
                    continue;
                }

                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string longerLine = (line.Length == 0) ? word : line + " " + word;

                    // A word starts a new line only if the current line already has text, so a
                    // word wider than WrapWidth still gets a line of its own. For example, with
                    // the words aa bb cc, where aa bb fits but aa bb cc does not, the lines are aa
                    // bb and cc.
                    if (line.Length > 0 && m_Font.MeasureString(longerLine).X > m_WrapWidth)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = longerLine;
                    }
                }
                // The last line of each paragraph is always added, so an empty paragraph gives an
                // empty line and blank lines in the text are kept.
                lines.Add(line);
            }

            return lines;
        }
    }
}
