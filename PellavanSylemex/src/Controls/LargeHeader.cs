/*
 * Header variant with a screen-wide background image, an optional icon centred horizontally in its
 * upper part, and the label placed beneath that icon. All positions are constraints relative to
 * the background view, so they follow its measured size.
 */
using Xamarin.Forms;
using Pellavan.Resources;

namespace Pellavan.Sylemex.Controls
{
    public class LargeHeader : Header
    {
        /// <summary>
        /// Icon edge length, computed once at construction. It sets the icon's width request and
        /// enters the vertical placement of both the icon and the label.
        /// </summary>
        private int iconSize;

        public LargeHeader()
        {
            iconSize = AppManager.Shared.Dims.GetSize(0.1);
        }

        override protected void InitBackground()
        {
            base.Background = ImageManager.Shared.GetImageWithSize(AppManager.Shared.Resources.HeaderLarge, (int)AppManager.Shared.Dims.Width, 0, false);
        }

        private Image icon;
        public Image Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                icon.WidthRequest = iconSize;
                // Each assignment adds the image as a new child. With a 200-high background and
                // iconSize 40, the icon's top is (200 - 40) * 0.4 = 64, so it ends at 104.
                Children.Add(icon,
                    Constraint.RelativeToView(background, (r, v) => (background.Width - iconSize) * 0.5),
                    Constraint.RelativeToView(background, (r, v) => (background.Height - iconSize) * 0.4));
                InvalidateMeasure();
            }
        }

        override protected void LayoutLabel()
        {
            // The label is 0.7 of the screen width and centred. Its top sits half the icon size
            // below the vertical centre: for height 200 and iconSize 40, that is (200 + 40) * 0.5
            // = 120, just under the icon.
            Children.Add(label,
                Constraint.RelativeToView(background, (r, v) => (background.Width - AppManager.Shared.Dims.GetSizeByWidth(0.7)) * 0.5),
                Constraint.RelativeToView(background, (r, v) => (background.Height + iconSize) * 0.5),
                Constraint.Constant(AppManager.Shared.Dims.GetSizeByWidth(0.7)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free managed resources & call Dispose on contained objects
                icon = null;
                label = null;
                ButtonClicked = null;
                leftButton = null;
                rightButton = null;
                background = null;

            }
        }
    }
}
