/*
 * Drives an emergency screen that shows occupant counts (total check-ins, safe, need help, not
 * responded) from a virtual-room service, opens the safe or need-help list, filters it by name and
 * shows one occupant's details with call and message buttons. It also sends this user's own safety
 * status and asks the server to notify the known cardholders. OnResume starts a static 15-second
 * timer that calls GetData, which shows the cached response from SimpleStorage, then posts a
 * request and stores the reply in virtualRoomResponse. SetData, the category tiles, GetOccupants,
 * NotifyTo and the search handler all read that one field. Panels are switched by toggling static
 * layout fields, set by the last inflated view, alongside static flags on ActiveShooterActivity.
 * OnPause, OnStop and OnDestroy dispose the timer, and handlers catch and log their own exceptions
 * through LogAnalytics.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using ServiceResponse = Galdarix.Ble.DataContracts.ServiceResponse<string>;

namespace quabeRa.Fragments
{
    /// <summary>
    /// The fragment is its own SearchView query listener: setupSearchView registers this instance,
    /// so OnQueryTextChange receives every edit of the search text and OnQueryTextSubmit receives a
    /// submit.
    /// </summary>
    public class OccupantStatusFragment:AndroidX.Fragment.App.Fragment,AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener
    {
        private static object LockObject = new object();
        TextView txtSafetyStatus, txtOccupantCount, txtSafeCount, txtNeedHelpCount, txtNotRespondedCount;
        TextView lblOccupantSeentoday, lblSafetyStatus, lblLocation, lblSafe, lblNeedHelp, lblNotResponded;
        /// <summary>
        /// Public and static so code outside this instance can toggle the counts panel; every
        /// OnCreateView overwrites it, so it always refers to the layout of the most recently
        /// inflated view.
        /// </summary>
        public static RelativeLayout rLayoutOccupantStatus;
        RelativeLayout rlSafe, rlNeedHelp;
        /// <summary>
        /// Static so the static SetOccupantList can reach them; InitializeControls reassigns them
        /// on each inflate.
        /// </summary>
        static RelativeLayout rLayoutOccupantList, rLayoutOccupantDetails;
        Button btnRequestOccupantStatus;
        /// <summary>
        /// Latest virtual-room data, from the stored cache or a fresh service reply; null until
        /// GetData finds either, and every count, category list, search and NotifyTo reads it.
        /// </summary>
        VirtualRoomResponse virtualRoomResponse;
        private AndroidX.AppCompat.Widget.SearchView searchView;
        private ListView lstView;
        TextView txtOccupantName, txtOccupantContact, txtLocation;
        TextView lblOccupantContact;
        /// <summary>
        /// The unsorted list behind the rows currently shown; category clicks and OnQueryTextChange
        /// replace it, and LstView_ItemClick sorts it again to turn a tapped position into an item.
        /// </summary>
        List<CardHolderLocationDetails> lstCardHolderDetails = new List<CardHolderLocationDetails>();
        Button imgMessageUser, imgCallUser;
        public ImageView imgOccupant;
        List<BuildingLocations> lstBuildings = new List<BuildingLocations>();
        TextView _lblShareSaftyStatus;
        /// <summary>
        /// The occupant tapped last in the list, null until a row is tapped; ImgCallUser_Click
        /// reads its phone number.
        /// </summary>
        CardHolderLocationDetails cardHolderLocationDetails;
        /// <summary>
        /// Static list and details panels toggled by SetOccupantList, SetVisibiltyOccupantDetails,
        /// HideForSafetyStatus and the item click handler.
        /// </summary>
        static RelativeLayout RLListLayout, RLOccupantDetails;

        public static RelativeLayout rLayoutSafetyStatus;
        public static RelativeLayout rlMessageCall;
        /// <summary>
        /// Set as a pair by the safe and need-help tile handlers, at most one true at a time;
        /// GetOccupants uses them to decide which category the search filters.
        /// </summary>
        bool isFromNeedHelp, isFromSafe;
        /// <summary>
        /// Written by btnsafe_Click or btnINeedHelp_Click just before MarkSafteyStatus, which
        /// copies it into the request; alertMessage below is set the same way and shown on success.
        /// </summary>
        SafetyStatus safetyStatus;
        /// <summary>
        /// Set only in the constructor from stored EmergencyDetails; a null or blank value makes
        /// the service methods return at once.
        /// </summary>
        string ecGUID;
        Button btnINeedHelp, btnsafe;
        string alertMessage;
        private File imageFile;
        Bitmap bitmap;
        /// <summary>
        /// One timer shared by all instances of this fragment; SetTimerToGetData creates or
        /// restarts it and DisposeTimer disposes and clears it.
        /// </summary>
        public static Timer getDataTimer;
        string emergencyResolvedMessage = string.Empty;

        /// <summary>
        /// Reads the emergency id when the fragment is built; if it is empty, GetData,
        /// MarkSafteyStatus and SafteyStatusNotifyUser all return without doing anything.
        /// </summary>
        public OccupantStatusFragment()
        {
            // A fresh EmergencyDetails is passed as the default for Get, so the check below reads
            // EcGuid from an object rather than testing the object for null.
            EmergencyDetails ecdetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", new EmergencyDetails());
            if (!string.IsNullOrEmpty(ecdetails.EcGuid))
            {
                this.ecGUID = ecdetails.EcGuid;
            }
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment returns the view and the framework
            // attaches it to the container itself.
            View view = inflater.Inflate(Resource.Layout.OccupantStatus, container, false);
            // InitializeControls must run before BindEvent, which subscribes handlers on buttons
            // and tiles that only exist once the fields are assigned.
            InitializeControls(view);
            BindEvent();
            ((ActiveShooterActivity)Activity)._textviewAs.Text = "Occupant Status";
            // Both calls cast Activity to ActiveShooterActivity, so this fragment assumes that
            // host; another host would throw InvalidCastException here.
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((ActiveShooterActivity)Activity).toolbarCall911);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((ActiveShooterActivity)Activity)._textviewAs);
            // The activity's static flag restores the safety-status panel when the view is
            // rebuilt.
            if (ActiveShooterActivity.IsShareSafetyStatus)
            {
                ShowShareSafetyStatusToIC();
            }
            return view;
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the sorted copy goes only to the
        /// adapter and the field keeps the order it was given.
        /// </summary>
        void BindOccupantList(List<CardHolderLocationDetails> lstCardHolderDetails)
        {
            // Sorting by location description fixes the row order; LstView_ItemClick repeats the
            // same OrderBy to turn a row position back into an item.
            lstCardHolderDetails = lstCardHolderDetails.OrderBy(a => a.CardholderCurrentLocationDescription).ToList();
            // A new adapter is built on each call, replacing whatever rows the list showed before.
            lstView.Adapter = new OccupantAdapater(this.Activity, lstCardHolderDetails);
            ((ActiveShooterActivity)Activity)._textviewAs.Text = "Occupant Status";
            ((ListView)lstView).TextFilterEnabled = true;
            ((AbsListView)lstView).ItemClick += LstView_ItemClick;
        }
        /// <summary>
        /// Switches from the list panel to the details panel and fills it with the tapped occupant;
        /// all UI work is posted to the UI thread.
        /// </summary>
        private void LstView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    // These static activity flags record that the details panel, not the list, is
                    // now open.
                    ActiveShooterActivity.IsOccupantlList = false;
                    ActiveShooterActivity.IsOccupantDetailList = true;
                    RLListLayout.Visibility = Android.Views.ViewStates.Gone;
                    RLOccupantDetails.Visibility = Android.Views.ViewStates.Visible;
                    // The list is re-sorted here with the same key as BindOccupantList so that
                    // e.Position maps to the same row the adapter shows; changing either sort
                    // breaks the mapping. OnQueryTextChange keeps lstCardHolderDetails set to the
                    // list the adapter shows, sorted with the same key.
                    cardHolderLocationDetails = lstCardHolderDetails.OrderBy(a => a.CardholderCurrentLocationDescription).ToList().ElementAtOrDefault(e.Position);
                    SetDetailData(cardHolderLocationDetails);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("LstView_ItemClick", ex.Message, LogType.Exception);
                }

            });
        }
        /// <summary>
        /// Fills the details panel: photo or default picture, name, phone and current location, and
        /// hides the call button for EmergencyType 1.
        /// </summary>
        private void SetDetailData(CardHolderLocationDetails cardHolderLocationDetails)
        {
            // Read before the UI post so storage access stays off the lambda; if no details are
            // stored this is null and EmergencyType below throws into the catch.
            EmergencyDetails ecDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", (EmergencyDetails)null);
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(cardHolderLocationDetails.PhotoFileName))
                    {
                        // Not awaited: the download runs on while the text fields below are
                        // filled, so the photo may appear a moment after the name and number.
                        GetImageBitmapFromUrl(Application.Context, cardHolderLocationDetails.PhotoFileName);
                    }
                    else
                    {
                        // Occupants without a photo file name get the Profile1 drawable instead of
                        // a download.
                        imgOccupant.SetImageResource(Resource.Drawable.Profile1);
                    }
                    txtOccupantName.Text = cardHolderLocationDetails.CardHolderName;
                    txtOccupantContact.Text = cardHolderLocationDetails.CardHolderPhoneNumber;
                    txtLocation.Text = cardHolderLocationDetails.CardholderCurrentLocationDescription;
                    // EmergencyType 1 hides the call button; nothing here shows it again for
                    // another type, so once hidden it stays hidden for this view.
                    if (ecDetails.EmergencyType == 1)
                    {
                        imgCallUser.Visibility = Android.Views.ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SetDetailData", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Downloads the photo and shows it as a circle. After the await the continuation runs on
        /// the caller's context, here the UI thread from SetDetailData, which lets SetImageBitmap
        /// run directly. Recycle is called after GetCircleBitmap has built its own bitmap from the
        /// source.
        /// </summary>
        public async Task GetImageBitmapFromUrl(Context context, string strurl)
        {
            try
            {
                // The WebClient is disposed when the using block ends, after the awaited download
                // has completed or thrown.
                using (var webClient = new System.Net.WebClient())
                {
                    // DownloadDataTaskAsync faults on HTTP or network errors; the exception
                    // reaches the catch below and the previous image stays in place.
                    var imageBytes = await webClient.DownloadDataTaskAsync(strurl);
                    if (imageBytes != null)
                    {
                        string filepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                        string filename = System.IO.Path.Combine(filepath, "OccupantHolderImage.png");
                        SimpleStorage.SetContext(context);
                        // DecodeByteArray returns null for bytes it cannot decode as an image,
                        // which the next check turns into a silent no-op.
                        Bitmap bitmapper = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                        if (bitmapper != null)
                        {
                            imgOccupant.SetImageBitmap(DroidUtilities.GetCircleBitmap(bitmapper));
                            bitmapper.Recycle();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Shows a photo from a local file: the file is loaded at most 100 by 100 through
        /// BitmapHelpers, then scaled to 250 by 250 for display.
        /// </summary>
        public void LoadImage(string imageFilePath)
        {
            try
            {
                // A null or empty path or a missing file leaves the image untouched without
                // logging anything.
                if (!string.IsNullOrEmpty(imageFilePath) && System.IO.File.Exists(imageFilePath))
                {
                    imageFile = new File(imageFilePath);
                    // The bitmap field is loaded only once; later calls with another path keep
                    // showing the first image.
                    if (bitmap == null)
                    {
                        bitmap = BitmapHelpers.LoadAndResizeBitmap(imageFile.AbsolutePath, 100, 100);
                        if (bitmap != null)
                        {
                            // CreateScaledBitmap with filter false scales without bilinear
                            // filtering; the cached bitmap field keeps the smaller 100 by 100
                            // version.
                            imgOccupant.SetImageBitmap(Bitmap.CreateScaledBitmap(bitmap, 250, 250, false));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("LoadImage", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Returns from the details panel to the list panel, the reverse of the toggles in
        /// LstView_ItemClick; the activity flags set there are left unchanged.
        /// </summary>
        public void SetVisibiltyOccupantDetails()
        {
            try
            {
                RLListLayout.Visibility = Android.Views.ViewStates.Visible;
                RLOccupantDetails.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetVisibiltyOccupantDetails", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Hide For Safety Status
        /// </summary>
        public void HideForSafetyStatus()
        {
            // Brings back the counts panel and hides both the safety-status panel and the list;
            // the details panel keeps its current visibility.
            try
            {
                rLayoutOccupantStatus.Visibility = Android.Views.ViewStates.Visible;
                rLayoutSafetyStatus.Visibility = Android.Views.ViewStates.Gone;
                RLListLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HideForSafetyStatus", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Looks up every view from the inflated layout into fields, subscribes the four button
        /// handlers and then styles the search box and fonts; nothing else may touch the fields
        /// before this runs.
        /// </summary>
        void InitializeControls(View view)
        {
            // The static layout fields are overwritten on each inflate, so older views of this
            // fragment lose their references to them.
            rLayoutOccupantStatus = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutOccupantStatus);
            rLayoutOccupantList = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutOccupantList);
            rLayoutOccupantDetails = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutOccupantDetails);
            rLayoutSafetyStatus = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutSafetyStatus);
            rlMessageCall = view.FindViewById<RelativeLayout>(Resource.Id.rlMessageCall);

            txtOccupantCount = view.FindViewById<TextView>(Resource.Id.txtOccupantCount);
            txtSafeCount = view.FindViewById<TextView>(Resource.Id.txtSafeCount);
            rlSafe = view.FindViewById<RelativeLayout>(Resource.Id.rlSafe);
            txtNeedHelpCount = view.FindViewById<TextView>(Resource.Id.txtNeedHelpCount);
            rlNeedHelp = view.FindViewById<RelativeLayout>(Resource.Id.rlNeedHelp);
            txtNotRespondedCount = view.FindViewById<TextView>(Resource.Id.txtNotRespondedCount);
            btnRequestOccupantStatus = view.FindViewById<Button>(Resource.Id.btnRequestOccupantStatus);
            _lblShareSaftyStatus = view.FindViewById<TextView>(Resource.Id.lblShareSaftyStatus);

            lstView = view.FindViewById<ListView>(Resource.Id.listView1);
            // The cast chain below reaches the SearchView's inner text field by child position to
            // make its text black; setupSearchView walks the same path later.
            this.searchView = view.FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.search_view);
            ((AutoCompleteTextView)(((searchView.GetChildAt(0) as ViewGroup).GetChildAt(2) as ViewGroup).GetChildAt(1) as ViewGroup).GetChildAt(0))
    .SetTextColor(Android.Graphics.Color.Black);
                
            // search_plate is the SearchView's query container; the null-conditional call skips it
            // when absent, and a transparent colour replaces its default background.
            searchView.FindViewById(Resource.Id.search_plate)?.SetBackgroundColor(Android.Graphics.Color.Transparent);

            RLListLayout = view.FindViewById<RelativeLayout>(Resource.Id.RLListLayout);
            RLOccupantDetails = view.FindViewById<RelativeLayout>(Resource.Id.RLOccupantDetails);

            txtOccupantName = view.FindViewById<TextView>(Resource.Id.txtOccupantName);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, txtOccupantName);
            txtOccupantContact = view.FindViewById<TextView>(Resource.Id.txtOccupantContact);
            txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
            lblLocation = view.FindViewById<TextView>(Resource.Id.lblLocation);
            lblOccupantContact = view.FindViewById<TextView>(Resource.Id.lblOccupantContact);
            imgOccupant = view.FindViewById<ImageView>(Resource.Id.imgOccupant);
            imgCallUser = view.FindViewById<Button>(Resource.Id.imgCallUser);
            imgMessageUser = view.FindViewById<Button>(Resource.Id.imgMessageUser);

            lblOccupantSeentoday = view.FindViewById<TextView>(Resource.Id.lblOccupantSeentoday);
            lblSafetyStatus = view.FindViewById<TextView>(Resource.Id.lblSafetyStatus);
            lblSafe = view.FindViewById<TextView>(Resource.Id.lblSafe);
            lblNeedHelp = view.FindViewById<TextView>(Resource.Id.lblNeedHelp);
            lblNotResponded = view.FindViewById<TextView>(Resource.Id.lblNotResponded);
            txtSafetyStatus = view.FindViewById<TextView>(Resource.Id.txtSafetyStatus);

            btnINeedHelp = view.FindViewById<Button>(Resource.Id.imgbtnNeedHelp);
            btnsafe = view.FindViewById<Button>(Resource.Id.imgbtnsafe);

            // Subscribed once per inflated view, since InitializeControls runs from OnCreateView
            // with freshly found buttons.
            btnINeedHelp.Click += btnINeedHelp_Click;
            btnsafe.Click += btnsafe_Click;
            imgMessageUser.Click += ImgMessageUser_Click;
            imgCallUser.Click += ImgCallUser_Click;
            // setupSearchView needs Activity for the display metrics, so it must run while the
            // fragment is attached.
            setupSearchView();
            SetViewTypeFace();
        }
        /// <summary>
        /// Applies the Avenir weights: Heavy for counts, headings and buttons, Medium for the
        /// occupant name, Roman for field labels and Book for the search box; the counts panel uses
        /// Activity as context and the details panel Application.Context.
        /// </summary>
        void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtOccupantCount);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblOccupantSeentoday);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblSafetyStatus);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtSafeCount);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtNeedHelpCount);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtNotRespondedCount);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblSafe);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblNeedHelp);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblNotResponded);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, btnRequestOccupantStatus);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtSafetyStatus);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, txtOccupantName);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, imgMessageUser);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtLocation);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, imgCallUser);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, lblLocation);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtOccupantContact);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, lblOccupantContact);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, searchView);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _lblShareSaftyStatus);
        }
        /// <summary>
        /// Opens the phone dialer for the tapped occupant; nothing happens when no row was tapped
        /// or the number is blank.
        /// </summary>
        void ImgCallUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (cardHolderLocationDetails != null && !string.IsNullOrWhiteSpace(cardHolderLocationDetails.CardHolderPhoneNumber))
                {
                    // A tel: URI with ActionDial opens the dialer with the number filled in and
                    // leaves placing the call to the user.
                    var uri = Android.Net.Uri.Parse($"tel:{cardHolderLocationDetails.CardHolderPhoneNumber}");
                    var intent = new Intent(Android.Content.Intent.ActionDial, uri);
                    // The dial intent is started here and OpenPhoneDialer is also called with the
                    // same number.
                    StartActivity(intent);

                    DroidUtilities.OpenPhoneDialer(Application.Context, cardHolderLocationDetails.CardHolderPhoneNumber, Activity);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Opens a messaging screen addressed to the number shown in the details panel, read from
        /// the text view rather than from the occupant object.
        /// </summary>
        void ImgMessageUser_Click(object sender, EventArgs e)
        {
            try
            {
                Intent smsIntent = new Intent(Intent.ActionView);
                smsIntent.SetType("vnd.android-dir/mms-sms");
                // NewTask is set because StartActivity here may be called outside an activity
                // task; SingleTop and ClearTop reuse an existing messaging screen.
                ActivityFlags intentFlags = ActivityFlags.NewTask | ActivityFlags.SingleTop | ActivityFlags.ClearTop;
                // The sms: URI carries the recipient; the empty sms_body extra starts the message
                // blank.
                smsIntent.SetData(Android.Net.Uri.Parse("sms:" + txtOccupantContact.Text));
                smsIntent.SetFlags(intentFlags);
                smsIntent.PutExtra("sms_body", "");
                StartActivity(smsIntent);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
            }
        }
        void closeAlert_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Sets the status and the success text first because MarkSafteyStatus reads both fields;
        /// its task is not awaited, so the click returns at once and the method reports its own
        /// errors.
        /// </summary>
        void btnsafe_Click(object sender, EventArgs e)
        {
            safetyStatus = SafetyStatus.Safe;
            alertMessage = "\"I am safe\" status sent successfully";
            MarkSafteyStatus();
        }

        /// <summary>
        /// Same order as the safe handler: status and success text are assigned before
        /// MarkSafteyStatus reads them.
        /// </summary>
        void btnINeedHelp_Click(object sender, EventArgs e)
        {
            safetyStatus = SafetyStatus.NeedHelp;
            alertMessage = "\"I need help\" status sent successfully";
            MarkSafteyStatus();
        }
        /// <summary>
        /// Subscribes the click handlers for the notify button, the safe and need-help tiles and
        /// the safety-status text.
        /// </summary>
        void BindEvent()
        {
            btnRequestOccupantStatus.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    // Not awaited; SafteyStatusNotifyUser catches and logs its own exceptions, so
                    // this try only covers what happens before its task is returned.
                    SafteyStatusNotifyUser();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
                }
            };

            // Opens the safe list only when data exists and the list has entries; with no data or
            // an empty list the tap does nothing.
            rlSafe.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    // Any() already implies Count > 0; a null SafeCardHolders list throws here and
                    // is logged by the catch.
                    if (virtualRoomResponse != null && virtualRoomResponse.SafeCardHolders.Any() && virtualRoomResponse.SafeCardHolders.Count > 0)
                    {
                        // The search is cleared before rebinding so the new list is not shown
                        // through a leftover filter.
                        searchView.SetQuery("", false);
                        searchView.ClearFocus();
                        isFromSafe = true;
                        isFromNeedHelp = false;
                        // The field and the flags are set before binding so that search and item
                        // clicks work on the safe category.
                        lstCardHolderDetails = virtualRoomResponse.SafeCardHolders;
                        BindOccupantList(lstCardHolderDetails);
                        SetOccupantList();
                        // Only the safe path sets the light background; the need-help path changes
                        // only the footer.
                        ActiveShooterActivity.SetLightBg(true);
                        ActiveShooterActivity.SetFooter(2);
                    }
                }

                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
                }
            };

            // Same flow as the safe tile for the need-help category: clear the search, mark the
            // category, bind, show the list panel and set the footer.
            rlNeedHelp.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    if (virtualRoomResponse != null && virtualRoomResponse.NeedHelpCardHolders.Any() && virtualRoomResponse.NeedHelpCardHolders.Count > 0)
                    {
                        searchView.SetQuery("", false);
                        searchView.ClearFocus();
                        isFromNeedHelp = true;
                        isFromSafe = false;
                        lstCardHolderDetails = virtualRoomResponse.NeedHelpCardHolders;
                        BindOccupantList(lstCardHolderDetails);
                        SetOccupantList();
                        ActiveShooterActivity.SetFooter(2);
                    }
                }

                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
                }
            };

            // Tapping the safety-status text opens the panel for sharing this user's own status.
            txtSafetyStatus.Click += (object sender, EventArgs e) =>
          {
              try
              {
                  Activity.RunOnUiThread(() =>
                  {
                      ShowShareSafetyStatusToIC();
                  });
              }
              catch (Exception ex)
              {
                  DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
              }
          };
        }

        /// <summary>
        /// Hides the counts panel and shows the safety-status panel; setting IsShareSafetyStatus
        /// lets OnCreateView reopen this panel when the view is rebuilt.
        /// </summary>
        private void ShowShareSafetyStatusToIC()
        {
            try
            {
                rLayoutOccupantStatus.Visibility = Android.Views.ViewStates.Gone;
                rLayoutSafetyStatus.Visibility = Android.Views.ViewStates.Visible;
                ActiveShooterActivity.SetFooter(2);
                ActiveShooterActivity.SetToolbarIcon(2);
                ActiveShooterActivity.IsShareSafetyStatus = true;
                ((ActiveShooterActivity)Activity)._textviewAs.Text = ConstantMessages.SafetyStatus;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowShareSafetyStatusToIC", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Static because the layouts it toggles are static fields set by the last inflated view.
        /// </summary>
        static void SetOccupantList()
        {
            // Shows the list panel and hides the counts and details panels; toolbar icon 2 is used
            // for this and the safety-status panel.
            try
            {
                ActiveShooterActivity.IsOccupantlList = true;
                ActiveShooterActivity.SetToolbarIcon(2);
                rLayoutOccupantStatus.Visibility = Android.Views.ViewStates.Gone;
                rLayoutOccupantList.Visibility = Android.Views.ViewStates.Visible;
                RLListLayout.Visibility = Android.Views.ViewStates.Visible;
                rLayoutOccupantDetails.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetOccupantList", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Returns to the counts panel, hiding list, details and safety-status panels and switching
        /// the toolbar to icon 1.
        /// </summary>
        public void ShowOccupantStatus()
        {
            try
            {
                ActiveShooterActivity.IsOccupantlList = true;
                ActiveShooterActivity.SetToolbarIcon(1);
                rLayoutOccupantStatus.Visibility = Android.Views.ViewStates.Visible;
                rLayoutOccupantList.Visibility = Android.Views.ViewStates.Gone;
                rLayoutOccupantDetails.Visibility = Android.Views.ViewStates.Gone;
                rLayoutSafetyStatus.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowOccupantStatus", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Asks the server to notify every cardholder in NotifyTo about the emergency, after
        /// checking the emergency id, device connectivity and server reachability, and reports the
        /// result in an alert.
        /// </summary>
        async Task SafteyStatusNotifyUser()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ecGUID))
                {
                    return;
                }

                // The synchronous connectivity check runs first; only a connected device pays for
                // the awaited reachability probe below.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }

                // The loading dialog is given a five-second TimeSpan; the paths below hide it with
                // HideCurrentDialog after the post or on the empty-list exit.
                DroidUtilities.ShowLoading(Activity, new TimeSpan(0, 0, 5));
                // The service call is synchronous, so the whole request runs on a thread-pool
                // thread and every dialog goes back through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    EmergencyDetails ecDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", (EmergencyDetails)null);
                    // This local shadows the field of the same name; the field is never set here.
                    string emergencyResolvedMessage = ecDetails == null ? "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode." : DroidUtilities.GetEmergencyResolvedMessage(ecDetails.EmergencyType);
                    // A missing emergency id means the emergency has ended: the alert's Ok button
                    // clears the stored details and returns to MainActivity.
                    if (ecDetails == null || string.IsNullOrWhiteSpace(ecDetails.EcGuid))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            ShowAlert(Activity, DroidUtilities.GetNotificationResolvedTitle(ecDetails, Activity), emergencyResolvedMessage);
                        });
                        return;
                    }
                    // EnterpriseId falls back to 0 when nothing is stored.
                    int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                    SafetyStatusNotifyUsersRequest objSafetyStatusNotifyUsersRequest = new SafetyStatusNotifyUsersRequest
                    {
                        BuildingId = ecDetails.BuildingId,
                        EnterpriseId = enterpriseId,
                        CardHolders = NotifyTo
                    };

                    // Null-conditional comparison: a null list is not equal to 0, so only an empty
                    // list stops here. NotifyTo never returns null.
                    if (objSafetyStatusNotifyUsersRequest.CardHolders?.Count == 0)
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        // With no one to notify, a suspended or deactivated account gets its own
                        // message instead of the generic no-users alert.
                        if (ApplicationStartup.IsSuspendedorDeactivated)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), "Your account is no longer active, please contact your authorizer for more information.");
                            });
                            return;
                        }
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), ConstantMessages.NoUserstoNotify);
                        });
                        return;
                    }

                    // The dialog is hidden straight after the post, before the reply is checked; a
                    // null reply, or one that is neither suspended nor successful, ends with no
                    // alert.
                    ServiceResponse serviceResponse = ServiceHelper.PostSafetyStatusNotifyUsers(Android.App.Application.Context, objSafetyStatusNotifyUsersRequest);
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (serviceResponse == null)
                    {
                        return;
                    }
                    else if (DroidUtilities.IsSuspendedorDeactivatedUser(serviceResponse))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), !string.IsNullOrEmpty(serviceResponse.Message) ? serviceResponse.Message : "Your account is no longer active, please contact your authorizer for more information.");
                        });
                        return;
                    }
                    else if (serviceResponse != null && serviceResponse.IsSuccess)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), ConstantMessages.UsersNotified);
                        });
                        return;
                    }


                });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("OccupantStatus", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Everyone the last virtual-room data knows about: not-responded ids plus safe and
        /// need-help cardholder ids, with duplicates removed so an id in two lists is notified
        /// once. Empty when no data has loaded.
        /// </summary>
        List<int> NotifyTo
        {
            // Example: not responded [4, 7], safe cardholder ids [7] and need help [9] give [4, 7,
            // 9], so cardholder 7 is notified once.
            get
            {
                List<int> notifyTo = new List<int>();
                if (virtualRoomResponse == null)
                {
                    return notifyTo;
                }
                if (virtualRoomResponse.CardHoldersNotResponded != null)
                {
                    notifyTo.AddRange(virtualRoomResponse.CardHoldersNotResponded);
                }
                if (virtualRoomResponse.SafeCardHolders != null)
                {
                    notifyTo.AddRange(virtualRoomResponse.SafeCardHolders.Select(x => x.CardHolderId));
                }
                if (virtualRoomResponse.NeedHelpCardHolders != null)
                {
                    notifyTo.AddRange(virtualRoomResponse.NeedHelpCardHolders.Select(x => x.CardHolderId));
                }
                return notifyTo.Distinct().ToList();
            }
        }
        /// <summary>
        /// Returns the response's list as it is, which may be null when the response has none.
        /// </summary>
        public List<int> CardHoldersNotResponded
        {
            get => virtualRoomResponse == null ? new List<int>() : virtualRoomResponse.CardHoldersNotResponded;
        }
        /// <summary>
        /// Builds a room request from the user's authorizer scope for the emergency building;
        /// FirstOrDefault throws a NullReferenceException, caught below, when no scope matches the
        /// building number or the scope list is missing.
        /// </summary>
        void GetOccupantDataDetails()
        {
            try
            {
                DroidUtilities.GetUserScope(Application.Context);
                SimpleStorage.SetContext(Application.Context);
                List<AuthorizerScope> lstAuthorizerScopeslist = SimpleStorage.EditGroup("MkMobileStorage").Get("AuthorizerScope", (List<AuthorizerScope>)null);
                // ToString on a null ecGUID throws NullReferenceException, which the catch below
                // logs.
                string ecGUID = (this.ecGUID).ToString();
                var buildingId = DroidUtilities.BuildingIdForEmergency;
                string buildingNumber = DroidUtilities.GetBuildingNumber(buildingId);
                var enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                List<int> lstInstId = lstAuthorizerScopeslist.FirstOrDefault(a => a.BuildingNumber == buildingNumber).InstIdList;
                NewVirtualRoomRequest objVirtualRoomRequest = new NewVirtualRoomRequest
                {
                    BuildingNumber = buildingNumber,
                    CurrentDate = DateTime.Now.ToString(),
                    EmergencyId = ecGUID,
                    EnterpriseId = enterpriseId,
                    InstIds = string.Join(",", lstInstId.Select(n => n.ToString()).ToArray()),
                };

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GetOccupantDataDetails", ex.Message, LogType.Exception);
            }
        }

        public void SetTimerToGetData()
        {
            try
            {
                if (getDataTimer == null)
                {
                    // The timer is static and shared across fragment instances; it first fires
                    // after 15 seconds and then every 15 seconds on a thread-pool thread, so
                    // GetData must not touch views except through RunOnUiThread.
                    getDataTimer = new Timer(new TimerCallback(GetDataTimerTick), null, 15000, 15000);
                }
                else
                {
                    // Change restarts an existing timer instead of creating a second one, so only
                    // one polling timer runs.
                    getDataTimer.Change(15000, 15000);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetTimerToGetData", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// A timer callback cannot await, so the task from GetData is not observed here; GetData
        /// logs its own exceptions.
        /// </summary>
        private void GetDataTimerTick(object state)
        {
            GetData();
        }
        /// <summary>
        /// Each resume starts or restarts polling; the first GetData call comes 15 seconds later,
        /// not immediately.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            try
            {
                SetTimerToGetData();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantResume", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Polling stops whenever the fragment leaves the foreground; OnStop and OnDestroy repeat
        /// the call, which DisposeTimer turns into a no-op once the field is null.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            try
            {
                DisposeTimer();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantOnPause", ex.Message, LogType.Exception);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            try
            {
                DisposeTimer();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantOnStop", ex.Message, LogType.Exception);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                DisposeTimer();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantOnDestroy", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Called from OnPause, OnStop and OnDestroy; nulling the field after Dispose makes repeat
        /// calls no-ops and lets OnResume create a fresh timer.
        /// </summary>
        private void DisposeTimer()
        {
            try
            {
                if (getDataTimer != null)
                {
                    getDataTimer.Dispose();
                    getDataTimer = null;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OccupantDisposeTimer", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Shows the cached VirtualRoomResponse first so the counts appear even offline, then
        /// fetches fresh data and overwrites both the field and the cache. Returns early when no
        /// emergency id is known.
        /// </summary>
        public async Task GetData()
        {
            try
            {
                // Storage is bound to the current Activity before any read, so cached data is read
                // through that context.
                SimpleStorage.SetContext(Activity);
                if (string.IsNullOrWhiteSpace(ecGUID))
                {
                    return;
                }

                var virtualRoomResponseString = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualRoomResponse", (string)null);
                if (virtualRoomResponseString != null)
                {
                    // The cached JSON is deserialized and shown through SetData before any network
                    // check, so counts appear even when the checks below fail.
                    var storedVirtualRoomResponse = JsonConvert.DeserializeObject<VirtualRoomResponse>(virtualRoomResponseString);
                    this.virtualRoomResponse = storedVirtualRoomResponse;
                    SetData();
                }

                // Because the timer calls GetData every 15 seconds, an offline device sees this
                // alert again on each tick.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }

                // The loading dialog is shown only on the first load; timer refreshes with data
                // already present update silently.
                if (virtualRoomResponse == null)
                {
                    DroidUtilities.ShowLoading(Activity, new TimeSpan(0, 0, 5));
                }

                await Task.Factory.StartNew(() =>
                {
                    // Only the emergency id is sent; the reply carries the counts and the safe and
                    // need-help lists.
                    VirtualRoomRequest objVirtualRoomRequest = new VirtualRoomRequest
                    {
                        EmergencyId = Convert.ToString(this.ecGUID)
                    };
                    ServiceResponse<VirtualRoomResponse> serviceResponse = ServiceHelper.PostVirtualRoom(Application.Context, objVirtualRoomRequest);
                    // The dialog is hidden before the result is checked; a failed or null reply
                    // leaves virtualRoomResponse and the cache as they were.
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (serviceResponse != null && serviceResponse.IsSuccess)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The field is replaced on the UI thread, the same thread where
                                // the tile handlers and search read it.
                                virtualRoomResponse = serviceResponse.Data;
                                SetData();
                                
                                // The cache is written only after a successful response and after
                                // the counts are updated, so a failed request leaves the last good
                                // data in storage.
                                SimpleStorage.EditGroup("MkMobileStorage").Put<VirtualRoomResponse>("VirtualRoomResponse", serviceResponse.Data);
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.HideCurrentDialog(Activity);
                                // The log entry combines a UTC timestamp, the message and the
                                // stack trace into one string.
                                StringBuilder sbErrorLog = new StringBuilder();
                                sbErrorLog.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                                sbErrorLog.Append(ex.Message);
                                sbErrorLog.Append(ex.StackTrace);
                                DroidUtilities.LogAnalytics("GetData", sbErrorLog.ToString(), LogType.Exception);
                            }
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                StringBuilder sbErrorLog = new StringBuilder();
                sbErrorLog.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                sbErrorLog.Append(ex.Message);
                sbErrorLog.Append(ex.StackTrace);
                DroidUtilities.LogAnalytics("GetData", sbErrorLog.ToString(), LogType.Exception);
            }
        }

        /// <summary>
        /// Sends this user's Safe or NeedHelp status, set by the button handler before the call,
        /// with card, cardholder and nearest-beacon data; on success it switches to the Live
        /// Updates tab and shows alertMessage.
        /// </summary>
        async Task MarkSafteyStatus()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ecGUID))
                {
                    return;
                }

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), GetString(Resource.String.Nonetwork));
                    });
                    return;
                }

                // The dialog is shown before the storage reads and beacon selection so the user
                // sees progress while the request is built.
                DroidUtilities.ShowLoading(Activity, new TimeSpan(0, 0, 5));

                // The user's name, institution id, card numbers and IC flag come from
                // MkMobileStorage; mobile number and email are kept in a separate MobileNumber
                // group.
                SimpleStorage.SetContext(Application.Context);
                string FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", String.Empty);
                string LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", String.Empty);
                int InstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0);
                string ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", String.Empty);
                string CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", String.Empty);
                string VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", String.Empty);
                // GetUtcOffset returns local minus UTC; negating it gives minutes to add to local
                // time to reach UTC. For UTC-5 the offset sent is 300, for UTC+5:30 it is -330.
                int offset = ((int)(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes)) * (-1);
                string mobileNo = SimpleStorage.EditGroup("MobileNumber").Get("MobileNumber", String.Empty);
                string emailId = SimpleStorage.EditGroup("MobileNumber").Get("EmailId", String.Empty);
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                int buildingId = DroidUtilities.BuildingIdForEmergency;

                // Zero is the value sent when none of the beacon sources below yields a major and
                // minor.
                ushort major = 0;
                ushort minor = 0;
                // Major and minor come from the last BLE reader seen when it belongs to the
                // emergency building; if it is from another building, the whitelisted custom
                // reader for this building is used; with no reader seen and a zero major or minor,
                // the stored reader list is used. When no source matches, both stay 0.
                if (DroidBleService.LastFoundReader != null)
                {
                    int _buildingId = DroidBleService.LastFoundReader.BuildingId;
                    // The reader seen last belongs to another building, so its major and minor
                    // would place the user in the wrong building.
                    if (buildingId != _buildingId)
                    {
                        var customReaderDetails = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(a => a.BuildingId == buildingId);
                        if (customReaderDetails != null)
                        {
                            if (customReaderDetails.VObjectID.HasValue)
                            {
                                // VObjectID is split into two 16-bit halves: BitConverter uses the
                                // platform byte order, so on little-endian devices bytes 0-1 are
                                // the low half (minor) and bytes 2-3 the high half (major). For
                                // example 0x00030005 gives minor 5 and major 3.
                                byte[] v_bytes = BitConverter.GetBytes(
                                    customReaderDetails.VObjectID.Value);
                                minor = BitConverter.ToUInt16(v_bytes, 0);
                                major = BitConverter.ToUInt16(v_bytes, 2);
                            }
                        }
                    }
                    else
                    {
                        // The reader seen last is in the emergency building, so the live major and
                        // minor from the BLE service are sent.
                        major = DroidBleService.Major;
                        minor = DroidBleService.Minor;
                    }
                }
                else if (DroidBleService.Major == 0 || DroidBleService.Minor == 0)
                {
                    // An empty list is the default, so with nothing stored lstReader is null and
                    // both values stay 0.
                    var bleReaderDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get("BleReaderDetailsList", new List<BleReaderDetails>());
                    var lstReader = bleReaderDetailsList?.FirstOrDefault(a => a.BuildingId == buildingId);
                    if (lstReader != null)
                    {
                        if (lstReader.VObjectID.HasValue)
                        {
                            byte[] v_bytes = BitConverter.GetBytes(
                                lstReader.VObjectID.Value);
                            minor = BitConverter.ToUInt16(v_bytes, 0);
                            major = BitConverter.ToUInt16(v_bytes, 2);
                        }
                    }
                }
                else
                {
                    // No reader object is known but the service still holds a nonzero major and
                    // minor, so those are sent as they are.
                    major = DroidBleService.Major;
                    minor = DroidBleService.Minor;
                }
                // The RSSI is read at send time from the BLE service, whichever branch chose major
                // and minor.
                int rssi = DroidBleService.RssiValue;

                // The post is synchronous, so building the request and sending it run on a
                // thread-pool thread.
                await Task.Factory.StartNew(() =>
                {
                    CardDetails cardDetails = new CardDetails
                    {
                        CardID = CardID,
                        ExternalNumber = ExternalNumber,
                        VirtualCard = VirtualCard
                    };

                    CardholderDetails cardholderDetails = new CardholderDetails
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        CardholderInstId = InstId,
                        EnterpriseID = enterpriseId,
                        BuildingNumber = DroidUtilities.GetBuildingNumber(buildingId),
                        BuildingId = buildingId,
                        IsIc = IsIc,
                        MobileNumber = mobileNo,
                        EmailId = emailId
                    };

                    SafetyStatusRequest objSafetyRequest = new SafetyStatusRequest
                    {
                        CardDetails = cardDetails,
                        CardholderDetails = cardholderDetails,
                        BuildingId = buildingId,
                        DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        SafetyStatus = safetyStatus,
                        EmergencyId = ecGUID,
                        Major = major,
                        Minor = minor,
                        Rssi = rssi,
                        TimezoneOffset = offset
                    };

                    // The dialog is hidden right after the post; a null or unsuccessful reply
                    // returns without an alert, and only a suspended or deactivated account gets a
                    // message.
                    ServiceResponse serviceResponse = ServiceHelper.PostSafetyStatus(Application.Context, objSafetyRequest);
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (serviceResponse == null)
                    {
                        return;
                    }
                    else if (DroidUtilities.IsSuspendedorDeactivatedUser(serviceResponse))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.tvalert), !string.IsNullOrEmpty(serviceResponse.Message) ? serviceResponse.Message : "Your account is no longer active, please contact your authorizer for more information.");
                        });
                        return;
                    }
                    else if (!serviceResponse.IsSuccess)
                    {
                        return;
                    }

                    // On success the UI work runs on the UI thread and only when the current
                    // activity is an ActiveShooterActivity with a Live Updates tab.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            if (ApplicationState.CurrentActivity != null)
                            {
                                DroidUtilities.LogAnalytics("IC", "1", LogType.Info);
                                // The as cast yields null when another activity is in front, which
                                // the next check turns into a skipped switch.
                                ActiveShooterActivity activeshooteractivity = ApplicationState.CurrentActivity as ActiveShooterActivity;
                                if (activeshooteractivity != null && activeshooteractivity.tabLiveUpdates != null)
                                {
                                    DroidUtilities.LogAnalytics("IC", "1", LogType.Info);
                                    // Calling the activity's click handler with the tab acts like
                                    // tapping Live Updates; the safe image is then hidden and the
                                    // success text shown.
                                    activeshooteractivity.OnClick(activeshooteractivity.tabLiveUpdates);
                                    DroidUtilities.LogAnalytics("IC", "1", LogType.Info);
                                    activeshooteractivity.safeImageStatus.Visibility = Android.Views.ViewStates.Gone;
                                    activeshooteractivity.ShowCustomPopup(alertMessage);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("MarkSafteyStatus", ex.Message, LogType.Exception);
                        }

                    });
                });
            }
            catch (Exception ex)
            {
                // Failures before or inside the background task are logged at Info level and the
                // loading dialog is hidden.
                DroidUtilities.LogAnalytics("IC", "4" + ex.Message, LogType.Info);
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        /// <summary>
        /// Builds a two-button dialog from the Alterbox layout: Ok moves to the Live Updates
        /// fragment and restores the counts panel, Cancel only dismisses.
        /// </summary>
        void ShowSafetyStatusAlertBox(Context context, string title, string message)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    var alertDialogBuilder = new AlertDialog.Builder(context);
                    View customView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.Alterbox, null);
                    alertDialogBuilder.SetView(customView);

                    TextView lblheader = customView.FindViewById<TextView>(Resource.Id.actionbar_textview);
                    TextView txtDetails = customView.FindViewById<TextView>(Resource.Id.txtmessage);
                    Button btncancel = customView.FindViewById<Button>(Resource.Id.btncancel);
                    Button btnok = customView.FindViewById<Button>(Resource.Id.btnok);

                    var alertDialog = alertDialogBuilder.Create();

                    btnok.Text = "Ok";
                    btncancel.Text = "Cancel";
                    btnok.Click += (sender, e) =>
                    {
                        // Hides the current fragment and shows Live Updates;
                        // CommitAllowingStateLoss lets this run even after state is saved, at the
                        // risk of the change being lost on restore.
                        var ft = ParentFragmentManager.BeginTransaction();
                        // mcurrentFragment is hidden rather than removed, so it keeps its state
                        // and can be shown again.
                        ft.Hide(ActiveShooterActivity.mcurrentFragment);
                        ft.Show(ActiveShooterActivity.liveUpdateFragment);
                        // Adding to the back stack lets the back button undo this hide and show.
                        ft.AddToBackStack(null);
                        ((ActiveShooterActivity)Activity)._textviewAs.Text = GetString(Resource.String.tvlivecheck); ;
                        ((ActiveShooterActivity)Activity).tabLiveUpdates.Alpha = 0.9f;
                        ((ActiveShooterActivity)Activity).tabOccuantStatus.Alpha = 0.5f;
                        ((ActiveShooterActivity)Activity).tabOccuantStatus.Clickable = true;
                        ft.CommitAllowingStateLoss();
                        // The activity's current fragment is updated after the commit so later
                        // switches hide Live Updates instead of this fragment.
                        ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.liveUpdateFragment;
                        ActiveShooterActivity.SetToolbarIcon(1);
                        ActiveShooterActivity.SetFooter(1);
                        rLayoutOccupantStatus.Visibility = Android.Views.ViewStates.Visible;
                        rLayoutSafetyStatus.Visibility = Android.Views.ViewStates.Gone;
                        DroidUtilities.DismissAlertDialog(alertDialog);
                    };

                    btncancel.Click += (sender, e) =>
                    {
                        DroidUtilities.DismissAlertDialog(alertDialog);
                    };
                    lblheader.Text = title;
                    txtDetails.Text = message;
                    alertDialog.Show();
                });
            }

            catch (Exception ex)
            {
                Log.Debug("OccupantStatusFragment", "--ShowSafetyStatusAlertBox--" + ex.Message);
            }
        }
        /// <summary>
        /// Single-button dialog shown when the emergency is resolved; Ok resets the stored details
        /// to an empty EmergencyDetails and returns to MainActivity.
        /// </summary>
        void ShowAlert(Context context, string title, string message)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    var alertDialogBuilder = new AlertDialog.Builder(context);
                    View customView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.Alterbox, null);
                    alertDialogBuilder.SetView(customView);

                    TextView lblheader = customView.FindViewById<TextView>(Resource.Id.actionbar_textview);
                    TextView txtDetails = customView.FindViewById<TextView>(Resource.Id.txtmessage);
                    Button btncancel = customView.FindViewById<Button>(Resource.Id.btncancel);
                    Button btnok = customView.FindViewById<Button>(Resource.Id.btnok);



                    var alertDialog = alertDialogBuilder.Create();
                    // The cancel button is relabelled Ok and the real Ok button is hidden below,
                    // giving one button that resets and leaves.
                    btncancel.Text = "Ok";
                    btncancel.Click += (sender, e) =>
                    {
                        SimpleStorage.SetContext(Application.Context);
                        // Saving an empty EmergencyDetails clears the emergency id, so a new
                        // instance of this fragment finds no EcGuid and its service methods return
                        // at once.
                        SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
                        // The stored details are cleared before MainActivity starts so the next
                        // screen already reads them cleared.
                        DroidUtilities.StartActivity(context, typeof(MainActivity));
                        DroidUtilities.DismissAlertDialog(alertDialog);
                    };

                    btnok.Visibility = Android.Views.ViewStates.Gone;

                    lblheader.Text = title;
                    txtDetails.Text = message;
                    alertDialog.Show();
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowAlert", ex.Message, LogType.Exception);
            }
        }

        void setupSearchView()
        {
            // Not iconified keeps the box expanded; registering this instance routes text changes
            // to OnQueryTextChange, and the submit button is shown.
            this.searchView.SetIconifiedByDefault(false);
            this.searchView.SetOnQueryTextListener(this);
            this.searchView.SubmitButtonEnabled = true;
            this.searchView.QueryHint = "Search by name";
            

            // The SearchView's inner text field is reached by child position; if the AndroidX
            // SearchView layout changes, the casts yield null and the TextSize assignment below
            // throws.
            var searchEditText = (Android.Widget.AutoCompleteTextView)(((searchView.GetChildAt(0) as LinearLayout)?.
                                                               GetChildAt(2) as LinearLayout)?.GetChildAt(1) as LinearLayout)?.
                                                               GetChildAt(0);

            // Screen height in dp (pixels divided by density); the search text size is then about
            // 2% of it. A 1600 px screen at density 2.0 is 800 dp, giving text size 16.
            int heightPixels = (int)(Activity.Resources.DisplayMetrics.HeightPixels / Activity.Resources.DisplayMetrics.Density);
            searchEditText.TextSize = (int)(0.02051 * heightPixels);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, searchEditText);
        }
        /// <summary>
        /// Returns the list for whichever category was opened last; an empty list when no data has
        /// loaded or no category was chosen, so the search filter never sees null.
        /// </summary>
        List<CardHolderLocationDetails> GetOccupants()
        {
            List<CardHolderLocationDetails> visibleOccupants = null;
            if (virtualRoomResponse != null)
            {
                if (isFromSafe)
                {
                    visibleOccupants = virtualRoomResponse.SafeCardHolders;
                }
                else if (isFromNeedHelp)
                {
                    visibleOccupants = virtualRoomResponse.NeedHelpCardHolders;
                }
            }
            return visibleOccupants ?? new List<CardHolderLocationDetails>();
        }
        /// <summary>
        /// Posts to the UI thread because it is called from the timer thread and from the cached
        /// path in GetData.
        /// </summary>
        void SetData()
        {
            if (virtualRoomResponse != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        
                        // Each count is turned into text with Convert.ToString; the need-help,
                        // not-responded and safe counts come from the response rather than from
                        // the length of its lists.
                        txtNeedHelpCount.Text = Convert.ToString(virtualRoomResponse.NeedHelpCount);
                        txtNotRespondedCount.Text = Convert.ToString(virtualRoomResponse.NotRespondedCardHoldersCount);
                        txtSafeCount.Text = Convert.ToString(virtualRoomResponse.SafeCount);
                        txtOccupantCount.Text = Convert.ToString(virtualRoomResponse.TotalCheckins);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("SetData", ex.Message, LogType.Exception);
                    }
                });
            }
        }

        public bool OnQueryTextChange(string newText)
        {
            (Activity).RunOnUiThread(() =>
            {
                try
                {
                    // A null or empty query restores the whole list of the current category.
                    if (string.IsNullOrEmpty(newText))
                    {
                        // The field keeps the unsorted category list while the adapter gets it
                        // sorted by location, the same key LstView_ItemClick uses to map a tapped
                        // row back to an item.
                        lstCardHolderDetails = GetOccupants();
                        lstView.Adapter = new OccupantAdapater(this.Activity, lstCardHolderDetails.OrderBy(a => a.CardholderCurrentLocationDescription).ToList());
                    }
                    else
                    {
                        // Culture-aware, case-insensitive substring match on the name; a
                        // cardholder with a null name throws and the catch leaves the current
                        // adapter in place.
                        List<CardHolderLocationDetails> filtered = GetOccupants().Where(p => System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(p.CardHolderName, newText, System.Globalization.CompareOptions.IgnoreCase) >= 0).ToList();
                        // The field is set to the filtered list so a later item click resolves
                        // positions within the filtered rows.
                        lstCardHolderDetails = filtered;
                        lstView.Adapter = new OccupantAdapater(this.Activity, filtered.OrderBy(a => a.CardholderCurrentLocationDescription).ToList());
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OnQueryTextChange", ex.Message, LogType.Exception);
                }
            });
            // Returning true tells the SearchView that this listener handled the change itself.
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            // Returning false lets the SearchView handle submit itself; filtering already happens
            // on every text change.
            return false;
        }


    }
}
