// Stand-in for the phone's media store: images the host console puts on the phone (e.g. to be
// picked from the gallery) get a media id and a document URI, and ContentResolver queries find
// their file paths as Android's MediaStore provider would.
using System;
using System.Collections.Generic;
using Android.Database;

namespace Android.StandIn
{
    public static partial class HostState
    {
        private const string MediaDocuments = "content://com.android.providers.media.documents/document/";
        private static readonly List<string> mediaImages = new List<string>();

        /// <summary>
        /// Adds an image file to the phone's media store; returns its document URI, as a gallery
        /// picker hands back in the result intent's data.
        /// </summary>
        public static string AddMediaImage(string path)
        {
            lock (mediaImages)
            {
                mediaImages.Add(path);
                return MediaDocuments + Uri.EscapeDataString("image:" + mediaImages.Count);
            }
        }

        /// <summary>
        /// The file a URI stands for: a file:// URI, a FileProvider URI (content://AUTHORITY/root/PATH)
        /// or a media store image; null otherwise.
        /// </summary>
        internal static string FilePathOf(string uri)
        {
            if (uri == null)
            {
                return null;
            }
            if (uri.StartsWith("file://", StringComparison.Ordinal))
            {
                return Uri.UnescapeDataString(uri.Substring("file://".Length));
            }
            if (uri.StartsWith("/", StringComparison.Ordinal))
            {
                return uri;
            }
            lock (mediaImages)
            {
                if (uri.StartsWith(MediaDocuments, StringComparison.Ordinal))
                {
                    var id = Uri.UnescapeDataString(uri.Substring(MediaDocuments.Length));
                    int n;
                    if (id.StartsWith("image:", StringComparison.Ordinal) && int.TryParse(id.Substring(6), out n) && n >= 1 && n <= mediaImages.Count)
                    {
                        return mediaImages[n - 1];
                    }
                    return null;
                }
            }
            int root = uri.IndexOf("/root/", StringComparison.Ordinal);
            if (uri.StartsWith("content://", StringComparison.Ordinal) && root > 0)
            {
                return Uri.UnescapeDataString(uri.Substring(root + "/root".Length));
            }
            return null;
        }

        /// <summary>
        /// Answers a ContentResolver query of the media store, or null.
        /// </summary>
        internal static ICursor QueryMedia(string uri, string selection, string[] selectionArgs)
        {
            if (uri == null)
            {
                return null;
            }
            lock (mediaImages)
            {
                if (uri.StartsWith(MediaDocuments, StringComparison.Ordinal))
                {
                    var cursor = new MatrixCursor(new[] { "document_id" });
                    cursor.AddRow(new[] { Uri.UnescapeDataString(uri.Substring(MediaDocuments.Length)) });
                    return cursor;
                }
                if (uri.Contains("/images/media"))
                {
                    var cursor = new MatrixCursor(new[] { "_id", "_data" });
                    for (int i = 0; i < mediaImages.Count; i++)
                    {
                        var id = (i + 1).ToString();
                        if (selection == null || (selectionArgs != null && Array.IndexOf(selectionArgs, id) >= 0))
                        {
                            cursor.AddRow(new[] { id, mediaImages[i] });
                        }
                    }
                    return cursor;
                }
            }
            return null;
        }
    }
}
