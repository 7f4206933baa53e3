/*
 * Collects debug strings in two static lists and draws them all in one sprite batch pass. Output
 * with only a format stacks lines down from BasePos, while Output with a position places its text
 * exactly there. LoadResources must run first, as it creates the lists, the font and the batch.
 * Entries stay until ClearStrings is called, so every DrawStrings call draws them again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtensionLib.Utilities
{
    public static class DebugText
    {
        private static bool m_bVisible = true;
        private static SpriteBatch m_ForegroundBatch;
        private static SpriteFont m_DefaultFont;

        private static List<string> m_StringList;
        private static List<OutputTextData> m_OutputTextList;

        private static Color m_FontColor = Color.Black;
        private static Color m_FontShadowColor = Color.White;
        private static Vector2 m_BasePos = Vector2.Zero;

        private class OutputTextData
        {
            public OutputTextData(Vector2 _pos, string _str) { pos = _pos; str = _str; }

            public Vector2 pos;
            public string str;
        }

        public static bool Visible
        {
            set { m_bVisible = value; }
            get { return m_bVisible; }
        }

        public static Color FontColor
        {
            set { m_FontColor = value; }
            get { return m_FontColor; }
        }

        public static Color FontShadowColor
        {
            set { m_FontShadowColor = value; }
            get { return m_FontShadowColor; }
        }

        public static Vector2 BasePos
        {
            set { m_BasePos = value; }
            get { return m_BasePos; }
        }

        public static void LoadResources(GraphicsDevice graphicsDevice, Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // Calling this again starts with empty lists.
            m_StringList = new List<string>(64);
            m_OutputTextList = new List<OutputTextData>(32);

            m_DefaultFont = content.Load<SpriteFont>(@"Fonts/DebugText");
            m_ForegroundBatch = new SpriteBatch(graphicsDevice);
        }

        public static void Output(string str, params object[] args)
        {
            // Formatting happens here, so a format that does not match its args throws at this
            // call, not at draw time.
            m_StringList.Add(string.Format(str, args));
        }
        public static void Output(Vector2 pos, string str, params object[] args)
        {
            m_OutputTextList.Add(new OutputTextData(pos, string.Format(str, args)));
        }

        public static void ClearStrings()
        {
            m_StringList.Clear();
            m_OutputTextList.Clear();
        }

        public static void DrawStrings()
        {
            // When not visible nothing is drawn, and the lists are left as they are.
            if(m_bVisible)
            {
                m_ForegroundBatch.Begin();

	            Vector2 currPos = m_BasePos;
                Vector2 shadowPos = Vector2.Zero;

	            foreach( string str in m_StringList)
                {
		            // The shadow copy sits one pixel right and down and is drawn first, so the
		            // main text lies over it.
		            shadowPos = currPos + Vector2.One;

                    // If drawing a string throws, a fixed placeholder is drawn in its place, so
                    // the other entries still appear.
                    try
                    {
                        m_ForegroundBatch.DrawString(m_DefaultFont, str, shadowPos, m_FontShadowColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
		                m_ForegroundBatch.DrawString(m_DefaultFont, str, currPos, m_FontColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                    }
                    catch
                    {
                        m_ForegroundBatch.DrawString(m_DefaultFont, "OUT_OF_RANGE_STRING", shadowPos, m_FontShadowColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
		                m_ForegroundBatch.DrawString(m_DefaultFont, "OUT_OF_RANGE_STRING", currPos, m_FontColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                    }

		            // Each stacked string moves the next one down by the font's line spacing,
		            // starting from BasePos.
		            currPos.Y = currPos.Y + m_DefaultFont.LineSpacing;
	            }

	            // Positioned entries ignore BasePos and the stacking.
	            foreach( OutputTextData d in m_OutputTextList)
                {
		            shadowPos = d.pos + Vector2.One;

                    try
                    {
                        m_ForegroundBatch.DrawString(m_DefaultFont, d.str, shadowPos, m_FontShadowColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                        m_ForegroundBatch.DrawString(m_DefaultFont, d.str, d.pos, m_FontColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                    }
                    catch
                    {
                        m_ForegroundBatch.DrawString(m_DefaultFont, "OUT_OF_RANGE_STRING", shadowPos, m_FontShadowColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                        m_ForegroundBatch.DrawString(m_DefaultFont, "OUT_OF_RANGE_STRING", d.pos, m_FontColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                    }
	            }

	            m_ForegroundBatch.End();
            }
        }
    }
}
