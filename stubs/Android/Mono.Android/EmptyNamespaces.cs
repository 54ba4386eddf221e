// Stand-in for namespaces of Mono.Android and of libraries that the app names only in "using"
// directives (nothing in them is used). C# cannot declare a namespace without a type, so each one
// holds an internal placeholder class.
namespace Android.Nfc
{
    /// <summary>Keeps the namespace Android.Nfc present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Android.Print
{
    /// <summary>Keeps the namespace Android.Print present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace AndroidX.Annotations
{
    /// <summary>Keeps the namespace AndroidX.Annotations present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace AndroidX.Preference
{
    /// <summary>Keeps the namespace AndroidX.Preference present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Java.Lang.Reflect
{
    /// <summary>Keeps the namespace Java.Lang.Reflect present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Java.Net
{
    /// <summary>Keeps the namespace Java.Net present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>Keeps the namespace Java.Util.Concurrent present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Plugin.Connectivity
{
    /// <summary>Keeps the namespace Plugin.Connectivity present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>Keeps the namespace Plugin.Connectivity.Abstractions present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Keeps the namespace Xamarin.Forms.Platform.Android present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Android.Gms.Extensions
{
    /// <summary>Keeps the namespace Android.Gms.Extensions present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Android.Security.Identity
{
    /// <summary>Keeps the namespace Android.Security.Identity present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Android.Telephony.Gsm
{
    /// <summary>Keeps the namespace Android.Telephony.Gsm present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Javax.Net.Ssl
{
    /// <summary>Keeps the namespace Javax.Net.Ssl present.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
