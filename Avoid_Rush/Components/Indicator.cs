/*
 * Draws a circular charge meter that follows the cursor: a shared scale image with tick marks,
 * plus an arc whose length tracks the current charge. The static constructor builds the scale and
 * 360 ring masks once. Each instance then colours those masks with the cursor's colour into its
 * own 360 arc images. Charge adds one unit per call and Use removes one frame's worth, and the
 * Charged setter turns the stored amount into the index of the arc image drawn each frame.
 */
using System.Drawing;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;
using SdlDotNet.Core;
using SdlDotNet.Input;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Graphics;


namespace Avoid_Rush.Components
{
    class Indicator : ExistsComponent
    {


        // staticフィールド
        private const int INDICATOR_RADIUS = 30;
        private const int SCALE_RADIUS     = 24;
        private const int BACKGROUND_RADIUS = 28;
        private const int METER_RADIUS     = 27;
        private const int INDICATOR_ALPHA  = 96;

        private const int METER_DIVIDE     = 360;

        private static readonly int FULL_CHARGE;
        private static readonly int USE_PER_FRAME;

        private static Surface scaleSurface;
        private static Surface[] meterMaskSurfaces;



        // フィールド
        private Surface[] meterSurfaces;
        private int surfaceIndex;

        private Cursor cursor;
        private int _charged;



        // コンストラクタ(static)
        static Indicator()
        {
            // With a TargetFps of 60, FULL_CHARGE is 600 units, which is ten seconds of calling
            // Charge once a frame. USE_PER_FRAME is 600 / 180 = 3 after integer division, so a
            // full meter lasts 200 frames of Use.
            Indicator.FULL_CHARGE    = Game.TargetFps * 10;
            Indicator.USE_PER_FRAME  = Indicator.FULL_CHARGE / (Game.TargetFps * 3);


            var center = new Point(INDICATOR_RADIUS, INDICATOR_RADIUS);

            var base_scaleSurface = new Surface(INDICATOR_RADIUS * 2, INDICATOR_RADIUS * 2);

            var zeroLine = new Line(center, new Point(INDICATOR_RADIUS, 0));

            var oneSecondVector = new Vector(zeroLine.Point1, zeroLine.Point2);
            // Angles start at -90, the top of the dial. With the numbers above, the one-second
            // mark sits at 360 × (3 × 60 / 600) − 90 = 18 degrees, showing how much charge one
            // second of use takes.
            oneSecondVector.DirectionDeg = 360.0f * ((float)(Indicator.USE_PER_FRAME * Game.TargetFps) / Indicator.FULL_CHARGE) - 90.0f;

            var oneSecondLine = new Line(center, new Point((int)oneSecondVector.X + center.X, (int)oneSecondVector.Y + center.Y));
            var scaleCircle = new Circle(center, SCALE_RADIUS);
            var backgroundCircle = new Circle(center, BACKGROUND_RADIUS);


            // Magenta is the transparent key, so the filled magenta circle drawn after the two
            // lines erases their inner part. That leaves the white ring, tick segments and black
            // and white outlines around a see-through centre.
            base_scaleSurface.Fill(Color.Magenta);
            base_scaleSurface.Draw(backgroundCircle, Color.White, false, true);
            base_scaleSurface.Draw(zeroLine, Color.Black, false);
            base_scaleSurface.Draw(oneSecondLine, Color.Black, false);
            base_scaleSurface.Draw(scaleCircle, Color.Magenta, false, true);
            base_scaleSurface.Draw(scaleCircle, Color.Black, false, false);

            scaleCircle.Radius -= 1;
            base_scaleSurface.Draw(scaleCircle, Color.White, false, false);


            base_scaleSurface.Transparent = true;
            base_scaleSurface.TransparentColor = Color.Magenta;
            base_scaleSurface.AlphaBlending = true;
            base_scaleSurface.Alpha = Indicator.INDICATOR_ALPHA;

            Indicator.scaleSurface = base_scaleSurface;



            var base_meterMaskSurface = new Surface(INDICATOR_RADIUS * 2, INDICATOR_RADIUS * 2);

            var base_meterMaskInnerCircle = new Circle(center, SCALE_RADIUS);
            var base_meterMaskOuterCircle = new Circle(center, METER_RADIUS);

            // The mask ring between radius 24 and 27 is white and so transparent, letting the
            // colour behind it show, while the black disc inside hides that colour.
            base_meterMaskSurface.Draw(base_meterMaskOuterCircle, Color.White, false, true);
            base_meterMaskSurface.Draw(base_meterMaskInnerCircle, Color.Black, false, true);

            base_meterMaskSurface.Transparent = true;
            base_meterMaskSurface.TransparentColor = Color.White;


            double divideAngle = 360.0 / Indicator.METER_DIVIDE;
            
            var base_meterPie = new Pie(center, INDICATOR_RADIUS, -90, -90);
            Indicator.meterMaskSurfaces = new Surface[Indicator.METER_DIVIDE];

            for (int i = 0; i < Indicator.METER_DIVIDE; i++)
            {
                // Mask i covers the ring with a black pie from i − 89 round to −90 degrees, so a
                // larger index leaves a longer arc of the ring uncovered.
                base_meterPie.StartingAngle = (short)((divideAngle * i) - 90 + 1);

                var surface = new Surface(base_meterMaskSurface);
                surface.Draw(base_meterPie, Color.Black, false, true);
                surface.Transparent = true;
                surface.TransparentColor = Color.White;

                Indicator.meterMaskSurfaces[i] = surface;
            }
        }


        // コンストラクタ(インスタンス)
        public Indicator(Cursor cursor)
        {
            this.cursor = cursor;

            this.meterSurfaces = new Surface[METER_DIVIDE];
            for (int i = 0; i < Indicator.METER_DIVIDE; i++)
            {
                var surface = new Surface(Indicator.meterMaskSurfaces[i].Size);
                // The surface is filled with the cursor colour and the mask is blitted over it.
                // The mask's transparent ring lets that colour show, while its black parts become
                // this surface's transparent key. A black cursor would clash with that key, so
                // white is used instead and then inverted.
                surface.Fill(cursor.Color != Color.Black ? cursor.Color : Color.White);
                surface.Blit(Indicator.meterMaskSurfaces[i]);
                
                surface.Transparent = true;
                surface.TransparentColor = Color.Black;
                surface.AlphaBlending = true;
                surface.Alpha = Indicator.INDICATOR_ALPHA;

                if (cursor.Color == Color.Black)
                {   // colorが黒のとき、色反転してTransparentColorを白にする
                    surface.InvertColors();
                    surface.TransparentColor = Color.White;
                }

                this.meterSurfaces[i] = surface;
            }



            // Each indicator starts with one second of use, which is USE_PER_FRAME × TargetFps
            // units.
            this.Charged = Indicator.USE_PER_FRAME * Game.TargetFps;



            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.Indicator_UpdateRequested);
            this.RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(this.Indicator_RenderRequested);
        }



        // プロパティ
        private int Charged
        {
            get
            {
                return this._charged;
            }
            set
            {
                // Values outside 0 to FULL_CHARGE are ignored and leave the charge as it was, so
                // Charge at full or Use below one frame's worth has no effect. The index maps the
                // ratio onto the 360 images: 300 of 600 gives 0.5 × 359 = 179.
                if (0 <= value && value <= Indicator.FULL_CHARGE)
                {
                    this._charged = value;


                    var ratio = (double)value / Indicator.FULL_CHARGE;
                    this.surfaceIndex = (int)(ratio * 359.0);
                }
            }
        }

        public bool CanUse
        {
            get
            {
                return Indicator.USE_PER_FRAME <= this.Charged;
            }
        }



        // private
        private void Indicator_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            this.Location = this.cursor.Location;
        }

        private void Indicator_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            // Location is the meter's centre, so both images are drawn offset up and left by the
            // radius.
            var blitLocation = this.Location - new SizeF(INDICATOR_RADIUS, INDICATOR_RADIUS);

            e.Screen.Blit(Indicator.scaleSurface, Point.Round(blitLocation));
            e.Screen.Blit(this.meterSurfaces[surfaceIndex], Point.Round(blitLocation));
        }


        // public
        public void Charge()
        {
            this.Charged++;
        }

        public void Use()
        {
            this.Charged -= Indicator.USE_PER_FRAME;
        }
    }
}
