/*
 * Shows occupant counts for one authorized building and lets the user pick another building from a
 * searchable list. On view creation, InitializeControls wires the views and starts SetDataAsync.
 * SetDataAsync loads the authorizer scope list off the UI thread, fills the building list and
 * selects a default building through SetBuildingDetails. SetBuildingDetails stores the chosen
 * building in instance and static fields and calls GetData, whose response SetSeenUnseenUsers
 * splits into seen and unseen card holders. Tapping a count hands the matching list to
 * CardHolderDirectoryFragment through Constants, and the public static fields expose the current
 * building IDs and the two panels.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using global::Android.Views.InputMethods;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;
using quabeRa.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AndroidX.AppCompat.Widget;
using Galdarix.Ble.DataContracts.Response;
using Constants = alraVo.Common.Constants;


namespace quabeRa.Fragments
{

    /// <summary>
    /// Registered as the SearchView's query listener in SetupSearchView, so typing in the building
    /// search calls back into this fragment.
    /// </summary>
    internal class CardHoldersStatusFragment : AndroidX.Fragment.App.Fragment, AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener
    {
        private TextView txtAllUsers, txtBuildingName, txtOccupantCount, txtSeenCount, txtUnseenCount, txtSeenUsers, txtUnseenUsers;
        private RelativeLayout rlbuildingName, rlOccupantNo, rlSeenUsers, rlUnseenUsers;
        private ListView buildingListView;
        /// <summary>
        /// Raw authorizer scope list from the last successful SetDataAsync, in server order; stays
        /// null until then.
        /// </summary>
        List<AuthorizerScope> BList;
        /// <summary>
        /// The list the building adapter currently shows: the full sorted list, or the
        /// search-filtered subset. Item click positions index into this list, so it must always be
        /// replaced together with the adapter.
        /// </summary>
        List<AuthorizerScope> lstAuthorizerScope = new List<AuthorizerScope>();
        AuthorizerScope building = new AuthorizerScope();
        /// <summary>
        /// Seen and unseen card holders for the selected building, rebuilt by SetSeenUnseenUsers
        /// and by GetData's failure branch.
        /// </summary>
        List<GetAllCardHolder> lstCardHolderSeen = new List<GetAllCardHolder>();
        List<GetAllCardHolder> lstCardHolderUnSeen = new List<GetAllCardHolder>();
        /// <summary>
        /// Last successful card holder response; GetData sets it back to null when a request fails.
        /// </summary>
        GetAllCardHolderResponse getAllCardHolderResponse = null;
        /// <summary>
        /// Instance copies of the selected IDs, used only by GetData's early-return guard; both
        /// stay 0 until SetBuildingDetails has run.
        /// </summary>
        private int enterpriseId, buildingId = 0;
        /// <summary>
        /// Comma-joined inst IDs of the selected building, sent with the card holder request.
        /// </summary>
        private string instId;
        /// <summary>
        /// Static, so its value carries over to the next instance: InitializeControls passes it to
        /// ShowHideBuildingList to decide which panel opens first.
        /// </summary>
        public static bool isShowBList = false;
        private AndroidX.AppCompat.Widget.SearchView buldingsearch_view;
        /// <summary>
        /// Static selected building and enterprise IDs used for the request. Because
        /// getAuthBuildingID keeps a non-zero buildID, a recreated fragment reselects the last
        /// chosen building.
        /// </summary>
        public static int buildID = 0;
        public static int entrID = 0;
        public static RelativeLayout rlCardHolder;
        public static RelativeLayout rlBulidngListLayout;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_CardHolderStatus, container, false);
            InitializeControls(view);

            ((CardHoldersActivity)this.Activity)._toolbarTitle.Text = "Directory";
            return view;
        }

        /// <summary>
        /// Sets the shared panel flag before the view exists, so the first InitializeControls opens
        /// either on the building list or on the counts.
        /// </summary>
        public CardHoldersStatusFragment(bool v)
        {
            try
            {
                isShowBList = v;
            }
            catch (Exception ex)
            {
                Log.Debug("CardHolderStatusFragment", "---CardHolderStatusFragment---" + ex.Message);
            }
        }

        public CardHoldersStatusFragment()
        {
        }

        /// <summary>
        /// Returning false lets the SearchView run its default submit action; filtering already
        /// happens as the text changes.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }

        /// <summary>
        /// Filters the building list on each change and returns true to mark the change handled. An
        /// empty query restores the full sorted list.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        if (string.IsNullOrEmpty(newText))
                        {
                            buildingListView.Adapter = new AuthorizeBuildingAdapter(Activity, Getbuildings());
                        }
                        else
                        {
                            // Case-insensitive substring match in the current culture. For
                            // example, "tow" matches a building named "North Tower". The filtered
                            // result replaces lstAuthorizerScope so that a clicked position maps
                            // to the building the user sees.
                            lstAuthorizerScope = Getbuildings().Where(p => CultureInfo.CurrentCulture.CompareInfo.IndexOf(p.BuildingName, newText, CompareOptions.IgnoreCase) >= 0).ToList();
                            buildingListView.Adapter = new AuthorizeBuildingAdapter(global::Android.App.Application.Context, lstAuthorizerScope);
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("OnQueryTextChange", ex.Message, LogType.Exception);
                    }
                });

                return true;
            }
            catch (Exception ex)
            {
                Log.Debug("CardHolderStatusFragment", "---OnQueryTextChange---" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Lookups and event wiring must finish before SetDataAsync, ShowHideBuildingList and
        /// SetupSearchView run, since those use the fields set here. A failure part way is logged,
        /// and the remaining setup is skipped.
        /// </summary>
        void InitializeControls(View view)
        {
            try
            {
                rlbuildingName = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_building);
                rlOccupantNo = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Occupant_No);
                rlSeenUsers = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Seen_users);
                rlUnseenUsers = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Unseen_users);

                rlCardHolder = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_CardHolder);
                rlBulidngListLayout = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_BuildingList);
                buildingListView = view.FindViewById<ListView>(Resource.Id.listViewCardHolder);
                buldingsearch_view = view.FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.building_searchView);

                txtBuildingName = view.FindViewById<TextView>(Resource.Id.textView_BuildingName);
                txtOccupantCount = view.FindViewById<TextView>(Resource.Id.textView_Occupant_No);
                txtAllUsers = view.FindViewById<TextView>(Resource.Id.all_users);
                txtSeenCount = view.FindViewById<TextView>(Resource.Id.Seen_Count);
                txtUnseenCount = view.FindViewById<TextView>(Resource.Id.Unseen_Count);
                txtSeenUsers = view.FindViewById<TextView>(Resource.Id.Seen_users);
                txtUnseenUsers = view.FindViewById<TextView>(Resource.Id.Unseen_users);

                rlOccupantNo.Click += RlOccupantNo_Click;
                rlSeenUsers.Click += RlSeenUsers_Click;
                rlUnseenUsers.Click += RlUnseenUsers_Click;
                rlbuildingName.Click += RlbuildingName_Click;
                buildingListView.ItemClick += BuildingListView_ItemClick;


                // Not awaited: the data loads in the background while the rest of the setup
                // continues, so the panel choice below is applied before any building is selected.
                SetDataAsync();
                ShowHideBuildingList(isShowBList);
                SetViewTypeFace();
                SetupSearchView();
            }
            catch (Exception ex)
            {
                var err = ex.Message;
                Log.Debug("CardHolderStatusFragment", "---InitializeControls---" + ex.Message);


            }
        }

        /// <summary>
        /// Passing building ID 0 makes SetBuildingDetails pick by position in lstAuthorizerScope,
        /// which holds the filtered list whenever a search is active.
        /// </summary>
        private void BuildingListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {

                    // Resets a static flag on the directory fragment before the building changes.
                    CardHolderDirectoryFragment.isBuildNameClicked = false;
                    OpenDefaultBuildingDetails(0, e.Position);
                    DismissKeyboard();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("BuildingListView_ItemClick", ex.Message, LogType.Exception);
                }
            });
        }

        private void RlbuildingName_Click(object sender, EventArgs e)
        {
            ShowHideBuildingList(true);
        }

        /// <summary>
        /// Each count handler skips navigation when its count text is "0". Otherwise it publishes
        /// its list through Constants.getAllCardHolderList before navigating. It then sets the flag
        /// so that this fragment's next view opens on the building list.
        /// </summary>
        private void RlUnseenUsers_Click(object sender, EventArgs e)
        {
            if (txtUnseenCount.Text == "0")
            {
                return;
            }
            Constants.getAllCardHolderList = lstCardHolderUnSeen;
            NavToDirectory(3);
            isShowBList = true;
        }

        private void RlSeenUsers_Click(object sender, EventArgs e)
        {
            if (txtSeenCount.Text == "0")
            {
                return;
            }
            Constants.getAllCardHolderList = lstCardHolderSeen;
            NavToDirectory(2);
            isShowBList = true;
        }

        private void RlOccupantNo_Click(object sender, EventArgs e)
        {
            if (txtOccupantCount.Text == "0")
            {
                return;
            }
            Constants.getAllCardHolderList = getAllCardHolderResponse.CardHolderList;
            NavToDirectory(1);
            isShowBList = true;
        }

        /// <summary>
        /// Constants.BNameFlag tells the directory fragment which list it received: 1 all
        /// occupants, 2 seen, 3 unseen, as set by the click handlers. The replace is added to the
        /// back stack so Back returns here. CommitAllowingStateLoss commits even after the activity
        /// state has been saved.
        /// </summary>
        void NavToDirectory(int i)
        {
            Constants.BNameFlag = i;
            ParentFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, new CardHolderDirectoryFragment()).AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "CardHolderDirectoryFragment")).CommitAllowingStateLoss();
        }

        /// <summary>
        /// Returns the static buildID if one is already set. Otherwise it returns
        /// DroidUtilities.BuildingIdForEmergency when that building is in the list, or 0, which
        /// makes SetBuildingDetails fall back to the first building in the sorted list. Example:
        /// the list holds IDs 4 and 9, the emergency ID is 9 and buildID is 0; buildID becomes 9.
        /// </summary>
        private int getAuthBuildingID(List<AuthorizerScope> BList)
        {
            int bID = DroidUtilities.BuildingIdForEmergency;
            AuthorizerScope authorizer = BList.Where(x => x.BuildingId == bID).FirstOrDefault();
            if (authorizer != null)
            {
                buildID = buildID == 0 ? authorizer.BuildingId : buildID;
            }
            return buildID;
        }

        /// <summary>
        /// Checks connectivity first, then site reachability, and shows an alert and stops on
        /// either failure. The service call runs on a worker thread, and all view and list updates
        /// are sent back to the UI thread.
        /// </summary>
        private async Task SetDataAsync()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {

                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.connection_alert_message), GetString(Resource.String.connection_alert_title));
                    });

                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {

                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.connection_alert_message), GetString(Resource.String.connection_alert_title));
                    });

                    return;
                }

                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);

                // Awaiting the worker task only waits for the call; the UI lambda it posts may
                // still be pending when the dialog is hidden on the next step.
                await Task.Factory.StartNew(() =>
                {
                    var AuthorizeScopeResponse = ServiceHelper.AuthorizerScope(global::Android.App.Application.Context);
                    if ((AuthorizeScopeResponse is not null) && (AuthorizeScopeResponse.Data is not null) && (AuthorizeScopeResponse.IsSuccess))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The order matters: Getbuildings must rebuild lstAuthorizerScope
                                // from BList before SetBuildingDetails looks up the building in
                                // it.
                                BList = AuthorizeScopeResponse.Data.AuthorizerScopeList;
                                buildingListView.Adapter = new AuthorizeBuildingAdapter(global::Android.App.Application.Context, Getbuildings());
                                SetBuildingDetails(0, getAuthBuildingID(BList));
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("SetDataAsync", ex.Message, LogType.Exception);
                            }
                        });
                    }
                });
                DroidUtilities.HideCurrentDialog(Activity);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                Log.Debug("CardHolderStatusFragment", "--SetDataAsync exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Loads card holders for the selected building. It does nothing until SetBuildingDetails
        /// has set both instance IDs to non-zero values, and it then runs the same network checks
        /// as SetDataAsync.
        /// </summary>
        public async Task GetData(string BuildingNumber)
        {
            try
            {


                if (enterpriseId == 0 || buildingId == 0)
                {
                    return;
                }

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {

                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.connection_alert_message), GetString(Resource.String.connection_alert_title));
                    });

                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {

                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.connection_alert_message), GetString(Resource.String.connection_alert_title));
                    });

                    return;
                }

                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);
                await Task.Factory.StartNew(() =>
                {
                    var request = new GetAllCardHolderRequest();
                    // The request takes the static IDs rather than the instance copies;
                    // SetBuildingDetails sets both pairs to the same values.
                    request.EnterpriseId = entrID;
                    request.BuildingId = buildID;
                    request.InstIds = instId;
                    request.BuildingNumber = BuildingNumber;
                    // Sends the device's local date, formatted as year-month-day, as the current
                    // date.
                    request.CurrentDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    var response = ServiceHelper.GetAllCardHolder(global::Android.App.Application.Context, request);

                    if ((response is not null) && response.IsSuccess && response.Data is not null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                getAllCardHolderResponse = response.Data;
                                SetSeenUnseenUsers(getAllCardHolderResponse);
                            }
                            catch (Exception ex)
                            {
                                StringBuilder logMsg = new StringBuilder();
                                logMsg.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                                logMsg.Append(ex.Message);
                                logMsg.Append(ex.StackTrace);

                                DroidUtilities.LogAnalytics("GetData", logMsg.ToString(), LogType.Exception);
                                DroidUtilities.HideCurrentDialog(Activity);
                            }
                        });
                    }
                    else
                    {
                        // On a failed or empty response, clears the previous building's data and
                        // zeroes all three counts so the click handlers cannot open stale lists.
                        Activity.RunOnUiThread(() =>
                        {
                            getAllCardHolderResponse = null;
                            lstCardHolderSeen = new List<GetAllCardHolder>();
                            lstCardHolderUnSeen = new List<GetAllCardHolder>();
                            txtOccupantCount.Text = txtSeenCount.Text = txtUnseenCount.Text = "0";
                            DroidUtilities.ShowAlertBox(Activity, "Directory", "Unable to load occupants for this building.");
                        });
                    }
                    DroidUtilities.HideCurrentDialog(Activity);
                });

            }
            catch (Exception ex)
            {
                StringBuilder logMsg = new StringBuilder();
                logMsg.Append("Occupant status error with date: " + DateTime.UtcNow.ToString());
                logMsg.Append(ex.Message);
                logMsg.Append(ex.StackTrace);

                DroidUtilities.LogAnalytics("GetData", logMsg.ToString(), LogType.Exception);
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        /// <summary>
        /// Seen holders are those whose CardHolderId appears in CardIdList; unseen holders are the
        /// rest. Example: holders 1, 2 and 3 with CardIdList [2, 5] give seen [2] and unseen [1,
        /// 3], so the counts show 3, 1 and 2. ID 5 has no holder and is ignored.
        /// </summary>
        private void SetSeenUnseenUsers(GetAllCardHolderResponse getAllCardHolderResponse)
        {
            try
            {
                if (getAllCardHolderResponse.CardHolderList == null)
                {
                    lstCardHolderSeen = new List<GetAllCardHolder>();
                    lstCardHolderUnSeen = new List<GetAllCardHolder>();
                    txtOccupantCount.Text = txtSeenCount.Text = txtUnseenCount.Text = "0";
                    return;
                }
                // An inner join, so an ID repeated in CardIdList yields that holder more than once
                // in the seen list and count.
                var filteredCardHolder = getAllCardHolderResponse.CardHolderList.Join(
                                getAllCardHolderResponse.CardIdList ?? Enumerable.Empty<int>(),
                                item => item.CardHolderId,
                                id => id,
                                (item, id) => item).ToList();

                lstCardHolderSeen = filteredCardHolder;
                // Except is a distinct set difference by the type's equality. With a null
                // CardIdList, every holder is unseen and the response list itself is used.
                lstCardHolderUnSeen = getAllCardHolderResponse.CardIdList != null ? getAllCardHolderResponse.CardHolderList.Except(lstCardHolderSeen).ToList() : getAllCardHolderResponse.CardHolderList;

                txtOccupantCount.Text = getAllCardHolderResponse.CardHolderList.Count().ToString();
                txtSeenCount.Text = lstCardHolderSeen.Count().ToString() ?? "0";
                txtUnseenCount.Text = lstCardHolderUnSeen.Count().ToString() ?? "0";
            }
            catch (Exception ex)
            {
                var err = ex.Message;
                DroidUtilities.LogAnalytics("SetSeenUnseenUsers", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Switches back to the counts panel before loading, so the user sees the selected
        /// building's figures fill in.
        /// </summary>
        private void OpenDefaultBuildingDetails(int buildingId, int position = 0)
        {
            ShowHideBuildingList(false);
            SetBuildingDetails(position, buildingId);
        }

        /// <summary>
        /// Chooses the building by ID when buildingId is non-zero, and by list position otherwise.
        /// It then sets both ID pairs, the inst IDs and the shared building name before awaiting
        /// GetData. The enterprise ID comes from local storage, with 0 as the default, and an
        /// enterprise ID of 0 makes GetData return without a request.
        /// </summary>
        private async void SetBuildingDetails(int position, int buildingId = 0)
        {
            try
            {
                var authorizerList = lstAuthorizerScope;
                if (buildingId == 0)
                {
                    building = authorizerList.ElementAtOrDefault(position);
                }
                else
                {
                    building = authorizerList.FirstOrDefault(a => a.BuildingId == buildingId);
                }
                this.buildingId = buildID = building.BuildingId;
                entrID = enterpriseId = global::PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                instId = string.Join(",", building.InstIdList).Trim();
                txtBuildingName.Text = Constants.bName = building.BuildingName;
                await GetData(building.BuildingNumber);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                DroidUtilities.LogAnalytics("SetBuildingDetails", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Applies the medium font to the occupant count text.
        /// </summary>
        void SetViewTypeFace()
        {
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
            DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, txtOccupantCount);
        }

        /// <summary>
        /// Shows the search field expanded instead of as an icon, with a submit button.
        /// </summary>
        private void SetupSearchView()
        {
            buldingsearch_view.SetIconifiedByDefault(false);
            buldingsearch_view.SetOnQueryTextListener(this);
            buldingsearch_view.SubmitButtonEnabled = true;
            buldingsearch_view.QueryHint = "Search by building";
        }

        /// <summary>
        /// Switches between the counts panel and the building list, updates the toolbar title and
        /// keeps the static flag in step. Opening the list clears any earlier query without firing
        /// a text change, then focuses the search field.
        /// </summary>
        private void ShowHideBuildingList(bool isBLIst = false)
        {
            if (isBLIst)
            {
                rlCardHolder.Visibility = ViewStates.Gone;
                rlBulidngListLayout.Visibility = ViewStates.Visible;
                ((CardHoldersActivity)this.Activity)._toolbarTitle.Text = "Select Building";
                isShowBList = true;
                buldingsearch_view.SetQuery(string.Empty, false);
                buldingsearch_view.RequestFocus();
                buldingsearch_view.RequestFocusFromTouch();
            }
            else
            {
                rlCardHolder.Visibility = ViewStates.Visible;
                rlBulidngListLayout.Visibility = ViewStates.Gone;
                ((CardHoldersActivity)this.Activity)._toolbarTitle.Text = "Directory";
                isShowBList = false;
            }
        }

        /// <summary>
        /// Returns the authorizer scope list as loaded, unsorted, or a new empty list before the
        /// first load.
        /// </summary>
        public List<AuthorizerScope> AllCardHolders
        {
            get
            {
                if (BList == null)
                {
                    return new List<AuthorizerScope>();
                }
                else
                {
                    return BList;
                }
            }
        }

        /// <summary>
        /// Rebuilds lstAuthorizerScope as BList sorted by building name, which drops any search
        /// filter. Before BList loads, it returns the current list.
        /// </summary>
        private List<AuthorizerScope> Getbuildings()
        {
            if (BList != null)
            {
                lstAuthorizerScope = BList.OrderBy(a => a.BuildingName).ToList();
            }
            return lstAuthorizerScope ?? new List<AuthorizerScope>();
        }

        /// <summary>
        /// Shows the soft keyboard for the focused view, or for the search field when nothing has
        /// focus.
        /// </summary>
        public void ShowKeyboard()
        {
            View view = Activity.CurrentFocus ?? buldingsearch_view;
            InputMethodManager imm = Application.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            imm.ShowSoftInput(view, ShowFlags.Forced);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);

        }

        /// <summary>
        /// Hides the keyboard only when a view has focus, since the window token comes from that
        /// view.
        /// </summary>
        private void DismissKeyboard()
        {
            try
            {
                View view = Activity.CurrentFocus;
                if (view != null)
                {
                    InputMethodManager imm = Application.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {
                Log.Debug("CardHolderStatusFragment", "---DismissKeyboard---" + ex.Message);
            }
        }
    }


}
