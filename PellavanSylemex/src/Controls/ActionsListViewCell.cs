using System;
using Pellavan.Sylemex.Models;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Controls
{
	/// <summary>
	/// A message cell with a swipe delete action bound to the cell's own model.
	/// </summary>
	public class ActionsListViewCell : ListViewCell
	{
		public ActionsListViewCell()
		{
			var deleteCell = new MenuItem
			{
				Text = AppManager.Shared.Strings.DeleteText
			};

			// "." binds the whole cell model, so the handler receives the MessageListCellModel.
			deleteCell.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
			deleteCell.IsDestructive = true;
			deleteCell.Clicked += DeleteClicked;

			ContextActions.Add(deleteCell);
		}

		private void DeleteClicked(object sender, EventArgs e)
		{
			var model = (sender as MenuItem).CommandParameter as MessageListCellModel;

			// Deletes by message Id; refreshing the list is left to MessagesManager.
			MessagesManager.Shared.DeleteMessage(model.MessageModel.Id);
		}
	}
}
