namespace VelvaLin.GameFramework.SdlDotNet
{
    /// <summary>
    /// Fixes the generic component base to the SdlDotNet update and render argument types.
    /// </summary>
    public abstract class Component : Component<SdlDotNetUpdateEventArgs,
                                                SdlDotNetRenderEventArgs>
    {

    }
}
