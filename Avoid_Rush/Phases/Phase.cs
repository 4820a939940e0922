/*
 * Base for this game's phases. It holds the play field and the cursor, which one phase hands to
 * the next so both carry over between screens.
 */
using Avoid_Rush.Components;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Phases
{
    internal abstract class Phase : VelvaLin.GameFramework.SdlDotNet.Phase
    {
        protected Field field;
        protected Cursor cursor;

        public Phase(Field field, Cursor cursor)
        {
            this.field = field;
            this.cursor = cursor;
        }
    }
}
