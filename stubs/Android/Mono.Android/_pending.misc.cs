// Stand-in for Mono.Android/AndroidX types owned by other areas ("core", "views") that 005 names only
// in its signatures. Bare declarations until those areas land theirs; remove each one then.
namespace Android.Graphics
{
    /// <summary>
    /// A font (pending: views).
    /// </summary>
    public partial class Typeface : Java.Lang.Object
    {
    }

    /// <summary>
    /// A bitmap (pending: views).
    /// </summary>
    public sealed partial class Bitmap : Java.Lang.Object
    {
    }

    /// <summary>
    /// A point (pending: views).
    /// </summary>
    public partial class Point : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Something drawable (pending: views).
    /// </summary>
    public abstract partial class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    /// <summary>
    /// Access to a drawing surface (pending: views).
    /// </summary>
    public partial interface ISurfaceHolder : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A touch event (pending: views).
    /// </summary>
    public partial class MotionEvent : Java.Lang.Object
    {
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// A support fragment (pending: core).
    /// </summary>
    public partial class Fragment : Java.Lang.Object
    {
    }
}

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// Something with a lifecycle (pending: core).
    /// </summary>
    public partial interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Something that observes a lifecycle (pending: core).
    /// </summary>
    public partial interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Widget
{
    /// <summary>
    /// A view showing an image (pending: views).
    /// </summary>
    public partial class ImageView : Android.Views.View
    {
    }
}

namespace Android.OS
{
    /// <summary>
    /// Something that can be put into an intent or a bundle (pending: core).
    /// </summary>
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Saved state and extras (pending: core).
    /// </summary>
    public partial class Bundle : Java.Lang.Object
    {
    }
}
