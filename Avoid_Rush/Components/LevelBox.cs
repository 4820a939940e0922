/*
 * Information box labelled "level" whose shown Value is refreshed from the Level number on each
 * update request.
 */
namespace Avoid_Rush.Components
{
    using VelvaLin.GameFramework;
    using VelvaLin.GameFramework.SdlDotNet;

    internal class LevelBox : InformationBox
    {
        public LevelBox()
            : base("level")
        {
            UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(LevelBox_UpdateRequested);
        }

        /// <summary>
        /// Written by GamePlayPhase from elapsed time; the text only changes at the next update
        /// request.
        /// </summary>
        public int Level { get; set; }

        private void LevelBox_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            Value = Level.ToString();
        }
    }
}
