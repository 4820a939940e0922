// Stands in for SDL.NET (namespace SdlDotNet.Graphics), which no package registry serves here:
// only the members Avoid Rush calls, doing the work through Tao.Sdl over SDL 1.2, SDL_ttf and SDL_gfx.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SdlDotNet.Graphics.Primitives;
using Tao.Sdl;

namespace SdlDotNet.Graphics
{
    /// <summary>
    /// An SDL surface: 32 bits a pixel, without an alpha channel of its own (so that Alpha shows)
    /// unless made from a bitmap.
    /// A surface dropped without Dispose is freed when collected; the screen stays SDL's own.
    /// </summary>
    public class Surface : IDisposable
    {
        IntPtr handle;
        readonly bool owned;

        bool transparent, alphaBlending;
        Color transparentColor;
        byte alpha = 255;

        internal Surface(IntPtr handle, bool owned)
        {
            if (handle == IntPtr.Zero)
                throw new InvalidOperationException(Sdl.SDL_GetError());
            this.handle = handle;
            this.owned = owned;
        }

        public Surface(int width, int height) : this(Create(width, height, 0), true) {}

        public Surface(Size size) : this(size.Width, size.Height) {}

        /// <summary>A copy of the pixels, without the colour key or alpha of the original.</summary>
        public Surface(Surface surface)
            : this(Sdl.SDL_ConvertSurface(surface.handle, surface.Struct.format, Sdl.SDL_SWSURFACE), true)
        {
        }

        /// <summary>A copy of the bitmap, keeping its alpha channel.</summary>
        public Surface(Bitmap bitmap)
            : this(Create(bitmap.Width, bitmap.Height, unchecked((int)0xFF000000)), true)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size),
                                              ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            SurfaceHead s = Struct;
            int[] row = new int[s.w];
            for (int y = 0; y < s.h; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, s.w);
                Marshal.Copy(row, 0, s.pixels + y * s.pitch, s.w);
            }
            bitmap.UnlockBits(data);
        }

        static IntPtr Create(int width, int height, int alphaMask)
        { return Sdl.SDL_CreateRGBSurface(Sdl.SDL_SWSURFACE, width, height, 32, 0xFF0000, 0xFF00, 0xFF, alphaMask); }

        ~Surface()
        { Free(); }

        internal IntPtr Handle { get { return handle; } }

        /// <summary>The head of SDL_Surface as laid out natively (Tao.Sdl packs it for 32 bits only).</summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SurfaceHead
        {
            public uint flags;
            public IntPtr format;
            public int w, h;
            public ushort pitch;
            public IntPtr pixels;
        }

        SurfaceHead Struct
        { get { return (SurfaceHead)Marshal.PtrToStructure(handle, typeof(SurfaceHead)); } }

        Sdl.SDL_Rect Rect
        {
            get
            {
                SurfaceHead s = Struct;
                return new Sdl.SDL_Rect(0, 0, (short)s.w, (short)s.h);
            }
        }

        public int Width { get { return Struct.w; } }
        public int Height { get { return Struct.h; } }
        public Size Size { get { return new Size(Width, Height); } }

        public byte Alpha
        {
            get { return alpha; }
            set { alpha = value; ApplyAlpha(); }
        }

        public bool AlphaBlending
        {
            get { return alphaBlending; }
            set { alphaBlending = value; ApplyAlpha(); }
        }

        public bool Transparent
        {
            get { return transparent; }
            set { transparent = value; ApplyColorKey(); }
        }

        public Color TransparentColor
        {
            get { return transparentColor; }
            set { transparentColor = value; ApplyColorKey(); }
        }

        void ApplyAlpha()
        { Sdl.SDL_SetAlpha(handle, alphaBlending ? Sdl.SDL_SRCALPHA : 0, alpha); }

        void ApplyColorKey()
        { Sdl.SDL_SetColorKey(handle, transparent ? Sdl.SDL_SRCCOLORKEY : 0, Map(transparentColor)); }

        int Map(Color color)
        { return Sdl.SDL_MapRGB(Struct.format, color.R, color.G, color.B); }

        /// <summary>SDL_gfx's colour: 0xRRGGBBAA.</summary>
        static int Rgba(Color color)
        { return color.R << 24 | color.G << 16 | color.B << 8 | color.A; }

        public void Fill(Color color)
        {
            Sdl.SDL_Rect rect = Rect;
            Sdl.SDL_FillRect(handle, ref rect, Map(color));
        }

        public void Blit(Surface source)
        { Blit(source, Point.Empty); }

        public void Blit(Surface source, Point destination)
        {
            Sdl.SDL_Rect sourceRect = source.Rect;
            Sdl.SDL_Rect destinationRect = new Sdl.SDL_Rect((short)destination.X, (short)destination.Y, 0, 0);
            Sdl.SDL_BlitSurface(source.handle, ref sourceRect, handle, ref destinationRect);
        }

        public void Draw(Line line, Color color, bool antiAlias)
        {
            Point a = line.Point1, b = line.Point2;
            if (antiAlias)
                SdlGfx.aalineColor(handle, (short)a.X, (short)a.Y, (short)b.X, (short)b.Y, Rgba(color));
            else
                SdlGfx.lineColor(handle, (short)a.X, (short)a.Y, (short)b.X, (short)b.Y, Rgba(color));
        }

        public void Draw(Circle circle, Color color, bool antiAlias, bool fill)
        {
            short x = (short)circle.Center.X, y = (short)circle.Center.Y;
            if (fill)
                SdlGfx.filledCircleColor(handle, x, y, circle.Radius, Rgba(color));
            else if (antiAlias)
                SdlGfx.aacircleColor(handle, x, y, circle.Radius, Rgba(color));
            else
                SdlGfx.circleColor(handle, x, y, circle.Radius, Rgba(color));
        }

        public void Draw(Pie pie, Color color, bool antiAlias, bool fill)
        {
            short x = (short)pie.Center.X, y = (short)pie.Center.Y;
            if (fill)
                SdlGfx.filledPieColor(handle, x, y, pie.Radius, pie.StartingAngle, pie.EndingAngle, Rgba(color));
            else
                SdlGfx.pieColor(handle, x, y, pie.Radius, pie.StartingAngle, pie.EndingAngle, Rgba(color));
        }

        public Surface CreateRotatedSurface(int degreesOfRotation, bool antiAlias)
        { return new Surface(SdlGfx.rotozoomSurface(handle, degreesOfRotation, 1.0, antiAlias ? 1 : 0), true); }

        public Surface CreateScaledSurface(double zoom)
        { return new Surface(SdlGfx.zoomSurface(handle, zoom, zoom, 0), true); }

        public void InvertColors()
        {
            SurfaceHead s = Struct;
            for (int y = 0; y < s.h; y++)
            {
                IntPtr row = s.pixels + y * s.pitch;
                for (int x = 0; x < s.w; x++)
                    Marshal.WriteInt32(row, x * 4, Marshal.ReadInt32(row, x * 4) ^ 0xFFFFFF);
            }
        }

        /// <summary>Shows the screen surface in the window.</summary>
        public void Update()
        { Sdl.SDL_Flip(handle); }

        public void Close()
        { Dispose(); }

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        void Free()
        {
            if (!owned || handle == IntPtr.Zero)
                return;
            Sdl.SDL_FreeSurface(handle);
            handle = IntPtr.Zero;
        }
    }

    public class Font
    {
        static Font()
        { SdlTtf.TTF_Init(); }

        IntPtr handle;
        IntPtr data;

        /// <summary>Opens a TrueType font from its bytes, copied to memory that lives as long as the font.</summary>
        public Font(byte[] fontBytes, int pointSize)
        {
            data = Marshal.AllocHGlobal(fontBytes.Length);
            Marshal.Copy(fontBytes, 0, data, fontBytes.Length);
            handle = SdlTtf.TTF_OpenFontRW(Sdl.SDL_RWFromMem(data, fontBytes.Length), 1, pointSize);
        }

        public Size SizeText(string textItem)
        {
            int width, height;
            SdlTtf.TTF_SizeUNICODE(handle, textItem, out width, out height); // Tao.Sdl passes UTF-16
            return new Size(width, height);
        }

        public Surface Render(string textItem, Color color)
        {
            if (textItem.Length == 0)
                return new Surface(0, SdlTtf.TTF_FontHeight(handle));
            return new Surface(SdlTtf.TTF_RenderUTF8_Blended(handle, textItem,
                                                             new Sdl.SDL_Color(color.R, color.G, color.B)), true);
        }

        public void Close()
        {
            SdlTtf.TTF_CloseFont(handle);
            Marshal.FreeHGlobal(data);
        }
    }

    public static class Video
    {
        public static string WindowCaption
        {
            set { Sdl.SDL_WM_SetCaption(value, value); }
        }

        public static void WindowIcon(Icon icon)
        {
            using (Surface surface = new Surface(icon.ToBitmap()))
                Sdl.SDL_WM_SetIcon(surface.Handle, null);
        }

        public static Surface SetVideoMode(int width, int height, bool resizable, bool openGL, bool fullScreen)
        {
            // This stub ignores the openGL argument and always asks for a software surface, unlike
            // SDL.NET, where true adds SDL_OPENGL to the flags.
            int flags = Sdl.SDL_SWSURFACE | (resizable ? Sdl.SDL_RESIZABLE : 0)
                      | (fullScreen ? Sdl.SDL_FULLSCREEN : 0);
            return new Surface(Sdl.SDL_SetVideoMode(width, height, 32, flags), false);
        }
    }
}
