using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using GlimpseInfo = quabeRa.Helper.GlimpseInfo;
using GlimpseData = quabeRa.Helper.GlimpseData;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Fragment to hold Galdarix services
    /// </summary>
    public class GaldarixServicesFragment : AndroidX.Fragment.App.Fragment
    {
        private RelativeLayout _rLayoutNotifications;
        private RelativeLayout _rLayoutFitnessCenter1;
        private RelativeLayout _rLayoutFitnessCenter2;
        private RelativeLayout _rLayoutFitnessCenter3;
        private RelativeLayout rLayoutDocument;
        private ImageView _imgFitnessCenter1;
        private ImageView _imgFitnessCenter2;
        private ImageView _imgFitnessCenter3;
        private TextView _txtFitnessCenter1;
        private TextView _txtFitnessCenter2;
        private TextView _txtFitnessCenter3;
        private TextView _txtCount1;
        private TextView _txtCount2;
        private TextView _txtCount3;
        private TextView _txtTime1;
        private TextView _txtTime2;
        private TextView _txtTime3;
        private List<GlimpseReader> glimpseReaders;
        private List<GlimpseReader> fitnessReaders;
        private List<GlimpseReader> genericReaders;
        private int count;
        private TextView _txtNotification;
        private ImageView imgDocuments;
        private RelativeLayout rLayoutCardHorlders;
        public static List<GlimpseInfo> GlimpseInfoList;
        public static string LocationAddress;
        public static string Description;
        public static int tileSelected;
        public static DateTime FetchTime = DateTime.MinValue;
        public static Button _btnAboveNotificationUnreadCount;
        /// <summary>
        /// True only while the fragment is between OnResume and OnPause. It is cleared again in
        /// OnStop and OnDestroy.
        /// </summary>
        public static bool IsShowing = false;
        /// <summary>
        /// Builds the services tab, sets the toolbar and footer state on MainActivity, and lays out
        /// the shortcut tiles according to how many readers are stored and whether EMC is enabled.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            IsShowing = true;
            SimpleStorage.SetContext(Activity);
            var view = inflater.Inflate(Resource.Layout.fragment_galdarix_service, container, false);
            _rLayoutNotifications = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutNotifications);
            _rLayoutFitnessCenter1 = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutFitnessCenter1);
            _rLayoutFitnessCenter2 = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutFitnessCenter2);
            _rLayoutFitnessCenter3 = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutFitnessCenter3);
            // All three tiles start hidden and keep their space. UpdateTile makes a tile visible
            // only when a reader is assigned to it.
            _rLayoutFitnessCenter1.Visibility = _rLayoutFitnessCenter2.Visibility = _rLayoutFitnessCenter3.Visibility = ViewStates.Invisible;
            _imgFitnessCenter1 = view.FindViewById<ImageView>(Resource.Id.imgFitnessCenter1);
            _imgFitnessCenter2 = view.FindViewById<ImageView>(Resource.Id.imgFitnessCenter2);
            _imgFitnessCenter3 = view.FindViewById<ImageView>(Resource.Id.imgFitnessCenter3);
            _txtFitnessCenter1 = view.FindViewById<TextView>(Resource.Id.txtFitnessCenter1);
            _txtFitnessCenter2 = view.FindViewById<TextView>(Resource.Id.txtFitnessCenter2);
            _txtFitnessCenter3 = view.FindViewById<TextView>(Resource.Id.txtFitnessCenter3);
            _txtCount1 = view.FindViewById<TextView>(Resource.Id.txtCount1);
            _txtCount2 = view.FindViewById<TextView>(Resource.Id.txtCount2);
            _txtCount3 = view.FindViewById<TextView>(Resource.Id.txtCount3);
            _txtTime1 = view.FindViewById<TextView>(Resource.Id.txtTime1);
            _txtTime2 = view.FindViewById<TextView>(Resource.Id.txtTime2);
            _txtTime3 = view.FindViewById<TextView>(Resource.Id.txtTime3);
            rLayoutDocument = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutDocument);
            imgDocuments = view.FindViewById<ImageView>(Resource.Id.imgDocuments);
            rLayoutCardHorlders = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutCardHorlders);
            _txtNotification = view.FindViewById<TextView>(Resource.Id.txtNotification);
            MainActivity.SetIconToolbar(1);
            MainActivity.SetLightBg(true);
            MainActivity.Toolbarcolor(false);
            MainActivity.HomeOrServiceSelcetion(2);
            MainActivity.Footervisibility(true);
            SetViewTypeFace();
            EnterpriseHelper.Text(((MainActivity)Activity)._textview, Application.Context, Resource.String.galdarix_services_tittle);
            // Static so that code outside this fragment can update the unread badge. It starts at
            // "0" until ShowNotificationCount runs in OnResume.
            _btnAboveNotificationUnreadCount = view.FindViewById<Button>(Resource.Id.btnAboveNotificationUnreadCount);
            _btnAboveNotificationUnreadCount.Text = "0";
            SimpleStorage.SetContext(Activity);
            // Stored readers decide how many tiles are shown and the order they appear in. A
            // missing entry gives an empty list, so no tile is filled.
            glimpseReaders = SimpleStorage.EditGroup("MkMobileStorage").Get("GlimpseReaders", new List<GlimpseReader>());
            // Service users never see the card-holder shortcut, whatever layout rules are set on
            // it below.
            if (SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType") == UserType.Service)
            {
                rLayoutCardHorlders.Visibility = ViewStates.Gone;
            }
            // The EMC flag decides whether the documents shortcut is shown at all. When it is off,
            // the documents tile is removed and the card-holder tile takes its place in the grid.
            var emcEnableState = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("EmcEnabled", false);
            if (glimpseReaders.Count() > 0)
                UpdateGlimpse();
            // The blocks below place the documents and card-holder tiles in the first free cells
            // after the occupancy tiles, alternating left and right. They are matched to reader
            // counts 0 to 3. With more than three readers no placement rule is added, and the
            // layout file positions stay in effect.
            if (glimpseReaders.Count == 0)
            {
                if (emcEnableState)
                {
                    // With no readers the notification tile is alone in the first row, so the
                    // documents tile takes the right-hand cell beside it.
                    var param = (RelativeLayout.LayoutParams)rLayoutDocument.LayoutParameters;
                    param.AddRule(LayoutRules.AlignParentRight);
                    rLayoutDocument.LayoutParameters = param;


                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutNotifications);
                    cardparam.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                }
                else
                {
                    rLayoutDocument.Visibility = ViewStates.Gone;

                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.AlignParentRight);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                }
                _rLayoutFitnessCenter2.Visibility = ViewStates.Invisible;
            }
            // This is a separate if rather than an else-if, so the zero-reader block above does
            // not stop these checks from running. Only one of them can match any given count.
            if (glimpseReaders.Count == 1)
            {
                if (emcEnableState)
                {
                    var param = (RelativeLayout.LayoutParams)rLayoutDocument.LayoutParameters;
                    param.AddRule(LayoutRules.Below, Resource.Id.rLayoutNotifications);
                    param.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutDocument.LayoutParameters = param;


                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter1);
                    cardparam.AddRule(LayoutRules.AlignParentRight);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                }
                else
                {
                    rLayoutDocument.Visibility = ViewStates.Gone;
                    var param = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    param.AddRule(LayoutRules.Below, Resource.Id.rLayoutNotifications);
                    param.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutCardHorlders.LayoutParameters = param;

                }
                _rLayoutFitnessCenter2.Visibility = ViewStates.Invisible;
            }
            else if (glimpseReaders.Count == 2)
            {
                if (emcEnableState)
                {
                    var param = (RelativeLayout.LayoutParams)rLayoutDocument.LayoutParameters;
                    // With two readers the documents tile sits on the right under tile 1, next to
                    // tile 2, and card holders go to the left cell of the following row.
                    param.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter1);
                    param.AddRule(LayoutRules.AlignParentRight);
                    rLayoutDocument.LayoutParameters = param;

                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter2);
                    cardparam.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                }
                else
                {
                    rLayoutDocument.Visibility = ViewStates.Gone;

                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter1);
                    cardparam.AddRule(LayoutRules.AlignParentRight);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                   
                }
                _rLayoutFitnessCenter3.Visibility = ViewStates.Invisible;
            }
            else if (glimpseReaders.Count == 3)
            {
                if (emcEnableState)
                {
                    var param = (RelativeLayout.LayoutParams)rLayoutDocument.LayoutParameters;
                    // With three readers tile 3 fills the right cell of the second row, so
                    // documents start the next row on the left and card holders take the right.
                    param.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter2);
                    param.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutDocument.LayoutParameters = param;

                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter3);
                    cardparam.AddRule(LayoutRules.AlignParentRight);
                    rLayoutCardHorlders.LayoutParameters = cardparam;
                }
                else
                {
                    rLayoutDocument.Visibility = ViewStates.Gone;

                    var cardparam = (RelativeLayout.LayoutParams)rLayoutCardHorlders.LayoutParameters;
                    cardparam.AddRule(LayoutRules.Below, Resource.Id.rLayoutFitnessCenter2);
                    cardparam.AddRule(LayoutRules.AlignParentLeft);
                    rLayoutCardHorlders.LayoutParameters = cardparam;

                }
            }
            imgDocuments.Click += imgDocuments_Click;
            
            return view;
        }

        private void imgDocuments_Click(object sender, EventArgs e)
        {
            DroidUtilities.StartActivity(Activity, typeof(ImportantDocumentActivity));
            
        }


        /// <summary>
        /// Click handlers are attached here, not in OnCreateView, and the notification receiver is
        /// registered to match the unregister calls in OnPause, OnStop and OnDestroy.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            IsShowing = true;
            _rLayoutNotifications.Click += RLayoutNotifications_Click;

            _rLayoutFitnessCenter1.Click += RLayoutFitnessCenter1_Click;
            _rLayoutFitnessCenter2.Click += RLayoutFitnessCenter2_Click;
            _rLayoutFitnessCenter3.Click += RLayoutFitnessCenter3_Click;
            // The badge is refreshed on every resume, so notifications read on another screen are
            // reflected on return.
            DroidUtilities.RegisterNotificationReciever(Activity);
            ShowNotificationCount();
        }

        private void RLayoutNotifications_Click(object sender, EventArgs e)
        {
            // Opening notifications finishes the host activity, so this tab is rebuilt when
            // the user comes back.
            DroidUtilities.StartActivity(Activity, typeof(NotificationActivity));
            Activity?.Finish();
        }

        private void RLayoutFitnessCenter1_Click(object sender, EventArgs e)
        {
            FetchGlimpse(0);
        }

        private void RLayoutFitnessCenter2_Click(object sender, EventArgs e)
        {
            FetchGlimpse(1);
        }

        private void RLayoutFitnessCenter3_Click(object sender, EventArgs e)
        {
            FetchGlimpse(2);
        }

        public override void OnPause()
        {
            base.OnPause();
            IsShowing = false;
            _rLayoutNotifications.Click -= RLayoutNotifications_Click;
            _rLayoutFitnessCenter1.Click -= RLayoutFitnessCenter1_Click;
            _rLayoutFitnessCenter2.Click -= RLayoutFitnessCenter2_Click;
            _rLayoutFitnessCenter3.Click -= RLayoutFitnessCenter3_Click;
            // Unregistering here and again in OnStop and OnDestroy keeps the receiver active only
            // while the tab is in the foreground.
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        public override void OnStop()
        {
            base.OnStop();
            IsShowing = false;
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            IsShowing = false;
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        private void UpdateGlimpse()
        {
            try
            {
                // Reset before the loop so tile numbering always starts at the first tile each
                // time the view is built.
                count = 1;
                // UpdateTile reads this list inside UI-thread callbacks, so it must not be null by
                // the time they run. An empty list leads to the placeholder count and time.
                if (MainActivity.GlimpseDataList == null)
                {
                    MainActivity.GlimpseDataList = new List<GlimpseData>();
                }
                // Matching is case-insensitive on the reader description, so any description
                // containing "fitness" counts as a fitness reader; the same test picks the tile
                // icon in UpdateTile and the IsFitness extra in FetchGlimpse.
                fitnessReaders = glimpseReaders.Where(x => x.Description.ToLower().Contains("fitness")).ToList();
                genericReaders = glimpseReaders.Except(fitnessReaders).ToList();
                // Every reader is passed with the shared count, which starts at 1 here and goes up
                // by one in UpdateTile. The first three readers therefore fill tiles 1 to 3 in
                // stored order, and any fourth or later reader matches no case and is not shown.
                foreach (var reader in glimpseReaders)
                {
                    UpdateTile(reader, count);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdateGlimpse", ex.Message + " " + ex.StackTrace, LogType.Exception);
            }
        }

        /// <summary>
        /// To set custome typeface
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtNotification);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtFitnessCenter1);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtFitnessCenter2);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtFitnessCenter3);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtCount1);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtCount2);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtCount3);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtTime1);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtTime2);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtTime3);
        }

        /// <summary>
        /// Saves the tapped tile's position, location, description and fetch time in static fields
        /// before leaving the screen. With a network, it also loads occupancy data for the tile,
        /// then starts GlimpseActivity as a new task and finishes this activity. readerPos is
        /// 0-based and must be below the number of stored readers.
        /// </summary>
        private async Task FetchGlimpse(int readerPos)
        {
            try
            {
                tileSelected = readerPos;
                LocationAddress = glimpseReaders[readerPos].Location;
                Description = glimpseReaders[readerPos].Description;
                FetchTime = DateTime.Now.ToLocalTime();
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // Ids for all readers are sent in stored order, and a reader without a
                    // vObjectID is sent as 0 so the positions stay aligned with glimpseReaders.
                    List<int> vObjectIds = glimpseReaders.Select(x => x.vObjectID == null ? 0 : x.vObjectID.Value).ToList();
                    await Task.Factory.StartNew(() =>
                    {
                        DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                        GlimpseRequest request = new GlimpseRequest
                        {
                            Duration = 135,
                            vObjectIds = vObjectIds
                        };
                        var response = ServiceHelper.GlimpseData(Application.Context, request);
                        if (response != null && response.IsSuccess)
                        {
                            GlimpseInfoList = new List<GlimpseInfo>();
                            // The response list is indexed by the tapped tile's position, which
                            // relies on the server returning one entry per requested id in request
                            // order.
                            foreach (var item in response.Data.GlimpseDataList[readerPos].GlimpseInfoList)
                            {
                                GlimpseInfoList.Add(new GlimpseInfo
                                {
                                    EndTime = item.EndTime.ToLocalTime(),
                                    StartTime = item.StartTime.ToLocalTime(),
                                    UserCount = item.UserCount
                                });
                            }
                        }
                        else
                        {
                            // On a failed or null response the list is reset to empty, so results
                            // from an earlier tap are never shown for this tile.
                            GlimpseInfoList = new List<GlimpseInfo>();
                        }
                    });
                }
                // Reached with or without a network. Offline, GlimpseInfoList keeps whatever an
                // earlier fetch left in it.
                DroidUtilities.HideCurrentDialog(Activity);
                Intent intent = new Intent(Activity, typeof(GlimpseActivity));
                // Only non-fitness readers pass the reader name and IsFitness=false. A fitness
                // reader sends no extras.
                if (!glimpseReaders[readerPos].Description.ToLower().Contains("fitness"))
                {
                    intent.PutExtra("IsFitness", false);
                    intent.PutExtra("ReaderName", glimpseReaders[readerPos].Description);
                }
                // NewTask together with ClearTask removes the current task's activities, so Back
                // from the detail screen does not return here. Finish is then called on this
                // activity as well.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
                Activity.Finish();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("GaldarixServicesFragment", "---FetachGlimpse---" + ex.Message);
            }
        }

        /// <summary>
        /// Counts stored notifications not yet marked read. The badge is hidden when there are none
        /// and shows the exact number otherwise.
        /// </summary>
        private void ShowNotificationCount()
        {
            try
            {
                SimpleStorage.SetContext(Activity);
                // A missing list is treated as empty, which hides the badge.
                var savedNotifications = SimpleStorage.EditGroup("MkMobileStorage").Get("NotificationList", new List<NotificationData>());
                var unreadNotifications = savedNotifications.Where(x => !x.IsRead).Count();
                if (unreadNotifications > 0)
                {
                    // Posted to the UI thread so this can be called from the notification receiver
                    // as well as from OnResume.
                    Activity.RunOnUiThread(() =>
                    {
                        _btnAboveNotificationUnreadCount.Visibility = ViewStates.Visible;
                        _btnAboveNotificationUnreadCount.Text = unreadNotifications.ToString();
                    });
                }
                else
                {
                    Activity.RunOnUiThread(() =>
                    {
                        _btnAboveNotificationUnreadCount.Visibility = ViewStates.Gone;
                    });
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("GaldarixServicesFragment", "---ShowNotificationCount---" + ex.Message);
            }
        }

        /// <summary>
        /// Fills tile number val (1 to 3) from reader and from the entry at index val - 1 of
        /// MainActivity.GlimpseDataList. That list is expected to be in the same order as the
        /// stored readers, so tile 2 shows GlimpseDataList[1]. Any other val changes no view, but
        /// count is still advanced.
        /// </summary>
        public void UpdateTile(GlimpseReader reader, int val)
        {
            try
            {
                switch (val)
                {
                    case 1:
                        // The view updates are posted to the UI thread, so they run after this
                        // method has returned and count has been increased.
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                _rLayoutFitnessCenter1.Visibility = ViewStates.Visible;
                                if (reader.Description.ToLower().Contains("fitness"))
                                {
                                    _imgFitnessCenter1.SetImageResource(Resource.Drawable.tile_fitness);
                                    _txtFitnessCenter1.Text = "Fitness Center";
                                }
                                else
                                {
                                    _imgFitnessCenter1.SetImageResource(Resource.Drawable.caution);
                                    _txtFitnessCenter1.Text = reader.Description;
                                }
                                if (MainActivity.GlimpseDataList.Count() != 0)
                                {

                                    _txtCount1.Visibility = ViewStates.Visible;
                                    _txtTime1.Visibility = ViewStates.Visible;
                                    // The last entry of the reader's info list is taken as the
                                    // latest reading. For example, if the entries end at 10:15 and
                                    // 10:30 with counts 4 and 7, the tile shows "Count: 7" and
                                    // "10:30 AM".
                                    _txtCount1.Text = "Count: " + MainActivity.GlimpseDataList[0].GlimpseInfoList.Last().UserCount.ToString();
                                    _txtTime1.Text = MainActivity.GlimpseDataList[0].GlimpseInfoList.Last().EndTime.ToLocalTime().ToString("hh:mm tt");
                                }
                                // When no data has been loaded, the tile still shows a count of 00
                                // stamped with the current time rather than staying blank.
                                if (MainActivity.GlimpseDataList.Count() == 0)
                                {
                                    _txtCount1.Visibility = ViewStates.Visible;
                                    _txtTime1.Visibility = ViewStates.Visible;
                                    _txtCount1.Text = "Count: 00";
                                    _txtTime1.Text = DateTime.Now.ToLocalTime().ToString("hh:mm tt");
                                }
                                // This check runs last, so with no network it overrides both
                                // branches above: the count is removed from the layout and the
                                // time keeps its space but is hidden.
                                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                                {
                                    _txtCount1.Visibility = ViewStates.Gone;
                                    _txtTime1.Visibility = ViewStates.Invisible;
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("UpdateTile-1", ex.Message, LogType.Exception);
                            }
                        });
                        break;
                    case 2:
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                _rLayoutFitnessCenter2.Visibility = ViewStates.Visible;
                                if (reader.Description.ToLower().Contains("fitness"))
                                {
                                    _imgFitnessCenter2.SetImageResource(Resource.Drawable.tile_fitness);
                                    _txtFitnessCenter2.Text = "Fitness Center";
                                }
                                else
                                {
                                    _imgFitnessCenter2.SetImageResource(Resource.Drawable.caution);
                                    _txtFitnessCenter2.Text = reader.Description;
                                }
                                if (MainActivity.GlimpseDataList.Count() != 0)
                                {
                                    _txtCount2.Visibility = ViewStates.Visible;
                                    _txtTime2.Visibility = ViewStates.Visible;
                                    _txtCount2.Text = "Count: " + MainActivity.GlimpseDataList[1].GlimpseInfoList.Last().UserCount.ToString();
                                    _txtTime2.Text = MainActivity.GlimpseDataList[1].GlimpseInfoList.Last().EndTime.ToLocalTime().ToString("hh:mm tt");
                                }
                                if (MainActivity.GlimpseDataList.Count() == 0)
                                {
                                    _txtCount2.Visibility = ViewStates.Visible;
                                    _txtTime2.Visibility = ViewStates.Visible;
                                    _txtCount2.Text = "Count: 00";
                                    _txtTime2.Text = DateTime.Now.ToLocalTime().ToString("hh:mm tt");
                                }
                                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                                {
                                    _txtCount2.Visibility = ViewStates.Gone;
                                    _txtTime2.Visibility = ViewStates.Invisible;
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("UpdateTile-2", ex.Message, LogType.Exception);
                            }
                        });
                        break;
                    case 3:
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                _rLayoutFitnessCenter3.Visibility = ViewStates.Visible;
                                if (reader.Description.ToLower().Contains("fitness"))
                                {
                                    _imgFitnessCenter3.SetImageResource(Resource.Drawable.tile_fitness);
                                    _txtFitnessCenter3.Text = "Fitness Center";
                                }
                                else
                                {
                                    _imgFitnessCenter3.SetImageResource(Resource.Drawable.caution);
                                    _txtFitnessCenter3.Text = reader.Description;
                                }
                                if (MainActivity.GlimpseDataList.Count() != 0)
                                {
                                    _txtCount3.Visibility = ViewStates.Visible;
                                    _txtTime3.Visibility = ViewStates.Visible;
                                    _txtCount3.Text = "Count: " + MainActivity.GlimpseDataList[2].GlimpseInfoList.Last().UserCount.ToString();
                                    _txtTime3.Text = MainActivity.GlimpseDataList[2].GlimpseInfoList.Last().EndTime.ToLocalTime().ToString("hh:mm tt");
                                }
                                if (MainActivity.GlimpseDataList.Count() == 0)
                                {
                                    _txtCount3.Visibility = ViewStates.Visible;
                                    _txtTime3.Visibility = ViewStates.Visible;
                                    _txtCount3.Text = "Count: 00";
                                    _txtTime3.Text = DateTime.Now.ToLocalTime().ToString("hh:mm tt");
                                }
                                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                                {
                                    _txtCount3.Visibility = ViewStates.Gone;
                                    _txtTime3.Visibility = ViewStates.Invisible;
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("UpdateTile-3", ex.Message, LogType.Exception);
                            }
                        });
                        break;
                }
                // Advancing here is what moves the next reader in UpdateGlimpse on to the next
                // tile.
                count++;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GaldarixServicesFragments:UpdateTiles", ex.Message, LogType.Exception);
            }
        }
    }
}
