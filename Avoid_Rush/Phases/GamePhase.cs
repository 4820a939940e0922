/*
 * Shared base for the ready and play phases. It owns the ready countdown, a level box on the left
 * and a time box on the right, and four square generators: two vertical ones in columns at the
 * left and right edges, and two horizontal ones in bands along the top and bottom. Its update and
 * render handlers are subscribed in the base constructor, before any subclass adds its own. They
 * drive the generators, field, boxes and countdown, and switch to GamePausePhase on Escape.
 * Subclasses supply the pause hooks that GamePausePhase can call around a pause.
 */
namespace Avoid_Rush.Phases
{
    using Avoid_Rush.Components;
    using Field = Avoid_Rush.Components.Field;
    using System.Collections.Generic;
    using System.Drawing;
    using SdlDotNet.Input;
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;

    internal abstract class GamePhase : Phase
    {
        /// <summary>
        /// Protected so that GameReadyPhase can watch its Count and hand the same instance on to
        /// GamePlayPhase.
        /// </summary>
        protected ReadyCount readyCount;
        protected LevelBox levelBox;
        protected TimeBox timeBox;
        private List<SquareGenerator> generators;

        public GamePhase(Field field, Cursor cursor, ReadyCount count)
            : base(field, cursor)
        {
            readyCount = count;
            levelBox = new LevelBox();
            levelBox.Location = new PointF(
                Game.Resolution.Width / 8,
                Game.Resolution.Height / 2);

            timeBox = new TimeBox();
            timeBox.Location = new PointF(
                Game.Resolution.Width / 8 * 7,
                Game.Resolution.Height / 2);

            generators = new List<SquareGenerator>();
            SquareGenerator generator;
            // Integer division by the speed ratio: a ratio of 2 gives 10 and 4. Any ratio above 8
            // makes rush_interval 0.
            int square_interval = 20/Program.WORKING_SPEED_RATIO;
            int rush_interval = 8/Program.WORKING_SPEED_RATIO;

            // The left column spans -1/8 to 2/8 of the width, so it reaches off-screen. On a
            // 640-wide screen that is -80 to 160, with MaxSize 240 and MinSize 240 / 5 * 3 = 144.
            generator = new SquareGenerator(field);
            generator.Direction = Direction.Vertical;
            generator.RangeMax = Game.Resolution.Width / 8 * 2;
            generator.RangeMin = Game.Resolution.Width / 8 * (-1);
            generator.MaxSize = generator.RangeMax - generator.RangeMin;
            generator.MinSize = generator.MaxSize / 5 * 3;
            generator.MaxSpeed = 5f;
            generator.MinSpeed = 0.5f;
            generator.Interval = square_interval;
            generators.Add(generator);

            // Mirror image of the left column, spanning 6/8 to 9/8 of the width.
            generator = new SquareGenerator(field);
            generator.Direction = Direction.Vertical;
            generator.RangeMax = Game.Resolution.Width / 8 * 9;
            generator.RangeMin = Game.Resolution.Width / 8 * 6;
            generator.MaxSize = generator.RangeMax - generator.RangeMin;
            generator.MinSize = generator.MaxSize / 5 * 3;
            generator.MaxSpeed = 5f;
            generator.MinSpeed = 0.5f;
            generator.Interval = square_interval;
            generators.Add(generator);

            // The top band spans -2/10 to 1/10 of the height and uses the shorter rush interval
            // and a higher minimum speed. At a height of 480 that is -96 to 48, with MaxSize 144
            // and MinSize 84.
            generator = new SquareGenerator(field);
            generator.Direction = Direction.Horizontal;
            generator.RangeMax = Game.Resolution.Height / 10 * 1;
            generator.RangeMin = Game.Resolution.Height / 10 * (-2);
            generator.MaxSize = generator.RangeMax - generator.RangeMin;
            generator.MinSize = generator.MaxSize / 5 * 3;
            generator.MaxSpeed = 5f;
            generator.MinSpeed = 2f;
            generator.Interval = rush_interval;
            generators.Add(generator);

            // Mirror image of the top band, spanning 9/10 to 12/10 of the height.
            generator = new SquareGenerator(field);
            generator.Direction = Direction.Horizontal;
            generator.RangeMax = Game.Resolution.Height / 10 * 12;
            generator.RangeMin = Game.Resolution.Height / 10 * 9;
            generator.MaxSize = generator.RangeMax - generator.RangeMin;
            generator.MinSize = generator.MaxSize / 5 * 3;
            generator.MaxSpeed = 5f;
            generator.MinSpeed = 2f;
            generator.Interval = rush_interval;
            generators.Add(generator);
            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(GamePhase_UpdateRequested);
            RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(GamePhase_RenderRequested);
        }

        private void GamePhase_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            foreach (SquareGenerator generator in generators)
            {
                generator.Update(e);
            }
            field.Update(e);
            levelBox.Update(e);
            timeBox.Update(e);
            // The countdown's text changes size as it counts, so it is re-centred on every update
            // while it runs and left alone once it stops.
            if (readyCount.IsRunning)
            {
                readyCount.Update(e);
                readyCount.Location = new PointF(
                    Game.Resolution.Width / 2 - readyCount.CurrentText.RenderSize.Width / 2,
                    Game.Resolution.Height / 3 - readyCount.CurrentText.RenderSize.Height / 2);
            }
            // State 1 means the key is down. Passing this lets the pause phase reach
            // PausePreProcess and PausePostProcess, and resume this same phase object.
            if (SdlKeyboard.GetKeyState(Key.Escape) == 1)
            {
                Game.Phase = new GamePausePhase(field, cursor, this);
            }
        }

        private void GamePhase_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            field.Render(e);
            levelBox.Render(e);
            timeBox.Render(e);
            if (readyCount.IsRunning)
            {
                readyCount.Render(e);
            }
        }

        /// <summary>
        /// Called around a pause; GamePlayPhase uses them to stop and restart the timer.
        /// </summary>
        public abstract void PausePreProcess();
        public abstract void PausePostProcess();
    }
}
