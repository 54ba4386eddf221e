// Stand-in for Square.Picasso (image loading into ImageViews). Plain: a request records its source
// (URL or file path) on the target ImageView (ImageView.PicassoSource), reads the file or downloads
// the URL off the UI thread, decodes it, applies the request's transformations and shows the bitmap
// in the view (as a BitmapDrawable, as Picasso's own drawable is), then reports success; or an
// error when the image cannot be read or decoded.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Widget;

namespace Square.Picasso
{
    /// <summary>
    /// The image loader.
    /// </summary>
    public partial class Picasso : Java.Lang.Object
    {
        private static readonly Picasso instance = new Picasso();

        private Picasso()
        {
        }

        /// <summary>
        /// The shared loader (Picasso 2.71828 API).
        /// </summary>
        public static Picasso Get()
        {
            return instance;
        }

        /// <summary>
        /// The shared loader (Picasso 2.5 API).
        /// </summary>
        public static Picasso With(Android.Content.Context context)
        {
            return instance;
        }

        /// <summary>
        /// A request for the image at <paramref name="path"/> (URL or file path).
        /// </summary>
        public RequestCreator Load(string path)
        {
            return new RequestCreator(path, false);
        }

        /// <summary>
        /// A request for the image in <paramref name="file"/>.
        /// </summary>
        public RequestCreator Load(Java.IO.File file)
        {
            return new RequestCreator(file?.AbsolutePath, true);
        }
    }

    /// <summary>
    /// What a request may do with the memory cache.
    /// </summary>
    public enum MemoryPolicy
    {
        /// <summary>Don't read the image from the memory cache.</summary>
        NoCache = 1,

        /// <summary>Don't keep the image in the memory cache.</summary>
        NoStore = 2,
    }

    /// <summary>
    /// What a request may do with the disk cache and network.
    /// </summary>
    public enum NetworkPolicy
    {
        /// <summary>Don't read the image from the disk cache.</summary>
        NoCache = 1,

        /// <summary>Don't keep the image in the disk cache.</summary>
        NoStore = 2,

        /// <summary>Only read from the disk cache.</summary>
        Offline = 4,
    }

    /// <summary>
    /// Changes a loaded bitmap before it is shown.
    /// </summary>
    public partial interface ITransformation : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// A key unique to this transformation's settings.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Returns the changed bitmap.
        /// </summary>
        Bitmap Transform(Bitmap source);
    }

    /// <summary>
    /// One image request being built.
    /// </summary>
    public partial class RequestCreator : Java.Lang.Object
    {
        private readonly string source;

        private readonly bool isFile;

        private readonly List<ITransformation> transformations = new List<ITransformation>();

        private static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal RequestCreator(string source, bool isFile)
        {
            this.source = source;
            this.isFile = isFile;
        }

        /// <summary>
        /// Sets how the memory cache is used.
        /// </summary>
        public RequestCreator MemoryPolicy(global::Square.Picasso.MemoryPolicy policy, params global::Square.Picasso.MemoryPolicy[] additional)
        {
            return this;
        }

        /// <summary>
        /// Sets how the disk cache and network are used.
        /// </summary>
        public RequestCreator NetworkPolicy(global::Square.Picasso.NetworkPolicy policy, params global::Square.Picasso.NetworkPolicy[] additional)
        {
            return this;
        }

        /// <summary>
        /// Sets the drawable shown while loading.
        /// </summary>
        public RequestCreator Placeholder(int placeholderResId)
        {
            return this;
        }

        /// <summary>
        /// Adds a transformation of the loaded bitmap.
        /// </summary>
        public RequestCreator Transform(ITransformation transformation)
        {
            transformations.Add(transformation);
            return this;
        }

        /// <summary>
        /// Resizes the image to the given size.
        /// </summary>
        public RequestCreator Resize(int targetWidth, int targetHeight)
        {
            return this;
        }

        /// <summary>
        /// Scales the image to fit inside the resize bounds.
        /// </summary>
        public RequestCreator CenterInside()
        {
            return this;
        }

        /// <summary>
        /// Loads the image into <paramref name="target"/>.
        /// </summary>
        public void Into(ImageView target)
        {
            Into(target, null, null);
        }

        /// <summary>
        /// Loads the image into <paramref name="target"/> and reports the outcome.
        /// </summary>
        internal void Into(ImageView target, Action onSuccess, Action<Java.Lang.Exception> onError)
        {
            if (source == null || (isFile && !System.IO.File.Exists(source)))
            {
                onError?.Invoke(new Java.IO.IOException($"Picasso: cannot load {source ?? "(null)"}."));
                return;
            }

            target.PicassoSource = source;
            System.Threading.Tasks.Task.Run(() =>
            {
                Bitmap bitmap = null;
                try
                {
                    byte[] bytes = isFile || !Uri.TryCreate(source, UriKind.Absolute, out Uri uri) || uri.IsFile
                        ? System.IO.File.ReadAllBytes(source)
                        : http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
                    bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    foreach (var transformation in transformations)
                    {
                        bitmap = bitmap == null ? null : transformation.Transform(bitmap);
                    }
                }
                catch (Exception)
                {
                    bitmap = null;
                }
                new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                {
                    if (bitmap == null)
                    {
                        onError?.Invoke(new Java.IO.IOException($"Picasso: cannot load {source}."));
                        return;
                    }
                    if (target.PicassoSource == source)
                    {
                        target.SetImageBitmap(bitmap);
                    }
                    onSuccess?.Invoke();
                });
            });
        }
    }

    /// <summary>
    /// Lambda forms of the request calls.
    /// </summary>
    public static partial class RequestCreatorExtensions
    {
        /// <summary>
        /// Loads the image into <paramref name="target"/>, then calls <paramref name="onSuccess"/>
        /// or <paramref name="onError"/>.
        /// </summary>
        public static void Into(this RequestCreator requestCreator, ImageView target, Action onSuccess, Action<Java.Lang.Exception> onError)
        {
            requestCreator.Into(target, onSuccess, onError);
        }
    }
}

namespace Android.Widget
{
    public partial class ImageView
    {
        /// <summary>
        /// The URL or file path Picasso last loaded into the view (stand-in record).
        /// </summary>
        public string PicassoSource { get; internal set; }
    }
}
