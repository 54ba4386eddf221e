using System.IO;
using Android.Graphics;
using Android.Media;
using Android.Util;

namespace quabeRa.Helper
{
    public static class BitmapHelpers
    {
        /// <summary>
        /// Downsamples the file, corrects its EXIF rotation, and overwrites the file on disk with a
        /// JPEG at quality 90.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            Bitmap bitmap = BitmapFactory.DecodeFile(fileName,options);

            try
            {
                //Find out what our options should be
                double sampleSize = 1;
                var outHeight = options.OutHeight;
                var outWidth = options.OutWidth;

                // The sample size doubles while both halved sides stay above the target; for
                // example 4000x3000 to 500x500 gives 4.
                if (outHeight >= height || outWidth >= width)
                {
                    int halfHeight = outHeight / 2;
                    int halfWidth = outWidth / 2;

                    // The loop stops as soon as either side would reach the target, so neither
                    // side ends up smaller than the target.
                    while ((halfHeight / sampleSize) > height && (halfWidth / sampleSize) > width)
                    {
                        sampleSize *= 2;
                    }
                }

                // Now we're ready to decode the file, resize it
                options.InJustDecodeBounds = false;
                options.InPurgeable = true;
                options.InSampleSize = (int)sampleSize;
                bitmap = BitmapFactory.DecodeFile(fileName, options);


                // Images are being saved with implicit orientation in the EXIF header, so
                // check for rotation and correct if neccesary.  This EXIF header doesn;t
                // seem to be read by Image or BitmapFactory.
                Orientation orientation = Orientation.Undefined;
                using (var ei = new ExifInterface(fileName))
                    orientation = (Orientation)ei.GetAttributeInt(ExifInterface.TagOrientation,
                       (int)Orientation.Undefined);

                // Now correct the image's orientation
                using (var mtx = new Matrix())
                {
                    RotateMatrix(orientation, mtx);
                    // With filtering on, the bitmap is rebuilt even when the matrix is an
                    // identity.
                    bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, mtx, true);
                }

                // save the corrected bitmap back out
                using (var fs = new FileStream(fileName, FileMode.Create))
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, fs);
            }
            catch (System.Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
            // When an exception occurs, the last bitmap decoded before it is returned.
            return bitmap;
        }

        static void RotateMatrix(Orientation orientation, Matrix mtx)
        {
            switch (orientation)
            {
                case Orientation.Rotate180:
                    mtx.PreRotate(180);
                    break;
                case Orientation.Rotate90:
                    mtx.PreRotate(90);
                    break;
                case Orientation.Rotate270:
                    mtx.PreRotate(270);
                    break;
                // Flips and transposes are not corrected; only pure rotations are applied.
                case Orientation.Undefined:
                case Orientation.Normal:
                case Orientation.FlipHorizontal:
                case Orientation.FlipVertical:
                case Orientation.Transpose:
                case Orientation.Transverse:
                    // No rotation required
                    break;
                // Any value not listed is treated as a 90-degree rotation.
                default:
                    mtx.PreRotate(90);
                    break;
            }
        }


    }
}
