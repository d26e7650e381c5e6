/*
 * Loads embedded image bytes via PCLResources.Shared, resizes them with the injected IImageResizer
 * and wraps them in a Xamarin.Forms Image; set Resizer before calling GetImageWithSize, since it
 * starts out null.
 */
using System;
using Xamarin.Forms;

namespace Pellavan.Resources
{
	public class ImageManager
	{
		private IImageResizer resizer;

		private ImageManager()
		{
		}

		public IImageResizer Resizer
		{
			set{ resizer = value; }
		}

		//image: jpg或者png
		//isPNG: true为png格式，false为jpg
		public Image GetImageWithSize(string path, int width, int height = 0, Boolean isPNG = false)
		{
			var data = PCLResources.Shared.GetImageData(path);
			var resizedImageData = resizer.GetImageDataWithSize(data, width, height, isPNG);
			// Each time the source is read it gets a new MemoryStream over the same resized bytes.
			return new Image
			{
				Source = ImageSource.FromStream(() => new System.IO.MemoryStream(resizedImageData))
			};
		}

		public static ImageManager Shared = new ImageManager();
	}

	public interface IImageResizer
	{
		byte[] GetImageDataWithSize(byte[] data, int width, int height, Boolean isPNG = false);
	}

}
