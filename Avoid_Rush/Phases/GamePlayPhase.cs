/*
 * Runs the actual game. Each update derives the level from elapsed time, and only when the level
 * changes it recomputes the spawn weights and size range. It then may spawn one square from a
 * random edge, which is sometimes a charge square. Next it updates the player, indicator and
 * cursor, and finally tests the player against every square in the field. Touching a charge square
 * charges the indicator; touching any other square ends the game through a WaitPhase into
 * GameOverPhase. The base handler, subscribed earlier, already updates the generators, field and
 * boxes before this one runs.
 */
namespace Avoid_Rush.Phases
{
    using Avoid_Rush.Components;
    using Field = Avoid_Rush.Components.Field;
    using System;
    using System.Drawing;
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;
    using SdlDotNet.Core;

    internal class GamePlayPhase : GamePhase
    {
        /// <summary>
        /// sizeLevel cycles through 1 to 10 as the level rises, and quantLevel grows by one every
        /// 10 levels.
        /// </summary>
        private const int LEVEL_REPEAT = 10;
        /// <summary>
        /// Base weight of the "no spawn" outcome; larger values make spawns rarer.
        /// </summary>
        private const int LEVEL_EFFECT_NUMBER = 100;

        private const bool ALWAYS_RUSH = false;
        private const bool SQUARE_ENABLED = true;
        private const bool PLAYER_INVINCIBLE = false;

        private Player player;
        private Indicator indicator;
        private ProbabilisticList<Boolean> encounter;
        private ProbabilisticList<Boolean> charge;
        private int previousLevel;
        private int sizeLevel;
        private int quantLevel;

        public GamePlayPhase(Field field, Cursor cursor, ReadyCount count, Indicator indicator, Player player)
            : base(field, cursor, count)
        {
            this.cursor = cursor;
            this.indicator = indicator;
            this.player = player;
            timeBox.Enabled = true;

            encounter = new ProbabilisticList<bool>();
            charge = new ProbabilisticList<bool>();

            // Charge weights are 1 to 10, then rescaled by the speed ratio. A ratio of 1 keeps
            // false at 11 - 1 = 10 (1 in 11); a ratio of 2 gives 11 / 2 - 1 = 4 (1 in 5).
            charge[true] = 1U;
            charge[false] = 10U;
            charge[false] = (charge[true] + charge[false]) / (uint)Program.WORKING_SPEED_RATIO - charge[true];

            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(GamePlayPhase_UpdateRequested);
            RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(GamePlayPhase_RenderRequested);
        }

        private void GamePlayPhase_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            // Whole seconds are divided by 5: from 0 to 4.9 s the level is 1, and at 12.7 s it is
            // 12 / 5 + 1 = 3.
            levelBox.Level = (int)timeBox.Time.TotalSeconds / 5 + 1;

            // previousLevel starts at 0 and Level is at least 1, so the weights are always set on
            // the first update.
            if (previousLevel != levelBox.Level)
            {
                sizeLevel = levelBox.Level % LEVEL_REPEAT + 1;
                quantLevel = levelBox.Level / LEVEL_REPEAT + 1;
                encounter[true] = (uint)(quantLevel + (LEVEL_REPEAT - sizeLevel));
                encounter[false] = (uint)(LEVEL_EFFECT_NUMBER + LEVEL_REPEAT - sizeLevel);
                encounter[false] = (encounter[true] + encounter[false]) / (uint)Program.WORKING_SPEED_RATIO - encounter[true];
            }
            previousLevel = levelBox.Level;

            if(encounter.GetRandomItem())
            {
                // The size range scales with sizeLevel: level 1 gives about 20 to 40, and level 9
                // gives about 100 to 200.
                int size = StaticRandom.Get(sizeLevel * LEVEL_REPEAT, sizeLevel * 20);
                Square square = charge.GetRandomItem() ? new ChargeSquare(size) : new Square(size);
                PointF location = new PointF();
                Vector velocity = new Vector();
                // Starts just left of the screen at a random height, moving right at 1.0 to 2.5
                // times the speed ratio.
                location.Y = StaticRandom.Get(-size / 2, Game.Resolution.Height / 5 * 4 + size / 2);
                location.X = -size / 2;
                velocity.X = (float)(StaticRandom.GetDouble() * 1.5 + 1.0) * Program.WORKING_SPEED_RATIO;

                // In half the cases it starts at Resolution.Height + size/2 and moves left
                // instead.
                if (StaticRandom.Get(2) == 0)
                {
                    location.X = Game.Resolution.Height + size / 2;
                    velocity.X *= -1;
                }
                // In half the cases location and velocity swap axes, turning the horizontal mover
                // into a vertical one.
                if (StaticRandom.Get(2) == 0)
                {
                    location = new PointF(location.Y, location.X);
                    velocity = new Vector(velocity.Y, velocity.X, velocity.Z);
                }

                // The initial X speed is never 0, so a nonzero X here marks a square that was not
                // swapped. It gets a different offset from a vertical mover.
                if (velocity.X != 0)
                {
                    location.X += Game.Resolution.Width / 16 * 3;
                    location.Y += Game.Resolution.Height / LEVEL_REPEAT;
                }
                else
                {
                    location.X += Game.Resolution.Width / 8 * 2;
                }

                square.Location = location;
                square.Velocity = velocity;
                field.Add(square);
            }

            player.Update(e);
            indicator.Update(e);
            cursor.Update(e);

            // While invincible there is no contact test at all, so the player neither charges nor
            // dies.
            if (!player.IsInvincible)
            {
                // The square is not removed on contact, so a charge square charges again on every
                // update while it overlaps the player.
                foreach (Square square in field)
                {
                    if (player.IntersectsWith(square))
                    {
                        if (square is ChargeSquare)
                        {
                            player.Charge();
                        }
                        else
                        {
                            field.Sweep();
                            // The level and time boxes are passed along so the game-over screen
                            // shows the final values.
                            Game.Phase = new WaitPhase(field, cursor, 20, new GameOverPhase(field, cursor, levelBox, timeBox));
                        }
                    }
                }
            }
        }

        private void GamePlayPhase_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            player.Render(e);
            indicator.Render(e);
            cursor.Render(e);
        }

        /// <summary>
        /// With the timer stopped the level cannot advance either, because the level is derived
        /// from the timer.
        /// </summary>
        public override void PausePreProcess()
        {
            timeBox.Enabled = false;
        }

        public override void PausePostProcess()
        {
            timeBox.Enabled = true;
        }
    }
}
