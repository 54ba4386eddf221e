// Stand-in for Microsoft.AppCenter (+ .Analytics, .Crashes): the SDK start call. Nothing is sent.
using System;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// The App Center SDK.
    /// </summary>
    public static partial class AppCenter
    {
        /// <summary>
        /// Starts the given services with the app secret (no-op).
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// The analytics service.
    /// </summary>
    public partial class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The crash reporting service.
    /// </summary>
    public partial class Crashes
    {
    }
}
