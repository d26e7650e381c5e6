/*
 * Base list page: a subclass sets model and then calls Initialize, which builds the header, fills
 * a SylemexList from the model's rows with the CellType template and places it under the header. A
 * selected row goes to OnRowSelected, which subclasses may override.
 */
using System;
using Xamarin.Forms;
using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Controls;

namespace Pellavan.Sylemex.Views
{
	/// <summary>
	/// A header from the model with a list of its rows below; a tapped row pushes the page its
	/// OnSelectDelegate returns.
	/// </summary>
	public class MainListPage : PageWithHeader
	{
		protected ListPageViewModel model;
		protected SylemexList list;

		protected virtual Type CellType
		{
			get { return typeof(ListViewCell); }
		}

		protected void Initialize()
		{
			header = model.Header;
			addBackButton = true;
			addHomeButton = true;
			InitializeHeader();

			list = new SylemexList
			{
				ItemsSource = model.ListViewModel,
				ItemTemplate = new DataTemplate(CellType)
			};
			list.ItemSelected += OnItemSelected;

			// The list's top and height follow the header's height, so it fills the rest of the
			// page.
			layout.Children.Add(list,
				Constraint.Constant(0),
				Constraint.RelativeToView(header, (l, v) => header.Height),
				Constraint.RelativeToParent(parent => parent.Width),
				Constraint.RelativeToParent(parent => parent.Height - header.Height)
			);
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var cellModel = e.SelectedItem as ListViewCellModel;
			if (cellModel != null)
			{
				OnRowSelected(cellModel);
			}
		}

		protected virtual void OnRowSelected(ListViewCellModel cellModel)
		{
			// A row with no delegate, or one returning null, pushes nothing.
			var page = cellModel.OnSelectDelegate?.Invoke(cellModel);
			if (page != null)
			{
				Navigation.PushAsync(page);
			}
		}
	}
}
