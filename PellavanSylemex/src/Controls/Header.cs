/*
 * Builds a header bar from a background image sized to the screen width, with a title label
 * centred over it. A button can be docked at each side, vertically centred and as wide as the
 * background is tall. Each time LeftButton or RightButton is set, the button is stored, its
 * Clicked is subscribed and a child is added to the layout. Clicks from either button are
 * forwarded through ButtonClicked, with the clicked button in the event args. The base constructor
 * calls InitBackground, whose Background assignment creates the label and calls LayoutLabel, so
 * both overrides run during construction.
 */
using System;
using System.Runtime.CompilerServices;
using Pellavan.Controls;
using Pellavan.Resources;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Controls
{
	public class Header : SylemexHeader
	{
		protected PCLButton leftButton;
		protected PCLButton rightButton;

		#region Events

		public EventHandler<HeaderEventArgs> ButtonClicked;

		#endregion

		public Header()
		{
		}

		protected override void InitBackground()
		{
			// Width comes from Dims.Width, so the image spans the screen.
			Background = ImageManager.Shared.GetImageWithSize(AppManager.Shared.Resources.Header, (int)AppManager.Shared.Dims.Width);
		}

		public PCLButton LeftButton
		{
			get
			{
				return leftButton;
			}

			set
			{
				leftButton = value;
				leftButton.Clicked += OnButtonClicked;

				// The button's y is (background height minus button height) / 2. For example, a
				// 60-high background and a 40-high button give y = 10.
				Children.Add(leftButton,
				             Constraint.Constant(0),
				             Constraint.RelativeToView(background, (RelativeLayout parent, Xamarin.Forms.View sibling) => (background.Height - leftButton.Height) * 0.5),
				             null,
				             Constraint.RelativeToView(background, delegate (RelativeLayout parent, Xamarin.Forms.View sibling) { leftButton.IconWidth = background.Height; return background.Height; })
				            );
			}
		}

		public PCLButton RightButton
		{
			get
			{
				return rightButton;
			}

			set
			{
				rightButton = value;
				rightButton.Clicked += OnButtonClicked;

				Children.Add(rightButton,
				             Constraint.RelativeToView(background, (RelativeLayout parent, Xamarin.Forms.View sibling) => { return background.Width - rightButton.Width; }),
				             Constraint.RelativeToView(background, (RelativeLayout parent, Xamarin.Forms.View sibling) => {  return (background.Height - rightButton.Height) * 0.5; }),
				             null,
				             Constraint.RelativeToView(background, delegate (RelativeLayout parent, Xamarin.Forms.View sibling) { rightButton.IconWidth = background.Height; return background.Height; })
				            );
			}
		}

		protected override void LayoutLabel()
		{
			// The label is centred both ways and gets a constant width from GetSizeByWidth(0.7);
			// long titles are tail-truncated.
			Children.Add(label,
				Constraint.RelativeToView(background, (RelativeLayout r, Xamarin.Forms.View v) => { return (background.Width - label.Width) * 0.5; }),
				Constraint.RelativeToView(background, (RelativeLayout r, Xamarin.Forms.View v) => { return (background.Height - label.Height) * 0.5; }),
				             Constraint.Constant(AppManager.Shared.Dims.GetSizeByWidth(0.7))
			            );
		}

		private void OnButtonClicked(object sender, EventArgs e)
		{
			// With no subscribers the click is dropped.
			if (ButtonClicked != null)
			{
				ButtonClicked(this, new HeaderEventArgs
				{
					Button = sender as PCLButton
				});
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				label = null;
				// Setting ButtonClicked to null drops every subscriber at once.
				ButtonClicked = null;
				leftButton = null;
				rightButton = null;
				background = null;
			}
		}
	}
}
