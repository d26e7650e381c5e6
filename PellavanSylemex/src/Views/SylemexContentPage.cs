using System;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Views
{
	/// <summary>
	/// Base of the app's pages: back pops the page, home pops to the root, and the back key goes
	/// back.
	/// </summary>
	public class SylemexContentPage : ContentPage, IDisposable
	{
		protected virtual void GoBack()
		{
			Navigation.PopAsync();
		}

		protected void GoHome()
		{
			Navigation.PopToRootAsync();
		}

		protected void OnBackClicked(object sender, EventArgs e)
		{
			GoBack();
		}

		protected void OnHomeClicked(object sender, EventArgs e)
		{
			GoHome();
		}

		protected override bool OnBackButtonPressed()
		{
			GoBack();
			return true;
		}

		#region IDisposable

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
		}

		#endregion
	}
}
