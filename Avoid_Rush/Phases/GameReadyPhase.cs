/*
 * Countdown before play. It creates the indicator and the player at the screen centre, while the
 * base class runs the ready countdown, generators and field. The player is rendered here but not
 * updated, so it stays still. Once the count drops below 1 it switches to GamePlayPhase, handing
 * over the same countdown, indicator and player. Its pause hooks do nothing.
 */
namespace Avoid_Rush.Phases
{
    using Avoid_Rush.Components;
    using Field = Avoid_Rush.Components.Field;
    using System;
    using System.Drawing;
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;

    internal class GameReadyPhase : GamePhase
    {
        private Indicator indicator;
        private Player player;

        public GameReadyPhase(Field field, Cursor cursor)
            : base(field, cursor, new ReadyCount(cursor.Color))
        {
            this.cursor = cursor;
            indicator = new Indicator(cursor);
            player = new Player(cursor, indicator);
            // Overrides the mouse position set in the Player constructor, so every game starts at
            // the centre.
            player.Location = new PointF(
                Game.Resolution.Width / 2,
                Game.Resolution.Height / 2);
            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(GameReadyPhase_UpdateRequested);
            RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(GameReadyPhase_RenderRequested);
        }

        private void GameReadyPhase_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            indicator.Update(e);
            cursor.Update(e);
            // Count is advanced by the base handler, which runs before this one. Reusing
            // readyCount lets the play phase keep showing it while IsRunning is still true.
            if (readyCount.Count < 1)
            {
                Game.Phase = new GamePlayPhase(field, cursor, readyCount, indicator, player);
            }
        }

        private void GameReadyPhase_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            player.Render(e);
            indicator.Render(e);
            cursor.Render(e);
        }

        public override void PausePreProcess()
        { // do nothing.
        }

        public override void PausePostProcess()
        { // do nothing.
        }
    }
}
