/*
 * Adds a velocity to a positioned component: each update adds Velocity's X and Y to Location. The
 * move goes through the Location setter, so overrides of that setter see every step.
 */
using System.Drawing;
using SdlDotNet.Core;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal abstract class MovableComponent : ExistsComponent
    {
        public MovableComponent()
        {
            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e)
                        {
                            Location =
                                new PointF(Location.X + Velocity.X,
                                           Location.Y + Velocity.Y);
                        };
        }

        public Vector Velocity { get; set; }
    }
}
