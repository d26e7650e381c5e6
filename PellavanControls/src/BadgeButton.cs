/*
 * Wraps a CoreButton that fills an absolute layout and lays an optional count badge over its
 * top-right corner. Tapping, label, icon, activation and width calls pass straight through to the
 * inner button. The BadgeIcon setter builds the matching count label, and it has to run before
 * BadgeNum or AddToBadge because UpdateBadge writes to both badge views. Counts are clamped at
 * zero and shown as at most "99", and disposal releases the inner button and drops the badge
 * references.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    public class BadgeButton : AbsoluteLayout, IButton, IDisposable
    {
        protected CoreButton button;
        protected Image badgeIcon;
        protected Label badgeLabel;

        protected int badgeNum;

        public BadgeButton()
        {
            button = new CoreButton();
            // Bounds (0,0,1,1) with only SizeProportional make the button span the whole layout
            // from its origin, leaving the badge to sit on top.
            SetLayoutBounds(button, new Rectangle(0, 0, 1, 1));
            SetLayoutFlags(button, AbsoluteLayoutFlags.SizeProportional);
            Children.Add(button);
        }

        public event EventHandler Tapped
        {
            // Handlers are attached to the inner CoreButton, so the sender they receive is that
            // CoreButton rather than this BadgeButton.
            add { button.Tapped += value; }
            remove { button.Tapped -= value; }
        }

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
                // With All flags the rectangle is proportional: x 1.0 pins the badge to the right
                // edge, y 0 pins it to the top, and it takes a quarter of the width and height.
                SetLayoutBounds(badgeIcon, new Rectangle(1.0, 0, 0.25, 0.25));
                SetLayoutFlags(badgeIcon, AbsoluteLayoutFlags.All);

                badgeLabel = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                // The label shares the badge image's rectangle, so its centred text sits over the
                // image.
                SetLayoutBounds(badgeLabel, new Rectangle(1.0, 0, 0.25, 0.25));
                SetLayoutFlags(badgeLabel, AbsoluteLayoutFlags.All);

                // Runs UpdateBadge with zero, which hides both badge views before they are added
                // to Children.
                BadgeNum = 0;
                Children.Add(badgeIcon);
                Children.Add(badgeLabel);
                InvalidateMeasure();
            }
        }

        public int BadgeNum
        {
            get { return badgeNum; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                badgeNum = value;
                UpdateBadge();
            }
        }

        public int AddToBadge(int number)
        {
            // Goes through the setter so the clamp applies: with 3 shown, AddToBadge(-5) leaves 0
            // and hides the badge.
            BadgeNum += number;
            return BadgeNum;
        }

        void UpdateBadge()
        {
            // Only the text is capped; badgeNum keeps the real value, so 120 stays 120 but shows
            // "99".
            if (badgeNum > 99)
            {
                badgeLabel.Text = "99";
            }
            else
            {
                badgeLabel.Text = badgeNum.ToString();
            }

            badgeLabel.IsVisible = badgeIcon.IsVisible = badgeNum > 0;
        }

        public Label Field
        {
            get { return button.Field; }
            set { button.Field = value; }
        }

        public Image Icon
        {
            get { return button.Icon; }
            set { button.Icon = value; }
        }

        public bool IsActivated
        {
            get { return button.IsActivated; }
            set { button.IsActivated = value; }
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                button.Dispose();
                button = null;
                badgeIcon = null;
                badgeLabel = null;
            }
        }

        /// <summary>
        /// Declared without override, this member hides the inherited WidthRequest and reaches the
        /// inner button only when called through a BadgeButton reference.
        /// </summary>
        public double WidthRequest
        {
            get { return button.WidthRequest; }
            set { button.WidthRequest = value; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BadgeButton()
        {
            Dispose(false);
        }
    }
}
