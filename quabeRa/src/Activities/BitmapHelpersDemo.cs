using Android.Content;
using Android.Graphics;
using Android.Media;
using static Android.Provider.MediaStore;

using static Android.Graphics.Bitmap;
using static Android.Graphics.Matrix;

namespace quabeRa.Activities
{
    public static class BitmapHelpersDemo
    {
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options {InJustDecodeBounds = true};
            BitmapFactory.DecodeFile(fileName, options);

            // Next we calculate the ratio that we need to resize the image by
            // in order to fit the requested dimensions.
            var outHeight = options.OutHeight;
            var outWidth = options.OutWidth;
            var inSampleSize = 1;

            if (outHeight > height || outWidth > width)
            {
                inSampleSize = outWidth > outHeight
                                 ? outHeight / height
                                 : outWidth / width;
            }

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);

            resizedBitmap = RotateImage(fileName, resizedBitmap);

            return resizedBitmap;
        }

        public static Bitmap RotateImage(string fileName, Bitmap resizedBitmap)
        {
            var matrix = new Matrix();
            var exifInterface = new ExifInterface(fileName);

            switch (exifInterface.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Undefined))
            {
                case (int)Android.Media.Orientation.Rotate180:
                    matrix.PreRotate(180);
                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                    break;
                case (int)Android.Media.Orientation.Rotate90:
                    matrix.PreRotate(90);
                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                    break;
                case (int)Android.Media.Orientation.Rotate270:
                    matrix.PreRotate(270);
                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                    break;
                case (int)Android.Media.Orientation.Undefined:
                    // Undefined.
                    break;
                case (int)Android.Media.Orientation.Normal:
                    // Normal.
                    break;
                case (int)Android.Media.Orientation.FlipHorizontal:
                    // FLIP_HORIZONTAL.
                    break;
                case (int)Android.Media.Orientation.FlipVertical:
                    // FLIP_VERTICAL.
                    break;
                case (int)Android.Media.Orientation.Transpose:
                    // TRANSPOSE.
                    break;
                case (int)Android.Media.Orientation.Transverse:
                    // TRANSVERSE.
                    break;
                default:
                    matrix.PreRotate(90);
                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                    break;
            }

            return resizedBitmap;
        }
    }
}
