// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.Text namespace: HtmlCompat.
namespace AndroidX.Core.Text
{
    /// <summary>
    /// Html.FromHtml on every Android version.
    /// </summary>
    public partial class HtmlCompat : Java.Lang.Object
    {
        /// <summary>Blocks separated by two newlines.</summary>
        public const int FromHtmlModeLegacy = 0;

        /// <summary>Blocks separated by one newline.</summary>
        public const int FromHtmlModeCompact = 63;

        /// <summary>
        /// The HTML as spanned text.
        /// </summary>
        public static Android.Text.ISpanned FromHtml(string source, int flags)
        {
            return Android.Text.Html.FromHtml(source, (Android.Text.FromHtmlOptions)flags);
        }
    }
}
