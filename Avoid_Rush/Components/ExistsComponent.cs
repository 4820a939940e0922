/*
 * Base for components that have a screen position, held in a point property that subclasses may
 * override.
 */
using System.Drawing;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal abstract class ExistsComponent : Component
    {
        public virtual PointF Location { get; set; }
    }
}
