// Stand-in for the Android tooltips library (Com.Tomergoldst.Tooltips); the app only declares a
// field of its manager type.
namespace Com.Tomergoldst.Tooltips
{
    /// <summary>
    /// Shows and hides tooltips.
    /// </summary>
    public partial class ToolTipsManager : Java.Lang.Object
    {
    }
}
