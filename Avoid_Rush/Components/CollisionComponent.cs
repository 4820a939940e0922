/*
 * Gives a movable component a collision rectangle, stored relative to its location, and tests
 * whether two such components overlap in screen coordinates. The absolute rectangle is cached and
 * rebuilt only when needed: setting Location or Collision clears a flag, and the next read of
 * AbsoluteCollision recomputes the rectangle.
 */
using System.Drawing;

namespace Avoid_Rush.Components
{
    internal abstract class CollisionComponent : MovableComponent
    {
        /// <summary>
        /// False whenever the cached absolute rectangle may be stale. It starts false, so the first
        /// read computes the rectangle.
        /// </summary>
        private bool collisionUpdated;
        private RectangleF _collision;
        private RectangleF _absoluteCollision;

        public override PointF Location
        {
            get { return base.Location; }
            set
            {
                base.Location = value;
                collisionUpdated = false;
            }
        }

        protected RectangleF Collision
        {
            get { return _collision; }
            set
            {
                _collision = value;
                collisionUpdated = false;
            }
        }

        private RectangleF AbsoluteCollision
        {
            get
            {
                if (!collisionUpdated)
                {
                    _absoluteCollision.Size = Collision.Size;
                    _absoluteCollision.Location =
                        new PointF(Location.X + Collision.X, Location.Y + Collision.Y);
                    collisionUpdated = true;
                }
                return _absoluteCollision;
            }
        }

        public bool IntersectsWith(CollisionComponent opponent)
        {
            return AbsoluteCollision.IntersectsWith(opponent.AbsoluteCollision);
        }
    }
}
