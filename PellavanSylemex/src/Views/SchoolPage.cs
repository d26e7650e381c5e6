/*
 * School list page: assigns its SchoolListPageViewModel, then runs the inherited Initialize.
 */
using Xamarin.Forms;
using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Controls;

namespace Pellavan.Sylemex.Views
{
	public class SchoolPage : MainListPage
	{
		public SchoolPage()
		{
			model = new SchoolListPageViewModel();
			Initialize();
		}
	}
}
