/*
 * Text that acts as a clickable button. Each update compares the mouse with the text's bounds and
 * picks the normal, hover or pressed colour. It raises Pressed when the primary button is released
 * over the text after being pressed there. Render only draws the inner StaticText, whose location
 * is copied from the button on every update.
 */
using System;
using System.Drawing;
using SdlDotNet.Input;
using SdlDotNet.Graphics;
using VelvaLin.GameFramework;
using VelvaLin.GameFramework.SdlDotNet;

namespace Avoid_Rush.Components
{
    class TextButton : ExistsComponent
    {
        private StaticText buttonText;

        private Color normalColor,
                      hoverColor,
                      pressColor;

        private bool activateReady;


        public TextButton(string text, int size, Color normalColor, Color hoverColor, Color pressColor)
        {
            this.normalColor = normalColor;
            this.hoverColor  = hoverColor;
            this.pressColor  = pressColor;

            this.buttonText = new StaticText(text, size, this.normalColor);
            

            this.UpdateRequested += new UpdateEventHandler<SdlDotNetUpdateEventArgs>(this.TextButton_UpdateRequested);
            this.RenderRequested += new RenderEventHandler<SdlDotNetRenderEventArgs>(this.TextButton_RenderRequested);
        }


        public Size RenderSize
        {
            get
            {
                return this.buttonText.RenderSize;
            }
        }

        public event EventHandler Pressed;



        private void TextButton_UpdateRequested(SdlDotNetUpdateEventArgs e)
        {
            // A zero-size rectangle at the mouse counts as intersecting only when the mouse lies
            // strictly past the button's left and top edges and before its right and bottom ones.
            var mouseRect = new Rectangle(SdlMouse.Location, Size.Empty);
            var buttonRect = new Rectangle(Point.Round(this.Location), this.buttonText.RenderSize);
            

            Color color;

            if (mouseRect.IntersectsWith(buttonRect))
            {
                if (SdlMouse.GetButtonState(SdlDotNet.Input.MouseButton.PrimaryButton) != ButtonState.Released)
                {   // マウスボタンが押されている
                    this.activateReady = true;
                    color = this.pressColor;
                }
                else
                {   // マウスボタンが押されていない
                    // activateReady is set only while the button is held over the text and is
                    // cleared on leaving, so a press that is dragged off and released elsewhere
                    // raises nothing.
                    if (this.activateReady)
                    {
                        this.Pressed(this, new EventArgs());
                    }

                    this.activateReady = false;
                    color = this.hoverColor;
                }
            }
            else
            {   // マウスカーソルがボタンの上にない
                this.activateReady = false;
                color = this.normalColor;
            }


            if (color != this.buttonText.Color)
            {
                this.buttonText.Color = color;
            }
            
            this.buttonText.Location = this.Location;
        }

        private void TextButton_RenderRequested(SdlDotNetRenderEventArgs e)
        {
            this.buttonText.Render(e);
        }


        /// <summary>
        /// Raises Pressed directly without checking mouse state, as the pause screen does for the
        /// Escape key.
        /// </summary>
        public void Press()
        {
            this.Pressed(this, new EventArgs());
        }
    }
}
