/*
 * Render arguments carrying the off-screen buffer surface that each frame is drawn into.
 */
using SdlDotNet.Graphics;

namespace VelvaLin.GameFramework.SdlDotNet
{
    public class SdlDotNetRenderEventArgs : RenderEventArgs
    {
        public SdlDotNetRenderEventArgs(Surface screen)
        {
            Screen = screen;
        }

        public Surface Screen { get; private set; }
    }
}
