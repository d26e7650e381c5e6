/*
 * Builds a list page from the web page tree WebManager currently points at. It makes one row per
 * child, in child order, and a LargeHeader whose icon and title come from the virtual Icon and
 * Title. Subclasses override those two, and can override GetCellModel to change each row.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Pellavan.Resources;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Web;
using Pellavan.Utils;

namespace Pellavan.Sylemex.Models
{
	public class MainListPageViewModel : ListPageViewModel
	{
		#region UI components

		protected virtual string Title
		{
			get
			{
				return null;
			}
		}

		protected virtual string Icon
		{
			get
			{
				return null;
			}
		}
		#endregion

		public MainListPageViewModel()
		{
			Tree<WebPageObject> currentTree = WebManager.Shared.GetCurrentTree();

			ListViewModel = new List<ListViewCellModel>();

			for (int i = 0; i < currentTree.Children.Count; i++)
			{
				// GetCellModel is virtual and runs here, before any subclass constructor body has
				// executed.
				ListViewModel.Add(GetCellModel(i, currentTree));
			}

			// Header
			Header = new LargeHeader
			{
				HorizontalOptions = LayoutOptions.Fill,
				Icon = PCLResources.Shared.GetImage(Icon),
				Title = Title
			};
		}

		protected virtual WebListViewCellModel GetCellModel(int index, Tree<WebPageObject> tree)
		{
			return new WebListViewCellModel
			{
				Index = index,
				Text = tree.Children[index].Value.MenuText,
				IconDisclosure = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconForth),
			};
		}
	}
}
