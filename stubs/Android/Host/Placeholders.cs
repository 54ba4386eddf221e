// PLACEHOLDERS, to be removed as their owners land: the few members of other areas' stand-in types
// (misc: Java.Lang, Java.IO, Android.Net, Android.Runtime; views: Android.Views, Android.Widget,
// Android.Content.Res, Android.Graphics, AndroidX widgets) that the core host calls, declared here
// only so that the stand-in compiles on its own until those areas' files exist. Each owner's real
// declaration replaces the matching entry below.
using System;

namespace Android.Runtime
{
    /// <summary>PLACEHOLDER (misc): who owns a JNI handle.</summary>
    public enum JniHandleOwnership
    {
        /// <summary>The caller keeps the reference.</summary>
        DoNotTransfer = 0,
        /// <summary>The local reference passes to the callee.</summary>
        TransferLocalRef = 1,
    }
}

namespace Java.Lang
{
    /// <summary>PLACEHOLDER (misc): the JNI constructor of the class root.</summary>
    public partial class Object
    {
        /// <summary>Wraps a Java-side object.</summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }
    }

    /// <summary>PLACEHOLDER (misc): something that can be run.</summary>
    public partial interface IRunnable : Android.Runtime.IJavaObject
    {
        /// <summary>Runs it.</summary>
        void Run();
    }

    /// <summary>PLACEHOLDER (misc): a Java class.</summary>
    public sealed partial class Class : Object
    {
        /// <summary>The class name.</summary>
        public string Name => null;
    }

    /// <summary>PLACEHOLDER (misc): a Java exception.</summary>
    public partial class Exception : System.Exception
    {
        /// <summary>Creates it with a message.</summary>
        public Exception(string message) : base(message)
        {
        }
    }

    /// <summary>PLACEHOLDER (misc): an unchecked Java exception.</summary>
    public partial class RuntimeException : Exception
    {
        /// <summary>Creates it with a message.</summary>
        public RuntimeException(string message) : base(message)
        {
        }
    }

    /// <summary>PLACEHOLDER (misc): java.lang.System.</summary>
    public sealed partial class JavaSystem : Object
    {
        /// <summary>Milliseconds since 1970.</summary>
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.IO
{
    /// <summary>PLACEHOLDER (misc): a file path.</summary>
    public partial class File : Java.Lang.Object
    {
        /// <summary>A file at a path.</summary>
        public File(string pathname)
        {
        }

        /// <summary>The absolute path.</summary>
        public string AbsolutePath => null;
    }
}

namespace Android.Net
{
    /// <summary>PLACEHOLDER (misc): a URI.</summary>
    public partial class Uri : Java.Lang.Object
    {
        /// <summary>Parses a URI.</summary>
        public static Uri Parse(string uriString) => null;
    }
}

namespace Android.Content.Res
{
    /// <summary>PLACEHOLDER (views): the app's resources.</summary>
    public partial class Resources : Java.Lang.Object
    {
        /// <summary>A string resource.</summary>
        public string GetString(int id) => null;

        /// <summary>A text resource.</summary>
        public string GetText(int id) => null;

        /// <summary>A colour resource.</summary>
        public Android.Graphics.Color GetColor(int id) => default(Android.Graphics.Color);

        /// <summary>A drawable resource.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => null;
    }

    /// <summary>PLACEHOLDER (views): the app's assets.</summary>
    public sealed partial class AssetManager
    {
    }

    /// <summary>PLACEHOLDER (views): the device configuration.</summary>
    public partial class Configuration
    {
    }
}

namespace Android.Views
{
    /// <summary>PLACEHOLDER (views).</summary>
    public partial class View
    {
        /// <summary>Finds a descendant by id.</summary>
        public T FindViewById<T>(int id) where T : View => null;

        /// <summary>The visibility.</summary>
        public ViewStates Visibility { get; set; }
    }

    /// <summary>PLACEHOLDER (views).</summary>
    public abstract partial class ViewGroup
    {
        /// <summary>Adds a child.</summary>
        public void AddView(View child)
        {
        }

        /// <summary>Removes a child.</summary>
        public void RemoveView(View view)
        {
        }
    }

    /// <summary>PLACEHOLDER (views): visibility.</summary>
    public enum ViewStates
    {
        /// <summary>Shown.</summary>
        Visible = 0,
        /// <summary>Hidden, keeps its space.</summary>
        Invisible = 4,
        /// <summary>Hidden, takes no space.</summary>
        Gone = 8,
    }

    /// <summary>PLACEHOLDER (views): soft keyboard modes.</summary>
    [Flags]
    public enum SoftInput
    {
        /// <summary>Keyboard hidden.</summary>
        StateHidden = 2,
        /// <summary>Keyboard shown.</summary>
        StateVisible = 4,
        /// <summary>Resize for the keyboard.</summary>
        AdjustResize = 16,
        /// <summary>Pan for the keyboard.</summary>
        AdjustPan = 32,
    }

    /// <summary>PLACEHOLDER (views): builds views from layouts.</summary>
    public abstract partial class LayoutInflater : Java.Lang.Object
    {
        /// <summary>The inflater of a context.</summary>
        public static LayoutInflater From(Android.Content.Context context) => null;

        /// <summary>Inflates a layout.</summary>
        public View Inflate(int resource, ViewGroup root) => null;
    }

    /// <summary>PLACEHOLDER (views): fills menus from menu resources.</summary>
    public partial class MenuInflater : Java.Lang.Object
    {
        /// <summary>An inflater for a context.</summary>
        public MenuInflater(Android.Content.Context context)
        {
        }
    }

    /// <summary>PLACEHOLDER (views): a menu.</summary>
    public partial interface IMenu
    {
    }

    /// <summary>PLACEHOLDER (views): a menu item.</summary>
    public partial interface IMenuItem
    {
    }

    /// <summary>PLACEHOLDER (views): a window.</summary>
    public abstract partial class Window
    {
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>PLACEHOLDER (views): the keyboard service.</summary>
    public sealed partial class InputMethodManager : Java.Lang.Object
    {
        /// <summary>The one instance.</summary>
        public static InputMethodManager Instance => null;
    }
}

namespace Android.Media
{
    /// <summary>PLACEHOLDER (misc): the audio service.</summary>
    public partial class AudioManager : Java.Lang.Object
    {
        internal AudioManager()
        {
        }
    }
}

namespace Android.StandIn
{
    /// <summary>PLACEHOLDER (ble).</summary>
    public static partial class HostState
    {
        /// <summary>The Bluetooth, location, sensor, telephony and connectivity services.</summary>
        public static object GetDeviceService(string name) => null;
    }
}

namespace Android.Widget
{
    /// <summary>PLACEHOLDER (views): a time picker.</summary>
    public partial class TimePicker
    {
    }
}

namespace Android.Graphics
{
    /// <summary>PLACEHOLDER (views): a colour.</summary>
    public partial struct Color
    {
        /// <summary>The ARGB value.</summary>
        public int ToArgb() => 0;
    }

    /// <summary>PLACEHOLDER (views): a bitmap.</summary>
    public sealed partial class Bitmap
    {
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>PLACEHOLDER (views): a drawable.</summary>
    public abstract partial class Drawable
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>PLACEHOLDER (views): a toolbar.</summary>
    public partial class Toolbar
    {
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>PLACEHOLDER (views): a layout with a drawer.</summary>
    public partial class DrawerLayout
    {
        /// <summary>Told of the drawer's moves.</summary>
        public partial interface IDrawerListener
        {
            /// <summary>The drawer has closed.</summary>
            void OnDrawerClosed(Android.Views.View drawerView);

            /// <summary>The drawer has opened.</summary>
            void OnDrawerOpened(Android.Views.View drawerView);

            /// <summary>The drawer slides.</summary>
            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);

            /// <summary>The drawer's motion state changed.</summary>
            void OnDrawerStateChanged(int newState);
        }
    }
}
