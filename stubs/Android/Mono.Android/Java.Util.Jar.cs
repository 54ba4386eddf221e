// Stand-in for Mono.Android's Java.Util.Jar: the manifest attributes class, which the app only
// names in a "using static".
namespace Java.Util.Jar
{
    /// <summary>
    /// Manifest attributes (java.util.jar.Attributes).
    /// </summary>
    public partial class Attributes : Java.Lang.Object
    {
    }
}
