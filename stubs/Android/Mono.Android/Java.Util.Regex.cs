// Stand-in for Mono.Android's Java.Util.Regex: compiled patterns and matchers over .NET regular
// expressions.
namespace Java.Util.Regex
{
    /// <summary>
    /// A compiled regular expression (java.util.regex.Pattern).
    /// </summary>
    public sealed partial class Pattern : Java.Lang.Object
    {
        private readonly string regex;

        private Pattern(string regex)
        {
            this.regex = regex;
        }

        /// <summary>
        /// Compiles <paramref name="regex"/>.
        /// </summary>
        public static Pattern Compile(string regex)
        {
            return new Pattern(regex);
        }

        /// <summary>
        /// A matcher of this pattern over <paramref name="input"/>.
        /// </summary>
        public Matcher Matcher(string input)
        {
            return new Matcher(regex, input);
        }
    }

    /// <summary>
    /// Matches a pattern against a text (java.util.regex.Matcher).
    /// </summary>
    public sealed partial class Matcher : Java.Lang.Object
    {
        private readonly string regex;

        private readonly string input;

        internal Matcher(string regex, string input)
        {
            this.regex = regex;
            this.input = input;
        }

        /// <summary>
        /// Whether the whole text matches the pattern.
        /// </summary>
        public bool Matches()
        {
            return System.Text.RegularExpressions.Regex.IsMatch(input, @"\A(?:" + regex + @")\z");
        }
    }
}
