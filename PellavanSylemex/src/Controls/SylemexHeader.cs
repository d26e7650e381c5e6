/*
 * Base header layout. The constructor sets TitleColor from config, then calls the InitBackground
 * hook. When a subclass assigns Background there, the image is added at the origin, a title label
 * is created and LayoutLabel places it. Title reads and writes the label text, so Background must
 * be set before Title is used.
 */
using System;
using System.Runtime.CompilerServices;
using Pellavan.Controls;
using Pellavan.Resources;
using Xamarin.Forms;

namespace Pellavan.Sylemex.Controls
{
	public class SylemexHeader : RelativeLayout, System.IDisposable
	{
		protected Xamarin.Forms.Image background;
		protected Label label;

		#region UI components

		public Color TitleColor
		{
			get;
			set;
		}
		#endregion

		public SylemexHeader()
		{
			TitleColor = AppManager.Shared.Config.ButtonTextColor;

			// Runs after TitleColor is set because CreateLabel reads TitleColor when it builds the
			// label.
			InitBackground();
		}

		protected virtual void InitBackground()
		{
		}

		public Xamarin.Forms.Image Background
		{
			get
			{
				return background;
			}

			set
			{
				background = value;
				Children.Add(background, Constraint.Constant(0), Constraint.Constant(0));

				CreateLabel();
			}
		}

		protected void CreateLabel()
		{
			label = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
                TextColor = TitleColor,
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				FontFamily = AppManager.Shared.Config.GetFontName(false)
			};

			LayoutLabel();
		}

		protected virtual void LayoutLabel()
		{
		}

		public string Title
		{
			get
			{
				return label.Text;
			}

			set
			{
				label.Text = value;
			}
		}

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				label = null;
			}
		}

		~SylemexHeader()
		{
			Tracer.Write(string.Format("{0} is disposing", this));
			Dispose(true);
		}

		#endregion
	}
}
