using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Activities
{
    /// <summary>
    /// Hosts the cardholder directory: the building and status overview, the user lists and a
    /// user's details. The fragments set the toolbar title and icon as they are shown.
    /// </summary>
    [Activity(Label = "CardHoldersActivity", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class CardHoldersActivity : BaseActionBarActivity, View.IOnClickListener
    {
        /// <summary>
        /// Static so the directory fragments can change the navigation icon through
        /// SetDirectoryToolbarIcon; null until OnCreate has run.
        /// </summary>
        private static AndroidX.AppCompat.Widget.Toolbar _toolbarDirectory;

        /// <summary>
        /// The toolbar title, set by the fragment on show.
        /// </summary>
        public TextView _toolbarTitle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_cardholders);
                _toolbarDirectory = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarDirectoryActivity);
                SetSupportActionBar(_toolbarDirectory);
                SupportActionBar.Title = null;
                _toolbarDirectory.SetNavigationOnClickListener(this);
                _toolbarTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _toolbarTitle);
                SetDirectoryToolbarIcon(2);
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, new CardHoldersStatusFragment(false))
                    .AddToBackStack(nameof(CardHoldersStatusFragment)).CommitAllowingStateLoss();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CardHoldersActivity", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// 1 shows the enterprise logo, 2 the back arrow and 3 a transparent icon.
        /// </summary>
        public static void SetDirectoryToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(_toolbarDirectory, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    _toolbarDirectory.SetNavigationIcon(Resource.Drawable.btn_back_selection);
                    break;
                case 3:
                    _toolbarDirectory.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                default:
                    Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }

        /// <summary>
        /// Back returns to the previous directory screen and leaves the directory from the first.
        /// </summary>
        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount > 1)
            {
                SupportFragmentManager.PopBackStack();
            }
            else
            {
                Finish();
            }
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
