// Stand-in for Google Play services' Android.Gms.Extensions (task await helpers): the app only
// names the namespace in a using.
namespace Android.Gms.Extensions
{
    /// <summary>
    /// Keeps the namespace present in the stand-in assembly; the app uses nothing in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
