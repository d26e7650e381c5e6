/*
 * Row for one message: setting MessageModel copies its title, its creation date as dd/MM/yyyy, and
 * a font chosen by whether it is unread into the inherited row fields.
 */
using System;

namespace Pellavan.Sylemex.Models
{
	public class MessageListCellModel : ListViewCellModel, System.IDisposable
	{
		private MessageModel messageModel;

		public MessageModel MessageModel
		{
			get
			{
				return messageModel;
			}

			set
			{
				messageModel = value;
				// The copied fields are a snapshot; later changes to the model are not reflected
				// unless it is set again.
				Text = messageModel.Title;
				DetailText = messageModel.DateCreated.ToString("dd/MM/yyyy");
				FontFamily = AppManager.Shared.Config.GetFontName(!messageModel.IsRead);
			}
		}

		#region IDisposable

		private void Dispose(bool disposing)
		{
			messageModel = null;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		~MessageListCellModel()
		{
			Dispose(true);
		}
		#endregion
	}
}
