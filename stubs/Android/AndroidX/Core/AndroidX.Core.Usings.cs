// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.Widget and AndroidX.Core.Graphics(.Drawable)
// namespaces, and Xamarin.AndroidX.ViewPager's AndroidX.ViewPager.Widget (named by usings only).
namespace AndroidX.Core.Widget
{
    /// <summary>
    /// TextView helpers.
    /// </summary>
    public partial class TextViewCompat : Java.Lang.Object
    {
    }
}

namespace AndroidX.Core.Graphics
{
    /// <summary>
    /// Colour helpers.
    /// </summary>
    public partial class ColorUtils : Java.Lang.Object
    {
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    /// <summary>
    /// Drawable helpers.
    /// </summary>
    public partial class DrawableCompat : Java.Lang.Object
    {
    }
}

namespace AndroidX.ViewPager.Widget
{
    /// <summary>
    /// The old view pager.
    /// </summary>
    public partial class ViewPager : Android.Views.ViewGroup
    {
        /// <summary>
        /// Creates the pager in the context.
        /// </summary>
        public ViewPager(Android.Content.Context context) : base(context)
        {
        }
    }
}
