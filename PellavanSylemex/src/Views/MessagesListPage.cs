/*
 * Lists the stored messages through its view model and refreshes whenever the messages manager
 * reports a change, but only while shown, as it subscribes on appearing and unsubscribes on
 * disappearing. Tapping a row shows the message in an alert and marks it read, which itself
 * triggers a refresh.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Models;

namespace Pellavan.Sylemex.Views
{
	/// <summary>
	/// The news, newest first, kept up to date while shown; a tapped message shows its body and is
	/// marked read.
	/// </summary>
	public class MessagesListPage : MainListPage, IMessagesObserver
	{
		public MessagesListPage()
		{
			model = new MessagesListPageViewModel();
			Initialize();
		}

		protected override Type CellType
		{
			get { return typeof(ActionsListViewCell); }
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			MessagesManager.Shared.RegisterObserver(this);
		}

		protected override void OnDisappearing()
		{
			MessagesManager.Shared.UnregisterObserver(this);
			base.OnDisappearing();
		}

		public void MessagesUpdated(List<MessageModel> messages)
		{
			model.Update(messages);
			list.ItemsSource = null;
			list.ItemsSource = model.ListViewModel;
		}

		protected override void OnRowSelected(ListViewCellModel cellModel)
		{
			var message = ((MessageListCellModel)cellModel).MessageModel;
			UserDialogs.Instance.Alert(message.Body, message.Title);
			// MarkAsRead notifies every observer, so this page reloads its rows and the app icon's
			// badge drops by one.
			MessagesManager.Shared.MarkAsRead(message.Id);
		}
	}
}
