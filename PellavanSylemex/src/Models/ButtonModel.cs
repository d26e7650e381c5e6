/*
 * Data for a menu button: icon, text, text colour, text size and width. Colour, size and width are
 * virtual so subclasses can compute or default them. Disposal clears only Icon.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Models
{
	public class ButtonModel : System.IDisposable
	{
		public string Icon
		{
			get;
			set;
		}

		public virtual Color TextColor
		{
			get;
			set;
		}

		public virtual double TextSize
		{
			get;
			set;
		}

		public String Text
		{
			get;
			set;
		}

		public virtual double Width
		{
			get;
			set;
		}

		#region IDisposable

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Icon = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		~ButtonModel()
		{
			Dispose(true);
		}

		#endregion
	}
}
