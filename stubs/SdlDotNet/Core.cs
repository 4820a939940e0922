// Stands in for SDL.NET (namespace SdlDotNet.Core), which no package registry serves here:
// only the members Avoid Rush calls, doing the work through Tao.Sdl over SDL 1.2.
using System;
using System.Drawing;
using SdlDotNet.Input;
using Tao.Sdl;

namespace SdlDotNet.Core
{
    /// <summary>
    /// Runs the SDL 1.2 event loop through Tao.Sdl: Run raises the key, mouse-button and quit
    /// events from polled SDL events, and fires Tick at TargetFps until QuitApplication is called.
    /// Vector converts between x/y and a length with a direction in degrees. TickEventArgs carries
    /// no data in this stub, unlike SDL.NET, whose tick arguments report the elapsed time and the
    /// frame rate.
    /// </summary>
    public class TickEventArgs : EventArgs
    {
    }

    public class QuitEventArgs : EventArgs
    {
    }

    public static class Events
    {
        static bool quitRequested;

        static Events()
        {
            Sdl.SDL_Init(Sdl.SDL_INIT_VIDEO);
            TargetFps = 60;
        }

        public static event EventHandler<TickEventArgs> Tick;
        public static event EventHandler<QuitEventArgs> Quit;
        public static event EventHandler<KeyboardEventArgs> KeyboardDown;
        public static event EventHandler<KeyboardEventArgs> KeyboardUp;
        public static event EventHandler<MouseButtonEventArgs> MouseButtonDown;
        public static event EventHandler<MouseButtonEventArgs> MouseButtonUp;

        public static int TargetFps { get; set; }
        public static int Fps { get; private set; }

        /// <summary>Pumps SDL's events and raises Tick at TargetFps until QuitApplication.</summary>
        public static void Run()
        {
            quitRequested = false;
            int second = Sdl.SDL_GetTicks(), frames = 0;
            double next = second;
            while (!quitRequested)
            {
                Sdl.SDL_Event e;
                while (Sdl.SDL_PollEvent(out e) != 0)
                    Dispatch(e);

                int now = Sdl.SDL_GetTicks();
                if (now < next)
                {
                    Sdl.SDL_Delay(1);
                    continue;
                }
                next = Math.Max(next + 1000.0 / TargetFps, now - 100);
                if (now - second >= 1000)
                {
                    Fps = frames;
                    frames = 0;
                    second = now;
                }
                frames++;
                if (Tick != null)
                    Tick(null, new TickEventArgs());
            }
        }

        static void Dispatch(Sdl.SDL_Event e)
        {
            switch (e.type)
            {
                case Sdl.SDL_KEYDOWN:
                    Raise(KeyboardDown, new KeyboardEventArgs((Key)e.key.keysym.sym));
                    break;
                case Sdl.SDL_KEYUP:
                    Raise(KeyboardUp, new KeyboardEventArgs((Key)e.key.keysym.sym));
                    break;
                case Sdl.SDL_MOUSEBUTTONDOWN:
                    Raise(MouseButtonDown, new MouseButtonEventArgs((MouseButton)e.button.button));
                    break;
                case Sdl.SDL_MOUSEBUTTONUP:
                    Raise(MouseButtonUp, new MouseButtonEventArgs((MouseButton)e.button.button));
                    break;
                case Sdl.SDL_QUIT:
                    Raise(Quit, new QuitEventArgs());
                    break;
            }
        }

        static void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
                handler(null, e);
        }

        public static void Close()
        { Sdl.SDL_Quit(); }

        public static void QuitApplication()
        { quitRequested = true; }
    }

    public struct Vector
    {
        public Vector(float x, float y, float z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector(PointF from, PointF to) : this(to.X - from.X, to.Y - from.Y, 0) {}

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public float Length
        {
            get { return (float)Math.Sqrt(X * X + Y * Y); }
            set { SetPolar(value, DirectionDeg); }
        }

        /// <summary>Degrees from the X axis towards the Y axis (clockwise on screen).</summary>
        public float DirectionDeg
        {
            get { return (float)(Math.Atan2(Y, X) * 180 / Math.PI); }
            set { SetPolar(Length, value); }
        }

        void SetPolar(float length, double degrees)
        {
            double radians = degrees * Math.PI / 180;
            X = (float)(length * Math.Cos(radians));
            Y = (float)(length * Math.Sin(radians));
        }
    }
}
