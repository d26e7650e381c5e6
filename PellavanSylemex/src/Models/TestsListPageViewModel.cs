/*
 * Gives the tests list its title and icon, then gives the first four rows their own icon and
 * selected icon. By the time this body runs, the base constructor has built ListViewModel from the
 * current web tree. That tree therefore needs at least four children, or indexing throws
 * ArgumentOutOfRangeException; any rows after the fourth get no icon.
 */
using Xamarin.Forms;
using Pellavan.Resources;
using Pellavan.Sylemex.Controls;

namespace Pellavan.Sylemex.Models
{
	public class TestsListPageViewModel : MainListPageViewModel
	{
		protected override string Title
		{
			get
			{
				return AppManager.Shared.Strings.Tests;
			}
		}

		protected override string Icon
		{
			get
			{
				return AppManager.Shared.Resources.IconTests;
			}
		}

		public TestsListPageViewModel()
		{
			ListViewModel[0].Icon = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconTestsCurrent);
			ListViewModel[0].IconSelected = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconTestsCurrentSelected);

			ListViewModel[1].Icon = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconTestsArchive);
			ListViewModel[1].IconSelected = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconTestsArchiveSelected);

			ListViewModel[2].Icon = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconBases);
			ListViewModel[2].IconSelected = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconBasesSelected);

			ListViewModel[3].Icon = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconCalculation);
			ListViewModel[3].IconSelected = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconCalculationSelected);
		}
	}
}
