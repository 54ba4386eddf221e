// Stand-in for Mono.Android's Javax.Net.Ssl (TLS sockets and trust managers): the app only names
// the namespace in a using.
namespace Javax.Net.Ssl
{
    /// <summary>
    /// Keeps the namespace present in the stand-in assembly; the app uses nothing in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
