/*
 * Marked obsolete in favour of CoreButton, this absolute layout places an image at the top centre
 * and a label along the bottom, and it raises Clicked after a brief dim. The single tap recognizer
 * is attached only to the icon built by SetIcon, so taps elsewhere, including on the label, do not
 * trigger it. IsActivated controls both whether Clicked fires and the resting opacity.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    [Obsolete("Class is deprecated. Use CoreButton instead.")]
    public class BaseButton : AbsoluteLayout, IDisposable
    {
        protected Image icon;
        protected Label label;
        protected bool isActivated;
        protected TapGestureRecognizer gestureRecogniser;

        public event EventHandler Clicked;

        public BaseButton()
        {
            HorizontalOptions = LayoutOptions.Center;

            gestureRecogniser = new TapGestureRecognizer()
            {
                Command = new Command(() => OnClick())
            };

            // Going through the property sets Opacity to 1 as well as the flag.
            IsActivated = true;
        }

        protected virtual async void OnClick()
        {
            if (!isActivated)
            {
                return;
            }
            Opacity = 0.6;
            // Awaiting keeps the resumption on the caller's synchronization context.
            await System.Threading.Tasks.Task.Delay(64);
            // Re-read after the delay, so deactivating during the 64 ms wait leaves the button
            // dimmed and suppresses Clicked.
            Opacity = (isActivated) ? 1 : 0.6;
            if (isActivated)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetIcon(Image value, double proportion = 0.85)
        {
            // A fresh Image takes only the Source of the one passed in; the caller's Image itself
            // is never added, and its other settings are not carried over.
            icon = new Image();
            icon.Source = value.Source;
            icon.SizeChanged += (sender, e) => { InvalidateMeasure(); };
            icon.GestureRecognizers.Add(gestureRecogniser);

            // Proportional bounds: centred horizontally, anchored at the top, each side 0.85 of
            // the layout by default.
            SetLayoutBounds(icon, new Rectangle(0.5, 0, proportion, proportion));
            SetLayoutFlags(icon, AbsoluteLayoutFlags.All);

            Children.Add(icon);
            InvalidateMeasure();
        }

        public void SetLabel(Label value, double proportion = 0.15)
        {
            label = value;
            // Anchored at the bottom (y 1) at full width and 0.15 of the height by default, so it
            // fills the strip below an icon that uses the default 0.85.
            SetLayoutBounds(label, new Rectangle(0.5, 1, 1, proportion));
            SetLayoutFlags(label, AbsoluteLayoutFlags.All);

            Children.Add(label);
            InvalidateMeasure();
        }

        public double ExplicitWidth
        {
            // Returns the rendered Width, which can differ from the value last set.
            get { return Width; }
            set
            {
                WidthRequest = value;
                // Keeps a 4:5 width-to-height ratio, so a width of 80 requests a height of 100.
                HeightRequest = value / 0.8;
            }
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
                Opacity = (isActivated) ? 1 : 0.6;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // SetIcon may never have been called.
                icon?.GestureRecognizers.Remove(gestureRecogniser);
                gestureRecogniser = null;

                icon = null;
                label = null;

                // Clearing the event drops every subscriber's delegate.
                Clicked = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BaseButton()
        {
            Dispose(false);
        }
    }
}
