/*
 * Shows Glimpse data for one reader. The description, location and GlimpseInfo list all come from
 * static members of GaldarixServicesFragment. OnResume refreshes that list through GetData once a
 * recorded fetch is at least 15 minutes old. It then binds the chart model and the count, date and
 * time labels, or placeholders when the list is empty. Leaving by the back key or the navigation
 * icon clears the shared list and restarts MainActivity as a new task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using OxyPlot.Xamarin.Android;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Activity = Android.App.Activity;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using GlimpseInfo = quabeRa.Helper.GlimpseInfo;

namespace quabeRa.Activities
{
    /// <summary>
    /// Shows a chart of counts for the selected reader, using data shared through static members of
    /// GaldarixServicesFragment.
    /// </summary>
    [Activity(Label = "GlimpseActivity", Exported = false, ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GlimpseActivity : BaseActionBarActivity,View.IOnClickListener
    {
        TextView _txt_count;
        TextView _txt_date;
        TextView _txt_lastUpdated;
        TextView _txtDescription;
        TextView _txtLocation;
        TextView _txtInterval;
        TextView _txt_fitness;
        /// <summary>
        /// Recreated on each OnResume that finds a non-empty list; its MyModel becomes the plot's
        /// model.
        /// </summary>
        public GlimpseClass GlimpseClass { get; set; }
        PlotView _plotViewModel;
        public static int vObjectId { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.GlimpseActivity);
                // Storage needs this context before GetData can read the saved readers.
                SimpleStorage.SetContext(this);
                var toolbar = FindViewById<Toolbar>(Resource.Id.GenericToolbar);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;
                TextView _txt_toolbar_title = toolbar.FindViewById<TextView>(Resource.Id.ToolbarGenericTitle);
                _txt_toolbar_title.Text = "Glimpse";

               
                EnterpriseHelper.SetBackgroundResource(FindViewById<LinearLayout>(Resource.Id.LytGlimpse), this, EnterpriseHelper.LightBGDict);

                
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txt_toolbar_title);
                toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back_24px);
                _txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
                _txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
                // Empty when the shared value is null or empty, so a stale value never falls
                // through as null.
                _txtLocation.Text = !string.IsNullOrEmpty(GaldarixServicesFragment.LocationAddress) ? GaldarixServicesFragment.LocationAddress :  string.Empty;
                _txtDescription.Text = !string.IsNullOrEmpty(GaldarixServicesFragment.Description) ? GaldarixServicesFragment.Description : string.Empty;
                _plotViewModel = FindViewById<PlotView>(Resource.Id.PlotViewModel);
                toolbar.SetNavigationOnClickListener(this);
                _txt_fitness = FindViewById<TextView>(Resource.Id.txt_fitness);
                ImageView imageLogo = FindViewById<ImageView>(Resource.Id.imgLogo);
                _txt_count = FindViewById<TextView>(Resource.Id.txt_count);
                _txt_date = FindViewById<TextView>(Resource.Id.txt_date);
                _txt_lastUpdated = FindViewById<TextView>(Resource.Id.txt_lastUpdated);
                _txtInterval = FindViewById<TextView>(Resource.Id.txtInterval);
                // Defaults to true when the extra is missing; false swaps the logo and shows
                // ReaderName in _txt_fitness.
                var IsFitness = Intent.GetBooleanExtra("IsFitness", true);
                string ReaderName = Intent.GetStringExtra("ReaderName");

                if (!IsFitness)
                {
                    imageLogo.SetBackgroundResource(Resource.Drawable.kbt_icon_large);
                    _txt_fitness.Text = ReaderName;
                }
                else
                {
                    imageLogo.SetBackgroundResource(Resource.Drawable.fitness_icon_small);
                }
                SetViewTypeFace();
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(GlimpseActivity),ex.Message, LogType.Exception);
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            // A refresh needs an age of at least 15 minutes and a FetchTime that was ever set,
            // since MinValue means no fetch was recorded. For example, FetchTime 10:00 and a
            // resume at 10:20 give 20 minutes, so GetData runs and FetchTime becomes 10:20, even
            // if GetData returned early.
            if ((DateTime.Now.ToLocalTime() - GaldarixServicesFragment.FetchTime).TotalMinutes >= 15 && GaldarixServicesFragment.FetchTime != DateTime.MinValue)
            {
                GetData();
                GaldarixServicesFragment.FetchTime = DateTime.Now.ToLocalTime();
            }

            // Guarantees a non-null list so the Count calls below cannot fail.
            if (GaldarixServicesFragment.GlimpseInfoList == null)
            {
                GaldarixServicesFragment.GlimpseInfoList = new List<GlimpseInfo>();
            }
            // When offline, an alert is shown and the chart and labels keep their previous
            // content.
            if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
            {
                DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, "GaldarixPresence"), GetString(Resource.String.CheckInternetConnection));
            }
            else
            {
                if (GaldarixServicesFragment.GlimpseInfoList.Count() > 0)
                {
                    // Recreated so its model is built from the current shared list.
                    GlimpseClass = new GlimpseClass();
                    _plotViewModel.Model = GlimpseClass.MyModel;
                    SetGlimpseDataCount(GaldarixServicesFragment.GlimpseInfoList.Count());
                }
                else if (GaldarixServicesFragment.GlimpseInfoList.Count() == 0)
                {
                    SetGlimpseDataCount(0);

                }

            }
        }
        /// <summary>
        /// The count only chooses placeholders or real values. Zero gives "_ _", "Date", "Time" and
        /// an invisible interval. Otherwise the count label shows the last entry's UserCount, the
        /// date comes from the first entry, and "Last Updated" comes from the last entry. Entries
        /// ending 09:15 and 11:30 give "09:15 am to 11:30 am" under an English culture.
        /// </summary>
        private void SetGlimpseDataCount(int count)
        {
            _txt_count.Text = string.Format("Count: {0}", count == 0 ? "_ _" : GaldarixServicesFragment.GlimpseInfoList.Last().UserCount.ToString());
            _txt_date.Text = count == 0 ? "Date" : GaldarixServicesFragment.GlimpseInfoList.FirstOrDefault().EndTime.ToLocalTime().Date.ToString("MMM dd, yyyy");
            _txt_lastUpdated.Text = count == 0 ? "Time" : string.Format("Last Updated : {0}", GaldarixServicesFragment.GlimpseInfoList.Last().EndTime.ToLocalTime().ToString("hh:mm tt"));
            _txtInterval.Visibility = count == 0 ? ViewStates.Invisible : ViewStates.Visible;
            _txtInterval.Text = count != 0 ? string.Format("{0} to {1}", GaldarixServicesFragment.GlimpseInfoList.First().EndTime.ToLocalTime().ToString("hh:mm tt").ToLower(), GaldarixServicesFragment.GlimpseInfoList.Last().EndTime.ToLocalTime().ToString("hh:mm tt").ToLower()) : string.Empty;
        }
        protected override void OnPause()
        {
            base.OnPause();
        }
        protected override void OnStop()
        {
            base.OnStop();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        public void OnClick(View v)
        {
            // The navigation icon uses the same exit path as the back key.
            OnBack();
        }
        public override void OnBackPressed()
        {
            // base.OnBackPressed finishes the activity; OnBack then still starts MainActivity.
            base.OnBackPressed();
           OnBack();
        }

        /// <summary>
        /// Clears the shared list so the next open starts empty, then replaces the whole task with
        /// MainActivity via NewTask and ClearTask, flagging it with an Isnotification extra.
        /// </summary>
        private void OnBack()
        {
            GaldarixServicesFragment.GlimpseInfoList = new List<GlimpseInfo>();
            var nextMainActivity = new Intent(this, typeof(MainActivity));
            nextMainActivity.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            nextMainActivity.PutExtra("Isnotification", true);
            StartActivity(nextMainActivity);

            this.Finish();
        }

        #region customMethod
        private void SetViewTypeFace()
        {
           
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txt_fitness);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txt_count);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txt_date);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txt_lastUpdated);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtLocation);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtDescription);
        }
        /// <summary>
        /// The service call returns its response directly, so this method waits for it while the
        /// loading dialog is shown. The shared list is replaced only on a successful response.
        /// </summary>
        private void GetData()
        {
            try
            {
                // When offline, it hides any dialog and returns, leaving the shared list
                // unchanged.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }

                // With no saved readers, the empty default skips the request entirely.
                List<GlimpseReader> glimpseSharedPreferences = SimpleStorage.EditGroup.Invoke("MkMobileStorage").Get("GlimpseReaders", new List<GlimpseReader>());
                if (glimpseSharedPreferences.Count != 0)
                {
                    // A reader with no vObjectID is sent as 0.
                    List<int> vObjectIds = glimpseSharedPreferences.Select(x => x.vObjectID == null ? 0 : (int)x.vObjectID).ToList();

                    // Shows the loading dialog, passing a five-second span.
                    DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(5), null);
                    GlimpseRequest objRequest = new GlimpseRequest()
                    {
                        Duration = 135,
                        vObjectIds = vObjectIds
                    };                    
                    ServiceResponse<GlimpseResponse> objResponse = ServiceHelper.GlimpseData(this, objRequest);
                    if (objResponse.IsSuccess)
                    {
                        GaldarixServicesFragment.GlimpseInfoList = new List<GlimpseInfo>();
                        // Only the response entry at the index tileSelected is kept, with start
                        // and end times converted to local time.
                        foreach (var glimpseInfo in objResponse.Data.GlimpseDataList[GaldarixServicesFragment.tileSelected].GlimpseInfoList)
                        {
                            GaldarixServicesFragment.GlimpseInfoList.Add(new GlimpseInfo()
                            {
                                EndTime = glimpseInfo.EndTime.ToLocalTime(),
                                StartTime = glimpseInfo.StartTime.ToLocalTime(),
                                UserCount = glimpseInfo.UserCount,
                            });

                        }
                    }
                    // Hidden whether or not the response succeeded; the catch block hides it again
                    // on an exception.
                    DroidUtilities.HideCurrentDialog(this);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(this);
                DroidUtilities.LogAnalytics(nameof(GetData), ex.Message, LogType.Exception);
            }

        }
        #endregion
    }
}
