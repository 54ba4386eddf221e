/*
 * Hosts the phone-number update flow: a toolbar over a single fragment container. On creation it
 * reads a stored "MobileVerified" flag and shows either the verify fragment or the update
 * fragment, each pushed on the back stack under its tag. Back presses and toolbar navigation
 * clicks share one routing rule: the name of the top back stack entry plus the flag decide whether
 * to show the verify fragment again or leave for MainActivity. The toolbar is kept in a static
 * field so other code can swap its navigation icon through SetToolbarIcon once OnCreate has run.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;

using PerpetualEngine.Storage;

using static Android.Views.View;


namespace quabeRa.Activities
{
    /// <summary>
    /// Rotation is declared as handled by the activity, and the screen is locked to portrait.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait
    , Exported = false)]
    public class UpdatePhoneActivity : BaseActionBarActivity, IOnClickListener
    {
        /// <summary>
        /// Static so the static SetToolbarIcon can reach it; it holds the toolbar of the most
        /// recently created instance and stays null until OnCreate assigns it.
        /// </summary>
        private static AndroidX.AppCompat.Widget.Toolbar _toolbar;
        public TextView _textview { get; set; }
        private static FrameLayout _frameLayout;

        /// <summary>
        /// These values serve as both fragment tags and back stack entry names. The routing methods
        /// compare against them, so renaming one changes navigation. "Verify Otp" is matched below
        /// as a literal instead.
        /// </summary>
        private const string VerifyNumber = "Verify Number";
        private const string updateNumbar = "Update Number";
        private const string verifySuccess = "Verify Success";

        /// <summary>
        /// Set only in OnCreate in this class, so a verification completed later is not seen here
        /// until the activity is created again.
        /// </summary>
        bool IsNumberVerified;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.toolbar_framelayout);
                _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(_toolbar);

                //To move up the edit text when keyboard.
                Window.SetSoftInputMode(SoftInput.AdjustResize);

                SupportActionBar.SetIcon(null);
                // Clears the default title so the header text view inside the toolbar layout is
                // the only title shown.
                SupportActionBar.Title = null;

                _textview = ((View)_toolbar).FindViewById<TextView>(Resource.Id.tvheader_title);
                _toolbar.SetNavigationOnClickListener(this);
                _frameLayout = FindViewById<FrameLayout>(Resource.Id.container);

                SimpleStorage.SetContext(this);
                // Defaults to false, so a missing key sends the user to the verification screen.
                IsNumberVerified = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("MobileVerified", false);

                if (!IsNumberVerified)
                {
                    // Using the tag as the back stack name lets GetCurrentFragmentName report this
                    // screen. CommitAllowingStateLoss commits even after the state has been saved.
                    SupportFragmentManager.BeginTransaction()
                      .Replace(Resource.Id.container, new UpdateVerifyFragment(), VerifyNumber)
                      .AddToBackStack(VerifyNumber)
                      .CommitAllowingStateLoss();
                }
                else
                {
                    SupportFragmentManager.BeginTransaction()
                     .Replace(Resource.Id.container, new UpdatePhoneFragment(), updateNumbar)
                     .AddToBackStack(updateNumbar)
                     .CommitAllowingStateLoss();
                }
               
                SetViewTypeFace();
            }
            catch (Exception ex)
            {
                // Any setup failure is logged and swallowed, and the activity stays in whatever
                // state it reached.
                DroidUtilities.LogAnalytics("UpdatePhoneActivity", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// base is never called, so the system does not pop the back stack. For example, top entry
        /// "Verify Otp" with the flag false pushes a new verify entry. A top name matching no
        /// branch, such as an empty stack, does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if (GetCurrentFragmentName().Equals(VerifyNumber))
            {
                SwitchToActivity();
            }
            else if (GetCurrentFragmentName().Equals(updateNumbar) && !IsNumberVerified)
            {
                SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.container, new UpdateVerifyFragment(), VerifyNumber)
                   .AddToBackStack(VerifyNumber)
                   .CommitAllowingStateLoss();
            }
            else if (GetCurrentFragmentName().Equals(updateNumbar) && IsNumberVerified)
            {
                SwitchToActivity();
            }
            else if (GetCurrentFragmentName().Equals("Verify Otp") && !IsNumberVerified)
            {
                SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.container, new UpdateVerifyFragment(), VerifyNumber)
                   .AddToBackStack(VerifyNumber)
                   .CommitAllowingStateLoss();
            }
            else if (GetCurrentFragmentName().Equals("Verify Otp") && IsNumberVerified)
            {
                SwitchToActivity();
            }
        }

        private void SwitchToActivity()
        {
            Intent mIntent = new Intent(this, typeof(MainActivity));
            // MainActivity receives IsEditProfile=true. Finish removes this activity so back does
            // not return to it.
            mIntent.PutExtra("IsEditProfile", true);
            StartActivity(mIntent);
            this.Finish();
        }

        /// <summary>
        /// Returns the name of the topmost back stack entry. On an empty stack or a thrown lookup
        /// it returns an empty string, which matches no routing branch.
        /// </summary>
        private string GetCurrentFragmentName()
        {
            var fragmentName = string.Empty;
            try
            {
                int count = SupportFragmentManager.BackStackEntryCount;
                if (count > 0)
                {
                    fragmentName = SupportFragmentManager.GetBackStackEntryAt(count - 1).Name;
                }
                else
                {
                    fragmentName = string.Empty;
                }
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("GetCurrentFragmentName", e.Message);
            }
            return fragmentName;
        }

        void SetViewTypeFace()
        {
            this.OverrideFontsToAvenir(AvenirFontSize.Heavy, _textview);
        }

        /// <summary>
        /// Valid codes are 1 to 3; any other value is only logged. The method relies on _toolbar,
        /// so it must run after OnCreate.
        /// </summary>
        public static void SetToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    // Logo on Header
                    EnterpriseHelper.SetNavigationIcon(_toolbar, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    // Back button
                    _toolbar.SetNavigationIcon(Resource.Drawable.left_arrow);
                    break;
                case 3:
                    // Transparent icon
                    _toolbar.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                default:
                    Android.Util.Log.Debug("Information", "No opetion exist.");
                    break;
            }

        }

        /// <summary>
        /// Toolbar navigation click handler. It repeats the OnBackPressed routing, so the two must
        /// be changed together.
        /// </summary>
        public void OnClick(View v)
        {
            if (GetCurrentFragmentName().Equals(VerifyNumber))
            {
                SwitchToActivity();
            }
            else if (GetCurrentFragmentName().Equals(updateNumbar) && !IsNumberVerified)
            {
                SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.container, new UpdateVerifyFragment(), VerifyNumber)
                   .AddToBackStack(VerifyNumber)
                   .CommitAllowingStateLoss();
            }
            else if (GetCurrentFragmentName().Equals(updateNumbar) && IsNumberVerified)
            {
                SwitchToActivity();
            }
            else if (GetCurrentFragmentName().Equals("Verify Otp") && !IsNumberVerified)
            {
                SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.container, new UpdateVerifyFragment(), VerifyNumber)
                   .AddToBackStack(VerifyNumber)
                   .CommitAllowingStateLoss();
            }
            else if (GetCurrentFragmentName().Equals("Verify Otp") && IsNumberVerified)
            {
                SwitchToActivity();
            }
        }
    }
}
