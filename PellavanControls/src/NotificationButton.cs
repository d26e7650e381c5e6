/*
 * Marked obsolete in favour of BadgeButton, this adds a count badge to BaseButton's icon-and-label
 * layout. Setting BadgeIcon replaces any earlier badge, builds a white micro-size label over it
 * and resets the count to zero. The count cannot be set before BadgeIcon, since UpdateBadge writes
 * to both badge views. Counts clamp at zero and display as at most "99".
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    [Obsolete("Class is deprecated. Use BadgeButton instead.")]
    public class NotificationButton : BaseButton
    {
        protected Image badgeIcon;
        protected Label badgeLabel;
        protected int numNotifications;

        public Image BadgeIcon
        {
            get { return badgeIcon; }
            set
            {
                // A new badge replaces the one shown.
                if (badgeIcon != null)
                {
                    Children.Remove(badgeIcon);
                    Children.Remove(badgeLabel);
                }
                badgeIcon = value;
                // Proportional bounds near the top-right corner take a quarter of the width and
                // height, and the label shares the same rectangle so it sits over the image.
                SetLayoutBounds(badgeIcon, new Rectangle(0.9, 0.1, 0.25, 0.25));
                SetLayoutFlags(badgeIcon, AbsoluteLayoutFlags.All);

                badgeLabel = new Label() { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };
                SetLayoutBounds(badgeLabel, new Rectangle(0.9, 0.1, 0.25, 0.25));
                SetLayoutFlags(badgeLabel, AbsoluteLayoutFlags.All);

                // Runs before the badge views join Children, hiding both for a zero count.
                NumNotifications = 0;
                Children.Add(badgeIcon);
                Children.Add(badgeLabel);
                this.InvalidateMeasure();
            }
        }

        public int NumNotifications
        {
            get { return numNotifications; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                numNotifications = value;
                UpdateBadge();
            }
        }

        public int AddNotifications(int number)
        {
            // Passes through the setter, so 2 plus -4 gives 0 rather than -2.
            NumNotifications += number;
            return NumNotifications;
        }

        void UpdateBadge()
        {
            if (numNotifications > 99)
            {
                badgeLabel.Text = "99";
            }
            else
            {
                badgeLabel.Text = numNotifications.ToString();
            }

            badgeLabel.IsVisible = badgeIcon.IsVisible = numNotifications > 0;
        }

        protected override void Dispose(bool disposing)
        {
            // The base call first detaches the tap recognizer and clears the icon, the label and
            // the Clicked subscribers.
            base.Dispose(disposing);
            if (disposing)
            {
                badgeIcon = null;
                badgeLabel = null;
            }
        }
    }
}
