/*
 * Shows an icon with an optional text label, and raises Clicked when the icon is tapped while
 * activated. Each tap plays a 64 ms press effect, either shrinking the scale or dimming, and
 * raises Clicked only if the button is still activated afterwards. The label is created on first
 * use of Text, TextColor or TextSize and added after the icon. GetWidth and GetHeight combine the
 * laid-out sizes of both children.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    [Obsolete("Class is deprecated. Use CoreButton instead.")]
    public class PCLButton : StackLayout, IDisposable
    {
        private Image iconControl;
        private Label textControl;
        private Color textColor;
        private double textSize;

        private TapGestureRecognizer gestureRecogniser;

        private bool isActivated;

        public bool ScaleOnClick { get; set; }

        public PCLButton()
        {
            iconControl = new Image {HorizontalOptions = LayoutOptions.Center};
            Children.Add(iconControl);

            // Only the icon receives the tap recognizer, so taps on the label do not raise
            // Clicked.
            gestureRecogniser = new TapGestureRecognizer
            {
                Command = new Command(OnClick)
            };
            iconControl.GestureRecognizers.Add(gestureRecogniser);

            this.IsActivated = true;
        }

        public bool IsActivated
        {
            get
            {
                return isActivated;
            }
            set
            {
                isActivated = value;
                // Disabled state is shown only by 60% opacity.
                this.Opacity = isActivated ? 1.0 : 0.6;
            }
        }

        private void OnClick()
        {
            if (isActivated)
            {
                if (ScaleOnClick)
                {
                    OnClickScale();
                }
                else
                {
                    OnClickOpacity();
                }
            }
        }

        /// <summary>
        /// Public and async void: it dims, waits 64 ms, then restores opacity from the current
        /// activation state, so a deactivation during the wait leaves the button dimmed and
        /// suppresses Clicked.
        /// </summary>
        public async void OnClickOpacity()
        {
            this.Opacity = 0.6;
            await System.Threading.Tasks.Task.Delay(64);
            this.Opacity = isActivated ? 1.0 : 0.6;
            if (isActivated)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }

        public async void OnClickScale()
        {
            // The change is relative, so a scale of 1.0 dips to 0.9 and returns to 1.0 without
            // overwriting a custom scale.
            this.Scale -= 0.1;
            await System.Threading.Tasks.Task.Delay(64);
            this.Scale += 0.1;
            if (isActivated)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Text
        {
            get
            {
                return textControl?.Text;
            }
            set
            {
                if (textControl == null)
                {
                    CreateTextControl();
                }
                textControl.Text = value;
            }
        }

        private void CreateTextControl()
        {
            textControl = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
            textControl.TextColor = TextColor;
            // Uses the stored color and size; a TextSize of zero or below at creation falls back
            // to 12.
            textControl.FontSize = TextSize > 0 ? TextSize : 12;
            Children.Add(textControl);
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // The first set creates the label, which already reads the stored value, so the
                // else branch serves later changes.
                if (textControl == null)
                {
                    CreateTextControl();
                }
                else
                {
                    textControl.TextColor = textColor;
                }
            }
        }

        public event EventHandler Clicked;

        public double TextSize
        {
            get
            {
                return textSize;
            }
            set
            {
                textSize = value;
                if (textControl == null)
                {
                    CreateTextControl();
                }
                else
                {
                    textControl.FontSize = textSize;
                }
            }
        }

        public Image Icon
        {
            get
            {
                return iconControl;
            }
            set
            {
                // Only the Source is copied from the given image; each assignment adds another
                // handler that re-measures the layout when the icon resizes.
                iconControl.SizeChanged += (sender, e) => InvalidateMeasure();
                iconControl.Source = value.Source;
            }
        }

        public double IconWidth
        {
            get
            {
                // Returns the laid-out width, which can differ from the value set through
                // WidthRequest until layout runs.
                return this.iconControl.Width;
            }
            set
            {
                this.iconControl.WidthRequest = value;
            }
        }

        /// <summary>
        /// Takes the wider of the two children: icon 40 and label 60 give 60, and the result is 0
        /// after Dispose has cleared both.
        /// </summary>
        public double GetWidth()
        {
            double result = 0;

            if (iconControl != null)
            {
                result = iconControl.Width;
            }

            if (textControl != null)
            {
                result = Math.Max(result, textControl.Width);
            }

            return result;
        }

        /// <summary>
        /// Adds the heights: icon 40, label 20 and Spacing 6 give 66; without a label, only the
        /// icon height counts.
        /// </summary>
        public double GetHeight()
        {
            double result = 0;

            if (iconControl != null)
            {
                result = iconControl.Height;
            }

            if (textControl != null)
            {
                result += textControl.Height + this.Spacing;
            }

            return result;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Drops the child references and the Clicked subscribers, so taps no longer reach
        /// handlers; the children stay in the layout.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                gestureRecogniser = null;
                iconControl = null;
                textControl = null;
                Clicked = null;
            }
        }

        ~PCLButton()
        {
            Dispose(true);
        }

        #endregion
    }
}
