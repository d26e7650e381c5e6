/*
 * Event data for Header.ButtonClicked, naming the button that was clicked.
 */
using System;
namespace Pellavan.Sylemex.Controls
{
	public class HeaderEventArgs : EventArgs
	{
		public Pellavan.Controls.PCLButton Button
		{
			get;
			set;
		}
	}
}
