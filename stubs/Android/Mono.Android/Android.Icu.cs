// Stand-in for Mono.Android's Android.Icu: ICU classes the app names only in "using" directives
// (an alias and "using static"); none of their members is used.
namespace Android.Icu.Text
{
    /// <summary>
    /// Case mapping (android.icu.text.CaseMap).
    /// </summary>
    public abstract partial class CaseMap : Java.Lang.Object
    {
    }

    /// <summary>
    /// Date pattern generation (android.icu.text.DateTimePatternGenerator).
    /// </summary>
    public partial class DateTimePatternGenerator : Java.Lang.Object
    {
    }

    /// <summary>
    /// List formatting (android.icu.text.ListFormatter).
    /// </summary>
    public sealed partial class ListFormatter : Java.Lang.Object
    {
    }
}

namespace Android.Icu.Util
{
    /// <summary>
    /// An ICU calendar (android.icu.util.Calendar).
    /// </summary>
    public abstract partial class Calendar : Java.Lang.Object
    {
    }
}
