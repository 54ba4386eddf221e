/*
 * Builds the About screen: it inflates the layout, titles the activity toolbar by current
 * enterprise, and fills in the installed version name, the current year and the fonts. The privacy
 * link swaps in a privacy policy fragment, and the update button runs isUpdateAvailable. That
 * method checks connectivity, fetches authorized readers off the UI thread, and then either opens
 * the store page or reports that the app is current. Three taps on the version number toggle
 * DroidBleService.showLogs through a static counter that OnCreateView resets. The notification
 * receiver is registered on resume and unregistered on pause, stop and destroy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using PerpetualEngine.Storage;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Fragments
{
    public class AboutFragment : AndroidX.Fragment.App.Fragment
    {
        private TextView _txtVersion;
        private TextView _txtVersionNmbr;
        private TextView _txtCopyRight;
        private TextView _txtPrivacyPolicy;
        private Button _btnCheckUpdates;
        private ImageView _imageViewAbout;
        private TextView _txtCopyRightYear;
        /// <summary>
        /// Static, so the count is shared by every instance of this fragment; OnCreateView sets it
        /// back to zero each time the view is built.
        /// </summary>
        private static int clickCount;
        /// <summary>
        /// Loaded from the "MkMobileStorage" group, falling back to an empty string when the key is
        /// absent.
        /// </summary>
        private string _securityToken;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var eView = inflater.Inflate(Resource.Layout.about_fragment, container, false);
            // Any enterprise other than ObvemexPresence gets the Galdarix title.
            if (EnterpriseHelper.GetCurrentEnterprise(global::Android.App.Application.Context) == Enterprises.ObvemexPresence)
            {
                ((MainActivity)Activity)._textview.Text = "About ObvemexPresence";
            }
            else
            {
                ((MainActivity)Activity)._textview.Text = "About GaldarixPresence";
            }
            // These static MainActivity calls set up the shared activity chrome for this screen:
            // the footer is hidden and a light background and toolbar style are applied.
            MainActivity.Footervisibility(false);
            MainActivity.SetLightBg(true);
            MainActivity.Toolbarcolor(false);
            HasOptionsMenu = true;
            MainActivity.SetIconToolbar(2);
            // The context must be set before the storage read on the next line.
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            _securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken", string.Empty);
            _txtVersion = eView.FindViewById<TextView>(Resource.Id.txtVersion);
            _txtVersionNmbr = eView.FindViewById<TextView>(Resource.Id.txtVersionNmbr);
            _txtCopyRight = eView.FindViewById<TextView>(Resource.Id.txtCopyRight);
            _txtCopyRight.SetText(Resource.String.copyright);
            _txtPrivacyPolicy = eView.FindViewById<TextView>(Resource.Id.txtPrivacyPolicy);
            _btnCheckUpdates = eView.FindViewById<Button>(Resource.Id.btnCheckUpdates);
            _btnCheckUpdates.SetBackgroundResource(Resource.Drawable.buttonshape);

            _imageViewAbout = eView.FindViewById<ImageView>(Resource.Id.imageViewAbout);
            EnterpriseHelper.SetImageResource(_imageViewAbout, global::Android.App.Application.Context, EnterpriseHelper.LogoAboutDict);
            _txtCopyRightYear = eView.FindViewById<TextView>(Resource.Id.txtCopyRightYear);
            // The year comes from the device clock at view creation, not from a resource.
            _txtCopyRightYear.Text = DateTime.Now.Year.ToString();
            // This runs after the views are looked up, because it applies fonts to those fields
            // and to the activity's toolbar title.
            SetViewTypeFace();
            // The version name of the installed package, read with no extra flags.
            _txtVersionNmbr.Text = Activity.PackageManager.GetPackageInfo(Activity.ApplicationContext.PackageName, 0).VersionName;
            var inputManager = (InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
            // The soft keyboard is hidden only when the input method manager reports it active,
            // using the new view's window token.
            if (inputManager.IsActive)
            {
                inputManager.HideSoftInputFromWindow(eView.WindowToken, 0);
            }
            clickCount = 0;
            initilize_EventHandlers();
            // This handler is attached apart from initilize_EventHandlers and is static, so it
            // touches no instance fields.
            _txtVersionNmbr.Click += CaptureTripleVersionClick;
            return eView;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Paired with the unregister in OnPause, so the receiver stays registered only while
            // the fragment is resumed.
            DroidUtilities.RegisterNotificationReciever(Activity);
        }

        public override void OnPause()
        {
            base.OnPause();
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        public override void OnStop()
        {
            base.OnStop();
            DroidUtilities.UnRegisterNotificationReciever(Activity);
            unRegisterManager();
        }

        public override void OnDestroy()
        {
            // Base teardown and unregistering share one try block, so a failure in either is
            // logged to analytics and does not propagate.
            try
            {
                base.OnDestroy();
                DroidUtilities.UnRegisterNotificationReciever(Activity);
                unRegisterManager();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AboutFrgment:OnDestroy", ex.Message, LogType.Exception);
            }
        }

        private void initilize_EventHandlers()
        {
            _txtPrivacyPolicy.Click += (o, e) =>
             {
                 // The fragment replaces content_frame and is pushed on the back stack, so Back
                 // returns to About. CommitAllowingStateLoss lets the commit run even after the
                 // activity state has been saved.
                 ParentFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, new PrivacyPolicyFragment()).AddToBackStack("Privacy Policy").CommitAllowingStateLoss();
             };
            // Any exception raised synchronously here is logged under the button's name.
            // isUpdateAvailable catches its own errors.
            _btnCheckUpdates.Click += delegate
            {
                try
                {
                    DroidUtilities.GetSettingFromManifestFile(Activity);
                    isUpdateAvailable();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("_btnCheckUpdates.Click", ex.Message, LogType.Exception);
                }

            };
        }

        /// <summary>
        /// This is async void, so callers cannot await it; every failure is caught below and logged
        /// to analytics.
        /// </summary>
        private async void isUpdateAvailable()
        {
            try
            {
                // With no network, an alert is shown before the loading dialog, so nothing needs
                // hiding on this return.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                        GetString(Resource.String.site_unreachable));
                    return;
                }
                // Shows the loading dialog with a ten-second span before the slower reachability
                // and service calls.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                        GetString(Resource.String.site_unreachable));
                    return;
                }
                var response = new ServiceResponse<AuthorizedReadersResponse>();
                // The blocking service call runs on a thread-pool task, and the closure writes its
                // result back over the placeholder response.
                await Task.Factory.StartNew(() =>
                {
                    response = ServiceHelper.GetAuthorizedReaders(global::Android.App.Application.Context);
                });
                // A null response only shows a short toast, posted to the UI thread.
                if (response == null)
                {
                    Activity.RunOnUiThread(delegate
                    {
                        Toast.MakeText(global::Android.App.Application.Context, "The request did not go through. Please try again.", ToastLength.Short).Show();
                    });
                    return;
                }
                // The suspended or deactivated check runs before IsSuccess. The alert uses the
                // server's message, or a fixed text when that message is null or empty.
                if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                {
                    Activity.RunOnUiThread(delegate
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            string.IsNullOrEmpty(response.Message) ? "Your account is no longer active, please contact your authorizer for more information." : response.Message);
                    });
                    return;
                }
                else if (response.IsSuccess)
                {
                    // A negative comparison result sends the user to the store; any other result
                    // shows the up-to-date alert.
                    if (DroidUtilities.CompareVersion() < 0)
                    {
                        var manager = Android.App.Application.Context.PackageName;
                        // The market scheme with the app's own package name opens that package's
                        // store listing.
                        var uri = Android.Net.Uri.Parse("market://details?id=" + manager);
                        var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                        StartActivity(intent);
                    }
                    else
                    {
                        Activity.RunOnUiThread(delegate
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                                "Your app is up to date.");
                            return;
                        });
                    }
                }
                // Reached after the store or up-to-date branch, and when the response is neither
                // successful nor suspended. In those cases the only visible effect is hiding the
                // dialog.
                DroidUtilities.HideCurrentDialog(Activity);
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("About", ex.Message, LogType.Exception);
            }

        }

        /// <summary>
        /// we will overwrite the existing bluetoothWhitelist with custom ones.
        /// </summary>
        private static void CaptureTripleVersionClick(object o, EventArgs eventArgs)
        {
            try
            {
                // Worked example: the first tap makes the count 1 and shows "(2) click away"; the
                // second shows "(1)"; the third resets the count and toggles logging.
                clickCount++;
                if (clickCount < 3)
                {
                    var iDifference = 3 - clickCount;
                    // The word is chosen from the current flag, before the toggle, so the message
                    // names the state the third tap will switch to.
                    var sMsg = string.Format("({0}) click away to {1} Tile logging", iDifference, DroidBleService.showLogs ? "disable": "enable");
                    Toast.MakeText(global::Android.App.Application.Context, sMsg, ToastLength.Short).Show();
                    return;
                }
                clickCount = 0;
                DroidBleService.showLogs = !DroidBleService.showLogs;
                if (DroidBleService.showLogs)
                {
                    Toast.MakeText(global::Android.App.Application.Context, "Tile logging enabled.", ToastLength.Short).Show();
                }
                else
                {
                    // Turning logging off rebuilds the custom reader whitelist from stored reader
                    // details. With nothing stored, the default empty list leaves an empty bag.
                    var bleReaderList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList", new List<BleReaderDetails>());
                    // The stored list is copied item by item into a ConcurrentBag, the type the
                    // service's whitelist field holds.
                    var bleReaderBag = new ConcurrentBag<BleReaderDetails>();
                    foreach (var item in bleReaderList)
                    {
                        bleReaderBag.Add(item);
                    }

                    DroidBleService.CustomReaderWhiteList = bleReaderBag;
                    Toast.MakeText(global::Android.App.Application.Context, "Tile logging disabled.", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                // Errors go both to the Android debug log under the "galdarix" tag and to
                // analytics.
                Android.Util.Log.Debug("galdarix", ex.Message);
                DroidUtilities.LogAnalytics("CaptureTripleVersionClick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Labels and the version text get the medium weight. The privacy link, the update button
        /// and the activity toolbar title get the heavy weight.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Medium, _txtVersion);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Medium, _txtVersionNmbr);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, _txtPrivacyPolicy);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Medium, _txtCopyRight);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Medium, _txtCopyRightYear);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, _btnCheckUpdates);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);
        }

        private void unRegisterManager()
        {

        }
    }
}
