/*
 * Callback contract for receiving updated message model lists.
 */
using System.Collections.Generic;
using Pellavan.Sylemex.Models;

namespace Pellavan.Sylemex
{
	public interface IMessagesObserver
	{
		void MessagesUpdated(List<MessageModel> messages);
	}
}
