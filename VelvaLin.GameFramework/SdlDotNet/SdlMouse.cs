/*
 * Tracks how many frames each mouse button has been held and where the pointer is in logical,
 * unscaled coordinates. It uses SDL.NET button events plus a per-tick Update from the game loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet.Input;
using Events = SdlDotNet.Core.Events;

namespace VelvaLin.GameFramework.SdlDotNet
{
    public static class SdlMouse
    {
        /// <summary>
        /// A button is present only while held, and its value counts the Updates since it went
        /// down.
        /// </summary>
        static Dictionary<MouseButton, int> pressedButtons;

        static Point _location;

        static SdlMouse()
        {
            pressedButtons = new Dictionary<MouseButton, int>();

            Events.MouseButtonDown += Events_MouseButtonDown;
            Events.MouseButtonUp += Events_MouseButtonUp;
        }

        public static Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
                // Converts back to window pixels, e.g. logical (100,50) at scale 2 moves the
                // pointer to (200,100).
                Mouse.MousePosition = new Point(value.X * Game.ScreenScale,
                                                value.Y * Game.ScreenScale);
            }
        }
        public static Point PreviousLocation { get; private set; }

        static void Events_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            pressedButtons[e.Button] = 0;
        }

        static void Events_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            pressedButtons.Remove(e.Button);
        }

        /// <summary>
        /// Returns 0 both for a released button and for one pressed since the last Update.
        /// </summary>
        public static int GetButtonState(MouseButton button)
        {
            if (pressedButtons.ContainsKey(button))
            {
                return pressedButtons[button];
            }

            return 0;
        }

        internal static void Update()
        {
            PreviousLocation = Location;
            Point m = Mouse.MousePosition;
            // Integer division truncates, so window x 201 at scale 2 gives 100.
            _location = new Point(m.X / Game.ScreenScale,
                                  m.Y / Game.ScreenScale);

            //Increment all pressed mouse buttons
            MouseButton[] buttonList = new MouseButton[pressedButtons.Keys.Count];
            // The keys are copied first because writing values while enumerating the dictionary's
            // keys would invalidate the enumerator.
            pressedButtons.Keys.CopyTo(buttonList, 0);

            foreach (MouseButton button in buttonList)
            {
                pressedButtons[button]++;
            }
        }
    }
}
