/*
 * Caches one font per size step, loaded from the embedded font resource at 16 points per step; for
 * example, size 3 gives a 48-point font. Close closes every cached font and empties the cache, so
 * later GetFont calls load fonts again.
 */
using System;
using System.Collections.Generic;
using SdlDotNet.Graphics;

namespace Avoid_Rush
{
    internal static class FontManager
    {
        private static Dictionary<int, Font> fonts;

        static FontManager()
        {
            fonts = new Dictionary<int, Font>();
        }

        public static Font GetFont(int size)
        {
            if (!fonts.ContainsKey(size))
            {
                fonts[size] = new Font(Properties.Resources.Rush, 16 * size);
            }
            return fonts[size];
        }

        public static void Close()
        {
            int[] keys = new int[fonts.Keys.Count];
            fonts.Keys.CopyTo(keys, 0);
            foreach (int key in keys)
            {
                fonts[key].Close();
            }
            fonts.Clear();
        }
    }
}
