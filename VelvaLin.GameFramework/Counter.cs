namespace VelvaLin.GameFramework
{
    /// <summary>
    /// Counts frames: <see cref="Value"/> steps through 0..Cycle-1 once every
    /// framesPerStep frames and wraps.
    /// </summary>
    public class Counter
    {
        int frames;
        int framesPerStep;

        public Counter(int cycle) : this(cycle, 1) {}

        public Counter(int cycle, int framesPerStep)
        {
            Cycle = cycle;
            Increment = 1;
            this.framesPerStep = framesPerStep;
        }

        public int Cycle { get; set; }
        public int Increment { get; set; }
        public int Value { get { return frames / framesPerStep; } }

        /// <summary>
        /// Cycle 4 with framesPerStep 15 moves Value through 0..3, one step per 15 frames, back to
        /// 0 after 60. A Cycle or framesPerStep of 0 throws DivideByZeroException, and a negative
        /// sum gives a negative remainder.
        /// </summary>
        public void Update(UpdateEventArgs e)
        { frames = (frames + Increment) % (Cycle * framesPerStep); }
    }
}
