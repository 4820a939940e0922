namespace VelvaLin.GameFramework
{
    /// <summary>States returned by SdlMouse.GetButtonState: frames held, or 0.</summary>
    public static class ButtonState
    {
        /// <summary>
        /// A button that was just pressed also reads 0 until the next SdlMouse.Update counts it.
        /// </summary>
        public const int Released = 0;
    }
}
