using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// The crash screen, for real: the built game, started without the levels and without a sound
    /// device, fails in BeginRun and Game.Main shows the exception with ExceptionGame.
    /// </summary>
    public class CrashTests
    {
        [Fact]
        public void ExceptionInTheGameIsShownByExceptionGame()
        {
            string folder = AppContext.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "StarterGame2D.dll");
            start.WorkingDirectory = folder;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            // Removed from this start's environment only; the test process keeps the variable.
            start.Environment.Remove("ALSOFT_DRIVERS");
            // The game and the xwd screenshots both use this display.
            Assert.False(string.IsNullOrEmpty(start.Environment["DISPLAY"]), "the tests run under Xvfb");

            using (Process game = Process.Start(start))
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                // Output and error arrive on pool threads, so both append under one lock. The text
                // is only used in failure messages.
                game.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                game.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                game.BeginOutputReadLine();
                game.BeginErrorReadLine();
                try
                {
                    int textRows = 0;
                    // Polls once a second for up to 30 seconds, and stops early at 40 light rows
                    // or when the game exits.
                    for (int second = 0; second < 30 && textRows < 40 && !game.HasExited; second++)
                    {
                        Thread.Sleep(1000);
                        textRows = LightRowsTopLeft(start.Environment["DISPLAY"]);
                    }
                    // Two more seconds, so that a crash screen that shows and then closes is
                    // caught by HasExited.
                    Thread.Sleep(2000);
                    lock (output)
                    {
                        Assert.False(game.HasExited, "the crash screen closed: " + output);
                        Assert.DoesNotContain("Unhandled exception", output.ToString());
                    }
                    // type, message and stack trace: white lines on black at the top left
                    Assert.InRange(textRows, 40, 360);
                }
                finally
                {
                    if (!game.HasExited)
                    {
                        // Kills the whole process tree, not only the dotnet host.
                        game.Kill(true);
                    }
                    game.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Takes a screenshot with xwd and counts the rows of the top left quarter that hold light pixels, if the
        /// rest of that quarter is mostly black.
        /// </summary>
        private static int LightRowsTopLeft(string display)
        {
            ProcessStartInfo start = new ProcessStartInfo("xwd", "-root -silent -display " + display);
            start.RedirectStandardOutput = true;
            MemoryStream shot = new MemoryStream();
            using (Process xwd = Process.Start(start))
            {
                // Reads all of stdout before WaitForExit, because waiting first can leave xwd
                // blocked on a full pipe.
                xwd.StandardOutput.BaseStream.CopyTo(shot);
                xwd.WaitForExit();
            }
            byte[] data = shot.ToArray();
            Func<int, int> header = i => (data[i * 4] << 24) | (data[i * 4 + 1] << 16) | (data[i * 4 + 2] << 8) | data[i * 4 + 3];
            // XWD header (big endian): 0 header size, 7 byte order, 11 bits per pixel, 12 bytes per line, 19 colours
            Assert.Equal(32, header(11));
            // Pixels follow the header and 12 bytes per colormap entry; with a header of 100 and 2
            // colours they start at 124.
            int offset = header(0) + header(19) * 12;
            int line = header(12);
            // XWD byte order 0 is LSBFirst, so a pixel is stored as B, G, R, pad; otherwise it is
            // pad, R, G, B.
            bool lsbFirst = header(7) == 0;
            int rows = 0, dark = 0;
            // Reads 640 by 360 pixels of 4 bytes each, so the screen must be at least that large.
            for (int y = 0; y < 360; y++)
            {
                bool light = false;
                for (int x = 0; x < 640; x++)
                {
                    // 24-bit colour (0xRRGGBB) in 32 bits
                    int p = offset + y * line + x * 4;
                    int r = data[p + (lsbFirst ? 2 : 1)];
                    int g = data[p + (lsbFirst ? 1 : 2)];
                    int b = data[p + (lsbFirst ? 0 : 3)];
                    if (r > 160 && g > 160 && b > 160)
                    {
                        light = true;
                    }
                    else if (r < 40 && g < 40 && b < 40)
                    {
                        dark++;
                    }
                }
                rows += light ? 1 : 0;
            }
            // More than three quarters of the 230400 pixels, i.e. over 172800, must be dark.
            return dark > 640 * 360 * 3 / 4 ? rows : 0;
        }
    }
}
