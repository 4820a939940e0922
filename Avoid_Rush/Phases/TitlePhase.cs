/*
 * Builds the title screen: a heading, start and quit buttons, footer text, and a generator that
 * keeps spawning squares onto the field behind them. Each update advances the generator, field,
 * buttons and cursor in that order. Each render draws the field first, then the text and buttons,
 * and the cursor last so it stays on top. Pressing start clears the field and hands the same field
 * and cursor to a short wait, which leads into the ready phase.
 */
using System.Drawing;
using Avoid_Rush.Components;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Phases
{
    internal class TitlePhase : Phase
    {
        private const string TITLE_STRING = "a v o i d   r u s h";
        private const string VERSION_STRING = "version: 1.1.0.1";
        private const string COPYRIGHT_STRING = "copyright (c) 2010 taltara";

        private StaticText titleText;
        private StaticText versionText;
        private StaticText copyrightText;
        private TextButton startButton;
        private TextButton quitButton;
        private SquareGenerator generator;

        public TitlePhase(Field field, Cursor cursor)
            : base(field, cursor)
        {
            var normalColor = Color.FromArgb(39, 39, 39);
            var overColor = Program.PLAYER_COLOR;
            var downColor = Color.DarkGray;
            startButton = new TextButton(" start ", 3, normalColor, overColor, downColor);
            // The buttons are centered horizontally, with their vertical centers at 11/16 and
            // 13/16 of the height using integer division. At 500 pixels high these are 31 * 11 =
            // 341 and 31 * 13 = 403.
            startButton.Location =
                new PointF(Game.Resolution.Width / 2 - startButton.RenderSize.Width / 2,
                           Game.Resolution.Height / 16 * 11 - startButton.RenderSize.Height / 2);
            startButton.Pressed +=
                delegate
                        {
                            field.Sweep();
                            // Requests a 15-frame wait at full speed, which WaitPhase divides by
                            // WORKING_SPEED_RATIO, before the ready phase begins.
                            Game.Phase =
                                new WaitPhase(field, cursor, 15, new GameReadyPhase(field, cursor));
                        };
            quitButton = new TextButton(" quit ", 3, normalColor, overColor, downColor);
            quitButton.Location =
                new PointF(Game.Resolution.Width / 2 - quitButton.RenderSize.Width / 2,
                           Game.Resolution.Height / 16 * 13 - quitButton.RenderSize.Height / 2);
            quitButton.Pressed += delegate { Game.Quit(); };

            titleText = new StaticText(TITLE_STRING, 5, this.field.Color);
            titleText.Location =
                new PointF(Game.Resolution.Width / 2 - titleText.RenderSize.Width / 2,
                           Game.Resolution.Height / 3 - titleText.RenderSize.Height / 2);

            versionText = new StaticText(VERSION_STRING, 1, Color.Black);
            versionText.Location =
                new PointF(10, Game.Resolution.Height - versionText.RenderSize.Height - 5);

            copyrightText = new StaticText(COPYRIGHT_STRING, 1, Color.Black);
            copyrightText.Location =
                new PointF(Game.Resolution.Width - copyrightText.RenderSize.Width - 10,
                           Game.Resolution.Height - copyrightText.RenderSize.Height - 5);

            generator = new SquareGenerator(this.field);
            generator.Direction = Direction.Horizontal;
            // At 500 pixels high, RangeMax is 83 * 3 = 249 and RangeMin is 83. That makes MaxSize
            // (166 / 5) * 4 = 132 and MinSize 26.
            generator.RangeMax = Game.Resolution.Height / 6 * 3;
            generator.RangeMin = Game.Resolution.Height / 6;
            generator.MaxSize = (generator.RangeMax - generator.RangeMin) / 5 * 4;
            generator.MinSize = generator.MaxSize / 5;
            generator.MaxSpeed = 10;
            generator.MinSpeed = 5;
            // The interval of 2 halves to 1 in low-spec mode, so the same span of time passes at
            // 30 frames per second.
            generator.Interval = 2 / Program.WORKING_SPEED_RATIO;

            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e)
                        {
                            generator.Update(e);
                            field.Update(e);
                            startButton.Update(e);
                            quitButton.Update(e);
                            cursor.Update(e);
                        };
            RenderRequested +=
                delegate (SdlDotNetRenderEventArgs e)
                        {
                            field.Render(e);
                            titleText.Render(e);
                            versionText.Render(e);
                            copyrightText.Render(e);
                            startButton.Render(e);
                            quitButton.Render(e);
                            cursor.Render(e);
                        };
        }

        /// <summary>
        /// Used at startup: creates a fresh field and a cursor in the player color.
        /// </summary>
        public TitlePhase()
            : this(new Field(), new Cursor(Program.PLAYER_COLOR))
        {
        }
    }
}
