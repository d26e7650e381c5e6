using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Web;

namespace Pellavan.Sylemex.Views
{
	/// <summary>
	/// The children of the current web node, titled with its menu text.
	/// </summary>
	public class WebPagesListPage : MainListPage
	{
		public WebPagesListPage()
		{
			model = new MainListPageViewModel();
			model.Header.Title = WebManager.Shared.GetCurrentObject().MenuText;
			Initialize();
		}

		protected override void GoBack()
		{
			WebManager.Shared.SetCurrentToParent();
			base.GoBack();
		}
	}
}
