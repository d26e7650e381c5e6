/*
 * Gives the school list its title and icon, and gives each row a select delegate. That delegate
 * opens pages through the usual web-tree logic, then marks any resulting WebViewPage. A marked
 * page's Back first steps through the web view's own history.
 */
using Xamarin.Forms;
using Pellavan.Resources;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Web;
using Pellavan.Sylemex.Views;
using Pellavan.Utils;

namespace Pellavan.Sylemex.Models
{
	public class SchoolListPageViewModel : MainListPageViewModel
	{
		#region UI components

		protected override string Title
		{
			get
			{
				return AppManager.Shared.Strings.School;
			}
		}

		protected override string Icon
		{
			get
			{
				return AppManager.Shared.Resources.IconSchool;
			}
		}

		#endregion

		public SchoolListPageViewModel()
		{
		}

		#region Build Table

		protected override WebListViewCellModel GetCellModel(int index, Tree<WebPageObject> tree)
		{
			WebListViewCellModel model = base.GetCellModel(index, tree);

			model.OnSelectDelegate = SchoolListOnSelectDelegate;

			return model;
		}

		private SylemexContentPage SchoolListOnSelectDelegate(ListViewCellModel model)
		{
			var page = WebListViewCellModel.WebPagesOnSelectDelegate(model);
			var webPage = page as WebViewPage;
			if (webPage != null)
			{
				// With this flag set, GoBack tries webView.GoBack before leaving the page.
				webPage.BackWiredToWebview = true;
			}
			return page;
		}

		#endregion
	}
}
