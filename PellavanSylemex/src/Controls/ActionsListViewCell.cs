/*
 * Gives each list cell a destructive delete context action that passes the cell's binding context
 * to DeleteClicked. That handler deletes the wrapped message by Id.
 */
using System;
using Pellavan.Sylemex.Models;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Controls
{
	public class ActionsListViewCell : ListViewCell
	{
		public ActionsListViewCell()
		{
			var deleteAction = new MenuItem
			{
				Text = AppManager.Shared.Strings.DeleteText
			};

			deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
			deleteAction.IsDestructive = true;
			deleteAction.Clicked += DeleteClicked;

			ContextActions.Add(deleteAction);
		}

		private void DeleteClicked(object sender, EventArgs e)
		{
			// The binding context must be a MessageListCellModel with a MessageModel set.
			var model = (sender as MenuItem).CommandParameter as MessageListCellModel;

			MessagesManager.Shared.DeleteMessage(model.MessageModel.Id);
		}
	}
}
