/*
 * Player marker that chases the mouse cursor at a capped speed and can turn invincible. Each
 * update advances the shared counter, sets IsInvincible only while the primary button is held and
 * the indicator allows it, and then aims the velocity at the cursor. It also keeps the indicator
 * pinned to the cursor. Rendering draws a 5-pixel square in the cursor colour, swapped for a white
 * one on invincible frames where the counter reads 0. Charge only forwards to the indicator.
 */
namespace Avoid_Rush.Components
{
    using System.Drawing;
    using SdlDotNet.Core;
    using SdlDotNet.Graphics;
    using SdlDotNet.Input;
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;

    internal class Player : CollisionComponent
    {
        private const int SIZE = 5;
        /// <summary>
        /// One white surface is shared by every Player and built once in the static constructor.
        /// </summary>
        private static Surface invincibleSurface;

        static Player()
        {
            invincibleSurface = new Surface(SIZE, SIZE);
            invincibleSurface.Fill(Color.White);
        }

        private Surface surface;
        /// <summary>
        /// Caps the distance moved per update; with a ratio of 2 the cap is 10.
        /// </summary>
        private readonly int MAX_SPEED = SIZE * Program.WORKING_SPEED_RATIO;
        private Counter invincibleCounter;

        private Cursor cursor;
        private Indicator indicator;

        public Player(Cursor cursor, Indicator indicator)
        {
            surface = new Surface(SIZE, SIZE);
            surface.Fill(cursor.Color);

            // The hit box is 1 by 1, far smaller than the 5-pixel square that is drawn.
            Collision = new RectangleF(0f, 0f, 1f, 1f);
            Location = SdlMouse.Location;

            invincibleCounter = new Counter(2, 3);

            this.cursor = cursor;
            this.indicator = indicator;

            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(Player_UpdateRequested);
            RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(Player_RenderRequested);
        }

        public bool IsInvincible { get; private set; }

        private void Player_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            invincibleCounter.Update(e);
            // Holding the button uses the indicator on every update for as long as CanUse stays
            // true, so invincibility lasts only while the indicator allows it.
            IsInvincible = SdlMouse.GetButtonState(MouseButton.PrimaryButton) != 0 && indicator.CanUse;
            if (IsInvincible)
            {
                indicator.Use();
            }
            indicator.Location = cursor.Location;

            // Points straight from the player to the cursor. If the cursor is 30 away and
            // MAX_SPEED is 10, the length is cut to 10; a nearer cursor is reached in one step.
            Vector velocity = new Vector(this.Location, cursor.Location);
            if (MAX_SPEED < velocity.Length)
            {
                velocity.Length = MAX_SPEED;
            }
            Velocity = velocity;
        }

        private void Player_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            // SIZE / 2 is integer 2, so the square is offset by 2 rather than 2.5 to centre it on
            // Location.
            PointF location = new PointF(
                Location.X - SIZE / 2, Location.Y - SIZE / 2);

            if (IsInvincible && invincibleCounter.Value == 0)
            {
                e.Screen.Blit(invincibleSurface, Point.Round(location));
            }
            else
            {
                e.Screen.Blit(surface, Point.Round(location));
            }
        }

        public void Charge()
        {
            indicator.Charge();
        }
    }
}
