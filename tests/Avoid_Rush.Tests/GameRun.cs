using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using SdlDotNet.Core;
using Tao.Sdl;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Tests
{
    /// <summary>
    /// Plays Program.Main under SDL's dummy video driver. Each game runs in an AppDomain of its own,
    /// since Main sets statics (the options, the Game) that hold for the whole process.
    /// </summary>
    internal static class GameRun
    {
        /// <summary>Runs body in a fresh AppDomain; body must capture nothing.</summary>
        public static void Isolated(CrossAppDomainDelegate body)
        {
            AppDomain domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(new Body { Run = body }.RunReported);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>xunit's exceptions cross no AppDomain: their text does.</summary>
        [Serializable]
        class Body
        {
            public CrossAppDomainDelegate Run;

            public void RunReported()
            {
                try
                {
                    Run();
                }
                catch (Exception e)
                {
                    throw new Exception(e.ToString());
                }
            }
        }

        /// <summary>
        /// Starts the program with args and calls script with each frame's number before the game's own
        /// update, until it returns false; then Game.Quit ends the run after that frame.
        /// </summary>
        public static void Play(string[] args, Func<int, bool> script)
        {
            Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
            int frame = 0;
            Events.Tick += delegate
                {
                    if (!script(frame++))
                        Game.Quit();
                };
            try
            {
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                               .Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static void MoveMouse(int x, int y)
        { Sdl.SDL_WarpMouse((short)x, (short)y); }

        public static void MouseButton(bool down)
        {
            Sdl.SDL_Event e = new Sdl.SDL_Event();
            e.type = e.button.type = (byte)(down ? Sdl.SDL_MOUSEBUTTONDOWN : Sdl.SDL_MOUSEBUTTONUP);
            e.button.button = Sdl.SDL_BUTTON_LEFT;
            Sdl.SDL_PushEvent(out e);
        }

        public static void Key(bool down, int key)
        {
            Sdl.SDL_Event e = new Sdl.SDL_Event();
            e.type = e.key.type = (byte)(down ? Sdl.SDL_KEYDOWN : Sdl.SDL_KEYUP);
            e.key.keysym.sym = key;
            Sdl.SDL_PushEvent(out e);
        }

        /// <summary>A pixel of the screen that SDL shows.</summary>
        public static Color ScreenPixel(int x, int y)
        {
            IntPtr screen = Sdl.SDL_GetVideoSurface();
            int pitch = Marshal.ReadInt16(screen, 2 * IntPtr.Size + 8);
            IntPtr pixels = Marshal.ReadIntPtr(screen, 3 * IntPtr.Size + 8);
            int rgb = Marshal.ReadInt32(pixels, y * pitch + x * 4);
            return Color.FromArgb(rgb >> 16 & 0xFF, rgb >> 8 & 0xFF, rgb & 0xFF);
        }

        /// <summary>A field of an object, private or inherited.</summary>
        public static T Get<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
