/*
 * Supplies the home screen's background and logo resource names and five menu button models. Each
 * model holds an icon, optional text, a Position and a delegate run on click. Most delegates first
 * point WebManager at a group of web pages, then return the page to show. The e-learning delegate
 * instead opens the cloud URL externally or shows an alert, and returns null rather than a page.
 * HomeButtonModel.ApplyToButton copies a model onto a BaseButton, with text colour and size fixed
 * from config.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin;
using System.Runtime.CompilerServices;
using Pellavan.Resources;
using Pellavan.Controls;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Views;
using Acr.UserDialogs;
using Pellavan.Sylemex.Web;

namespace Pellavan.Sylemex.Models
{
	public class HomePageViewModel : System.IDisposable
	{
		public String BackgroundImage
		{
			get;
			set;
		}

		public String LogoImage
		{
			get;
			set;
		}

		public List<HomeButtonModel> MenuButtons
		{
			get;
			set;
		}

		public HomePageViewModel()
		{
			BackgroundImage = AppManager.Shared.Resources.Background;
			LogoImage = AppManager.Shared.Resources.LogoSchool;

			MenuButtons = new List<HomeButtonModel>
			{
				new HomeButtonModel
				{
					Icon = AppManager.Shared.Resources.IconSchool,
					Text = AppManager.Shared.Strings.School,
					Position = new Point(0, 0),
					OnClickDelegate = delegate
					{
						// This must run before SchoolPage is built, because its view model reads
						// WebManager's current tree in its constructor.
						WebManager.Shared.SetCurrentPages(WebManager.Shared.SchoolPages);
						return new SchoolPage();
					}
				},
				new HomeButtonModel
				{
					Icon = AppManager.Shared.Resources.IconTests,
					Text = AppManager.Shared.Strings.Tests,
					Position = new Point(1, 0),
					OnClickDelegate = delegate
					{
						WebManager.Shared.SetCurrentPages(WebManager.Shared.TestsPages);
						return new TestsPage();
					}
				},
				new HomeButtonModel
				{
					Icon = AppManager.Shared.Resources.IconElearn,
					Text = AppManager.Shared.Strings.Elearning,
					Position = new Point(0, 1),
					OnClickDelegate = delegate
					{
						if (WebManager.Shared.HasSylemexCloud)
						{
							Device.OpenUri(new Uri(AppManager.Shared.Config.BaseSylemexURL));
						}
						else
						{
							UserDialogs.Instance.Alert(AppManager.Shared.Strings.HasNoSylemexCloudMessage);
						}

						return null;
					}
				},
				new HomeButtonModel
				{
					Icon = AppManager.Shared.Resources.IconNews,
					Text = AppManager.Shared.Strings.News,
					Position = new Point(1, 1),
					OnClickDelegate = delegate
					{
						return new MessagesListPage();
					}
				},
				new HomeButtonModel
				{
					Icon = AppManager.Shared.Resources.IconContact,
					Width = AppManager.Shared.Dims.GetSize(0.12),
					OnClickDelegate = delegate
					{
						WebManager.Shared.SetCurrentPages(WebManager.Shared.ContactPages);
						return new WebViewPage();
					}
				}
			};
		}

		#region IDisposable

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				MenuButtons = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		~HomePageViewModel()
		{
			Dispose(true);
		}

		#endregion
	}

	public class HomeButtonModel : ButtonModel
	{
		public override Color TextColor
		{
			get
			{
				return AppManager.Shared.Config.ButtonTextColor;
			}
		}

		public override double TextSize
		{
			get
			{
				return Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			}
		}

		public Point Position
		{
			get;
			set;
		}

		public Func<SylemexContentPage> OnClickDelegate
		{
			get;
			set;
		}

		public override double Width
		{
			get;
			set;
		} = AppManager.Shared.Dims.GetSize(0.15);

		public void ApplyToButton(BaseButton button)
		{
			button.SetIcon(PCLResources.Shared.GetImage(Icon), 0.85);

			button.ExplicitWidth = Width;

			if (!String.IsNullOrEmpty(Text))
			{
				button.SetLabel(new Label
				{
					Text = Text,
					TextColor = TextColor,
					FontSize = TextSize,
					HorizontalTextAlignment = TextAlignment.Center
				}, 0.15);
			}

			// Only a NotificationButton gets a badge image; for any other button the cast yields
			// null.
			var notificationButton = button as NotificationButton;

			if (notificationButton != null)
			{
				notificationButton.BadgeIcon = PCLResources.Shared.GetImage("badge.png");
			}
		}
	}
}
