// Stand-in for the old Xamarin.Android.Support.v4 Fragment, which the AndroidX migration maps onto
// AndroidX.Fragment.App.Fragment.
namespace Android.Support.V4.App
{
    /// <summary>
    /// The support library's fragment: an AndroidX fragment.
    /// </summary>
    public partial class Fragment : AndroidX.Fragment.App.Fragment
    {
    }
}
