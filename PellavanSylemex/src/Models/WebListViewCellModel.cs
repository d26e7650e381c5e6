/*
 * Row for a web page tree node. Its default select delegate moves WebManager to the row's child,
 * then opens a web view for a leaf or a further list otherwise.
 */
using System;
using Xamarin.Forms;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Views;
using Pellavan.Sylemex.Web;

namespace Pellavan.Sylemex.Models
{
	public class WebListViewCellModel : ListViewCellModel
	{
		public WebListViewCellModel()
		{
			OnSelectDelegate = WebPagesOnSelectDelegate;
		}

		#region Web

		public static SylemexContentPage WebPagesOnSelectDelegate(ListViewCellModel model)
		{
			WebManager.Shared.SetCurrentByChildIndex(model.Index);

			if (WebManager.Shared.GetCurrentTree().IsLeaf)
			{
				return new WebViewPage();
			}

			return new WebPagesListPage();
		}

		#endregion
	}
}
