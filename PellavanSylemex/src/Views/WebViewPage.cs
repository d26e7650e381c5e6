/*
 * Shows WebManager's current page object in a web view below a header, with a spinner centred on
 * the page while loading. The constructor decides the back button from the tree position, builds
 * the header and gives the web view the remaining height. Navigation events toggle the spinner and
 * activate the back button; on failure or timeout they hide the view and show an alert. GoBack
 * steps through web history when allowed, goes home at the tree root, or otherwise moves
 * WebManager to the parent before leaving.
 */
using Pellavan.Controls;
using Pellavan.Sylemex.Models;
using System;
using Xamarin.Forms;
using Pellavan.Sylemex.Controls;
using Acr.UserDialogs;
using Pellavan.Sylemex.Web;

namespace Pellavan.Sylemex.Views
{
	public class WebViewPage : PageWithHeader
	{
		ActivityIndicator activityIndicator;
		protected WebView webView;

		public bool BackWiredToWebview
		{
			get;
			set;
		}

		public WebViewPage()
		{
			var pageObject = WebManager.Shared.GetCurrentObject();

			// The root has no parent node, so only non-root pages get a back button.
			addBackButton = !WebManager.Shared.GetCurrentTree().IsRoot;
			addHomeButton = true;

			header = new Header();

			// InitializeHeader reads addBackButton, addHomeButton and header, so all three are set
			// first.
			InitializeHeader();

			header.Title = pageObject.MenuText;

			webView = new WebView
			{
				Source = new UrlWebViewSource
				{
					Url = pageObject.Url
				}
			};

			Tracer.Write(pageObject.Url);

			webView.Navigated += OnNavigated;
			webView.Navigating += OnNavigating;

			layout.Children.Add(webView,
				Constraint.Constant(0),
				Constraint.RelativeToView(header, delegate (RelativeLayout l, Xamarin.Forms.View v) { return header.Height; }),
				Constraint.RelativeToParent(delegate (RelativeLayout parent) { return parent.Width; }),
				Constraint.RelativeToParent(delegate (RelativeLayout parent) { return parent.Height - header.Height; })
			);

			activityIndicator = new ActivityIndicator();
			activityIndicator.Color = AppManager.Shared.Config.AppColor;
			activityIndicator.IsRunning = true;

			layout.Children.Add(activityIndicator,
				Constraint.RelativeToParent(delegate (RelativeLayout parent) { return (parent.Width - activityIndicator.Width) * 0.5; }),
				Constraint.RelativeToParent(delegate (RelativeLayout parent) { return parent.Height * 0.5; })
			);
		}

		void OnNavigated(object sender, WebNavigatedEventArgs e)
		{
			if (header.LeftButton != null)
			{
				// The back button is activated only once a load finishes, and GoBack deactivates
				// it again.
				header.LeftButton.IsActivated = true;
			}

			activityIndicator.IsRunning = false;
			activityIndicator.IsVisible = false;

			if (e.Result == WebNavigationResult.Failure ||
			    e.Result == WebNavigationResult.Timeout)
			{
				UserDialogs.Instance.Alert(AppManager.Shared.Strings.NetworkErrorMessage, AppManager.Shared.Strings.NetworkError);
				webView.IsVisible = false;
			}
		}

		void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			Tracer.Write(e.Url);

			// PDF links open outside the app, and the navigation is cancelled so the web view stays
			// on its page.
			if (e.Url.EndsWith(".pdf"))
			{
				Device.OpenUri(new Uri(e.Url));
				e.Cancel = true;
			}
			else
			{
				activityIndicator.IsRunning = true;
				activityIndicator.IsVisible = true;
			}
		}

		protected override void GoBack()
		{
			if (header.LeftButton != null)
			{
				header.LeftButton.IsActivated = false;
			}

			// Web history is used only on pages marked by the school list, and only when the view
			// has somewhere to go back to.
			if (BackWiredToWebview && webView.CanGoBack)
			{
				webView.GoBack();
			}
			else if (WebManager.Shared.GetCurrentTree().IsRoot)
			{
				GoHome();
			}
			else
			{
				// WebManager moves to the parent first so the previous page sees the right current
				// tree.
				WebManager.Shared.SetCurrentToParent();
				// Call base Go Back method
				base.GoBack();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				webView.Source = null;
				webView = null;
				activityIndicator = null;
			}
		}
	}
}
