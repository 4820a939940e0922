/*
 * Draws a line of text in the shared font of a given size. The rendered surface is kept and
 * rebuilt only when the text, size or color changes. BlinkText reuses this drawing and skips it in
 * one of its counter's two states.
 */
using System.Drawing;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal class StaticText : ExistsComponent
    {
        private Surface surface;
        private bool surfaceUpdate;

        private string _text;
        private int _size;
        private Color _color;

        public StaticText(string text, int size, Color color)
        {
            Text = text;
            Size = size;
            Color = color;
            // Builds the first surface here, so the render handler always has a surface to blit.
            SurfaceUpdate();

            RenderRequested += StaticText_RenderRequested;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                surfaceUpdate = (_text != value);
                _text = value;
            }
        }

        public int Size
        {
            get { return _size; }
            set
            {
                surfaceUpdate = (_size != value);
                _size = value;
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                surfaceUpdate = (_color != value);
                _color = value;
            }
        }

        public Size RenderSize
        {
            // Measured from the font rather than from the cached surface, so it reflects Text even
            // before the next render rebuilds the surface. Callers use it to center the text.
            get { return FontManager.GetFont(Size).SizeText(Text); }
        }

        protected virtual void StaticText_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            if (surfaceUpdate)
            {
                SurfaceUpdate();
            }
            e.Screen.Blit(surface, Point.Round(Location));
        }

        private void SurfaceUpdate()
        {
            // Disposes the old surface before rendering a new one. The font itself belongs to
            // FontManager's cache and is not disposed here.
            if (surface != null)
            {
                surface.Dispose();
            }
            surface = FontManager.GetFont(Size).Render(Text, Color);
            surfaceUpdate = false;
        }
    }

    internal class BlinkText : StaticText
    {
        private Counter blinkCounter;

        public BlinkText(string text, int size, Color color, int interval)
            : base(text, size, color)
        {
            blinkCounter = new Counter(2, interval);
            UpdateRequested +=
                delegate (SdlDotNetUpdateEventArgs e) { blinkCounter.Update(e); };
        }

        protected override void StaticText_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            // The text is drawn only while the two-state counter's value is 0.
            if (blinkCounter.Value == 0)
            {
                base.StaticText_RenderRequested(e);
            }
        }
    }
}
