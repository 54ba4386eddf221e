// Stand-in for Mono.Android's Android.Security.Identity (identity credentials): the app only names
// the namespace in a using.
namespace Android.Security.Identity
{
    /// <summary>
    /// Keeps the namespace present in the stand-in assembly; the app uses nothing in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
