using Xamarin.Forms;

namespace Pellavan.Sylemex
{
	/// <summary>
	/// What the framework reads from the app: its config, the screen, image names and texts.
	/// </summary>
	public class AppManager
	{
		public static AppManager Shared = new AppManager();

		private AppManager()
		{
		}

		public SylemexConfig Config { get; set; }

		public SylemexDims Dims { get; } = new SylemexDims();

		public SylemexResources Resources { get; } = new SylemexResources();

		public SylemexStrings Strings { get; } = new SylemexStrings();
	}

	/// <summary>
	/// The app's colours, fonts and e-learning address.
	/// </summary>
	public abstract class SylemexConfig
	{
		public abstract Color AppColor { get; }
		public abstract Color ButtonTextColor { get; }
		public abstract Color PageBackgroundColor { get; }
		public abstract Color ListSeperatorColor { get; }
		public abstract Color TextColor { get; }
		public abstract Color TextSelectedColor { get; }

		/// <summary>
		/// Null or empty when the school has no e-learning site.
		/// </summary>
		public abstract string BaseSylemexURL { get; }

		public abstract string GetFontName(bool isBold);
	}

	/// <summary>
	/// The screen in pixels and its density; sizes are given in Forms units, pixels / Scale.
	/// </summary>
	public class SylemexDims
	{
		public double Width { get; set; }
		public double Height { get; set; }
		public double Scale { get; set; } = 1;

		public int GetSize(double fraction)
		{
			return (int)(Height * fraction / Scale);
		}

		public int GetSizeByWidth(double fraction)
		{
			return (int)(Width * fraction / Scale);
		}
	}

	/// <summary>
	/// Names of the images among the app's embedded resources.
	/// </summary>
	public class SylemexResources
	{
		public string Background => "background.png";
		public string LogoSchool => "logo_school.png";
		public string Header => "header.png";
		public string HeaderLarge => "header_large.png";
		public string IconBack => "icon_back.png";
		public string IconHome => "icon_home.png";
		public string IconForth => "icon_forth.png";
		public string IconSchool => "icon_school.png";
		public string IconTests => "icon_tests.png";
		public string IconElearn => "icon_elearn.png";
		public string IconNews => "icon_news.png";
		public string IconContact => "icon_contact.png";
		public string IconTestsCurrent => "icon_tests_current.png";
		public string IconTestsCurrentSelected => "icon_tests_current_selected.png";
		public string IconTestsArchive => "icon_tests_archive.png";
		public string IconTestsArchiveSelected => "icon_tests_archive_selected.png";
		public string IconBases => "icon_bases.png";
		public string IconBasesSelected => "icon_bases_selected.png";
		public string IconCalculation => "icon_calculation.png";
		public string IconCalculationSelected => "icon_calculation_selected.png";
	}

	public class SylemexStrings
	{
		public string School => "Σχολείο";
		public string Tests => "Διαγωνίσματα";
		public string Elearning => "E-learning";
		public string News => "Νέα";
		public string DeleteText => "Διαγραφή";
		public string NetworkError => "Σφάλμα δικτύου";
		public string NetworkErrorMessage => "Η σελίδα δεν φορτώθηκε. Ελέγξτε τη σύνδεσή σας και δοκιμάστε ξανά.";
		public string HasNoSylemexCloudMessage => "Το σχολείο δεν διαθέτει πλατφόρμα e-learning.";
	}
}
