/*
 * Shows elapsed time as mm:ss.cc, measured from Environment.TickCount in milliseconds. While
 * disabled, the current tick stops advancing. Re-enabling moves the start forward by the gap, so
 * paused time is not counted.
 */
using System;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;


namespace Avoid_Rush.Components
{
    class TimeBox : InformationBox
    {
        private int startTick;
        private int currentTick;

        private bool _enabled;


        public TimeBox() : base("time")
        {
            this.startTick = Environment.TickCount;
            this.currentTick = this.startTick;


            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.TimeBox_UpdateRequested);
        }


        public TimeSpan Time
        {
            get
            {
                return new TimeSpan(0, 0, 0, 0, this.currentTick - this.startTick);
            }
            set
            {
                this.startTick = this.currentTick - (int)value.TotalMilliseconds;
            }
        }


        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;

                if (value)
                {   // "有効"に設定している
                    // If the tick was frozen at 10000 and the box is enabled at 15000, startTick
                    // moves forward by 5000.
                    this.startTick += Environment.TickCount - this.currentTick;
                }
            }
        }


        private void TimeBox_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            if (this.Enabled)
            {
                this.currentTick = Environment.TickCount;
            }

            // Milliseconds / 10 gives hundredths, so 83456 ms shows as 01:23.45. Minutes is the
            // TimeSpan component, so it restarts after 59.
            this.Value = String.Format("{0:00}:{1:00}.{2:00}", this.Time.Minutes, this.Time.Seconds, this.Time.Milliseconds / 10);
        }


        public void Reset()
        {
            this.startTick = this.currentTick;
        }
    }
}
