/*
 * Draws the player's mouse cursor as a translucent, spinning sprite that follows the mouse. A
 * static constructor builds fifteen rotation masks and a faint shadow set once, and each instance
 * colors the masks into its own frames. Each update copies the mouse position and advances a
 * counter that picks the frame. Each render draws the shadow frame and then the colored frame at
 * the same point.
 */
using System.Drawing;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal class Cursor : ExistsComponent
    {
        private const int ANGLE_DIVIDE = 15;
        private const int CURSOR_ALPHA = 160;

        private static Surface[] maskSurfaces;
        private static Surface[] subSurfaces;
        private static Size renderOffset;

        /// <summary>
        /// Rotations step by 6 degrees, so the masks cover 0 to 84 degrees. Each rotated image is
        /// pasted centered into a canvas one pixel larger than the unrotated image, and the mask's
        /// white pixels are keyed out.
        /// </summary>
        static Cursor()
        {
            Surface cursorSurface = new Surface(Properties.Resources.Cursor);
            maskSurfaces = new Surface[ANGLE_DIVIDE];
            for (int i = 0; i < ANGLE_DIVIDE; i++)
            {
                Surface cursorSurfaceRot =
                    cursorSurface.CreateRotatedSurface(6 * i, false);
                Point offset =
                    new Point(-(cursorSurfaceRot.Width - cursorSurface.Width) / 2,
                              -(cursorSurfaceRot.Height - cursorSurface.Height) / 2);
                Surface maskSurface =
                    new Surface(cursorSurface.Width + 1, cursorSurface.Height + 1);
                maskSurface.Blit(cursorSurfaceRot, offset);
                cursorSurfaceRot.Dispose();
                maskSurface.Transparent = true;
                maskSurface.TransparentColor = Color.White;
                maskSurfaces[i] = maskSurface;
            }
            renderOffset =
                new Size(-cursorSurface.Width / 2, -cursorSurface.Height / 2);
            cursorSurface.Dispose();

            subSurfaces = new Surface[ANGLE_DIVIDE];
            for (int i = 0; i < ANGLE_DIVIDE; i++)
            {
                // Each shadow frame copies the mask seven steps ahead, wrapping round, so frame 10
                // uses mask 2. Black is keyed out and the rest is drawn at alpha 80.
                subSurfaces[i] = new Surface(maskSurfaces[(i + 7) % ANGLE_DIVIDE]);
                subSurfaces[i].Transparent = true;
                subSurfaces[i].TransparentColor = Color.Black;
                subSurfaces[i].AlphaBlending = true;
                subSurfaces[i].Alpha = 80;
            }
        }

        /// <summary>
        /// With WORKING_SPEED_RATIO 2 this becomes 1 frame per angle, so the spin keeps the same
        /// speed in time at half the frame rate.
        /// </summary>
        private readonly int FRAME_PER_ANGLE = 2 / Program.WORKING_SPEED_RATIO;
        private Surface[] surfaces;
        private Counter animationCounter;

        public Cursor(Color color)
        {
            surfaces = new Surface[ANGLE_DIVIDE];
            for (int i = 0; i < ANGLE_DIVIDE; i++)
            {
                Surface surface = new Surface(maskSurfaces[i].Size);
                // The fill shows through the mask's keyed-out white, and the black that the mask
                // paints is then keyed out. Opaque black would vanish under that key, so it is
                // filled as white and inverted afterwards, and white is keyed out instead.
                surface.Fill((color != Color.FromArgb(255, Color.Black))
                        ? color
                        : Color.White);
                surface.Blit(maskSurfaces[i]);
                surface.Transparent = true;
                surface.TransparentColor = Color.Black;
                surface.AlphaBlending = true;
                surface.Alpha = CURSOR_ALPHA;
                if (color == Color.FromArgb(255, Color.Black))
                {
                    surface.InvertColors();
                    surface.TransparentColor = Color.White;
                }

                surfaces[i] = surface;
            }
            Color = color;
            // Its Value indexes both the shadow array and the colored frame array.
            animationCounter = new Counter(surfaces.Length, FRAME_PER_ANGLE);

            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e)
                        {
                            Location = SdlMouse.Location;
                            animationCounter.Update(e);
                        };
            RenderRequested +=
                delegate (SdlDotNetRenderEventArgs e)
                        {
                            PointF renderLocation = PointF.Add(Location, renderOffset);
                            e.Screen.Blit(subSurfaces[animationCounter.Value],
                                          Point.Round(renderLocation));
                            e.Screen.Blit(surfaces[animationCounter.Value],
                                          Point.Round(renderLocation));
                        };
        }

        public Color Color { get; private set; }
    }
}
