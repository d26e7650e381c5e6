/*
 * Bindable data for one list row: index, texts, colours, font and icons, plus a delegate that
 * builds the page to open when the row is chosen. Only IsSelected raises PropertyChanged, so other
 * properties changed after binding are not announced to the view. The constructor takes the
 * default text colour and font from config.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Pellavan.Sylemex.Views;
using System.Runtime.CompilerServices;
using Pellavan.Resources;

namespace Pellavan.Sylemex.Models
{
	public class ListViewCellModel : INotifyPropertyChanged
	{
		#region Data

		public int Index
		{
			get;
			set;
		}

		public String Text
		{
			get;
			set;
		}

		public String FontFamily
		{
			get;
			set;
		}

		public Color TextColorCurrent
		{
			get;
			set;
		}

		public String DetailText
		{
			get;
			set;
		}

		public Color DetailTextColor
		{
			get;
			set;
		}

		#endregion

		bool isSelected = false;

		#region Logic

		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}

			set
			{
				// Returning early on an unchanged value keeps a repeated set from raising
				// PropertyChanged.
				if (isSelected == value)
				{
					return;
				}

				isSelected = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
			}
		}

		#endregion

		#region Icons

		public ImageSource IconSelected
		{
			get;
			set;
		}

		public ImageSource Icon
		{
			get;
			set;
		}

		public ImageSource IconDisclosure
		{
			get;
			set;
		}

		#endregion

		public ListViewCellModel()
		{
			TextColorCurrent = AppManager.Shared.Config.TextColor;
			FontFamily = AppManager.Shared.Config.GetFontName(false);
		}

		public Func<ListViewCellModel, SylemexContentPage> OnSelectDelegate
		{
			get;
			set;
		}
	}
}
