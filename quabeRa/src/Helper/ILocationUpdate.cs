/*
 * Contract for a receiver that is handed each new Android Location through OnLocationUpdate.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Android.OS;
using Android.Util;
using Xamarin.Essentials;

namespace quabeRa.Helper
{
    public interface ILocationUpdate
    {
        void OnLocationUpdate(Android.Locations.Location location);
    }
}
