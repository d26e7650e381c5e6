/*
 * Decodes encoded image bytes into an Android bitmap, scales it to the requested size, and
 * re-encodes it as JPEG or PNG bytes.
 */
using System.IO;
using Android.Content;
using Android.Graphics;
using Pellavan.Resources;

namespace Pellavan.ResourcesDroid
{
    public class ImageResizer : IImageResizer
    {
        public byte[] GetImageDataWithSize(byte[] data, int width, int height, bool isPNG = false)
        {
            var originalImage = BitmapFactory.DecodeByteArray(data, 0, data.Length);
            // A zero height keeps the aspect ratio: a 400x300 image at width 200 gets 200*300/400
            // = 150, with integer division truncating.
            if (height == 0)
                height = width * originalImage.Height / originalImage.Width;
            // Passing false scales without bilinear filtering.
            var resized = Bitmap.CreateScaledBitmap(originalImage, width, height, false);
            using (var m = new MemoryStream())
            {
                // Quality 100 applies to JPEG; PNG is lossless.
                resized.Compress(isPNG ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 100, m);
                // Their pixels live outside the managed heap until recycled.
                originalImage.Recycle();
                resized.Recycle();
                // The stream already holds the encoded bytes, so recycling the bitmaps first is
                // fine.
                return m.ToArray();
            }
        }
    }
}
