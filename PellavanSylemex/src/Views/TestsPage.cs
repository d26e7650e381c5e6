/*
 * The tests list: a MainListPage filled from TestsListPageViewModel.
 */
using Pellavan.Sylemex.Models;

namespace Pellavan.Sylemex.Views
{
	public class TestsPage : MainListPage
	{
		public TestsPage()
		{
			model = new TestsListPageViewModel();
			Initialize();
		}
	}
}
