/*
 * Shows a title with a value line beneath it, both centered on Location. Subclasses set the
 * protected Value string. On each render the box copies Value into the value text and recomputes
 * both positions from the texts' current rendered sizes.
 */
using System.Drawing;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    internal abstract class InformationBox : ExistsComponent
    {
        private const int TITLE_MARGIN = 8;

        private StaticText titleText;
        private StaticText valueText;

        public InformationBox(string title)
        {
            titleText = new StaticText(title, 2, Color.White);
            valueText = new StaticText("", 2, Color.White);
            Value = "";

            RenderRequested +=
                delegate (SdlDotNetRenderEventArgs e)
                        {
                            valueText.Text = Value;
                            // This is the height of the whole block, used to center the pair
                            // vertically on Location. The value line sits TITLE_MARGIN pixels
                            // below the title.
                            int height = titleText.RenderSize.Height + TITLE_MARGIN + valueText.RenderSize.Height;
                            titleText.Location =
                                new PointF(Location.X - titleText.RenderSize.Width / 2,
                                           Location.Y - height / 2);
                            valueText.Location =
                                new PointF(Location.X - valueText.RenderSize.Width / 2,
                                           titleText.Location.Y +
                                           titleText.RenderSize.Height + TITLE_MARGIN);

                            titleText.Render(e);
                            valueText.Render(e);
                        };
        }

        protected string Value { get; set; }
    }
}
