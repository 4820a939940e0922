// Stands in for SDL.NET (namespace SdlDotNet.Graphics.Primitives), which no package registry
// serves here: the shapes Avoid Rush draws; Surface.Draw renders them with SDL_gfx.
using System.Drawing;

namespace SdlDotNet.Graphics.Primitives
{
    public struct Line
    {
        public Line(Point point1, Point point2) : this()
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point Point1 { get; set; }
        public Point Point2 { get; set; }
    }

    public struct Circle
    {
        public Circle(Point center, short radius) : this()
        {
            Center = center;
            Radius = radius;
        }

        public Point Center { get; set; }
        public short Radius { get; set; }
    }

    /// <summary>A pie from StartingAngle to EndingAngle, in degrees clockwise from the X axis.</summary>
    public struct Pie
    {
        public Pie(Point center, short radius, short startingAngle, short endingAngle) : this()
        {
            Center = center;
            Radius = radius;
            StartingAngle = startingAngle;
            EndingAngle = endingAngle;
        }

        public Point Center { get; set; }
        public short Radius { get; set; }
        public short StartingAngle { get; set; }
        public short EndingAngle { get; set; }
    }
}
