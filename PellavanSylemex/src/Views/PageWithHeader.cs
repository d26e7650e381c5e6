/*
 * Base page that puts a RelativeLayout in Content. After a subclass has created header and set
 * addBackButton and addHomeButton, InitializeHeader attaches the chosen buttons and pins the
 * header at the top-left. Those fields must be set before InitializeHeader runs, since it reads
 * all three.
 */
using Xamarin.Forms;
using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Controls;
using Pellavan.Controls;
using Pellavan.Resources;

namespace Pellavan.Sylemex.Views
{
	public class PageWithHeader : SylemexContentPage
	{
		protected RelativeLayout layout;
		protected Header header;
		protected bool addBackButton;
		protected bool addHomeButton;

		public PageWithHeader()
		{
			layout = new RelativeLayout();
			Content = layout;
		}

		protected virtual void InitializeHeader()
		{
			if (addBackButton)
			{
				var button = new PCLButton { Icon = PCLResources.Shared.GetImage(AppManager.Shared.Resources.IconBack) };
				button.Clicked += OnBackClicked;
				header.LeftButton = button;
			}

			if (addHomeButton)
			{
				var button = new PCLButton { Icon = PCLResources.Shared.GetImage(AppManager.Shared.Resources.IconHome) };
				button.Clicked += OnHomeClicked;
				header.RightButton = button;
			}

			layout.Children.Add(header,
				Constraint.Constant(0), Constraint.Constant(0)
			);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				layout = null;
				// Disposing the header requires it to have been created.
				header.Dispose();
				header = null;
			}
		}
	}
}
