using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pellavan.ApplicationBadge;
using Pellavan.Sylemex.Models;
using SQLite;

namespace Pellavan.Sylemex
{
	/// <summary>
	/// The news messages, stored in SQLite in the app's personal folder. After each change every
	/// observer gets the whole list, oldest first, and the app icon's badge the unread count.
	/// </summary>
	public class MessagesManager
	{
		public static MessagesManager Shared = new MessagesManager();

		SQLiteConnection database;
		List<IMessagesObserver> observers = new List<IMessagesObserver>();

		private MessagesManager()
		{
			database = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "messages.db3"));
			database.CreateTable<MessageEntity>();
		}

		/// <summary>
		/// A message whose Id is already stored is skipped.
		/// </summary>
		public void AddMessage(MessageModel message)
		{
			if (database.ExecuteScalar<int>("SELECT COUNT(*) FROM MessageEntity WHERE Id = ?", message.Id) > 0)
			{
				return;
			}
			database.Insert(MessageModel.ToEntity(message));
			NotifyObservers();
		}

		public void DeleteMessage(int id)
		{
			database.Execute("DELETE FROM MessageEntity WHERE Id = ?", id);
			NotifyObservers();
		}

		public void MarkAsRead(int id)
		{
			database.Execute("UPDATE MessageEntity SET IsRead = 1 WHERE Id = ?", id);
			NotifyObservers();
		}

		#region Observers

		/// <summary>
		/// The observer gets the current list at once.
		/// </summary>
		public void RegisterObserver(IMessagesObserver observer)
		{
			observers.Add(observer);
			observer.MessagesUpdated(GetMessages());
		}

		public void UnregisterObserver(IMessagesObserver observer)
		{
			observers.Remove(observer);
		}

		List<MessageModel> GetMessages()
		{
			return database.Table<MessageEntity>().OrderBy(e => e.PK).ToList().Select(MessageModel.FromEntity).ToList();
		}

		void NotifyObservers()
		{
			var messages = GetMessages();
			foreach (var observer in observers.ToArray())
			{
				observer.MessagesUpdated(messages);
			}
			BadgeManager.SetBadgeCount(messages.Count(m => !m.IsRead));
		}

		#endregion
	}
}
