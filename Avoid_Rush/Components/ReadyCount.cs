/*
 * Counts down 3, 2, 1 and then shows start, advancing one step every FRAME_PER_COUNT updates while
 * IsRunning is true. Location forwards to whichever text is current, so a position that is set
 * applies only to the text shown at that moment.
 */
using System.Drawing;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal class ReadyCount : ExistsComponent
    {
        private const int COUNT_LENGTH = 3;

        private readonly int FRAME_PER_COUNT = 60 / Program.WORKING_SPEED_RATIO;
        private int frameCount;
        private StaticText[] countText;

        public ReadyCount(Color color)
        {
            countText = new StaticText[COUNT_LENGTH + 1];
            countText[0] = new StaticText("start", 5, color);
            for (int i = 1; i <= COUNT_LENGTH; i++)
            {
                countText[i] = new StaticText(i.ToString(), 5, color);
            }

            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e)
                        {
                            if (IsRunning)
                            {
                                frameCount++;
                            }
                        };
            RenderRequested += delegate (SdlDotNetRenderEventArgs e) {CurrentText.Render(e); };
        }

        public bool IsRunning
        {
            // At 60 frames per count this stays true while frameCount is below 239. The last
            // increment sets frameCount to 239, and Count stays 0 (start) from frameCount 180
            // onward.
            get { return frameCount < (FRAME_PER_COUNT * (COUNT_LENGTH + 1) - 1); }
        }

        public StaticText CurrentText
        {
            get { return countText[Count]; }
        }

        public int Count
        {
            // frameCount 0 to 59 gives 3, 60 to 119 gives 2, and 120 to 179 gives 1. Index 0 holds
            // the start text.
            get { return (COUNT_LENGTH - frameCount / FRAME_PER_COUNT); }
        }

        public override PointF Location
        {
            get { return CurrentText.Location; }
            set { CurrentText.Location = value; }
        }
    }
}
