using Android.App;

namespace quabeRa.Activities
{
    /// <summary>
    /// The demo registration's image step; it shows nothing of its own.
    /// </summary>
    [Activity(Label = "ImageCaptureDemoActivity", Exported = false)]
    public class ImageCaptureDemoActivity : Activity
    {
    }
}
