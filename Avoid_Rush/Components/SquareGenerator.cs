/*
 * Spawns squares at random into a Field. On each update a counter is advanced, and whenever its
 * value is zero a new square is built and handed to Field.Add, with a random size, a random
 * position across the lane and a random speed. The size, speed and range properties check one
 * another when set, so they must be assigned in an order that keeps every check true. Direction
 * picks whether squares cross the screen sideways or up and down.
 */
using System;
using System.Drawing;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Core;
using SdlDotNet.Input;


namespace Avoid_Rush.Components
{
    public enum Direction
    {
        Horizontal, Vertical
    }


    class SquareGenerator : Component
    {
        private Field field;
        private Counter frameCounter;
    
        private int _minSize;
        private int _maxSize;

        private float _minSpeed;
        private float _maxSpeed;

        private int _rangeMin;
        private int _rangeMax;



        public SquareGenerator(Field field)
        {
            this.field = field;


            // The counter advances by the speed ratio on each update, and Interval sets its cycle.
            this.frameCounter = new Counter(1);
            this.frameCounter.Increment = Program.WORKING_SPEED_RATIO;


            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.SquareGenerator_UpdateRequested);
        }


        public int Interval
        {
            get
            {
                return this.frameCounter.Cycle;
            }
            set
            {
                if (value <= 0)
                {
                    throw new FormatException("インターバルは0より大きい必要があります");
                }

                this.frameCounter.Cycle = value;
            }
        }

        public Direction Direction
        {
            get;
            set;
        }

        public int MinSize
        {
            get
            {
                return this._minSize;
            }
            set
            {
                // All limits start at zero, so the order of assignment matters. Setting RangeMax =
                // 480, then MaxSize = 50, then MinSize = 10 passes every check, while setting
                // MinSize first throws because MaxSize is still 0.
                if (value <= 0)
                {
                    throw new FormatException("最小サイズは0以上である必要があります");
                }
                else if (this.MaxSize < value)
                {
                    throw new FormatException("最小サイズは最大サイズより小さい必要があります");
                }

                this._minSize = value;
            }
        }

        public int MaxSize
        {
            get
            {
                return this._maxSize;
            }
            set
            {
                if (value < this.MinSize)
                {
                    throw new FormatException("最大サイズは最小サイズより大きい必要があります");
                }
                else if (this.RangeMax - this.RangeMin < value)
                {
                    throw new FormatException("最大サイズは範囲より小さい必要があります");
                }

                this._maxSize = value;
            }
        }

        public float MinSpeed
        {
            get
            {
                return this._minSpeed;
            }
            set
            {
                // MaxSpeed has to be set before MinSpeed for the same reason, since MaxSpeed
                // starts at 0.
                if (value <= 0.0f)
                {
                    throw new FormatException("最低速度は0より大きい必要があります");
                }
                else if (this.MaxSpeed < value)
                {
                    throw new FormatException("最低速度は最高速度より小さい必要があります");
                }

                this._minSpeed = value;
            }
        }

        public float MaxSpeed
        {
            get
            {
                return this._maxSpeed;
            }
            set
            {
                if (value < this.MinSpeed)
                {
                    throw new FormatException("最高速度は最低速度より大きい必要があります");
                }

                this._maxSpeed = value;
            }
        }

        public int RangeMin
        {
            get
            {
                return this._rangeMin;
            }
            set
            {
                if (this.RangeMax < value)
                {
                    throw new FormatException("範囲の最小値は最大値より小さい必要があります");
                }
                else if (this.RangeMax - value < this.MaxSize)
                {
                    throw new FormatException("範囲は最大サイズより広い必要があります");
                }

                this._rangeMin = value;
            }
        }

        public int RangeMax
        {
            get
            {
                return this._rangeMax;
            }
            set
            {
                if (value < this.RangeMin)
                {
                    throw new FormatException("範囲の最大値は最小値より大きい必要があります");
                }
                else if (value - this.RangeMin < this.MaxSize)
                {
                    throw new FormatException("範囲は最大サイズより広い必要があります");
                }

                this._rangeMax = value;
            }
        }
        


        private void SquareGenerator_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            this.frameCounter.Update(e);


            if (this.frameCounter.Value == 0)
            {
                this.field.Add(this.GetSquare());
            }
        }

        private Square GetSquare()
        {
            int size = StaticRandom.Get(this.MinSize, this.MaxSize);
            // The centre coordinate is kept half a size inside each end of the range, so the whole
            // square lies between RangeMin and RangeMax.
            int coordinate = StaticRandom.Get(this.RangeMin + size / 2, this.RangeMax - size / 2);
            // Speed is a uniform pick between MinSpeed and MaxSpeed, then scaled by the speed
            // ratio.
            float speed = (float)(this.MinSpeed + StaticRandom.GetDouble() * (this.MaxSpeed - this.MinSpeed));
            speed *= Program.WORKING_SPEED_RATIO;

            var velocity = new Vector(speed, 0.0f, 0.0f);
            // The vector starts pointing along +X. Adding 180 times a random value reverses it
            // when that value is 1, and Vertical turns it a further 90 degrees.
            velocity.DirectionDeg += 180 * StaticRandom.Get(2);

            if (this.Direction == Direction.Vertical)
            {
                velocity.DirectionDeg += 90.0f;
            }
            

            Point location = default(Point);

            // After a 90 degree turn the X component is a tiny float rather than exactly zero, so
            // it is truncated to int before the test. A speed of 3 turned to vertical gives an X
            // far below 1 and so takes the vertical branch.
            if ((int)velocity.X != 0)
            {
                location.Y = coordinate;

                if (velocity.X < 0)
                {
                    // A square moving left starts half its size past the right edge, and one
                    // moving right starts half its size before the left edge, so it enters from
                    // off screen.
                    location.X = Game.Resolution.Width + size / 2;
                }
                else
                {
                    location.X = -size / 2;
                }
            }
            else
            {
                location.X = coordinate;

                // Vertical movement uses the bottom and top edges the same way.
                if (velocity.Y < 0)
                {
                    location.Y = Game.Resolution.Height + size / 2;
                }
                else
                {
                    location.Y = -size / 2;
                }
            }


            return new Square(size)
            {
                Location = location,
                Velocity = velocity,
            };
        }
    }
}
