/*
 * Base view model for list pages, holding the row models that feed a list and the page's header.
 * Update is an empty hook that subclasses override to refill the rows; disposal drops both
 * references.
 */
using System.Collections.Generic;
using Pellavan.Sylemex.Controls;

namespace Pellavan.Sylemex.Models
{
	public class ListPageViewModel : System.IDisposable
	{
		#region DataSource

		public List<ListViewCellModel> ListViewModel
		{
			get;
			set;
		}

		#endregion

		#region Header

		public Header Header
		{
			get;
			set;
		}

		#endregion

		public virtual void Update<T>(IEnumerable<T> source)
		{
		}

		#region IDisposable

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				Header = null;
				ListViewModel = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		~ListPageViewModel()
		{
			Dispose(true);
		}

		#endregion
	}
}
