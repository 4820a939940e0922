/*
 * Pause screen shown over a running GamePhase. The constructor calls the game phase's
 * PausePreProcess, and resuming makes that same phase current again and then calls
 * PausePostProcess. Each frame draws the game phase under a translucent black overlay, then the
 * pause text, a resume button, a title button and the cursor. Escape presses resume, while title
 * sweeps the field's squares away and moves on through a WaitPhase.
 */
using System;
using System.Drawing;
using SdlDotNet.Input;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;
using Avoid_Rush.Components;

namespace Avoid_Rush.Phases
{
    class GamePausePhase : Phase
    {
        private Surface background;

        private StaticText pauseText;
        private TextButton resumeButton, titleButton;

        private GamePhase gamePhase;



        public GamePausePhase(Field field, Cursor cursor, GamePhase gamePhase) : base(field, cursor)
        {
            this.gamePhase = gamePhase;
            this.gamePhase.PausePreProcess();


            this.background = new Surface(Game.Resolution);
            this.background.Fill(Color.Black);
            this.background.Transparent = false;
            this.background.AlphaBlending = true;
            this.background.Alpha = 160;

            this.pauseText = new StaticText("paused", 5, this.field.Color);
            // Items are centred horizontally, and their vertical centres use integer division.
            // With a height of 480 the text sits at 480 / 6 × 2 = 160, resume at 480 / 7 × 4 = 272
            // and title at 480 / 7 × 5 = 340.
            this.pauseText.Location = new PointF(Game.Resolution.Width / 2 - this.pauseText.RenderSize.Width / 2, Game.Resolution.Height / 6 * 2 - this.pauseText.RenderSize.Height / 2);

            Color normalColor = this.field.Color;
            Color hoverColor  = Program.PLAYER_COLOR;
            Color pressColor  = Color.DarkGray;

            this.resumeButton = new TextButton(" resume ", 3, normalColor, hoverColor, pressColor);
            this.resumeButton.Location = new PointF(Game.Resolution.Width / 2 - this.resumeButton.RenderSize.Width / 2, Game.Resolution.Height / 7 * 4 - this.resumeButton.RenderSize.Height / 2);
            this.resumeButton.Pressed += new EventHandler(this.resumeButton_Pressed);

            this.titleButton  = new TextButton(" title ", 3, normalColor, hoverColor, pressColor);
            this.titleButton.Location  = new PointF(Game.Resolution.Width / 2 - this.titleButton.RenderSize.Width / 2, Game.Resolution.Height / 7 * 5 - this.titleButton.RenderSize.Height / 2);
            this.titleButton.Pressed += new EventHandler(this.titleButton_Pressed);
            

            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.GamePausePhase_UpdateRequested);
            this.RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(this.GamePausePhase_RenderRequested);
        }


        private void GamePausePhase_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            this.cursor.Update(e);
            

            // While Escape is down the buttons are not updated that frame, so mouse input on them
            // is ignored.
            if (SdlKeyboard.GetKeyState(Key.Escape) == 1)
            {   // escapeキーで再開
                this.resumeButton.Press();
            }
            else
            {
                this.resumeButton.Update(e);
                this.titleButton.Update(e);
            }
        }

        private void GamePausePhase_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            // The game phase is only rendered here, never updated, and the overlay is drawn over
            // it.
            this.gamePhase.Render(e);
            e.Screen.Blit(this.background, Point.Empty);

            this.pauseText.Render(e);
            this.resumeButton.Render(e);
            this.titleButton.Render(e);
            // The cursor is drawn last so it stays above the buttons.
            this.cursor.Render(e);
        }

        private void resumeButton_Pressed(object sender, EventArgs e)
        {
            Game.Phase = this.gamePhase;
            this.gamePhase.PausePostProcess();
        }

        private void titleButton_Pressed(object sender, EventArgs e)
        {
            this.field.Sweep();
            // The same field and cursor are passed on, so the swept squares and the pointer carry
            // over into the WaitPhase and TitlePhase.
            Game.Phase = new WaitPhase(this.field, this.cursor, 20, new TitlePhase(this.field, this.cursor));
        }
    }
}
