/*
 * Checks that GPS is on before starting location updates for the contact fragment. If the GPS
 * provider is off and neither the fragment's dialog nor this helper's popup is showing, it shows a
 * location popup and stops. Otherwise it creates the location request, starts updates and
 * registers the notification receiver. Errors are logged and swallowed.
 */
namespace quabeRa.Helper.Concrete
{
    using Android.App;
    using Android.Content;
    using Android.Locations;
    using Android.Util;
    using alraVo.Common;
    using quabeRa.Fragments;
    using quabeRa.Helper.Interface;
    using System;

    /// <summary>
    /// Contact Fragment Platform specific helper class.
    /// </summary>
    /// <seealso cref="quabeRa.Helper.Interface.IContactFragmentHelper" />
    public class ContactFragmentHelper: IContactFragmentHelper
    {
        /// <summary>
        /// The location popup most recently shown by this helper.
        /// </summary>
        AlertDialog locationAlertDialog;

       /// <summary>
       /// Gets the set contact permission.
       /// </summary>
       /// <param name="contactFragment">The contact fragment.</param>
        public void GetSetContactPermission(ContactFragment contactFragment)
        {
            try
            {
                using (LocationManager locationManager = (LocationManager)contactFragment.Activity.GetSystemService(Context.LocationService))
                {
                    // A null location manager skips the GPS check and goes straight to starting
                    // updates.
                    if (locationManager != null && !locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                    {
                        // When GPS is off but one of the two dialogs is already showing, no second
                        // popup is added. The code then falls through and starts location updates
                        // anyway.
                        if ((contactFragment.alertDialog == null || !contactFragment.alertDialog.IsShowing) &&
                            (locationAlertDialog == null || !locationAlertDialog.IsShowing))
                        {
                            // The new popup is kept in the field so the next call sees it as
                            // showing.
                            locationAlertDialog = DroidUtilities.ShowCustomLocationPopUp(contactFragment.Activity, contactFragment.GetString(Resource.String.gps_disable));
                            return;
                        }
                    }

                    contactFragment.CreateLocationRequest();
                    contactFragment.StartLocationUpdates();
                    DroidUtilities.RegisterNotificationReciever(contactFragment.Activity);
                }

            }
            catch (Exception e1)
            {
                DroidUtilities.LogAnalytics("GetSetContactPermission", e1.Message, Model.LogType.Exception);
            }

        }


    }
}
