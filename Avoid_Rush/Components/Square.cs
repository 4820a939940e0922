/*
 * Rectangular obstacle whose collision box has the square's size, shifted by the base RenderOffset
 * so hits line up with the drawn area. The public constructor makes an opaque dark grey one.
 */
namespace Avoid_Rush.Components
{
    using System.Drawing;

    class Square : ColorSquare
    {
        protected Square(int size, Color color, byte alpha)
            : base(size, color, alpha)
        {
            RectangleF rectangle = new RectangleF(0, 0, size, size);
            // Without this offset the hit box would sit at the origin instead of where the square
            // is drawn.
            rectangle.Offset(RenderOffset.Width, RenderOffset.Height);
            Collision = rectangle;
        }

        public Square(int size) : this(size, Color.FromArgb(39, 39, 39), 255)
        {
            
        }
    }
}
