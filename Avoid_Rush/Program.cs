/*
 * Reads command-line switches, sets up the window and frame rate, and starts the game on the title
 * phase. "fullscreen" turns on full screen. "lowspec" sets WORKING_SPEED_RATIO to 2, which halves
 * the target rate to 30 and divides the frame-based timings elsewhere. "color" reads the next
 * three arguments as red, green and blue values for the player color.
 */
using System;
using System.Drawing;
using Avoid_Rush.Phases;
using SdlDotNet.Input;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush
{
    internal static class Program
    {
        internal static int WORKING_SPEED_RATIO { get; private set; }
        internal static Color PLAYER_COLOR { get; private set; }

        [STAThread]
        private static void Main(string[] args)
        {
            Game.Fullscreen = false;
            WORKING_SPEED_RATIO = 1;
            PLAYER_COLOR = Color.FromArgb(160, 0, 0);

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "fullscreen":
                        Game.Fullscreen = true;
                        break;

                    case "lowspec":
                        WORKING_SPEED_RATIO = 2;
                        break;

                    case "color":
                        try
                        {
                            // Each ++i consumes the next argument. Missing or non-numeric values
                            // end startup with an exception, and only a FormatException is
                            // replaced by one carrying this program's own message.
                            int r = int.Parse(args[++i]);
                            int g = int.Parse(args[++i]);
                            int b = int.Parse(args[++i]);
                            PLAYER_COLOR = Color.FromArgb(r, g, b);
                        }
                        catch (FormatException)
                        {
                            throw new FormatException("color オプションの書式が間違っています。");
                        }
                        break;
                }
            }

            Game.Resolution = new Size(800, 500);
            Game.ScreenScale = 1;
            // Per-frame steps everywhere assume this rate, so halving it goes together with the
            // halved frame counts.
            Game.TargetFps = 60 / WORKING_SPEED_RATIO;
            Game.WindowIcon = Properties.Resources.icon;
            Game.WindowCaption = "Avoid Rush";
            Game.ShowFpsOnCaption = true;
            Mouse.ShowCursor = false;
            Game.Phase = new TitlePhase();
            Game.Run();
        }
    }
}
