// Stand-in for Mono.Android's Android.InputMethodServices namespace (named by a using only).
namespace Android.InputMethodServices
{
    /// <summary>
    /// A soft keyboard layout.
    /// </summary>
    public partial class Keyboard : Java.Lang.Object
    {
    }
}
