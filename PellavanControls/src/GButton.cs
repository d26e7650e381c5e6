/*
 * Lays out a grid of one star row over one auto row, holding a red button dimmed to 0.6 opacity
 * that spans both rows. IsActivated is a bindable property that defaults to true, and its changes
 * reach the instance method OnIsActivatedChanged through the static property-changed callback.
 */
using Xamarin.Forms;

namespace Pellavan.Controls
{
    public class GButton : Grid
    {
        Button button;

        public static readonly BindableProperty IsActivatedProperty = BindableProperty.Create(
            "IsActivated", typeof(bool), typeof(GButton), true,
            BindingMode.OneWay, propertyChanged: OnIsActivatedChanged);

        static void OnIsActivatedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GButton)bindable).OnIsActivatedChanged((bool)oldValue, (bool)newValue);
        }

        public GButton()
        {
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            RowSpacing = 0;

            button = new Button();
            button.BackgroundColor = Color.Red;
            button.Opacity = 0.6;
            Children.Add(button);
            // A span of 2 makes the button cover the star row and the auto row together.
            Grid.SetRowSpan(button, 2);
        }

        public bool IsActivated
        {
            get { return (bool)GetValue(IsActivatedProperty); }
            set { SetValue(IsActivatedProperty, value); }
        }

        public void OnIsActivatedChanged(bool oldValue, bool newValue)
        {}
    } 
}
