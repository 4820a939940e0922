/*
 * A static Game facade forwards every setting and Run/Quit to one SdlDotNetGame built in its
 * static constructor. Run hands control to SDL.NET's event loop. Each Tick refreshes the caption,
 * rebuilds the video mode if a video property changed, advances keyboard and mouse state, and runs
 * the base Update and Render on an off-screen buffer at the logical resolution. It then scales
 * that buffer onto the window. Quit only raises a flag that the tick honours after the frame is
 * shown.
 */
using System;
using System.Drawing;
using SdlDotNet.Core;
using Events = SdlDotNet.Core.Events;
using SdlDotNet.Graphics;

namespace VelvaLin.GameFramework.SdlDotNet
{
    public static class Game
    {
        static SdlDotNetGame game;

        static Game()
        {
            game = new SdlDotNetGame();
        }

        public static Phase Phase
        {
            // Yields null when the current phase is not an SdlDotNet Phase subclass.
            get { return game.Phase as Phase; }
            set { game.Phase = value; }
        }

        public static Size Resolution { get { return game.Resolution; }
                                        set { game.Resolution = value; } }
        public static int ScreenScale { get { return game.ScreenScale; }
                                        set { game.ScreenScale = value; } }
        public static bool Fullscreen { get { return game.Fullscreen; }
                                        set { game.Fullscreen = value; } }
        public static Icon WindowIcon { get { return game.WindowIcon; }
                                        set { game.WindowIcon = value; } }

        // These are really SdlDotNet-specific, but we'd like these properties to
        // behave like this even if the manager changes.
        public static string WindowCaption { get { return game.WindowCaption; }
                                             set { game.WindowCaption = value; } }
        public static bool ShowFpsOnCaption { get { return game.ShowFpsOnCaption; }
                                              set { game.ShowFpsOnCaption = value; } }
        public static int TargetFps { get { return game.TargetFps; }
                                      set { game.TargetFps = value; } }
        public static int RealFps { get { return game.RenderFps; } }
        
        public static void Run()
        { game.Run(); }

        public static void Quit()
        { game.Quit(); }
    }

    class SdlDotNetGame : Game<SdlDotNetUpdateEventArgs, SdlDotNetRenderEventArgs>
    {
        SdlDotNetUpdateEventArgs updateArgs;
        SdlDotNetRenderEventArgs renderArgs;

        /// <summary>
        /// bufferSurface is drawn at the logical resolution, while screenSurface is the window,
        /// ScreenScale times larger.
        /// </summary>
        Surface screenSurface, bufferSurface;

        /// <summary>
        /// Set by Quit and checked only at the end of a tick, so the frame in progress still
        /// finishes.
        /// </summary>
        bool quitRequested;
        /// <summary>
        /// Raised by the video property setters and cleared after VideoModeUpdate runs on the next
        /// tick.
        /// </summary>
        bool videoModeUpdated;

        public SdlDotNetGame()
            : base()
        {
            // Resolution and ScreenScale differ from their zero defaults here, so the first tick
            // always builds the surfaces and argument objects before anything uses them.
            Resolution = new Size(640, 480);
            ScreenScale = 1;
            Fullscreen = false;
            WindowCaption = "";
            TargetFps = 60;

            Events.Tick += Events_Tick;
            Events.Quit += Events_Quit;
        }

        #region Public members
        #region Video properties
        Size _resolution;
        public Size Resolution { get { return _resolution; }
                                 set { if (_resolution != value)
                                       {
                                           _resolution = value;
                                           videoModeUpdated = true;
                                       }
                                 } }

        int _screenScale;
        public int ScreenScale { get { return _screenScale; }
                                 set { if (_screenScale != value)
                                       {
                                           _screenScale = value;
                                           videoModeUpdated = true;
                                       }
                                 } }

        bool _fullscreen;
        public bool Fullscreen { get { return _fullscreen; }
                                 set { if (_fullscreen != value)
                                       {
                                           _fullscreen = value;
                                           videoModeUpdated = true;
                                       }
                                 } }

        Icon _windowIcon;
        public Icon WindowIcon { get { return _windowIcon; }
                                 // Icon defines no equality operator, so this compares references
                                 // and any new Icon instance triggers a rebuild.
                                 set { if (_windowIcon != value)
                                       {
                                           _windowIcon = value;
                                           videoModeUpdated = true;
                                       }
                                 } }
        #endregion

        #region SdlDotNet-only properties
        public string WindowCaption { get; set; }
        public bool ShowFpsOnCaption { get; set; }

        public int TargetFps { get { return Events.TargetFps; }
                               set { Events.TargetFps = value; } }
        public int RenderFps { get { return Events.Fps; } }
        #endregion
        #endregion

        #region SDL.NET event handling
        /// <summary>
        /// Runs one whole frame in this order: caption, video mode, input, update, render, present,
        /// then the quit check.
        /// </summary>
        void Events_Tick(object sender, TickEventArgs e)
        {
            // Update properties
            string titleStr = WindowCaption;
            if(ShowFpsOnCaption)
                titleStr = titleStr + String.Format(" (fps={0}/{1};)", RenderFps, TargetFps);
            Video.WindowCaption = titleStr;

            // Rebuilt before update and render so both draw into surfaces matching the current
            // settings.
            if(videoModeUpdated)
            {
                VideoModeUpdate();
                videoModeUpdated = false;
            }

            // Update managers
            SdlKeyboard.Update();
            // Input is advanced before base.Update so phases read this frame's held counts and
            // mouse position.
            SdlMouse.Update();

            // Update & render
            base.Update(updateArgs);
            base.Render(renderArgs);
            
            // At ScreenScale 2, the 640x480 buffer becomes a 1280x960 copy matching the window,
            // and the copy is disposed after the blit.
            using(Surface scaledSurface = bufferSurface.CreateScaledSurface(ScreenScale))
                screenSurface.Blit(scaledSurface);
            screenSurface.Update();

            if(quitRequested)
            {
                // Runs only after the frame is presented, so the last rendered frame is shown
                // before the loop shuts down.
                Events.Close();
                Events.QuitApplication();
            }
        }

        /// <summary>
        /// A window close request goes through Quit, so it also waits for the end of the current
        /// tick.
        /// </summary>
        void Events_Quit(object sender, QuitEventArgs e)
        { Quit(); }
        #endregion

        #region With SDL.NET, rendering is done in an SDL.NET event, so Run() just
        // starts polling SDL.NET for events.
        public override void Run()
        { Events.Run(); }

        public override void Quit() { quitRequested = true; }

        #region Video initialization
        /// <summary>
        /// Closes and replaces both surfaces and sizes the window as Resolution times ScreenScale,
        /// e.g. 320x240 at scale 3 gives 960x720.
        /// </summary>
        void VideoModeUpdate()
        {
            if(WindowIcon != null)
                Video.WindowIcon(WindowIcon);

            if(bufferSurface != null)
                bufferSurface.Close();
            bufferSurface = new Surface(Resolution);

            if(screenSurface != null)
                screenSurface.Close();
            screenSurface = Video.SetVideoMode(Resolution.Width * ScreenScale,
                                               Resolution.Height * ScreenScale,
                                               false, false, Fullscreen);

            // New argument objects are needed because the render arguments hold the buffer
            // surface, which was just replaced.
            updateArgs = new SdlDotNetUpdateEventArgs();
            renderArgs = new SdlDotNetRenderEventArgs(bufferSurface);
        }
        #endregion
        #endregion
    }
}
