/*
 * Renders list rows bound to ListViewCellModel objects and gives them a brief selection flash.
 * Each cell always holds a text label. Icons, a detail label and a disclosure icon are built only
 * when a bound model first supplies them. The cell's IsSelected property toggles icon visibility
 * and text colour. SylemexList drives that state: on selection it sets the chosen model's flag and
 * clears the others, and a timer later clears that flag and the list's SelectedItem.
 */
using System;
using System.IO;
using Xamarin.Forms;

using Pellavan.Sylemex.Models;

using System.Runtime.CompilerServices;

namespace Pellavan.Sylemex.Controls
{

    public class ListViewCell : ViewCell, IDisposable
    {
        /// <summary>
        /// Two-way bindable flag. Its change callback swaps the plain and selected icons and
        /// recolours the text.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(ListViewCell), false, BindingMode.TwoWay, propertyChanged: IsSelectedPropertyChanged);
        Label textLabel;
        Label detailLabel;

        StackLayout layout;
        StackLayout labelsLayout;
        Image iconDisclosure;

        Image icon;
        Image iconSelected;

        public ListViewCell()
            : base()
        {
            this.textLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            this.textLabel.SetBinding(Label.TextProperty, "Text");

            // Two-way binding to the model's IsSelected, so the list's timed reset in SylemexList
            // reaches the cell through the model.
            SetBinding(ListViewCell.IsSelectedProperty, new Binding("IsSelected"));
            // Applies the unselected text colour before any binding context arrives. The icons
            // don't exist yet, so only the colour changes.
            this.SetIsSelected(false);

            int spacing = AppManager.Shared.Dims.GetSize(0.03);
            this.labelsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { this.textLabel },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            this.layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = spacing,
                Spacing = spacing * 0.5,
                Orientation = StackOrientation.Horizontal,
                Children = { this.labelsLayout },
                BackgroundColor = AppManager.Shared.Config.PageBackgroundColor
            };

            base.View = this.layout;

        }

        /// <summary>
        /// Called only from OnPropertyChanged, and only while icon is null, when a bound model
        /// carries an icon.
        /// </summary>
        void CreateIcons()
        {
            this.icon = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            this.icon.SetBinding(Image.SourceProperty, "Icon");

            this.iconSelected = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            this.iconSelected.SetBinding(Image.SourceProperty, "IconSelected");
            this.iconSelected.IsVisible = false;

            // Inserting at indices 0 and 1 puts both images before the labels. iconSelected starts
            // hidden, so the plain icon shows until IsSelected changes.
            this.layout.Children.Insert(0, this.icon);
            this.layout.Children.Insert(1, this.iconSelected);
        }

        void CreateDetailLabel()
        {
            this.detailLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            this.detailLabel.SetBinding(Label.TextColorProperty, "DetailTextColor");
            this.detailLabel.SetBinding(Label.TextProperty, "DetailText");
            // Added after textLabel, so the detail text stacks under the main text.
            labelsLayout.Children.Add(this.detailLabel);
        }

        void CreateDisclosureIcon()
        {
            this.iconDisclosure = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            this.iconDisclosure.SetBinding(Image.SourceProperty, "IconDisclosure");
            // Appended last, after the labels, so it sits at the row's trailing end.
            this.layout.Children.Add(this.iconDisclosure);
        }

        protected void SetIsSelected(bool value)
        {
            // icon and iconSelected are created together in CreateIcons, so checking one covers
            // both. Without icons, only the text colour shows selection.
            if (this.icon != null)
            {
                this.iconSelected.IsVisible = value;
                this.icon.IsVisible = !value;
            }
            this.textLabel.TextColor = value ? AppManager.Shared.Config.TextSelectedColor : AppManager.Shared.Config.TextColor;
        }

        /// <summary>
        /// Static callback required by BindableProperty. It forwards the new value to the cell
        /// whose property changed.
        /// </summary>
        static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ListViewCell).SetIsSelected((bool)newValue);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only BindingContext changes matter here. Each optional view is built at most once
            // per cell, from the first model that needs it, and then stays; its bindings follow
            // later models.
            if (propertyName == "BindingContext")
            {
                // If the detailtext attribute is supplied then show it
                var vm = (this.BindingContext as ListViewCellModel);
                // A null context, or one that is not a ListViewCellModel, leaves the cell
                // unchanged.
                if (vm == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(vm.DetailText) && this.detailLabel == null)
                {
                    this.CreateDetailLabel();
                }

                // Icon binding
                if (vm.Icon != null && this.icon == null)
                {
                    this.CreateIcons();
                }

                // Disclosure icon
                if (vm.IconDisclosure != null && this.iconDisclosure == null)
                {
                    this.CreateDisclosureIcon();
                }

                // update font
                this.textLabel.FontFamily = vm.FontFamily;
                // Runs after CreateDetailLabel, so a detail label created for this model also gets
                // the font.
                if (this.detailLabel != null)
                {
                    this.detailLabel.FontFamily = vm.FontFamily;
                }
            }
        }

        void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free managed resources.
                this.icon = null;
                this.iconSelected = null;
                this.iconDisclosure = null;
                this.layout = null;
                this.labelsLayout = null;
                this.textLabel = null;
            }
        }
        /// <summary>
        /// Drops references to the child views; the finalizer calls the same path.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        ~ListViewCell()
        {
            this.Dispose(true);
        }
    }

    public class SylemexList : ListView
    {
        /// <summary>
        /// Row height and colours come from the shared app configuration.
        /// </summary>
        public SylemexList()
        {
            // size adjustments
            VerticalOptions = LayoutOptions.Fill;
            RowHeight = AppManager.Shared.Dims.GetSize(0.12);

            // adjust the colors
            BackgroundColor = AppManager.Shared.Config.PageBackgroundColor;
            SeparatorColor = AppManager.Shared.Config.ListSeperatorColor;

            // hook into the higher event
            ItemSelected += OnItemSelected;
        }

        /// <summary>
        /// ItemsSource must be non-null and hold only ListViewCellModel items, since every item is
        /// cast. The selected model is flagged and every other model is cleared.
        /// </summary>
        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // success or not, clear selection
            foreach (var item in ItemsSource)
            {
                if (e.SelectedItem == item)
                {
                    var vm = (ListViewCellModel)item;
                    vm.IsSelected = true;
                    // The one-shot timer (returning false stops it) runs on the UI thread after
                    // 128 ms. Setting SelectedItem to null raises ItemSelected again with a null
                    // item. That matches no non-null entry, so the handler clears every model's
                    // flag.
                    Device.StartTimer(TimeSpan.FromMilliseconds(128), () =>
                    {
                        vm.IsSelected = false;
                        SelectedItem = null;
                        return false;
                    });
                }
                else
                {
                    ((ListViewCellModel)item).IsSelected = false;
                }
            }

        }
    }

}
