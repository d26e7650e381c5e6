/*
 * View model for the news list: a plain Header titled with the News string, and an Update that
 * rebuilds the rows from a message list.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Pellavan.Resources;
using Pellavan.Sylemex.Controls;

namespace Pellavan.Sylemex.Models
{
	public class MessagesListPageViewModel : ListPageViewModel
	{
		public MessagesListPageViewModel()
		{
			Header = new Header
			{
				HorizontalOptions = LayoutOptions.Fill,
				Title = AppManager.Shared.Strings.News
			};

			ListViewModel = new List<ListViewCellModel>();
		}

		public override void Update<T>(IEnumerable<T> source)
		{
			// The cast expects a List<MessageModel>; any other sequence type throws
			// InvalidCastException, while null leaves the rows empty after Clear.
			var messages = (List<MessageModel>)(object)source;

			ListViewModel.Clear();

			if (messages != null)
			{
				for (int i = 0; i < messages.Count; i++)
				{
					ListViewModel.Add(new MessageListCellModel
					{
						MessageModel = messages[i],
						DetailTextColor = AppManager.Shared.Config.AppColor,
						IconDisclosure = PCLResources.Shared.GetImageSource(AppManager.Shared.Resources.IconForth)
					});
				}

				// Reversing after the build puts the last message of the source at the top.
				ListViewModel.Reverse();
			}
		}
	}
}
