using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Pellavan.Controls;
using Pellavan.Resources;
using Pellavan.Sylemex.Models;

namespace Pellavan.Sylemex.Views
{
	/// <summary>
	/// The home menu: background, logo, the four main buttons in a 2x2 grid at their Position and
	/// the icon-only contact button below; the News badge shows the unread messages.
	/// </summary>
	public class HomePage : ContentPage, IMessagesObserver
	{
		HomePageViewModel model;
		NotificationButton newsButton;

		public HomePage()
		{
			model = new HomePageViewModel();

			var grid = new Grid { HorizontalOptions = LayoutOptions.Center };
			var stack = new StackLayout { Padding = AppManager.Shared.Dims.GetSize(0.05), Spacing = AppManager.Shared.Dims.GetSize(0.04) };
			stack.Children.Add(PCLResources.Shared.GetImage(model.LogoImage));
			stack.Children.Add(grid);

			foreach (var buttonModel in model.MenuButtons)
			{
				var button = buttonModel.Icon == AppManager.Shared.Resources.IconNews ? newsButton = new NotificationButton() : new BaseButton();
				buttonModel.ApplyToButton(button);
				button.Clicked += (sender, e) => OnButtonClicked(buttonModel);

				// Only the contact button has no text; it stands on its own below the grid.
				if (String.IsNullOrEmpty(buttonModel.Text))
				{
					stack.Children.Add(button);
				}
				else
				{
					grid.Children.Add(button, (int)buttonModel.Position.X, (int)buttonModel.Position.Y);
				}
			}

			var background = PCLResources.Shared.GetImage(model.BackgroundImage);
			background.Aspect = Aspect.AspectFill;
			Content = new Grid { Children = { background, stack } };

			MessagesManager.Shared.RegisterObserver(this);
		}

		async void OnButtonClicked(HomeButtonModel buttonModel)
		{
			var page = buttonModel.OnClickDelegate();
			if (page != null)
			{
				await Navigation.PushAsync(page);
			}
		}

		public void MessagesUpdated(List<MessageModel> messages)
		{
			newsButton.NumNotifications = messages.Count(m => !m.IsRead);
		}
	}
}
