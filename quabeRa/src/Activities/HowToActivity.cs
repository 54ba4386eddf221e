/*
 * Shows a toolbar titled with HowToVideos over a list of two video titles. Tapping a title opens
 * VideoActivity with the tapped position and closes this screen. The toolbar back arrow and the
 * back key both start MainActivity. Errors during creation are logged through
 * DroidUtilities.LogAnalytics with their message rather than rethrown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper;
using Android.Content;
using System;
using System.Collections.Generic;
using quabeRa.Model;

namespace quabeRa.Activities
{

    [Activity(Label = "HowToActivity", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class HowToActivity : BaseActionBarActivity, View.IOnClickListener
    {
        const string HowToVideos = "How-To Videos";
        const string HandsFreeAccess = "Hands-Free Access";
        const string MobileIntentDoors = "Mobile Intent Doors";

        /// <summary>
        /// Static, so the adapter created by the most recent Initialize call can be reached without
        /// this activity instance.
        /// </summary>
        public static VideosAdapter _adapter { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_howto);
                Initialize();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(HowToActivity), ex.Message, LogType.Exception);
            }
        }

        public void Initialize()
        {
            ApplicationStartup.IsShowPopUp = false;

            AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar_how_to_top);
            SetSupportActionBar(toolbar);

            SupportActionBar.Title = null;

            TextView _titleTV = toolbar.FindViewById<TextView>(Resource.Id.action_bar_title_tv);
            _titleTV.Text = HowToVideos;
            DroidUtilities.OverrideFonts(this, FontNameEnum.Medium, _titleTV);
            toolbar.SetNavigationIcon(Resource.Drawable.back_icon);
            toolbar.SetNavigationOnClickListener(this);

            EnterpriseHelper.SetBackgroundResource(FindViewById<RelativeLayout>(Resource.Id.rlMainHowToVideo), this, EnterpriseHelper.DarkBGDict);

            ListView _videoListView = FindViewById<ListView>(Resource.Id.lvHowToVideos);
            // The order of this list fixes the positions passed on a tap: 0 for HandsFreeAccess
            // and 1 for MobileIntentDoors.
            List<string> _titleList = new List<string>()
            {
                HandsFreeAccess,
                MobileIntentDoors
            };

            _adapter = new VideosAdapter(this, _titleList);
            _videoListView.Adapter = _adapter;
            _videoListView.ItemClick += _videoListView_ItemClick;
        }

        void _videoListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent detail = new Intent(this, typeof(VideoActivity));
            detail.SetFlags(ActivityFlags.ClearTask);
            // Only the row index is sent, under the "ItemPosition" key, not the title text.
            detail.PutExtra("ItemPosition", e.Position);
            StartActivity(detail);
            // The activity closes itself right after starting the video screen.
            Finish();
        }

        /// <summary>
        /// The activity is registered only as the toolbar navigation listener, so any click that
        /// reaches here comes from the back arrow.
        /// </summary>
        public void OnClick(View v)
        {
            OnBack();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // base.OnBackPressed finishes this activity first, then OnBack opens MainActivity, so
            // the back key always leads to the main screen.
            OnBack();
        }

        private void OnBack()
        {
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }
    }
}
