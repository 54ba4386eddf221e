// Stand-in for Mono.Android's Android.Text namespace: spanned and editable text, Html.FromHtml
// (tags stripped to plain text), input types and filters, the text-changed event arguments and
// text watchers, and Android.Text.Format.DateFormat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    /// <summary>
    /// Text with markup spans.
    /// </summary>
    public partial interface ISpanned : Java.Lang.ICharSequence
    {
    }

    /// <summary>
    /// Spanned text whose spans can be changed.
    /// </summary>
    public partial interface ISpannable : ISpanned
    {
        /// <summary>
        /// Marks the range with a span.
        /// </summary>
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    /// <summary>
    /// Text that can be edited in place.
    /// </summary>
    public partial interface IEditable : Java.Lang.ICharSequence
    {
        /// <summary>
        /// Removes all the text.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds text at the end.
        /// </summary>
        IEditable Append(Java.Lang.ICharSequence text);

        /// <summary>
        /// Inserts text at the index.
        /// </summary>
        IEditable Insert(int where, Java.Lang.ICharSequence text);
    }

    /// <summary>
    /// String overloads of IEditable's members.
    /// </summary>
    public static partial class IEditableExtensions
    {
        /// <summary>
        /// Adds text at the end.
        /// </summary>
        public static IEditable Append(this IEditable self, string text)
        {
            return self.Append(new Java.Lang.String(text));
        }

        /// <summary>
        /// Inserts text at the index.
        /// </summary>
        public static IEditable Insert(this IEditable self, int where, string text)
        {
            return self.Insert(where, new Java.Lang.String(text));
        }
    }

    /// <summary>
    /// How a span behaves at its ends.
    /// </summary>
    [Flags]
    public enum SpanTypes
    {
        /// <summary>Grows at neither end.</summary>
        ExclusiveExclusive = 33,
        /// <summary>Grows at the end.</summary>
        ExclusiveInclusive = 34,
        /// <summary>Grows at the start.</summary>
        InclusiveExclusive = 17,
        /// <summary>Grows at both ends.</summary>
        InclusiveInclusive = 18,
    }

    /// <summary>
    /// Immutable text with changeable spans.
    /// </summary>
    public partial class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        private readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        /// <summary>
        /// Creates spannable text from the string.
        /// </summary>
        public SpannableString(string source)
        {
            text = source ?? "";
        }

        /// <summary>
        /// Creates spannable text from the sequence.
        /// </summary>
        public SpannableString(Java.Lang.ICharSequence source)
        {
            text = source?.ToString() ?? "";
        }

        /// <summary>
        /// The spans set, in order.
        /// </summary>
        public IReadOnlyList<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans => spans;

        /// <inheritdoc/>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
            {
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            }
            spans.Add((what, start, end, flags));
        }

        /// <inheritdoc/>
        public char CharAt(int index)
        {
            return text[index];
        }

        /// <inheritdoc/>
        public int Length()
        {
            return text.Length;
        }

        /// <inheritdoc/>
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end)
        {
            return new SpannableString(text.Substring(start, end - start));
        }

        /// <inheritdoc/>
        public IEnumerator<char> GetEnumerator()
        {
            return text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The plain text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Options of Html.FromHtml.
    /// </summary>
    [Flags]
    public enum FromHtmlOptions
    {
        /// <summary>Blocks separated by two newlines.</summary>
        ModeLegacy = 0,
        /// <summary>Blocks separated by one newline.</summary>
        ModeCompact = 63,
    }

    /// <summary>
    /// Turns HTML into spanned text.
    /// </summary>
    public partial class Html : Java.Lang.Object
    {
        /// <summary>
        /// The HTML as spanned text (here its plain text: tags dropped, line breaks kept, entities decoded).
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            return new SpannableString(ToPlainText(source, flags == FromHtmlOptions.ModeLegacy ? "\n\n" : "\n"));
        }

        /// <summary>
        /// The HTML as spanned text (legacy mode).
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            return FromHtml(source, FromHtmlOptions.ModeLegacy);
        }

        internal static string ToPlainText(string html, string blockBreak)
        {
            string s = html ?? "";
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</(p|div|h[1-6]|li)>", blockBreak, RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]+>", "");
            return WebUtility.HtmlDecode(s).Trim();
        }
    }

    /// <summary>
    /// Kinds of text a text field takes.
    /// </summary>
    [Flags]
    public enum InputTypes
    {
        /// <summary>No text.</summary>
        Null = 0,
        /// <summary>Plain text.</summary>
        ClassText = 1,
        /// <summary>A number.</summary>
        ClassNumber = 2,
        /// <summary>A phone number.</summary>
        ClassPhone = 3,
        /// <summary>An e-mail address.</summary>
        TextVariationEmailAddress = 32,
        /// <summary>A password.</summary>
        TextVariationPassword = 128,
        /// <summary>A password shown in clear.</summary>
        TextVariationVisiblePassword = 144,
        /// <summary>A number password.</summary>
        NumberVariationPassword = 16,
    }

    /// <summary>
    /// Filters text typed into a field.
    /// </summary>
    public partial interface IInputFilter : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The replacement for source[start..end) going into dest[dstart..dend), or null to keep it.
        /// </summary>
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>
    /// A filter that limits the text's length.
    /// </summary>
    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        /// <summary>
        /// Creates the filter with the largest length.
        /// </summary>
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        /// <summary>
        /// The largest length.
        /// </summary>
        public int Max { get; }

        /// <inheritdoc/>
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
            {
                return new Java.Lang.String("");
            }
            if (keep >= end - start)
            {
                return null;
            }
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    /// <summary>
    /// Told of changes to a text view's text.
    /// </summary>
    public partial interface ITextWatcher : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The text is about to change.
        /// </summary>
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);

        /// <summary>
        /// The text changed.
        /// </summary>
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);

        /// <summary>
        /// The text has changed.
        /// </summary>
        void AfterTextChanged(IEditable s);
    }

    /// <summary>
    /// Arguments of TextChanged and BeforeTextChanged.
    /// </summary>
    public partial class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        /// <summary>
        /// The text (before the change for BeforeTextChanged, after it for TextChanged).
        /// </summary>
        public IEnumerable<char> Text { get; }

        /// <summary>
        /// Where the change starts.
        /// </summary>
        public int Start { get; }

        /// <summary>
        /// How many characters were replaced.
        /// </summary>
        public int BeforeCount { get; }

        /// <summary>
        /// How many characters replaced them.
        /// </summary>
        public int AfterCount { get; }
    }

    /// <summary>
    /// Arguments of AfterTextChanged.
    /// </summary>
    public partial class AfterTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        /// <summary>
        /// The text, editable.
        /// </summary>
        public IEditable Editable { get; }
    }

    /// <summary>
    /// How text is laid out in lines.
    /// </summary>
    public partial class Layout : Java.Lang.Object
    {
        private readonly string text;

        internal Layout(Android.Widget.TextView view)
        {
            text = view.Text;
        }

        /// <summary>
        /// The number of lines.
        /// </summary>
        public int LineCount => text.Split('\n').Length;

        /// <summary>
        /// The top of the line in pixels (lines of a plain 20-pixel height).
        /// </summary>
        public int GetLineTop(int line)
        {
            return line * 20;
        }

        /// <summary>
        /// How many characters of the line are cut off by ellipsis (none here).
        /// </summary>
        public int GetEllipsisCount(int line)
        {
            return 0;
        }
    }
}

namespace Android.Text.Format
{
    /// <summary>
    /// Date formats of the user's locale.
    /// </summary>
    public partial class DateFormat : Java.Lang.Object
    {
        /// <summary>
        /// The short date format of the locale.
        /// </summary>
        public static Java.Text.DateFormat GetDateFormat(Android.Content.Context context)
        {
            return new Java.Text.SimpleDateFormat(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        /// <summary>
        /// Whether the user's clock is 24-hour.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context)
        {
            return !System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
        }
    }
}

namespace Android.Text.Method
{
    /// <summary>
    /// How a text view reacts to touches and keys.
    /// </summary>
    public partial interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Moves through links and lets clickable spans be tapped.
    /// </summary>
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        /// <summary>
        /// Creates the movement method.
        /// </summary>
        public LinkMovementMethod()
        {
        }

        /// <summary>
        /// The shared instance.
        /// </summary>
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    /// <summary>
    /// Lets the text scroll.
    /// </summary>
    public partial class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        /// <summary>
        /// Creates the movement method.
        /// </summary>
        public ScrollingMovementMethod()
        {
        }
    }

    /// <summary>
    /// Changes how a text view's text is shown (not the text itself).
    /// </summary>
    public partial interface ITransformationMethod : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The text as shown.
        /// </summary>
        Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, Android.Views.View view);
    }

    /// <summary>
    /// Shows text as password dots.
    /// </summary>
    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        /// <summary>
        /// Creates the transformation.
        /// </summary>
        public PasswordTransformationMethod()
        {
        }

        /// <summary>
        /// The shared instance.
        /// </summary>
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();

        /// <summary>
        /// The text with every character shown as a dot.
        /// </summary>
        public virtual Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, Android.Views.View view)
        {
            return new Java.Lang.String(new string('\u2022', source?.Length() ?? 0));
        }
    }

    /// <summary>
    /// Shows text as it is (undoing a password transformation).
    /// </summary>
    public partial class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        /// <summary>
        /// The shared instance.
        /// </summary>
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();

        /// <summary>
        /// The text unchanged.
        /// </summary>
        public Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, Android.Views.View view)
        {
            return source;
        }
    }
}

namespace Android.Text.Style
{
    /// <summary>
    /// A span that changes how characters look.
    /// </summary>
    public abstract partial class CharacterStyle : Java.Lang.Object
    {
    }

    /// <summary>
    /// A span that changes the look of text.
    /// </summary>
    public partial interface IUpdateAppearance : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A span that can be tapped (with LinkMovementMethod on the view).
    /// </summary>
    public abstract partial class ClickableSpan : CharacterStyle, IUpdateAppearance
    {
        /// <summary>
        /// Creates the span.
        /// </summary>
        protected ClickableSpan()
        {
        }

        /// <summary>
        /// The span was tapped in the view.
        /// </summary>
        public abstract void OnClick(Android.Views.View widget);
    }

    /// <summary>
    /// A span colouring its text.
    /// </summary>
    public partial class ForegroundColorSpan : CharacterStyle, IUpdateAppearance
    {
        /// <summary>
        /// Creates the span of the colour.
        /// </summary>
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
            ForegroundColor = color;
        }

        /// <summary>
        /// The colour.
        /// </summary>
        public int ForegroundColor { get; }
    }

    /// <summary>
    /// A span setting its text's style (bold, italic).
    /// </summary>
    public partial class StyleSpan : CharacterStyle
    {
        /// <summary>
        /// Creates the span of the style.
        /// </summary>
        public StyleSpan(Android.Graphics.TypefaceStyle style)
        {
            Style = style;
        }

        /// <summary>
        /// The style.
        /// </summary>
        public Android.Graphics.TypefaceStyle Style { get; }
    }

    /// <summary>
    /// A span setting its text's size.
    /// </summary>
    public partial class AbsoluteSizeSpan : CharacterStyle
    {
        /// <summary>
        /// Creates the span of the size (in dip when dip, else pixels).
        /// </summary>
        public AbsoluteSizeSpan(int size, bool dip)
        {
            Size = size;
            Dip = dip;
        }

        /// <summary>
        /// The size.
        /// </summary>
        public int Size { get; }

        /// <summary>
        /// Whether the size is in dip.
        /// </summary>
        public bool Dip { get; }
    }
}
