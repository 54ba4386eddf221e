// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.View namespace: GravityCompat.
namespace AndroidX.Core.View
{
    /// <summary>
    /// Start/end gravity values.
    /// </summary>
    public partial class GravityCompat : Java.Lang.Object
    {
        /// <summary>At the start edge.</summary>
        public const int Start = 8388611;

        /// <summary>At the end edge.</summary>
        public const int End = 8388613;
    }
}
