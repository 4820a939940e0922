using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using Avoid_Rush.Phases;
using SdlDotNet.Core;
using Tao.Sdl;
using VelvaLin.GameFramework.SdlDotNet;
using Xunit;

// SDL has one screen a process: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
            // Same setup as the test's domain, so the new domain loads the game and test
            // assemblies from the same base directory.
            AppDomain domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Body is serializable, so it is copied into the new domain together with the
                // delegate it carries.
                domain.DoCallBack(new Body { Run = body }.RunReported);
            }
            finally
            {
                // Unloaded even when the body fails, so the statics Main set never reach the next
                // test.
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
                    // Only what escapes body is flattened to text; Assert.Throws inside body still
                    // sees the real exception type.
                    throw new Exception(e.ToString());
                }
            }
        }

        /// <summary>
        /// Starts the program with args and steps through script, one step a frame before the game's own
        /// update (a step that yields n waits n frames), until it ends; then Game.Quit ends the run.
        /// </summary>
        public static void Play(string[] args, IEnumerable script)
        {
            // Set before Main, so SDL starts with no real display.
            Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
            IEnumerator steps = script.GetEnumerator();
            int frame = 0, wait = 1; // the first frame sets the video mode
            Events.Tick += delegate
                {
                    // Counts every tick, waits included, so a wait loop that never ends fails
                    // instead of hanging the run.
                    if (++frame > 1200)
                        throw new TimeoutException("the script ran for 1200 frames");
                    // Post-decrement: after a step yields n, wait is n - 1, so the next step runs
                    // n frames later. Yielding 2 skips one tick and runs on the one after it.
                    if (wait-- > 0)
                        return;
                    if (steps.MoveNext())
                        wait = (steps.Current as int? ?? 1) - 1;
                    else
                        Game.Quit();
                };
            try
            {
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                               .Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the reflection wrapper so tests see Main's own exception, such as the
                // FormatException of a bad option.
                throw e.InnerException;
            }
        }

        /// <summary>An event pushed in one step reaches the game's update in the next.</summary>
        public static IEnumerable Click(int x, int y)
        {
            MoveMouse(x, y);
            MouseButton(true);
            yield return 2;
            MouseButton(false);
            yield return 2;
        }

        public static IEnumerable PressEscape()
        {
            Key(true, Sdl.SDLK_ESCAPE);
            yield return 1;
            Key(false, Sdl.SDLK_ESCAPE);
            yield return 1;
        }

        /// <summary>From the title: the start button, then the countdown with the cursor on the player.</summary>
        public static IEnumerable StartGame()
        {
            foreach (object step in Click(400, 341))
                yield return step;
            MoveMouse(400, 250);
            while (!(Game.Phase is GamePlayPhase))
                yield return 1;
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
            // Fields of SDL 1.2's SDL_Surface: flags, then the format pointer, w and h, then
            // pitch. With 8-byte pointers, pitch is at 24 and pixels at 32; with 4-byte pointers,
            // at 16 and 20.
            int pitch = Marshal.ReadInt16(screen, 2 * IntPtr.Size + 8);
            IntPtr pixels = Marshal.ReadIntPtr(screen, 3 * IntPtr.Size + 8);
            // Pitch is bytes per row and each pixel is 4 bytes. With a pitch of 3200, pixel (20,
            // 290) is at 290 * 3200 + 80 = 928080.
            int rgb = Marshal.ReadInt32(pixels, y * pitch + x * 4);
            // The top byte is dropped and the three-argument FromArgb gives alpha 255, so results
            // compare equal to Color.FromArgb(r, g, b).
            return Color.FromArgb(rgb >> 16 & 0xFF, rgb >> 8 & 0xFF, rgb & 0xFF);
        }

        /// <summary>A field of an object, private or inherited.</summary>
        public static T Get<T>(object target, string name)
        {
            // Walks the base types, because GetField does not return private fields declared in a
            // base class.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            // A misspelt name throws rather than giving default(T).
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
