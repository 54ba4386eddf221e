/*
 * Shows the screen reached after registration and waits for the user to tap the skip control.
 * OnCreate binds the views, sizes and styles them, and wires that control. OnResume reapplies the
 * enterprise background and texts, then rebuilds the feature list from stored subscriptions
 * filtered on a module flag bit; three fixed lines are used when none match. Tapping skip starts
 * GetReadersWhiteList with a MainActivity intent. That call checks connectivity and fetches
 * authorized readers off the UI thread; on success it opens MainActivity, finishes this screen and
 * records that the tutorial was shown. A second back press within two seconds exits.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Text;
using static Android.Widget.TextView;
using quabeRa. Model;
using quabeRa.Helper;
using Android.Runtime;
using Galdarix.Ble.DataContracts;
using System.Threading.Tasks;
using EnterpriseSubscription = quabeRa.Model.EnterpriseSubscription;

namespace quabeRa.Activities
{
    /// <summary>
    /// Exported = false means only this app can start the activity. The screen is locked to
    /// portrait, and orientation changes are handled without the activity being recreated.
    /// </summary>
    [Activity(Label = "Registeration Successful", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class RegisterationSuccessActivity : Base.BaseActionBarActivity
    {
        TextView _txtAllDone, _txtNowReady, _txtHandsFree, _txtSkiptut, _txtThanksFor;
        LinearLayout _llSkipTut;
        Button _btnBeginTut;
        RelativeLayout _rlBackground;
        ImageView _mainImageView;
        /// <summary>
        /// Window for the double-press exit in OnBackPressed; it is static, so every instance
        /// shares it.
        /// </summary>
        private static int  TIME_INTERVAL = 2000;     // # milliseconds, desired time passed between two back presses.
        /// <summary>
        /// Time of the last back press that showed the toast. It starts at 0, so the first press
        /// always shows the toast.
        /// </summary>
        private long _backPressed;
        /// <summary>
        /// Replaced with a new builder on each SetEnterpriseSubscription call, so lines from
        /// earlier resumes do not pile up.
        /// </summary>
        StringBuilder enterpriceName;
        LinearLayout layoutMainImage;
        System.Collections.Generic.List<string> enterpriceSubscriptonsList;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.register_succes);

                // Initialize must run first, because SetJBGView, SetViewTypeFace and the click
                // handler below all use the views it looks up. A missing view throws into the
                // catch below, which skips the remaining steps.
                Initialize();
                SetJBGView();
                SetViewTypeFace();

                _llSkipTut.Click += delegate
                {
                    try
                    {
                        // ClearTask together with NewTask makes MainActivity the root of a fresh
                        // task, so back from it does not return to this screen.
                        var Intent = new Intent(this, typeof(MainActivity));
                        Intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                       // The returned task is not awaited, so the handler continues at once.
                       // Navigation happens inside GetReadersWhiteList, and does not happen at all
                       // when there is no network.
                       GetReadersWhiteList(Intent);
                        // Runs right after the reader request starts, before its network work has
                        // finished.
                        MainActivity.GetContactDetails();
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("RegisterationSuccessActivity:Oncreate", ex.Message, Model.LogType.Exception);
                    }
                };

               
            }
            catch (Exception ex)
            {

                DroidUtilities.LogAnalytics("RegisterationSuccessActivity:Oncreate", ex.Message, Model.LogType.Exception);

            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            ApplicationStartup.objMainActivity.ValidateAppState(this);

            _rlBackground.SetBackgroundResource(Resource.Drawable.bg_enterprise_launcher);

            // These texts are reapplied on each resume so they follow the current enterprise. The
            // features list in _txtHandsFree is rebuilt by SetEnterpriseSubscription after the
            // texts below.
            EnterpriseHelper.Text(_txtAllDone, Application.Context, Resource.String.youre_all_done_kastlebeta_string);
            EnterpriseHelper.Text(_txtThanksFor, Application.Context, Resource.String.thanks_for_registration_string);
            EnterpriseHelper.Text(_txtHandsFree, Application.Context, Resource.String.available_to_you_now_string);
            SetEnterpriseSubscription();
        }

        public override void OnBackPressed()
        {
            // Worked example: a press at 10000 ms stores 10000. A second press at 11500 ms passes,
            // since 12000 > 11500, and the screen exits. A press at 12500 ms instead shows the
            // toast again and restarts the window.
            if (_backPressed + TIME_INTERVAL > Java.Lang.JavaSystem.CurrentTimeMillis())
            {
                base.OnBackPressed();
                return;
            }
            else
            {
                Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
                _backPressed = Java.Lang.JavaSystem.CurrentTimeMillis();
            }
        }


        #region "Private Methods"
        /// <summary>
        /// Initializabtion Menthod
        /// </summary>
        private void Initialize()
        {
            _txtAllDone = FindViewById<TextView>(Resource.Id.txtAllDone);
            _txtNowReady = FindViewById<TextView>(Resource.Id.txtNowReady);
            _txtHandsFree = FindViewById<TextView>(Resource.Id.txtHandsFree);
            _txtSkiptut = FindViewById<TextView>(Resource.Id.txtSkiptut);
            _llSkipTut = FindViewById<LinearLayout>(Resource.Id.llSkipTut);
            _txtThanksFor = FindViewById<TextView>(Resource.Id.txtThanksFor);
            _rlBackground = FindViewById<RelativeLayout>(Resource.Id.rlBackground);
            _mainImageView = FindViewById<ImageView>(Resource.Id.jbgview);
            layoutMainImage = FindViewById<LinearLayout>(Resource.Id.layout_main_image);
            // Runs last because it writes to _txtHandsFree, which must already be assigned above.
            SetEnterpriseSubscription();
        }

        /// <summary>
        /// Set JBg View
        /// </summary>
        private void SetJBGView()
        {
            // Picks the logo for the current enterprise from EnterpriseHelper.SmallLogoDict.
            EnterpriseHelper.SetBackgroundResource(_mainImageView, Application.Context, EnterpriseHelper.SmallLogoDict);
        }

        private void SetEnterpriseSubscription()
        {
            enterpriceName = new StringBuilder();
            try
            {
                // Reads the stored subscription list from the "MkMobileStorage" group, defaulting
                // to an empty list. Only entries whose ModuleFlag has the bit of value 64 set are
                // kept: flags 65 and 192 pass, 63 does not.
                var _enterpriseSubscriptons = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<System.Collections.Generic.List<EnterpriseSubscription>>("AllEnterpriseSubscription", new System.Collections.Generic.List<EnterpriseSubscription>())?.Where(x => (x.ModuleFlag & 64) == 64)?.ToList();
                if (_enterpriseSubscriptons != null && _enterpriseSubscriptons.Count > 0)
                {
                    foreach (var subscription in _enterpriseSubscriptons)
                    {
                        // Each module name goes on its own line, so matches "A" and "B" give "A",
                        // newline, "B", newline.
                        enterpriceName.AppendLine(subscription.ModuleName);
                    }
                }
                else
                {
                    // No matches, including an empty or missing stored list, fall back to three
                    // fixed feature lines and an info log.
                    DroidUtilities.LogAnalytics("RegistrationSuccessActivity: SetEnterpriseSubscription", "Enterprise subscription count is 0", LogType.Info);
                    enterpriceName.AppendLine("Hands Free Access");
                    enterpriceName.AppendLine("GaldarixAlert");
                    enterpriceName.AppendLine("Notifications");
                }
                _txtHandsFree.Text = enterpriceName.ToString();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RegistrationSuccessActivity: SetEnterpriseSubscription", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Set the Font Size Based on the screen Density.
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                // Converts the screen height to dp. For example, 1920 px at density 3.0 gives 640,
                // and _txtAllDone then gets (int)(0.026455 × 640) = 16 as its text size.
                var heightPixels = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                var widthPixels = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);

                //This is text font size
                _txtAllDone.TextSize = (int)(0.026455 * heightPixels);
                _txtNowReady.TextSize = (int)(0.02116 * heightPixels);
                _txtThanksFor.TextSize = (int)(0.02116 * heightPixels);
                _txtSkiptut.TextSize = (int)(0.01851851 * heightPixels);
                _txtHandsFree.TextSize = (int)(0.02116 * heightPixels);

                // The logo box is sized from raw pixels, not dp. It is a square 12.8% of the
                // screen height (245 px on a 1920 px screen), with top and bottom margins of about
                // 3.2% and 6.3%.
                LinearLayout.LayoutParams lLayoutLogo = new LinearLayout.LayoutParams((int)(0.128 * Resources.DisplayMetrics.HeightPixels), (int)(0.128 * Resources.DisplayMetrics.HeightPixels));
                lLayoutLogo.TopMargin = (int)(0.031746 * Resources.DisplayMetrics.HeightPixels);
                lLayoutLogo.BottomMargin = (int)(0.06349 * Resources.DisplayMetrics.HeightPixels);
                layoutMainImage.RequestLayout();
                layoutMainImage.LayoutParameters = lLayoutLogo;

                // The skip row spans the full width, is about 6.3% of the screen height tall, and
                // has a top margin of about 5.3%.
                LinearLayout.LayoutParams lLayoutSkip = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, (int)(0.063492 * Resources.DisplayMetrics.HeightPixels));
                lLayoutSkip.TopMargin = (int)(0.05291005291 * Resources.DisplayMetrics.HeightPixels);
                _llSkipTut.RequestLayout();
                _llSkipTut.LayoutParameters = lLayoutSkip;


                //Changing font to avenir
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAllDone);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Roman, _txtNowReady);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Roman, _txtHandsFree);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtSkiptut);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Roman, _txtThanksFor);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RegistrationSuccessActivity: SetViewTypeFace", ex.Message, Model.LogType.Exception);
            }
        }


       private async Task GetReadersWhiteList(Intent intent)
        {
            try
            {
                // With no network the method returns before showing the loading dialog or
                // navigating, so the tap has no visible effect.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    return;

                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));

                // An unreachable site still opens MainActivity, but IsTutorialShown is not stored
                // on this path.
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(this);
                    StartActivity(intent);
                    Finish();
                    return;
                }

                // The reader request runs synchronously on a background thread, and UI work is
                // passed back through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var response = ServiceHelper.GetAuthorizedReaders(Application.Context);

                        DroidUtilities.HideCurrentDialog(this);
                        // A null response leaves the user on this screen with nothing shown.
                        if (response == null)
                        {
                            return;
                        }
                        // Suspended or deactivated accounts get an alert and stay here. The alert
                        // uses the server message when there is one, and a fixed text otherwise.
                        if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.account_deactivated_alert_string), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                            });
                        }
                        else if ((response != null && response.IsSuccess))
                        {
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    StartActivity(intent);
                                    Finish();
                                    // Storing IsTutorialShown as true stops SplashActivity from
                                    // routing to this screen on later launches.
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("IsTutorialShown", true);
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics("GetREadersWhiteList", ex.Message, Model.LogType.Exception);
                                }
                            });
                        }
                        else if (response != null && !response.IsSuccess && response.TokenStatus != Galdarix.Ble.DataContracts.TokenStatus.ManualUpdate)
                        {
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    Toast.MakeText(Application.Context, "The request did not go through. Please try again.", ToastLength.Short).Show();
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics("GetREadersWhiteList", ex.Message, Model.LogType.Exception);
                                }
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("GetREadersWhiteList", ex.Message, Model.LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                // An exception outside the background task, such as one from the reachability
                // check, still hides the dialog and opens MainActivity.
                try
                {
                    Android.Util.Log.Debug("Error", ex.Message);
                    DroidUtilities.HideCurrentDialog(this);
                    StartActivity(intent);
                    Finish();
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics("GetREadersWhiteList", e.Message, Model.LogType.Exception);
                }
            }
        }

        #endregion
    }
}
