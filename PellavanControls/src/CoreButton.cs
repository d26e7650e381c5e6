/*
 * Acts as a button made from a vertical stack of an icon and a text label. A tap recognizer on the
 * whole stack dims it, then raises Tapped on the main thread if the button is still activated.
 * Field and Icon each add their view to the stack when set, so the order of assignment decides
 * which appears on top. Height sums the icon's and label's requested heights with the spacing
 * between them.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pellavan.Controls
{
    public class CoreButton : StackLayout, IDisposable, IButton
    {
        protected Label label;
        protected Image icon;
        protected bool isActivated;

        public event EventHandler Tapped;

        public CoreButton()
        {
            // Attached to the stack itself, so taps on any child or on the gap between them count.
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => OnTap()) });

            isActivated = true;
            Spacing = 2;
        }

        void OnTap()
        {
            // Deactivated buttons ignore taps entirely, with no dim.
            if (!isActivated)
            {
                return;
            }
            Opacity = 0.6;
            // Handlers run on the main thread after a 64 ms dim; the second check skips the event
            // if deactivated during the delay.
            Task.Delay(64).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {
                Opacity = (isActivated) ? 1 : 0.6;
                if (isActivated)
                {
                    Tapped?.Invoke(this, EventArgs.Empty);
                }
            }));
        }

        public Label Field
        {
            get { return label; }
            set
            {
                label = value;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.Fill;
                // Each assignment adds another child; an earlier label stays in the stack.
                Children.Add(label);
            }
        }

        public Image Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                icon.HorizontalOptions = LayoutOptions.Center;
                Children.Add(icon);
            }
        }

        public bool IsActivated
        {
            get { return isActivated; }
            set
            {
                isActivated = value;
                Opacity = (isActivated) ? 1 : 0.6;
            }
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                icon = null;
                label = null;
                // Relies on the constructor's tap recognizer sitting at index 0 of the collection.
                GestureRecognizers.RemoveAt(0);
            }
        }

        public double Height
        {
            get
            {
                // Example: an icon request of 48, spacing of 2 and a label request of 20 give 70;
                // with no label the label term is 0. Declared without override, this hides the
                // inherited Height when read through a CoreButton reference.
                return this.icon.HeightRequest + Spacing + (label?.HeightRequest ?? 0);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CoreButton()
        {
            Dispose(false);
        }
    }
}
