/*
 * A solid square of one color that can move and collide, drawn centered on its location. The
 * constructor fills an SDL surface once and registers a render handler that blits that surface
 * every frame. Dispose releases the surface.
 */
using System;
using System.Drawing;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal class ColorSquare : CollisionComponent, IDisposable
    {
        private readonly Surface surface;

        public ColorSquare(int size, Color color, byte alpha)
        {
            surface = new Surface(size, size);
            surface.Fill(color);
            surface.AlphaBlending = (alpha != 255);
            surface.Alpha = alpha;
            surface.Transparent = false;

            // Moves the drawing back by half the side on both axes, so Location is the square's
            // center. For example, size 20 gives an offset of (-10, -10).
            RenderOffset = new Size(-size / 2, -size / 2);

            RenderRequested +=
                delegate (SdlDotNetRenderEventArgs e)
                        {
                            PointF renderLocation = PointF.Add(Location, RenderOffset);
                            e.Screen.Blit(surface, Point.Round(renderLocation));
                        };
        }

        public ColorSquare(int size, Color color)
            : this(size, color, 255)
        {
        }

        protected Size RenderOffset { get; private set; }

        public void Dispose()
        {
            surface.Dispose();
        }
    }
}
