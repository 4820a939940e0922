/*
 * Holds the moving squares on a full-screen field. Each update moves every square and drops those
 * that no longer overlap the field. Each render blends a translucent white layer over the screen
 * and then draws the squares. ChargeSquare instances are kept at the front of the list and counted
 * by squareIndex, and other squares are inserted just after them, so Add and the removal loop must
 * keep that count in step.
 */
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    class Field : CollisionComponent, IEnumerable<Square>
    {
        private const int BACKGROUND_ALPHA_BASE = 56;
        private static readonly int SWEEP_VELOCITY = 25 * Program.WORKING_SPEED_RATIO;

        private Surface backgroundSurface;
        private List<Square> squares;
        /// <summary>
        /// squareIndex is the number of ChargeSquare entries at the front of squares, which also
        /// makes it the insert position for ordinary squares.
        /// </summary>
        private int squareIndex;



        public Field()
        {
            this.backgroundSurface = new Surface(Game.Resolution);
            this.backgroundSurface.Fill(this.Color);
            this.backgroundSurface.Transparent = false;
            this.backgroundSurface.AlphaBlending = true;
            // The alpha grows with the speed ratio: a ratio of 1 gives 56 × 2 = 112. The product
            // is cast to a byte, so it stays in range only while the ratio is at most 3.
            this.backgroundSurface.Alpha = (byte)(BACKGROUND_ALPHA_BASE * (Program.WORKING_SPEED_RATIO + 1));
            

            this.Collision = new RectangleF(new PointF(), Game.Resolution);

            
            this.squares = new List<Square>();


            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.Field_UpdateRequested);
            this.RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(this.Field_RenderRequested);
        }



        public Color Color
        {
            get
            {
                return Color.White;
            }
        }



        private void Field_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            for (int i = 0; i < this.squares.Count; i++)
            {   // 四角形を操作
                this.squares[i].Update(e);

                // Removing at i shifts later items down, so i is stepped back to revisit the same
                // slot. A removed ChargeSquare also shrinks the front block count.
                if (!this.IntersectsWith(this.squares[i]))
                {
                    if (this.squares[i] is ChargeSquare)
                    {
                        this.squareIndex--;
                    }

                    this.squares[i].Dispose();
                    this.squares.RemoveAt(i);
                    i--;
                }
            }
        }

        private void Field_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            e.Screen.Blit(this.backgroundSurface);

            foreach (var square in this.squares)
            {
                square.Render(e);
            }
        }



        public void Add(Square square)
        {
            if (square is ChargeSquare)
            {
                this.squares.Insert(0, square);
                this.squareIndex++;
            }
            else
            {
                this.squares.Insert(this.squareIndex, square);
            }
        }

        public void Sweep()
        {
            foreach (var square in this.squares)
            {
                var velocity = square.Velocity;
                // Only the length changes, so each square keeps its heading; with a speed ratio of
                // 2 every square's speed becomes 50 until the update loop drops it.
                velocity.Length = SWEEP_VELOCITY;
                square.Velocity = velocity;
            }
        }


        #region IEnumerable<Square> メンバ

        IEnumerator<Square> IEnumerable<Square>.GetEnumerator()
        {
            foreach (Square square in this.squares)
            {
                yield return square;
            }
        }

        #endregion

        #region IEnumerable メンバ

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Square>)this).GetEnumerator();
        }

        #endregion
    }
}
