/*
 * Fixes the generic phase base to the SdlDotNet argument types.
 */
namespace VelvaLin.GameFramework.SdlDotNet
{
    public abstract class Phase : Phase<SdlDotNetUpdateEventArgs,
                                        SdlDotNetRenderEventArgs>
    {

    }
}
