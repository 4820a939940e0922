// Stands in for SDL.NET (namespace SdlDotNet.Input), which no package registry serves here:
// only the members Avoid Rush calls, doing the work through Tao.Sdl over SDL 1.2.
using System;
using System.Drawing;
using Tao.Sdl;

namespace SdlDotNet.Input
{
    /// <summary>SDL's key symbols.</summary>
    public enum Key
    {
        Escape = Sdl.SDLK_ESCAPE
    }

    /// <summary>SDL's mouse button numbers.</summary>
    public enum MouseButton
    {
        PrimaryButton = Sdl.SDL_BUTTON_LEFT
    }

    public class KeyboardEventArgs : EventArgs
    {
        internal KeyboardEventArgs(Key key)
        { Key = key; }

        public Key Key { get; private set; }
    }

    public class MouseButtonEventArgs : EventArgs
    {
        internal MouseButtonEventArgs(MouseButton button)
        { Button = button; }

        public MouseButton Button { get; private set; }
    }

    public static class Mouse
    {
        public static bool ShowCursor
        {
            set { Sdl.SDL_ShowCursor(value ? Sdl.SDL_ENABLE : Sdl.SDL_DISABLE); }
        }

        public static Point MousePosition
        {
            get
            {
                int x, y;
                Sdl.SDL_GetMouseState(out x, out y);
                return new Point(x, y);
            }
            set { Sdl.SDL_WarpMouse((short)value.X, (short)value.Y); }
        }
    }
}
