/*
 * Lays out a button as a 3 by 3 grid: the icon fills the top two rows, the text label the bottom
 * row, and an optional count badge sits in the top-right cell. A tap recognizer on the whole grid
 * dims it for 64 ms, then raises Tapped on the main thread if the button is still activated. The
 * badge is built from two caller-supplied views, BadgeIcon and BadgeField, and both have to be
 * assigned before BadgeNum because UpdateBadge writes to each. The badge shows and hides through
 * opacity rather than visibility.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Pellavan.Controls
{
    public class GridButton : Grid, IButton, IDisposable
    {
        protected Label field;
        protected Image icon;
        protected Image badgeIcon;
        protected Label badgeField;

        protected bool isActivated;
        protected int badgeNum;

        public event EventHandler Tapped;

        public GridButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => OnTap()) });

            isActivated = true;

            // Star ratios of 1:2:1 split each side into quarters, so a 120-unit side gives rows or
            // columns of 30, 60 and 30.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;
            RowSpacing = 0;
        }

        void OnTap()
        {
            // Deactivated buttons ignore taps with no dim at all.
            if (!isActivated)
            {
                return;
            }
            Opacity = 0.6;
            // The 64 ms dim gives visible feedback before Tapped fires. The continuation hands on
            // to the main thread, where Opacity and Tapped handlers must run.
            Task.Delay(64).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
            {
                // A button deactivated during the delay stays dimmed.
                Opacity = (isActivated) ? 1 : 0.6;
                if (isActivated)
                {
                    Tapped?.Invoke(this, EventArgs.Empty);
                }
            }));
        }

        public int BadgeNum
        {
            get { return badgeNum; }
            set
            {
                // Negative counts become 0, which hides the badge.
                if (value < 0)
                {
                    value = 0;
                }
                badgeNum = value;
                UpdateBadge();
            }
        }

        void UpdateBadge()
        {
            // Only the text is capped; 150 keeps badgeNum at 150 and shows "99".
            if (badgeNum > 99)
            {
                badgeField.Text = "99";
            }
            else
            {
                badgeField.Text = badgeNum.ToString();
            }

            // Opacity 0 keeps the badge views in the layout and still occupying their cell, unlike
            // IsVisible.
            badgeField.Opacity = badgeIcon.Opacity = (badgeNum > 0) ? 1 : 0;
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

        public Image BadgeIcon
        {
            get { return badgeIcon; }
            set
            {
                badgeIcon = value;
                // Starts transparent, so the badge stays hidden until a positive count is set.
                badgeIcon.Opacity = 0;
                // Grid's Add takes the column first and then the row, so this is column 2, row 0:
                // the top-right cell.
                Children.Add(badgeIcon, 2, 0);
            }
        }

        public Label BadgeField
        {
            get { return badgeField; }
            set
            {
                badgeField = value;
                badgeField.Opacity = 0;
                badgeField.HorizontalTextAlignment = TextAlignment.Center;
                badgeField.VerticalTextAlignment = TextAlignment.Center;
                Children.Add(badgeField, 2, 0);
            }
        }

        public Label Field
        {
            get { return field; }
            set
            {
                field = value;
                field.HorizontalTextAlignment = TextAlignment.Center;
                field.VerticalTextAlignment = TextAlignment.Center;
                // Column 0 of row 2, spanning all three columns: the bottom quarter of the height.
                Children.Add(field, 0, 2);
                SetColumnSpan(field, 3);
                SetRowSpan(field, 1);
            }
        }

        public Image Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                icon.VerticalOptions = LayoutOptions.Center;
                Children.Add(icon, 0, 0);
                SetColumnSpan(icon, 3);
                // Rows 0 and 1 across all columns: the top three quarters of the height.
                SetRowSpan(icon, 2);
            }
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                icon = null;
                field = null;
                badgeIcon = null;
                badgeField = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        ~GridButton()
        {
            Dispose(true);
        }
    }
}
