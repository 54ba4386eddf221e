// Stand-in placeholders (area "ble"): bare declarations of types and members of other areas that the
// Bluetooth/security/location stand-ins use before those areas land. Each goes when its owner's
// declaration arrives.
namespace Java.Util
{
    /// <summary>
    /// An enumeration of objects (owned by "misc").
    /// </summary>
    public partial interface IEnumeration
    {
    }
}

namespace Android.Content
{
    /// <summary>
    /// An intent (owned by "core").
    /// </summary>
    public partial class Intent : Java.Lang.Object
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public Intent(string action)
        {
        }

        /// <summary>
        /// Placeholder.
        /// </summary>
        public Intent PutExtra(string name, int value)
        {
            return this;
        }
    }

    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public abstract partial class Context
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
        }
    }
}

namespace Android.App
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial class Application
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public static Android.Content.Context Context
        {
            get { return null; }
        }
    }
}

namespace Android.StandIn
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public static partial class HostState
    {
        /// <summary>
        /// Placeholder: queues work on the UI thread.
        /// </summary>
        public static void Post(System.Action work)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(_ => work());
        }
    }
}

namespace Android.Content
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial class Intent
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public Intent()
        {
        }

        /// <summary>
        /// Placeholder.
        /// </summary>
        public Intent PutExtra(string name, string value)
        {
            return this;
        }

        /// <summary>
        /// Placeholder.
        /// </summary>
        public string GetStringExtra(string name)
        {
            return null;
        }
    }
}

namespace Android.App
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public sealed partial class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public void Send(Android.Content.Context context, int code, Android.Content.Intent intent)
        {
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial class Looper
    {
    }
}

namespace Java.Lang
{
    /// <summary>
    /// Placeholder (owned by "misc").
    /// </summary>
    public partial interface ICharSequence
    {
    }
}

namespace Java.Lang
{
    /// <summary>
    /// Placeholder (owned by "misc").
    /// </summary>
    public sealed partial class String : Java.Lang.Object, ICharSequence
    {
        /// <summary>
        /// Placeholder.
        /// </summary>
        public String(string text)
        {
        }
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial interface IExecutor
    {
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial class FragmentActivity
    {
    }
}

namespace Android.OS
{
    /// <summary>
    /// Placeholder (owned by "core").
    /// </summary>
    public partial class Handler
    {
    }
}
