using Android.App;
using Android.Gms.Location;

namespace quabeRa.Helper
{
    /// <summary>
    /// Hands each location fix from the fused location provider to the screen that asked for it.
    /// </summary>
    public class FusedLocationProviderCallback : LocationCallback
    {
        private readonly Activity activity;
        private readonly ILocationUpdate locationUpdate;

        /// <summary>
        /// Creates the callback for a screen of the given activity.
        /// </summary>
        public FusedLocationProviderCallback(Activity activity, ILocationUpdate locationUpdate)
        {
            this.activity = activity;
            this.locationUpdate = locationUpdate;
        }

        /// <summary>
        /// Passes the newest fix to the screen on the UI thread.
        /// </summary>
        public override void OnLocationResult(LocationResult result)
        {
            var location = result?.LastLocation;
            if (location != null)
            {
                activity?.RunOnUiThread(() => locationUpdate?.OnLocationUpdate(location));
            }
        }
    }
}
