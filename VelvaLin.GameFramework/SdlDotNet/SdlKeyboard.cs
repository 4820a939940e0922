using System.Collections.Generic;

using Key = SdlDotNet.Input.Key;
using KeyboardEventArgs = SdlDotNet.Input.KeyboardEventArgs;
using Events = SdlDotNet.Core.Events;

namespace VelvaLin.GameFramework.SdlDotNet
{
    /// <summary>
    /// Counts, for each held key, the frames it has been held. SDL events add and remove keys, and
    /// Update advances the counts once per tick.
    /// </summary>
    public static class SdlKeyboard
    {
        /// <summary>
        /// Keys that are currently pressed.<br/>
        /// If a key is not pressed, it is not in this dictionary.<br />
        /// The value is the number of frames the key has been held.
        /// </summary>
        static Dictionary<Key, int> pressedKeys;

        /// <summary>
        /// Create a new <see cref="SdlKeyboard"/> utility class.
        /// </summary>
        static SdlKeyboard()
        {
            pressedKeys = new Dictionary<Key, int>();
            
            Events.KeyboardDown += Events_KeyboardDown;
            Events.KeyboardUp += Events_KeyboardUp;
        }

        /// <summary>
        /// Event sent to us by SDL.NET when a key is pressed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event parameters.</param>
        static void Events_KeyboardDown(object sender, KeyboardEventArgs e)
        {
            // A further KeyboardDown for a key already held resets its count to 0.
            pressedKeys[e.Key] = 0;
        }

        /// <summary>
        /// Event sent to us by SDL.NET when a key is released.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event parameters.</param>
        static void Events_KeyboardUp(object sender, KeyboardEventArgs e)
        {
            // Removing a key that is not held does nothing.
            pressedKeys.Remove(e.Key);
        }

        /// <summary>
        /// Check if the given key is pressed.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns>0 - not pressed; >0 - pressed for that many frames.</returns>
        public static int GetKeyState(Key key)
        {
            // Returns 0 both for a released key and for one pressed since the last Update.
            if (pressedKeys.ContainsKey(key))
            {
                return pressedKeys[key];
            }

            return 0;
        }

        /// <summary>
        /// Update internal state outside <see cref="SdlKeyboard"/> events.
        /// </summary>
        internal static void Update()
        {
            //Increment all pressed keys
            Key[] keyList = new Key[pressedKeys.Keys.Count];
            // The keys are copied first because setting a value while enumerating Keys would throw
            // InvalidOperationException.
            pressedKeys.Keys.CopyTo(keyList, 0);

            foreach (Key key in keyList)
            {
                // A key pressed and then followed by two Updates reads 2.
                pressedKeys[key]++;
            }
        }
    }
}
