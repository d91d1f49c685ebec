/*
 * Decodes an encoded image, scales it so its longer side matches the requested size while keeping
 * the aspect ratio, and returns the result as JPEG bytes at quality 100. Only one target dimension
 * is used: height for portrait images and width otherwise, so the other argument has no effect.
 * Both native bitmaps are recycled once the JPEG has been written.
 */
using System;
using System.IO;
using Android.Graphics;
using Fenrelor.App.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Helpers.ImageResizerHelper))]

namespace Fenrelor.App.Droid.Helpers
{
    public class ImageResizerHelper : IImageResizerHelper
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            float newHeight, newWidth;

            var originalHeight = originalImage.Height;
            var originalWidth = originalImage.Width;

            // Example: a 3000x4000 image with height 800 gives ratio 5 and width 600; a square
            // image takes the width branch.
            if (originalHeight > originalWidth)
            {
                newHeight = height;
                // A zero or negative target gives ratio 0, which collapses the image to one pixel.
                var ratio = height > 0 ? originalHeight / height : 0;
                newWidth = ratio > 0 ? originalWidth / ratio : 0;
            }
            else
            {
                newWidth = width;
                var ratio = width > 0 ? originalWidth / width : 0;
                newHeight = ratio > 0 ? originalHeight / ratio : 0;
            }

            // Filtering is off, so scaling uses nearest-neighbour sampling. Each side keeps at least
            // one pixel.
            var resizedImage = Bitmap.CreateScaledBitmap(originalImage, Math.Max(1, (int)newWidth), Math.Max(1, (int)newHeight), false);

            using (var ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                // The JPEG bytes are already in the stream, so recycling the bitmaps before
                // ToArray does not change the result.
                originalImage.Recycle();
                resizedImage.Recycle();
                return ms.ToArray();
            }
        }
    }
}
