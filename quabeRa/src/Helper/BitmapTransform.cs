/*
 * Scales a bitmap for Picasso so that its longer side matches a fixed limit while keeping the
 * aspect ratio, then recycles the source when a different bitmap comes back.
 */
using System;
using Android.Graphics;
using Android.Media.Audiofx;
using Java.Lang;
using Square.Picasso;

namespace quabeRa.Helper
{
    public class BitmapTransform : Java.Lang.Object, ITransformation
    {
        int maxWidth;
        int maxHeight;
        /// <summary>
        /// Picasso folds this key into its cache key, so the same image loaded with different
        /// limits, such as 800x600 and 400x300, is cached separately.
        /// </summary>
        public string Key { get => maxWidth + "x" + maxHeight; }

        /// <summary>
        /// Image resize from Picasso
        /// </summary>
        /// <param name="maxWidth"></param>
        /// <param name="maxHeight"></param>
        public BitmapTransform(int maxWidth, int maxHeight)
        {
            this.maxWidth = maxWidth;
            this.maxHeight = maxHeight;
        }

        public Bitmap Transform(Bitmap source)
        {
            bool exceptionOccured = false;
            if (source == null)
            {
                return null;
            }
            Bitmap bitmap = null;

            try
            {
                int targetWidth;
                int targetHeight;

                // The longer side picks the limit: 1000x500 with maxWidth 800 gives 800x400, and
                // 500x1000 with maxHeight 600 gives 300x600. A square image takes the else branch
                // and gets maxHeight on both sides; the int casts truncate.
                if (source.Width > source.Height)
                {
                    targetWidth = maxWidth;
                    double scaleFactor = (double)source.Height / (double)source.Width;
                    targetHeight = (int)(targetWidth * scaleFactor);
                }
                else
                {
                    targetHeight = maxHeight;
                    double scaleFactor = (double)source.Width / (double)source.Height;
                    targetWidth = (int)(targetHeight * scaleFactor);
                }

                bitmap = Bitmap.CreateScaledBitmap(source, targetWidth, targetHeight, false);
            }
            catch (Java.Lang.Exception ex)
            {
                exceptionOccured = true;
            }
            finally
            {
                // If CreateScaledBitmap handed back the source itself, recycling it would also
                // recycle the result; after an exception the source is left alone and null is
                // returned.
                if (!exceptionOccured && source != null && bitmap != source)
                {
                    // for free the memory 
                    source.Recycle();
                }
            }
            return bitmap;
        }
    }
}
