/*
 * Downloads an image on a background thread and shows it in an ImageView. The constructor holds
 * the view only through a weak reference. RunInBackground takes the URL and an image id from the
 * execute arguments, then fetches and decodes the bytes. OnPostExecute puts the bitmap into the
 * view if the task was not cancelled and the view can still be reached.
 */
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;
using System;
using System.IO;
using System.Net;

namespace quabeRa.Helper
{
    public class BitmapDownloaderTask : AsyncTask<string, Java.Lang.Void, Bitmap>
    {
        private ImageView imageView;
        private WeakReference<ImageView> imageViewReference;
       
        /// <summary>
        /// A null view throws ArgumentNullException. The weak reference lets the view be collected
        /// if its screen goes away before the download ends.
        /// </summary>
        public BitmapDownloaderTask(ImageView imageView)
        {
            if (imageView == null)
                throw new ArgumentNullException(nameof(imageView));
            this.imageViewReference = new WeakReference<ImageView>(imageView);
        }

        public string Url { get; private set; }
        public string ImageId { get; private set; }

        /// <summary>
        /// Callers must pass at least two strings: index 0 is the URL and index 1 the image id.
        /// Passing fewer throws here, on the background thread.
        /// </summary>
        protected override Bitmap RunInBackground(params string[] @params)
        {
            Url = @params[0];
            ImageId = @params[1];
            return DownloadRemoteImage(Url, ImageId);
        }

        protected override void OnPostExecute(Bitmap bitmap)
        {
            try
            {
                // A cancelled task treats its result as null, so the view is left as it was.
                if (this.IsCancelled)
                    bitmap = null;

                if (imageViewReference !=null && bitmap != null)
                {
                    this.imageViewReference.TryGetTarget(out this.imageView);
                    if (this.imageView != null)
                    {
                        this.imageView.SetImageBitmap(bitmap);
                        // Resource id 0 clears any background the view had, so only the downloaded
                        // bitmap shows.
                        this.imageView.SetBackgroundResource(0);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
            finally
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    System.GC.Collect();
                }
            }
        }

        /// <summary>
        /// Returns null in each of these cases: a blank URL or id, a URL that is not absolute, any
        /// request error, or data that BitmapFactory cannot decode. A null result leaves the view
        /// unchanged.
        /// </summary>
        private Bitmap DownloadRemoteImage(string url,string imageId)
        {
            if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(imageId))
                return null;

            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return null;

            try
            {
                WebRequest webrequest = WebRequest.Create(uri);
                webrequest.UseDefaultCredentials = true;

                using (var response = webrequest.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        return BitmapFactory.DecodeStream(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
                return null;
            }
        }
    }
}
