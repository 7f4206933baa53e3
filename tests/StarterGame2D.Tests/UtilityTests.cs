/*
 * Tests ExtensionLib utilities against the running game. Debug text and the sprite font drawable
 * are checked by rendering the game's Draw twice into a 1280 by 720 target, once with the item
 * hidden and once shown, and taking the bounding box of the pixels that differ. Seeded random
 * numbers are drawn twice with one seed and compared, and a Debug.Assert is run with
 * ExceptionAssertListener as the only trace listener. Defining DEBUG makes the Debug.Assert calls
 * in this file compile, since they are conditional on that symbol. Each test restores the global
 * state it changes: listeners, the random seed, debug text visibility and game components.
 */
#define DEBUG
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using ExtensionLib.TextRendering;
using ExtensionLib.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// ExtensionLib's utilities: debug text, seeded random numbers, the assert listener and the
    /// sprite font drawable. Drawing is checked on the pixels of the game's Draw rendered into a target.
    /// </summary>
    public class UtilityTests
    {
        /// <summary>
        /// Size of the render target, and the row stride Changed uses to index pixels: pixel (x, y)
        /// is at y * 1280 + x.
        /// </summary>
        private const int Width = 1280;
        private const int Height = 720;

        [Fact]
        public void DebugTextDrawsTheStringsOutputSinceTheLastUpdate()
        {
            GameHost.Run(DebugTextSteps());
        }

        [Fact]
        public void RandomNumberRepeatsItsSequenceForASeedWithinItsRanges()
        {
            GameHost.Run(RandomSteps());
        }

        [Fact]
        public void FailedDebugAssertThrowsWithTheExceptionAssertListener()
        {
            // A copy of the current listeners, so finally can put them back for later tests.
            TraceListener[] saved = new TraceListener[Trace.Listeners.Count];
            Trace.Listeners.CopyTo(saved, 0);
            // After clearing, ExceptionAssertListener is the only listener, so a failed assert
            // reaches it and not the default listener.
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new ExceptionAssertListener());
            try
            {
                Debug.Assert(true, "holds");
                // Assert.Throws matches the exact type, so the listener must throw a plain
                // Exception carrying the assert's message.
                Exception ex = Assert.Throws<Exception>(() => Debug.Assert(false, "party is empty"));
                Assert.Equal("party is empty", ex.Message);
            }
            finally
            {
                Trace.Listeners.Clear();
                Trace.Listeners.AddRange(saved);
            }
        }

        [Fact]
        public void SpriteFontDrawableAlignsWrapsAndShadowsItsText()
        {
            GameHost.Run(SpriteFontSteps());
        }

        private IEnumerator DebugTextSteps()
        {
            yield return GameHost.StartScene(new IdleScene());
            SpriteFont font = GameHost.Game.Content.Load<SpriteFont>("Fonts/DebugText");
            try
            {
                // Two lines at the base position and one string at (700, 500), each in a different
                // quarter of the screen.
                DebugText.Output("Gold {0}", 120);
                DebugText.Output("Party {0}", 3);
                DebugText.Output(new Vector2(700, 500), "at {0}", "700");
                Rectangle[] drawn = DebugTextBounds();
                // the lines go down from the base position (one line apart), the positioned string where it is put
                Assert.InRange(drawn[0].Left, (int)DebugText.BasePos.X, (int)DebugText.BasePos.X + 4);
                Assert.InRange(drawn[0].Top, (int)DebugText.BasePos.Y, (int)DebugText.BasePos.Y + font.LineSpacing);
                Assert.InRange(drawn[0].Bottom, (int)DebugText.BasePos.Y + font.LineSpacing + 2, (int)DebugText.BasePos.Y + 2 * font.LineSpacing + 2);
                Assert.InRange(drawn[1].Left, 700, 704);
                Assert.InRange(drawn[1].Top, 500, 500 + font.LineSpacing);

                // the game's next update clears them
                yield return null;
                Assert.Equal(Rectangle.Empty, DebugTextBounds()[0]);
                Assert.Equal(Rectangle.Empty, DebugTextBounds()[1]);
            }
            finally
            {
                // DebugTextBounds toggles visibility; this restores it if an assert fails in
                // between.
                DebugText.Visible = true;
            }
        }

        /// <summary>
        /// What the debug text adds to the game's picture: in the top left quarter and around (700, 500).
        /// </summary>
        private static Rectangle[] DebugTextBounds()
        {
            // Hidden then shown, so the only difference between the two renders is the debug text.
            DebugText.Visible = false;
            Color[] without = Render();
            DebugText.Visible = true;
            Color[] with = Render();
            return new Rectangle[] { Changed(without, with, new Rectangle(0, 0, 640, 360)), Changed(without, with, new Rectangle(640, 360, 640, 360)) };
        }

        private IEnumerator RandomSteps()
        {
            yield return null;
            int[] first = new int[60];
            int[] second = new int[60];
            // Both arrays are filled from the same seed, so they must match value for value.
            foreach (int[] values in new int[][] { first, second })
            {
                RandomNumber.Seed(1234);
                // Twenty triples of an int, a bounded int and a float.
                for (int i = 0; i < values.Length; i += 3)
                {
                    // GetInt(6) yields 0 to 5 and GetInt(10, 13) yields 10 to 12, as the range
                    // asserts below show.
                    values[i] = RandomNumber.GetInt(6);
                    values[i + 1] = RandomNumber.GetInt(10, 13);
                    float f = RandomNumber.GetFloat();
                    Assert.InRange(f, 0.0f, 0.99999f);
                    // The float is kept to thousandths and truncated, so 0.4567 gives 456 and the
                    // floats are compared as well.
                    values[i + 2] = (int)(f * 1000);
                    Assert.InRange(values[i], 0, 5);
                    Assert.InRange(values[i + 1], 10, 12);
                }
            }
            Assert.Equal(first, second);
            Assert.Contains(0, first);
            Assert.Contains(5, first);
            Assert.Contains(10, first);
            Assert.Contains(12, first);
            // Reseeding from the tick count keeps later tests off the fixed 1234 sequence.
            RandomNumber.Seed(Environment.TickCount);
        }

        private IEnumerator SpriteFontSteps()
        {
            yield return GameHost.StartScene(new IdleScene());
            SpriteFontDrawable drawable = new SpriteFontDrawable(GameHost.Game);
            drawable.FontPath = "Fonts/TestFont";
            drawable.Text = "Legend of the Rune Lords";
            drawable.Position = new Vector2(640, 300);
            // As a game component, the drawable is included in the game's Draw that Render calls.
            GameHost.Game.Components.Add(drawable);
            SpriteFont font = GameHost.Game.Content.Load<SpriteFont>("Fonts/TestFont");
            Rectangle area = new Rectangle(0, 200, Width, 300);
            try
            {
                Rectangle left = Drawn(drawable, area);
                // Left aligned, the ink starts near the position's X of 640. The width may be up
                // to 6 pixels under MeasureString, and a bottom between 300 and one line below
                // shows the text hangs down from the position.
                Assert.InRange(left.Left, 638, 644);
                Assert.InRange(left.Width, (int)font.MeasureString(drawable.Text).X - 6, (int)font.MeasureString(drawable.Text).X);
                Assert.InRange(left.Bottom, 300, 300 + font.LineSpacing);

                drawable.Alignment = SpriteFontDrawableAlignment.Center;
                Rectangle center = Drawn(drawable, area);
                // Centered, the ink's middle lies within 4 pixels of 640.
                Assert.InRange(center.Center.X, 636, 644);

                drawable.Alignment = SpriteFontDrawableAlignment.Right;
                Rectangle right = Drawn(drawable, area);
                // Right aligned, the ink ends at about 640.
                Assert.InRange(right.Right, 634, 641);

                // wrapped at the width of two words: three lines, none wider than that
                drawable.Alignment = SpriteFontDrawableAlignment.Left;
                // Just wider than "Legend of", so the text breaks into lines no wider than this; a
                // bottom past two line spacings but within three means three lines.
                drawable.WrapWidth = (int)font.MeasureString("Legend of").X + 2;
                Rectangle wrapped = Drawn(drawable, area);
                Assert.InRange(wrapped.Width, 1, drawable.WrapWidth);
                Assert.InRange(wrapped.Bottom, 300 + 2 * font.LineSpacing, 300 + 3 * font.LineSpacing);

                // the drop shadow is drawn once more, offset
                drawable.WrapWidth = 0;
                drawable.DropShadowOffset = new Vector2(4, 5);
                drawable.DropShadowColor = Color.Red;
                Rectangle shadowed = Drawn(drawable, area);
                // The shadow offset of (4, 5) grows the box 4 pixels right and 5 down, with the
                // left edge unchanged.
                Assert.Equal(left.Left, shadowed.Left);
                Assert.Equal(left.Right + 4, shadowed.Right);
                Assert.Equal(left.Bottom + 5, shadowed.Bottom);
            }
            finally
            {
                // Removing and disposing the drawable keeps it out of later renders.
                GameHost.Game.Components.Remove(drawable);
                drawable.Dispose();
            }
        }

        /// <summary>
        /// The part of the area that the drawable changes in the game's picture.
        /// </summary>
        private static Rectangle Drawn(SpriteFontDrawable drawable, Rectangle area)
        {
            // Leaves the drawable visible after the comparison.
            drawable.Visible = false;
            Color[] without = Render();
            drawable.Visible = true;
            return Changed(without, Render(), area);
        }

        /// <summary>
        /// Runs the game's Draw into a render target and reads its pixels.
        /// </summary>
        private static Color[] Render()
        {
            GraphicsDevice device = GameHost.Game.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, Width, Height))
            {
                device.SetRenderTarget(target);
                // Draw is protected, so it is invoked by reflection with a fresh GameTime. The
                // target is set before the call and cleared after it, so the pixels land in the
                // target and later drawing goes back to the screen.
                typeof(StarterGame2D.Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameHost.Game, new object[] { new GameTime() });
                device.SetRenderTarget(null);
                Color[] pixels = new Color[Width * Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        private static Rectangle Changed(Color[] before, Color[] after, Rectangle area)
        {
            // The edges start inverted, so the first differing pixel sets all four. Right and
            // bottom are exclusive: a single changed pixel at (5, 7) gives Rectangle(5, 7, 1, 1).
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            for (int y = area.Top; y < area.Bottom; y++)
            {
                for (int x = area.Left; x < area.Right; x++)
                {
                    if (before[y * Width + x] != after[y * Width + x])
                    {
                        left = Math.Min(left, x);
                        top = Math.Min(top, y);
                        right = Math.Max(right, x + 1);
                        bottom = Math.Max(bottom, y + 1);
                    }
                }
            }
            // Empty when no pixel in the area changed, which DebugTextSteps expects after the
            // output is cleared.
            return right < 0 ? Rectangle.Empty : new Rectangle(left, top, right - left, bottom - top);
        }
    }
}
