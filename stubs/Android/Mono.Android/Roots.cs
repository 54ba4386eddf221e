// Stand-in for Mono.Android: the roots of the Java/Android class hierarchy that the other stand-in
// files extend (every stand-in type is partial, so each area adds its members in its own file).
namespace Java.Lang
{
    /// <summary>
    /// Base of every Java-side object.
    /// </summary>
    public partial class Object : global::Android.Runtime.IJavaObject, global::System.IDisposable
    {
        /// <summary>
        /// Creates a plain object.
        /// </summary>
        public Object()
        {
        }

        /// <summary>
        /// Releases nothing: the stand-in holds no native references.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// An object with a Java peer.
    /// </summary>
    public partial interface IJavaObject
    {
    }
}

namespace Android.Content
{
    /// <summary>
    /// The application environment.
    /// </summary>
    public abstract partial class Context : Java.Lang.Object
    {
    }

    /// <summary>
    /// A context that forwards to another.
    /// </summary>
    public partial class ContextWrapper : Context
    {
    }
}

namespace Android.Views
{
    /// <summary>
    /// A context with a theme.
    /// </summary>
    public partial class ContextThemeWrapper : Android.Content.ContextWrapper
    {
    }

    /// <summary>
    /// A view on the screen.
    /// </summary>
    public partial class View : Java.Lang.Object
    {
    }

    /// <summary>
    /// A view that holds other views.
    /// </summary>
    public abstract partial class ViewGroup : View
    {
    }
}

namespace Android.App
{
    /// <summary>
    /// One screen.
    /// </summary>
    public partial class Activity : Android.Views.ContextThemeWrapper
    {
    }

    /// <summary>
    /// The app process's application object.
    /// </summary>
    public partial class Application : Android.Content.ContextWrapper
    {
    }

    /// <summary>
    /// A background component.
    /// </summary>
    public abstract partial class Service : Android.Content.ContextWrapper
    {
    }
}

namespace Android.App
{
    /// <summary>
    /// A window shown over the activity.
    /// </summary>
    public partial class Dialog : Java.Lang.Object
    {
    }

    /// <summary>
    /// A posted notification.
    /// </summary>
    public partial class Notification : Java.Lang.Object
    {
    }
}
