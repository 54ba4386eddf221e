namespace quabeRa.Helper.Concrete
{
    using Android.App;
    using Android.Bluetooth;
    using Android.Content;
    using Android.Locations;
    using global::quabeRa.Fragments;
    using quabeRa.Helper.Interface;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using quabeRa.BleHelper;
    using PerpetualEngine.Storage;
    using Galdarix.Ble;
    using global::alraVo.Common;
    using quabeRa.Model;
    using Microsoft.AppCenter.Crashes;
    using Newtonsoft.Json;
    using Galdarix.Ble.DataContracts;
    using Android.Util;

    /// <summary>
    /// Platform helper behind the home fragment. It chooses which tile the fragment shows from the
    /// Bluetooth adapter state and the stored reader list, and asks the user to enable Bluetooth on
    /// a reader tile tap. It also opens the web view fragment with a token and shows a GPS popup.
    /// The fragment passed to UpdateUiAsPerBtState or SetReaderTileClick is kept in a field that
    /// OpenMyGaldarix reads later, so one of those must run first. The tile methods are called on
    /// the HomeFragment type, not on the instance passed in.
    /// </summary>
    public class HomeFragmentHelper : IHomeFragmentHelper
    {
        /// <summary>
        /// Last fragment passed to UpdateUiAsPerBtState or SetReaderTileClick; it is null until one
        /// of them runs.
        /// </summary>
        HomeFragment _homeFragment;
        /// <summary>
        /// Per-instance lock, so overlapping UpdateUiAsPerBtState calls on one helper choose a tile
        /// one at a time.
        /// </summary>
        readonly object updateUiLock = new object();
        /// <summary>
        /// The location popup most recently shown by this helper.
        /// </summary>
        AlertDialog locationAlertDialog;


        /// <summary>
        /// Updates the UI as per bt state.
        /// </summary>
        /// <param name="homeFragment">The home fragment.</param>
        public void UpdateUiAsPerBtState(HomeFragment homeFragment)
        {
            // Stored so later calls such as OpenMyGaldarix can use it; OpenMyGaldarix throws if no
            // earlier call has set it.
            _homeFragment = homeFragment;
            try
            {
                lock (updateUiLock)
                {
                    // A missing manager or adapter shows the Bluetooth-off tile, the same as a
                    // disabled adapter.
                    if (DroidBluetoothManager.Instance?.BluetoothAdapter == null)
                    {
                        HomeFragment.ShowBtOffTile();
                        return;
                    }

                    if (DroidBluetoothManager.Instance.BluetoothAdapter.IsEnabled)
                    {
                        // A reader counts when it is assigned or its config type is an overlay
                        // reader. For example, a stored list of two unassigned non-overlay readers
                        // gives an empty match and the no-reader tile. No stored list gives the
                        // same tile.
                        var bleReaderDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList");

                        var readers = bleReaderDetailsList?.FindAll(x => x.IsAssigned ||
                        CommonHelper.IsConfigReaderTypeOverlay(x.ConfigType));

                        if (readers == null || (readers != null && !readers.Any()))
                        {
                            HomeFragment.ShowNoReaderAssigned();
                        }
                        else
                        {
                            HomeFragment.ShowNoDoorTile();
                        }
                    }
                    else
                    {
                        HomeFragment.ShowBtOffTile();
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdateUiAsPerBtState", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Sets the reader tile click.
        /// </summary>
        /// <param name="homeFragment">The home fragment.</param>
        public void SetReaderTileClick(HomeFragment homeFragment)
        {
            try
            {
                _homeFragment = homeFragment;
                _homeFragment.SetReaderTileClick();     
                // After the fragment handles the click, a disabled adapter starts the system
                // enable-Bluetooth request, and the activity receives its result under request
                // code 3008. A null adapter skips the request.
                if ((DroidBluetoothManager.Instance.BluetoothAdapter != null) && 
                    (!DroidBluetoothManager.Instance.BluetoothAdapter.IsEnabled))
                {
                    _homeFragment.Activity.StartActivityForResult(new Intent(BluetoothAdapter.ActionRequestEnable), 3008);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetReaderTileClick", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Opens my galdarix website with token.
        /// </summary>
        /// <param name="token">The token.</param>
        public void OpenMyGaldarix(string token)
        {
            // The work is posted to the activity's UI thread because it runs a fragment
            // transaction and shows dialogs. Exceptions inside the post are logged.
            _homeFragment.Activity.RunOnUiThread(() =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(token))
                    {
                        //Open My galdarix website Webview
                        var memberAccountFragment = new MyGaldarixWebviewFragment(token);
                        // The web view replaces the main frame and is added to the back stack
                        // under "Webview", so Back returns to the previous fragment.
                        // CommitAllowingStateLoss lets the commit go through even after the
                        // activity has saved its state.
                        _homeFragment.ParentFragmentManager.BeginTransaction()
                            .Replace(Resource.Id.main_frame, memberAccountFragment)
                            .AddToBackStack("Webview")
                            .CommitAllowingStateLoss();
                    }
                    else
                    {
                        // A null or empty token shows an error alert instead, with text chosen for
                        // the current enterprise.
                        DroidUtilities.ShowAlertBox(_homeFragment.Activity, "Error", EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, "My Galdarix token not found."));
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OpenMyGaldarix", ex.Message, Model.LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Stops the demo timer.
        /// </summary>
        public void StopDemoTimer()
        {
        }

        /// <summary>
        /// Shows the location popup.
        /// </summary>
        /// <param name="alertDialog">The alert dialog.</param>
        /// <param name="homeFragment">The home fragment.</param>
        public void ShowLocationPopup(AlertDialog alertDialog, HomeFragment homeFragment)
        {
            // Shows a popup only when the GPS provider is off and neither the caller's dialog nor
            // this helper's last popup is showing.
            LocationManager locationManager = (LocationManager)homeFragment.Activity.GetSystemService(Context.LocationService);
            if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                if ((alertDialog == null || !alertDialog.IsShowing) &&
                    (locationAlertDialog == null || !locationAlertDialog.IsShowing))
                {
                    // The caller's dialog reference is not updated, so the shown dialog is kept
                    // in this helper.
                    locationAlertDialog = DroidUtilities.ShowCustomLocationPopUp(homeFragment.Activity, homeFragment.GetString(Resource.String.gps_disable));
                }
            }
        }
    }
}
