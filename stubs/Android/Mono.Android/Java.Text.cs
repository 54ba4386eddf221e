// Stand-in for Mono.Android's Java.Text: date formats given by their pattern.
namespace Java.Text
{
    /// <summary>
    /// A date format (java.text.DateFormat).
    /// </summary>
    public abstract partial class DateFormat : Java.Lang.Object
    {
    }

    /// <summary>
    /// A date format given by a pattern such as "M/d/yy" (java.text.SimpleDateFormat).
    /// </summary>
    public partial class SimpleDateFormat : DateFormat
    {
        private readonly string pattern;

        /// <summary>
        /// A format with <paramref name="pattern"/>.
        /// </summary>
        public SimpleDateFormat(string pattern)
        {
            this.pattern = pattern;
        }

        /// <summary>
        /// The pattern, in the locale's pattern letters.
        /// </summary>
        public string ToLocalizedPattern()
        {
            return pattern;
        }
    }
}
