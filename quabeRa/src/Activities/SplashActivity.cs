/*
 * Launcher screen that routes the user to the next activity after a 1.2-second delay, based on
 * flags stored in the "MkMobileStorage" group. OnCreate binds the views and lays out the
 * container. It also starts App Center on a background task when the manifest supplies an app id.
 * OnResume reads the registration, PIN, agreement and tutorial flags, records the launch time and
 * starts a one-shot timer. The timer handler first requires Bluetooth LE support, then chooses
 * among the validation flow, the post-registration screen, terms, registration, PIN confirmation
 * and MainActivity.
 */
using System;
using AndroidHUD;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Timers;
using System.Threading.Tasks;
using Android.Runtime;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.Activities
{
    /// <summary>
    /// NoHistory keeps this screen out of the back stack, so back from the next activity does not
    /// return here. MainLauncher makes it the app's entry point.
    /// </summary>
    [Activity(Label = "Presence", MainLauncher = true, Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class SplashActivity : Base.BaseActionBarActivity
    {
        TextView _txtBeta, _txtversion;
        LinearLayout _rlBackground;
        ImageView _imageViewSplash;
        LinearLayout lLayoutContainer;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.splash);

                _txtBeta = FindViewById<TextView>(Resource.Id.txtBeta);
                _txtversion = FindViewById<TextView>(Resource.Id.txtversion);
                _rlBackground = FindViewById<LinearLayout>(Resource.Id.rlBackground);
                _imageViewSplash = FindViewById<ImageView>(Resource.Id.imgSplashLogo);
                lLayoutContainer = FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);

                ApplicationStartup.IsShowPopUp = true;

                SetViewTypeFace();
                registerAppCentre();
               
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SplashActivity", ex.Message, Model.LogType.Exception);
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                // AutoReset = false makes the timer fire once, 1200 ms after Start.
                // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
                Timer timer = new Timer { AutoReset = false, Interval = 1200 };
                // Storage needs a context before any of the EditGroup reads below.
                PerpetualEngine.Storage.SimpleStorage.SetContext(this);

                 var isValidated = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                var isRegistered = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                var IsAgreeMentReviewed = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsAgreeMentReviewed", false);
                var isNewPinSet = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNewPinSet", false);
                var isTutorialShown = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsTutorialShown", false);
                var securityToken = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken", string.Empty);
                // Only used below, where a value equal to DateTime.MinValue is one condition for
                // showing the post-registration screen.
                var readerListUpdateTime = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("ReaderListUpdateTime");
                ApplicationStartup.IsShowPopUp = true;
                // The launch time is stored as text in Constants.DateFormat.
                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("AppLaunchTime", DateTime.Now.ToString(Constants.DateFormat));

                _rlBackground.SetBackgroundResource(Resource.Drawable.bg_enterprise_launcher);
                _imageViewSplash.SetBackgroundResource(Resource.Drawable.logo_confirm);

                timer.Elapsed += delegate {
                    // A device without Bluetooth LE gets an error alert and no navigation, so the
                    // splash stays on screen.
                    if (!this.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetoothLe))
                    {
                        DroidUtilities.ShowAlertBox(this,"Error",GetString(Resource.String.ble_feature_not_support_string));
                        return;
                    }
                    DroidUtilities.GetCardholder(this);     
                    
                    // The checks run in order and the first match wins. A user who is not
                    // validated, or has no stored token, goes to the validation helper whatever
                    // the other flags say.
                    if (!isValidated || string.IsNullOrEmpty(securityToken))
                    {
                        ApplicationStartup.objSplashActivityHelper.OnResume();
                    }
                    else if (isNewPinSet && isRegistered && isValidated && !isTutorialShown && readerListUpdateTime == DateTime.MinValue)
                        DroidUtilities.StartActivity(this, typeof(RegisterationSuccessActivity));
                    else if (isNewPinSet && isRegistered && isValidated)
                    {
                        // Reached when PIN, registration and validation are all set but the
                        // post-registration screen was not chosen, for example because
                        // IsTutorialShown is true or a reader list time is stored. The terms
                        // screen comes first until the agreement is reviewed.
                        if (!IsAgreeMentReviewed)
                        {
                            DroidUtilities.StartActivity(this, typeof(TermsAndConditionsActivity));
                        }
                        else
                        {
                            PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("AppLaunchTime", DateTime.Now.ToString(Constants.DateFormat));
                            DroidUtilities.StartActivity(this, typeof(MainActivity));
                        }
                    }
                    else if (isValidated && !isRegistered)
                    {
                        // Validated but unregistered users go to authorizer registration.
                        DroidUtilities.StartActivity(this, typeof(RegisterAuthorizerActivity));
                    }
                    else if (isValidated && isRegistered)
                    {
                        if (string.IsNullOrEmpty(PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AlertPin", string.Empty)) || !isNewPinSet)
                            DroidUtilities.StartActivity(this, typeof(PINConfirmationActivity));
                        else if (!IsAgreeMentReviewed)
                        {
                            DroidUtilities.StartActivityWithExtra(this, typeof(TermsAndConditionsActivity), "comeFrom", "splash");
                        }
                        else
                        {
                            string sEmailId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
                            // An email not on the domain read from the manifest selects GALDARIX. An
                            // empty email, or one that contains that domain, selects OBVEMEX.
                            if (!string.IsNullOrEmpty(sEmailId) && !sEmailId.Contains(DroidUtilities.GetObvemexDomainFromManifest(Android.App.Application.Context)))
                                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("CurrentEnterprise", (int)Enterprises.GALDARIX);
                            else
                                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("CurrentEnterprise", (int)Enterprises.OBVEMEX);
                            PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("AppLaunchTime", DateTime.Now.ToString(Constants.DateFormat));
                            DroidUtilities.StartActivity(this, typeof(MainActivity));
                        }
                    }

                };
                timer.Start();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }

        private void registerAppCentre()
        {
            // App Center setup runs on a background task so it does not hold up OnCreate. An empty
            // app id from the manifest skips it.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string appCntrId = DroidUtilities.GetSettingFromManifestFile(this);
                    if (string.IsNullOrEmpty(appCntrId))
                        return;

                    // Starts App Center with the Analytics and Crashes services.
                    Microsoft.AppCenter.AppCenter.Start(appCntrId, typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
                 }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("registerAppCentre", ex.Message, Model.LogType.Exception);
                }
            });
        }

        #region"Private Methods"

        private void SetViewTypeFace()
        {
            try
            {
                // The container fills its parent and is centered vertically. Its side margins are
                // about 4.4% of the raw screen width each, for example (int)(0.044444 × 1080) = 47
                // px.
                LinearLayout.LayoutParams lLayout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                lLayout.LeftMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
                lLayout.RightMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
                lLayout.Gravity = GravityFlags.CenterVertical;
                lLayoutContainer.RequestLayout();
                lLayoutContainer.LayoutParameters = lLayout;

                // changing font to Avenir next
                 DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtBeta);
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtversion);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SplashActivity : SetViewTypeFace", ex.Message, Model.LogType.Exception);
            }
        }

        #endregion
    }

    /// <summary>
    /// MediaPlayer listener that keeps the player given to its constructor. When preparation
    /// completes, it dismisses any visible AndHUD dialog and starts that stored player.
    /// </summary>
    class OnPreparedListener : Java.Lang.Object, MediaPlayer.IOnPreparedListener
    {
        readonly MediaPlayer player;
        public OnPreparedListener(MediaPlayer mp)
        {
            try
            { player = mp; }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error:", ex.Message);
            }
        }
        public void OnPrepared(MediaPlayer mp)
        {
            try
            {
                if (AndHUD.Shared.CurrentDialog != null && AndHUD.Shared.CurrentDialog.IsShowing)
                    AndHUD.Shared.Dismiss(Application.Context);
                // Starts the player stored at construction, not the mp argument passed to
                // OnPrepared.
                player.Start();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error:", ex.Message);
            }
        }
    }
}
