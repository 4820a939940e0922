/*
 * Update arguments for SdlDotNet games, adding nothing to the base type.
 */
namespace VelvaLin.GameFramework.SdlDotNet
{
    public class SdlDotNetUpdateEventArgs : UpdateEventArgs
    {
        public SdlDotNetUpdateEventArgs() : base() {}
    }
}
