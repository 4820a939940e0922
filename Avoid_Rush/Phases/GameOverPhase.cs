/*
 * Shows the end-of-game screen. It reuses the level and time boxes handed over by GamePlayPhase,
 * adds a title and a return button, and keeps a generator dropping vertical squares behind them.
 * The constructor places everything relative to Game.Resolution. Updates run the generator, then
 * the field, cursor and button. Rendering draws the field first so the text sits over the squares,
 * and draws the cursor last so it stays on top. Pressing the button clears the field and goes to
 * the title screen through a WaitPhase.
 */
namespace Avoid_Rush.Phases
{
    using Avoid_Rush.Components;
    using Field = Avoid_Rush.Components.Field;
    using System;
    using System.Drawing;
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;

    internal class GameOverPhase : Phase
    {
        private StaticText gameoverText;
        private LevelBox levelBox;
        private TimeBox timeBox;
        private TextButton titleButton;
        private SquareGenerator generator;

        public GameOverPhase(Field field, Cursor cursor, LevelBox levelBox, TimeBox timeBox) : base(field, cursor)
        {
            // Centred horizontally, with its middle at one sixth of the screen height.
            gameoverText = new StaticText("game over", 5, this.field.Color);
            gameoverText.Location = new PointF(
                Game.Resolution.Width / 2 - gameoverText.RenderSize.Width / 2,
                Game.Resolution.Height / 6 - gameoverText.RenderSize.Height / 2);

            this.levelBox = levelBox;
            // The boxes are repositioned from their in-game side positions to the centre column,
            // at 2/5 and 3/5 of the height.
            this.levelBox.Location = new PointF(
                Game.Resolution.Width / 2,
                Game.Resolution.Height / 5 * 2);

            this.timeBox = timeBox;
            this.timeBox.Location = new PointF(
                Game.Resolution.Width / 2,
                Game.Resolution.Height / 5 * 3);
            // Uses the same switch that GamePlayPhase turns off while paused, so the shown time no
            // longer runs on this screen.
            this.timeBox.Enabled = false;

            titleButton = new TextButton(" title ", 3, this.field.Color, Program.PLAYER_COLOR, Color.DarkGray);
            // Centred horizontally at five sixths of the height, below both boxes.
            titleButton.Location = new PointF(
                Game.Resolution.Width / 2 - titleButton.RenderSize.Width / 2,
                Game.Resolution.Height / 6 * 5 - titleButton.RenderSize.Height / 2);
            titleButton.Pressed += new EventHandler(titleButton_Pressed);

            generator = new SquareGenerator(this.field);
            generator.Direction = Direction.Vertical;
            // On a 640-wide screen the squares spawn between x 128 and 512; MaxSize is 384 / 5 * 4
            // = 304 and MinSize is 304 / 5 = 60.
            generator.RangeMax = Game.Resolution.Width / 5 * 4;
            generator.RangeMin = Game.Resolution.Width / 5;
            generator.MaxSize = (generator.RangeMax - generator.RangeMin) / 5 * 4;
            generator.MinSize = generator.MaxSize / 5;
            generator.MaxSpeed = 10f;
            generator.MinSpeed = 5f;
            // This spawn interval is much shorter than the in-game ones, which are 20 and 8
            // divided by the speed ratio.
            generator.Interval = 3;

            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(GameOverPhase_UpdateRequested);
            RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(GameOverPhase_RenderRequested);
        }

        private void GameOverPhase_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            generator.Update(e);
            field.Update(e);
            cursor.Update(e);
            titleButton.Update(e);
        }

        private void GameOverPhase_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            field.Render(e);
            gameoverText.Render(e);
            levelBox.Render(e);
            timeBox.Render(e);
            titleButton.Render(e);
            cursor.Render(e);
        }

        private void titleButton_Pressed(object sender, EventArgs e)
        {
            // Sweeping first means the title screen begins with an empty field. The same field and
            // cursor pass through the 20-count WaitPhase into the new TitlePhase.
            field.Sweep();
            Game.Phase = new WaitPhase(field, cursor, 20, new TitlePhase(field, cursor));
        }
    }
}
