/*
 * Builds a slide-in side panel on a relative layout: a full-size tappable overlay dims the page,
 * and a fixed-width stack of header plus list slides horizontally over it. A DrawerViewModel
 * supplies colours, width, animation timing, list data and the item template, and its DrawerOrigin
 * supplies the open and closed x positions. Open and Close share the isOpen and isAnimating flags,
 * so a call made during an animation or in the wrong state does nothing and returns null. List
 * selections are re-raised from the Drawer as ItemSelected.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Pellavan.Controls
{
    public class Drawer : RelativeLayout
    {
        StackLayout drawer;
        BoxView pageOverlay;

        bool isAnimating;
        bool isOpen;

        DrawerViewModel model;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public Drawer(DrawerViewModel model)
        {
            this.model = model;

            pageOverlay = new BoxView { Color = model.OverlayColor, Opacity = model.OverlayOpacity };
            // Tapping the dimmed area outside the panel closes the drawer.
            pageOverlay.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(v => Close()) });

            Children.Add(pageOverlay,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => { return p.Width; }),
                Constraint.RelativeToParent((p) => { return p.Height; })
            );

            // ItemDelegate creates the content for each row, and rows may differ in height.
            var list = new ListView()
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.Fill,
                ItemsSource = model.Source,
                ItemTemplate = new DataTemplate(model.ItemDelegate)
            };

            list.ItemSelected += (s, e) =>
            {
                ItemSelected?.Invoke(this, e);
            };

            drawer = new StackLayout()
            {
                BackgroundColor = model.BackgroundColor,
                Orientation = StackOrientation.Vertical,
                Spacing = 2,

                Children = {model.Header, list}
            };

            // The panel width is fixed from the model here, while the open and closed positions
            // read model.Width again on each Open and Close.
            Children.Add(drawer,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.Constant(model.Width),
                Constraint.RelativeToParent((p) => { return p.Height; })
            );

            // Starts hidden, so nothing is drawn or tappable until Open.
            IsVisible = false;
        }

        public Task Open()
        {
            if (isAnimating || isOpen)
            {
                // Callers awaiting the result have to check for null, which marks an ignored call.
                return null;
            }
            // isOpen becomes true at the start of the slide, and together with isAnimating this
            // refuses Close until the animation ends.
            isAnimating = isOpen = true;

            // Parks the panel at its closed x before showing it; with LeftOrigin and a width of
            // 250 it starts at -250 and slides to 0.
            drawer.TranslationX = model.DrawerOrigin.GetXClosed(this, model.Width);
            IsVisible = true;

            // do animations
            pageOverlay.FadeTo(model.OverlayOpacity, (uint)model.AnimationDuration);

            return drawer.TranslateTo(model.DrawerOrigin.GetXOpen(this, model.Width), 0, (uint)model.AnimationDuration)
                .ContinueWith(t =>
                {
                    // This continuation has no options, so it clears the flag whatever the
                    // animation's outcome.
                    isAnimating = false;
                });
        }

        public Task Close()
        {
            if (isAnimating || !isOpen)
            {
                return null;
            }
            isAnimating = true;
            isOpen = false;

            // do animations
            pageOverlay.FadeTo(0, (uint)model.AnimationDuration);

            // Hiding waits for the slide. The continuation runs only on normal completion, and on
            // the context captured here, so IsVisible changes on the calling thread's context.
            return drawer.TranslateTo(model.DrawerOrigin.GetXClosed(this, model.Width), 0, (uint)model.AnimationDuration)
                .ContinueWith(t =>
                {
                    IsVisible = false;
                    isAnimating = false;
                }, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Holds the settings Drawer reads at construction and on each Open and Close; Width has no
    /// default and stays 0 unless set, and AnimationDuration is in milliseconds.
    /// </summary>
    public class DrawerViewModel
    {
        public Color OverlayColor { get; set; } = Color.White;
        public Color BackgroundColor { get; set; } = Color.White;
        public DrawerOrigin DrawerOrigin
        {
            get;
            set;
        } = Pellavan.Controls.DrawerOrigin.LeftOrigin;
        public int Width { get; set; }
        public double OverlayOpacity { get; set; } = 0.3;
        public int AnimationDuration { get; set; } = 250;
        public View Header { get; set; }
        public System.Collections.Generic.List<object> Source { get; set; }
        public Func<object> ItemDelegate { get; set; }
    }

    /// <summary>
    /// Pairs of functions that take the parent view and panel width and return the panel's x when
    /// open and when closed. Each read of LeftOrigin or RightOrigin builds a new instance.
    /// </summary>
    public class DrawerOrigin
    {
        public static DrawerOrigin LeftOrigin
        {
            get
            {
                return new DrawerOrigin()
                {
                    GetXOpen = (parent, width) => { return 0; },
                    GetXClosed = (parent, width) => { return -width; }
                };
            }
        }

        /// <summary>
        /// With a parent 400 wide and a panel of 250, the panel opens at 150 and closes at 400,
        /// just off the right edge. Parent width is read at call time, so resizes are tracked.
        /// </summary>
        public static DrawerOrigin RightOrigin
        {
            get
            {
                return new DrawerOrigin()
                {
                    GetXOpen = (parent, width) => { return parent.Width - width; },
                    GetXClosed = (parent, width) => { return parent.Width; }
                };
            }
        }
        public Func<View, int, double> GetXOpen { get; private set; }
        public Func<View, int, double> GetXClosed { get; private set; }
    }
}
