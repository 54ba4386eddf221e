// Stand-in for Mono.Android's Android.Net.Uri (a parsed URI reference) and Android.Net.Http.SslError
// (a TLS certificate error reported to a WebViewClient).
using System;

namespace Android.Net
{
    /// <summary>
    /// A URI reference such as "tel:123", "package:NAME" or "file:///path".
    /// </summary>
    public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text ?? throw new ArgumentNullException("uriString");
        }

        /// <summary>
        /// The URI <paramref name="uriString"/> (kept as written).
        /// </summary>
        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        /// <summary>
        /// A "file://" URI for <paramref name="file"/>.
        /// </summary>
        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + System.Uri.EscapeUriString(file.AbsolutePath));
        }

        /// <summary>
        /// The URI "scheme:ssp#fragment" from its parts (ssp and fragment are encoded).
        /// </summary>
        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            var uri = scheme + ":" + System.Uri.EscapeDataString(ssp ?? string.Empty);
            return new Uri(fragment == null ? uri : uri + "#" + System.Uri.EscapeDataString(fragment));
        }

        /// <summary>
        /// The URI as text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Net.Http
{
    /// <summary>
    /// A TLS certificate error (android.net.http.SslError).
    /// </summary>
    public partial class SslError : Java.Lang.Object
    {
    }
}
