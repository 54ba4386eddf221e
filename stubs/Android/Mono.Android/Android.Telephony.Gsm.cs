// Stand-in for Mono.Android's Android.Telephony.Gsm: the app only names the namespace in a using.
namespace Android.Telephony.Gsm
{
    /// <summary>
    /// Keeps the namespace present in the stand-in assembly; the app uses nothing in it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
