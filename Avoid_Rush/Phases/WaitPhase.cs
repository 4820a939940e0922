/*
 * Pauses for a number of frames while the field and cursor keep updating and drawing, then
 * switches the game to the phase it was given.
 */
using Avoid_Rush.Components;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Phases
{
    internal class WaitPhase : Phase
    {
        private int frames;
        private Phase phase;

        public WaitPhase(Field field, Cursor cursor, int frames, Phase phase)
            : base(field, cursor)
        {
            this.frames = frames / Program.WORKING_SPEED_RATIO;
            this.phase = phase;

            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e)
                        {
                            // The check comes before the decrement. With frames 15, the switch is
                            // requested on the 16th update, and that update still advances the
                            // field and cursor once more.
                            if (this.frames <= 0)
                            {
                                Game.Phase = this.phase;
                            }
                            field.Update(e);
                            cursor.Update(e);

                            this.frames--;
                        };
            RenderRequested +=
                delegate (SdlDotNetRenderEventArgs e)
                        {
                            field.Render(e);
                            cursor.Render(e);
                        };
        }
    }
}
