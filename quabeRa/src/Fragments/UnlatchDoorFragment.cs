/*
 * Runs the remote-unlock screen. It lists the doors and elevators in buildings near the user,
 * grouped by floor with a recent-doors group first, and adds a favourites tab and an elevators
 * tab. Fused location fixes drive the data flow: OnLocationUpdate asks IsLocationChanged whether
 * the set of nearby buildings differs, and only then does GetDoors rebuild Doors, favDoors,
 * elevatorsDoors and the floor groups from stored reader details. The flat RecyclerView adapter
 * shows favourites or elevators, while the expandable list shows the floor groups after SearchData
 * or FnExpGetListData filters them. Favourite toggles reach the server first and are then mirrored
 * into the shared lists and storage. An unlock goes through a fingerprint or PIN dialog, then a
 * server call, then a four-second unlocked tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;
using Xamarin.Essentials;
using Android.App;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using LocationManager = Android.Locations.LocationManager;
using AlertDialog = Android.App.AlertDialog;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using quabeRa.Activities;
using quabeRa.Adapters;
using alraVo.Common;

using  Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using quabeRa.Helper;
using quabeRa.Model;

using OxyPlot.Axes;

using PerpetualEngine.Storage;
using Exception = System.Exception;
using AndroidX.AppCompat.App;
using AndroidX.Preference;
using Android.Content;
using AndroidX.Core.Content;
using System.Threading.Tasks;

namespace quabeRa.Fragments
{
    public class UnlatchDoorFragment : AndroidX.Fragment.App.Fragment, quabeRa.Helper.ILocationUpdate,SearchView.IOnQueryTextListener
    {
        /// <summary>
        /// The numeric values are None=0, Favorite=1, Doors=2 and Elevator=3. They match the
        /// numbers SetVisiblityOfTab accepts, and GetDoors relies on that when it casts currentTab
        /// to int after a refresh.
        /// </summary>
        public enum CurrentTab             
        { None, Favorite, Doors, Elevator }

        /// <summary>
        /// Holds every door near the user, one UnlatchDoors per filtered reader, and GetDoors
        /// rebuilds it. favDoors, elevatorsDoors and the floor groups are all filled from this list
        /// and hold the same instances, so changing a door object here changes it in every list and
        /// adapter.
        /// </summary>
        public List<UnlatchDoors> Doors;
        /// <summary>
        /// After GetDoors this is the same list instance as Doors. AddDeleteFavorites looks up the
        /// toggled reader here, so only doors from the last rebuild can be toggled.
        /// </summary>
        public List<UnlatchDoors> filterDoors;
        /// <summary>
        /// Favourite doors in the order of favDoorsID. The flat adapter shows them on the Favorites
        /// tab, and SwipeDeleteClick_Swiped indexes them by row position.
        /// </summary>
        public List<UnlatchDoors> favDoors;
        /// <summary>
        /// Doors whose reader type isElevator accepts. The flat adapter shows them on the Elevators
        /// tab.
        /// </summary>
        public List<UnlatchDoors> elevatorsDoors;
        /// <summary>
        /// Reader IDs of favourites, loaded from storage in OnCreateView. They are written back
        /// only after a server-confirmed toggle in AddDeleteFavorites.
        /// </summary>
        private List<int> favDoorsID;
        /// <summary>
        /// Holds up to three non-elevator reader IDs of recently unlocked doors, newest first. It
        /// is persisted under the recent-doors key after each successful unlock.
        /// </summary>
        List<int> recentDoorsID = new List<int>();
        /// <summary>
        /// Static, so every instance shares it. Each tab switch clears it, and only
        /// ElevatorDoorSelection sets it true. AddDeleteFavorites reads it to decide whether the
        /// flat adapter may be pointed at favourites.
        /// </summary>
        public static bool isElev = false;
        /// <summary>
        /// Static flag set to true when an unlock flow starts from this fragment. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool isFromRemoteUnlockFragment = false;

        /// <summary>
        /// The selected tab. It starts as None and is read when a refresh rebuilds the list, when
        /// the fragment resumes, when a favourite is swiped or removed, and when a tile is updated.
        /// </summary>
        public CurrentTab currentTab;
        private FusedLocationProviderClient fusedLocationProviderClient;
        public ProgressBar progressBar;
        private FingerPrintInfo fingerPrintInfo;
        private TapRdrWithPINFragment tapRdrWithPINFragment;
        private BleReaderDetails bleReaderDetails;
        /// <summary>
        /// Building locations loaded from storage. IsLocationChanged measures each location fix
        /// against them.
        /// </summary>
        private List<BuildingLocations> buildingLocations;
        /// <summary>
        /// Reader details for nearby buildings only, sorted by description. UnlatchDoors_Click
        /// resolves a tapped reader ID against this list, so only readers kept by the last GetDoors
        /// can start an unlock.
        /// </summary>
        private List<BleReaderDetails> readers;

        // widget
        private ImageView btnRefresh;
        private RecyclerView unlatchDoorContainer;
        private RecyclerView.LayoutManager layoutManager;
        private RelativeLayout rlListLayout;
        private LinearLayout NoFavourites;
        private TextView addFavourite, addFavouriteText;
        private RelativeLayout rlDoorListLayout;
        private RelativeLayout rlSearch;
        private RelativeLayout rlHeaderLayout;
        private ExpandableListView listFavElev;
        private UnlatchDoorsWithHeaderAdapter listAdapter;
        /// <summary>
        /// Source groups for the expandable list: an optional "Recent Doors" group first, then one
        /// group per floor description. SearchData and FnExpGetListData derive searchItems from it.
        /// </summary>
        List<GroupItem<UnlatchDoors>> listChildUnlatchDoors;
        /// <summary>
        /// The groups currently bound to the expandable list. Group positions in the list's click
        /// and expand calls index into this list.
        /// </summary>
        private List<GroupItem<UnlatchDoors>> searchItems;
        private FusedLocationProviderCallback fusedLocationProviderCallback;
        /// <summary>
        /// Guards against registering the location callback twice, or removing it when it is not
        /// registered. It is read and written only inside blocks posted to the main looper.
        /// </summary>
        private bool isRequestingLocationUpdates = false;
        private Button btnFav, btnDoor, btnElevators;
        private View vFav, vDoors, vElevators;
        /// <summary>
        /// Building IDs near the user from the last fix that counted as a change. It starts empty,
        /// so GetDoors filters every reader out until a fix finds a building.
        /// </summary>
        public List<int> bldgdNearUser = new List<int>();
        private AlertDialog alertDialog;
        private static readonly object locationLocker = new object();
        private LocationRequest mLocationRequest;
        /// <summary>
        /// Location update interval in milliseconds: a fix about every 10 seconds.
        /// </summary>
        private const int SET_INTERVAL = 10000;
        /// <summary>
        /// Fastest accepted update interval in milliseconds: 4 seconds.
        /// </summary>
        private const int FASTEST_INTERVAL = 4000;
       
        /// <summary>
        /// Lifetime of a location request in milliseconds: 600000 ms is 10 minutes. After that the
        /// provider stops sending fixes until a new request is made.
        /// </summary>
        private const int EXPIRATION_DURATION = 600000;
        AndroidX.Fragment.App.DialogFragment dialogFragment;
        TextView lblInitiatingAlert1;
        private TextView favDoortext;
        public SearchView searchView;
        /// <summary>
        /// Set by the refresh button. After it is set, GetDoors keeps the current tab instead of
        /// choosing Favorites or Doors by whether favourites exist.
        /// </summary>
        private bool isRefreshed;
        /// <summary>
        /// The out-of-range alert shown by GetDoors. It is kept so that a later rebuild that finds
        /// readers can dismiss it.
        /// </summary>
        AlertDialog ReaderRangeAlertDialog;
        private Toolbar toolbarHeader;


        public UnlatchAdapter unlatchAdapter { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Sets up the host activity's toolbar and footer for this screen before the layout is
            // inflated.
            MainActivity.SetLightBg(true);
            MainActivity.Footervisibility(false);
            MainActivity.SetIconToolbar(2);
            MainActivity.Toolbarcolor(false);
            ((MainActivity)Activity)._textview.Text = "Remote Unlock";

            // The lists are created before any location fix arrives, so searches and clicks that
            // come early find empty lists instead of null.
            Doors = new List<UnlatchDoors>();
            listChildUnlatchDoors = new List<GroupItem<UnlatchDoors>>();
            searchItems = new List<GroupItem<UnlatchDoors>>();
            View view = inflater.Inflate(Resource.Layout.UnlatchDoorsLayout, container, false);
            HasOptionsMenu = true;
            // SimpleStorage needs a context before the favourite and recent IDs are read below.
            SimpleStorage.SetContext(Application.Context);

            lblInitiatingAlert1 = view.FindViewById<TextView>(Resource.Id.lblInitiatingAlert1);
            btnRefresh = view.FindViewById<ImageView>(Resource.Id.btnRefresh);
            btnRefresh.Click += BtnRefresh_Click;
            rlSearch = view.FindViewById<RelativeLayout>(Resource.Id.rlSearch);
            rlHeaderLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlHeaderLayout);
            searchView = view.FindViewById<SearchView>(Resource.Id.unlatch_search_view);
            // Reaches the search text field by child position inside the SearchView's own layout:
            // child 0, its child 2, that view's child 1, then child 0 as the text view. If the
            // layout nests differently, the `as` casts give null or the final cast throws, and
            // OnCreateView fails. setupSearchView walks the same path.
            var txtSearch = ((searchView.GetChildAt(0) as ViewGroup).GetChildAt(2)
                as ViewGroup).GetChildAt(1) as ViewGroup;
            var searchTextView = ((AutoCompleteTextView)txtSearch.GetChildAt(0));
            searchTextView.SetTextColor(Android.Graphics.Color.Black);
            searchView.FindViewById(Resource.Id.search_plate)?.SetBackgroundColor(Color.Transparent);
           
            rlListLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlListLayout);
            NoFavourites = view.FindViewById<LinearLayout>(Resource.Id.NoFavourites);
            addFavourite = view.FindViewById<TextView>(Resource.Id.btnAddFavourite);
            addFavouriteText = view.FindViewById<TextView>(Resource.Id.addFavoriteText);
            progressBar = (ProgressBar)view.FindViewById(Resource.Id.progressBar);
            favDoors = new List<UnlatchDoors>();
            elevatorsDoors = new List<UnlatchDoors>();

            rlDoorListLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlDoorListLayout);
            listFavElev = view.FindViewById<ExpandableListView>(Resource.Id.listFavElev);
            btnFav = view.FindViewById<Button>(Resource.Id.btnFav);
            btnDoor = view.FindViewById<Button>(Resource.Id.btnDoor);
            btnElevators = view.FindViewById<Button>(Resource.Id.btnElevators);
            vFav = view.FindViewById<View>(Resource.Id.viewFav);
            vDoors = view.FindViewById<View>(Resource.Id.viewDoor);
            vElevators = view.FindViewById<View>(Resource.Id.viewElevator);

            listFavElev.SmoothScrollbarEnabled = true;

            // Both ID lists default to empty when nothing is stored, so a first run starts with no
            // favourites and no recent doors.
            favDoorsID = SimpleStorage.EditGroup("MkMobileStorage").Get("FavoriteDoorsPreference", new List<int>());
            recentDoorsID = SimpleStorage.EditGroup("MkMobileStorage").Get("RecentDoorsPreference", new List<int>());

            List<string> requiredPermissions = new List<string>()
            {
                Android.Manifest.Permission.AccessCoarseLocation,
                Android.Manifest.Permission.AccessFineLocation
            };
            ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get("PermissionsSimpleStorage", new PermissionsSimpleStorage());

            bool shouldShowRequestPermissionRationale = ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation)
                || ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation);

            // The double negation reduces to: a rationale is due, OR the stored flag says the
            // location popup has not been shown yet. Only in that case, and only without
            // foreground location permission, is the permission popup raised. Once the popup has
            // been shown and the system wants no rationale, the screen asks nothing.
            if (!(!shouldShowRequestPermissionRationale && ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown))
            {
                if (!PermissionHelper.HasForegroundLocationPermission())
                    PermissionHelper.PermissionPopup(Activity, PermissionRequestCode.PermissionRequestForLocation, requiredPermissions, this, string.Empty);
            }

            unlatchDoorContainer = view.FindViewById<RecyclerView>(Resource.Id.recycler_unlatch_doors);
            layoutManager = new LinearLayoutManager(Activity);
            unlatchDoorContainer.SetLayoutManager(layoutManager);

            // The flat adapter starts empty. SetVisiblityOfTab, AddDeleteFavorites, GetSetLocation
            // and OnLocationUpdate later point it at favDoors or elevatorsDoors.
            unlatchAdapter = new UnlatchAdapter(Android.App.Application.Context, new List<UnlatchDoors>(), unlatchDoorContainer);
            unlatchAdapter.LockClick += UnlatchDoors_Click;
            unlatchDoorContainer.SetAdapter(unlatchAdapter);
            // Swipes on the flat list go to SwipeDeleteClick_Swiped. That handler removes a
            // favourite only on the Favorites tab and otherwise just redraws the row.
            var swipeHandler = new SwipeToDeleteCallback(Activity);
            swipeHandler.SwipeDeleteClick += SwipeDeleteClick_Swiped;
            var itemTouchHelper = new ItemTouchHelper(swipeHandler);
            itemTouchHelper.AttachToRecyclerView(unlatchDoorContainer);

            // The expandable adapter also starts empty, and FnExpGetListData or SearchData fills
            // it with searchItems. Its lock and star clicks share the handlers of the flat
            // adapter.
            listAdapter = new UnlatchDoorsWithHeaderAdapter(Activity, new List<GroupItem<UnlatchDoors>>());
            listAdapter.LockClick += UnlatchDoors_Click;
            listAdapter.StarClick += ListAdapter_FavStarClick;

            addFavourite.Click += AddFavourite_Click;
            listFavElev.SetAdapter(listAdapter);
            FnExpClickEvents();
            setupSearchView();
            SetViewTypeFace();
            // dpHeight is the screen height in density-independent pixels. For example, 2400 px at
            // density 3 gives 800, so the title size becomes (int)(0.02560 * 800) = (int)20.48 =
            // 20.
            var pxHeight = this.Resources.DisplayMetrics.HeightPixels;
            var dpHeight = (int)(pxHeight / this.Resources.DisplayMetrics.Density);

            ((MainActivity)Activity)._textview.TextSize = (int)(0.02560 * dpHeight);
            // The callback gets this fragment as its ILocationUpdate target, which is how fixes
            // reach OnLocationUpdate.
            fusedLocationProviderCallback = new FusedLocationProviderCallback(Activity, this);

            // Without Google Play Services the client stays null. The null-conditional calls in
            // startLocationUpdates and stopLocationUpdates then register and remove nothing.
            if (IsGooglePlayServicesInstalled())
            {
                fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(Activity);
            }

           
            return view;
        }
        /// <summary>
        /// Returns true only for ConnectionResult.Success. For any other result it logs the error
        /// text when the problem is user-resolvable, then returns false without showing anything to
        /// the user.
        /// </summary>
        private bool IsGooglePlayServicesInstalled()
        {
            var queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Activity);
            if (queryResult == ConnectionResult.Success)
            {
                DroidUtilities.LogAnalytics(nameof(IsGooglePlayServicesInstalled),
                                        $"Google Play Services is installed on this device.",
                                        LogType.Info);

                return true;
            }

            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                DroidUtilities.LogAnalytics(nameof(IsGooglePlayServicesInstalled),
                                       $"There is a problem with Google Play Services on this device: {queryResult} - {errorString}",
                                       LogType.Info);
            }
            return false;
        }

        /// <summary>
        /// The tab buttons route through SetVisiblityOfTab with 1, 2 or 3. Group clicks on the
        /// expandable list get accordion handling.
        /// </summary>
        private void FnExpClickEvents()
        {
            btnFav.Click += (s, e) =>
            {
                SetVisiblityOfTab(1);
            };
            btnDoor.Click += (s, e) =>
            {
                SetVisiblityOfTab(2);
            };
            btnElevators.Click += (s, e) =>
            {
                SetVisiblityOfTab(3);
            };
            listFavElev.Clickable = true;
            listFavElev.GroupClick += ListFavElev_GroupClick;           

        }

        /// <summary>
        /// Makes the expandable list an accordion. Tapping an open group closes it, and tapping a
        /// closed group first collapses every other group, so after an expand the tapped group is
        /// the only one open. Dismissing the keyboard and taking focus pulls focus out of the
        /// search field.
        /// </summary>
        private void ListFavElev_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            DismissKeyboard();
            listFavElev.RequestFocus();
            if (listFavElev.IsGroupExpanded(e.GroupPosition))
            {
                listFavElev.CollapseGroup(e.GroupPosition);
            }
            else
            {
                // The loop is bounded by searchItems.Count because those are the groups currently
                // bound to the adapter.
                for (int i = 0; i < searchItems.Count; i++)
                {
                    if (i != e.GroupPosition)
                        listFavElev.CollapseGroup(i);
                }
                listFavElev.ExpandGroup(e.GroupPosition);
            }
        }

        /// <summary>
        /// The position is taken as an index into favDoors and is used only on the favourites tab.
        /// Out-of-range positions and null entries are ignored, not thrown.
        /// </summary>
        public async void SwipeDeleteClick_Swiped(int position)
        {
            try
            {
                // On other tabs the swipe only asks the adapter to redraw that row, which brings
                // the swiped item back into view instead of removing anything.
                if (currentTab != CurrentTab.Favorite)
                {
                    unlatchAdapter?.NotifyItemChanged(position);
                    return;
                }
                // The swipe position indexes favDoors, so a position past its end ends the handler
                // quietly.
                if (favDoors == null || favDoors.Count <= position)
                {
                    return;
                }

                UnlatchDoors favItem = favDoors[position];
                if (favItem == null)
                {
                    return;
                }

                // The door is already a favourite, so AddDeleteFavorites sends a Delete and
                // removes the row once the server answers.
                await AddDeleteFavorites(favItem.ReaderId);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("UnlatchDoorFragment", "---SwipeDeleteClick_Swiped---" + ex.Message);
            }
        }


        /// <summary>
        /// The star on either adapter toggles the favourite state. The async void wrapper lets the
        /// awaited toggle serve as an event handler.
        /// </summary>
        public async void ListAdapter_FavStarClick(int readerId)
        {
            await AddDeleteFavorites(readerId);
        }

        /// <summary>
        /// Toggles a reader's favourite state. The server is asked first, and the local lists
        /// change only after a non-null response from an active account. Connectivity is checked in
        /// two steps, device network and then site reachability, and a failure at either step shows
        /// the no-network alert and sends nothing.
        /// </summary>
        public async Task AddDeleteFavorites(int readerId)
        {
            try
            {
                DismissKeyboard();
                SimpleStorage.SetContext(Application.Context);
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity,
                        EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                        GetString(Resource.String.error_no_network));
                    return;
                }
                else if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity,
                        EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                        GetString(Resource.String.error_no_network));

                    return;
                }
                // The reader must be in filterDoors, that is, among the doors built by the last
                // GetDoors. Otherwise the toggle ends without a request or a message.
                var tempItem = filterDoors.Where(x => x.ReaderId == readerId).FirstOrDefault();
                if (tempItem == null)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                List<UserPreferences> userPreferences = new List<UserPreferences>();
                // The single preference carries the reader ID. It asks for Delete when the door is
                // already a favourite and Add otherwise, so one call serves both directions of the
                // star.
                userPreferences.Add(new UserPreferences
                {
                    ID = 14,
                    Name = "FavoriteDoor",
                    OperationType = tempItem.IsFav ? Galdarix.Ble.DataContracts.OperationType.Delete : Galdarix.Ble.DataContracts.OperationType.Add,
                    Value = tempItem.ReaderId
                });

                // The loading dialog gets a 10-second limit. The background task hides it as soon
                // as the service call returns, before the response is checked.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                // The blocking SaveUserPreferences call runs on a worker thread. Every view and
                // list change that follows is posted back with RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    var response = ServiceHelper.SaveUserPreferences(Application.Context, new SetPreferencesRequest() { UserPreferences = userPreferences });
                    DroidUtilities.HideCurrentDialog(Activity);
                    // A null response ends the toggle silently, with no local change and no
                    // message.
                    if (response == null)
                    {
                        return;
                    }
                    // A suspended or deactivated account gets the server's message, or a fixed
                    // text when that message is empty, and its local favourites stay as they were.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        this.Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity,
                                    EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                                    (!string.IsNullOrEmpty(response.Message)) ? response.Message :
                                    "Your account is no longer active, please contact your authorizer for more information."));
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(nameof(AddDeleteFavorites), ex.Message, LogType.Exception);
                            }
                        });

                        return;
                    }
                    else
                    {
                        this.Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Adding marks the door in favDoors, favDoorsID and Doors. Unless
                                // the Elevators tab is selected, the flat adapter is pointed at
                                // favDoors and told that the new row is the last one.
                                if (!tempItem.IsFav)
                                {
                                    tempItem.IsFav = true;
                                    favDoors.Add(tempItem);
                                    favDoorsID.Add(tempItem.ReaderId);
                                    Doors.Where(x => x.ReaderId == readerId).FirstOrDefault().IsFav = true;
                                    if (!isElev)
                                    {
                                        unlatchAdapter.UnlatchDoors = favDoors;
                                        unlatchAdapter.NotifyItemInserted(favDoors.Count - 1);
                                        unlatchAdapter.NotifyDataSetChanged();
                                    }
                                    listChildUnlatchDoors.Select(x => x.ChildItems.Find(y => y.ReaderId == readerId).IsFav = true);
                                }
                                else
                                {
                                    // Removing looks up the door's index in favDoors so the flat
                                    // adapter can animate that row away when the Favorites tab is
                                    // showing.
                                    tempItem.IsFav = false;
                                    int i = favDoors.IndexOf(tempItem);
                                    favDoors?.RemoveAt(i);
                                    favDoorsID?.Remove(tempItem.ReaderId);
                                    if (currentTab == CurrentTab.Favorite)
                                    {
                                        unlatchAdapter.UnlatchDoors = favDoors;
                                        unlatchAdapter.NotifyItemRemoved(i);
                                        unlatchAdapter.NotifyDataSetChanged();
                                    }

                                    Doors.Find(x => x.ReaderId == readerId).IsFav = false;
                                    listChildUnlatchDoors.Select(x => x.ChildItems.Find(y => y.ReaderId == readerId).IsFav = false);
                                }
                                // The ID list is persisted only after a server-confirmed change,
                                // so storage follows the server's answer.
                                SimpleStorage.EditGroup("MkMobileStorage").Put("FavoriteDoorsPreference", favDoorsID);
                                listAdapter.NotifyDataSetChanged();
                                unlatchAdapter.NotifyDataSetChanged();

                                // When the last favourite is removed while the Favorites tab is
                                // showing, the screen moves to the Doors tab instead of staying on
                                // an empty list.
                                if (favDoors.Count == 0 && currentTab == CurrentTab.Favorite)
                                {
                                    SetVisiblityOfTab(2);
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(nameof(AddDeleteFavorites), ex.Message, LogType.Exception);
                            }
                        });
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception thrown while the request is prepared or awaited hides the loading
                // dialog, so the spinner does not stay for its full 10 seconds.
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("UnlatchDoorFragment", "--AddDeleteFavourites exception--" + e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the visible groups from listChildUnlatchDoors without any text filter and binds
        /// them to the expandable adapter. SearchData calls it for an empty query, and
        /// OnLocationUpdate calls it after a rebuild.
        /// </summary>
        public void FnExpGetListData()
        {
            try
            {
                if (listChildUnlatchDoors == null) { return; }

                // The new GroupItem objects share the child lists of the source groups, so door
                // changes appear in both. Groups with no doors, such as a floor holding only
                // elevators, are dropped.
                searchItems = listChildUnlatchDoors.Select(x =>
                                         new GroupItem<UnlatchDoors>()
                                         {
                                             Name = x.Name,
                                             ChildItems = x.ChildItems
                                         }).Where(x => x.ChildItems.Count > 0).ToList();
                listAdapter.ListDataChild = searchItems;
                listAdapter.NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(FnExpGetListData), e.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// visiblity of tab according to tab is selected
        /// </summary>
        /// <param name="i">1 for Fav tab
        /// 2 for doors tab
        /// 3 for elevators tab
        /// </param>
       
        private void SetVisiblityOfTab(int i)
        {
            // The body is posted to the UI thread so callers on any thread can use it. When the
            // caller is already on the UI thread, the block runs at once.
            Activity?.RunOnUiThread(() =>
            {
                try
                {
                    // Each switch starts from the default tab look and clears isElev. Only the
                    // chosen selection method then changes them.
                    DefaultStateOfTabs();
                    isElev = false;
                    rlHeaderLayout.Visibility = ViewStates.Visible;
                    switch (i)
                    {
                        case 1:
                            FavDoorSelection();
                            unlatchAdapter.UnlatchDoors = favDoors ?? new List<UnlatchDoors>();
                            // Removing the handler before adding it keeps exactly one StarClick
                            // subscription, however often the tab is chosen.
                            unlatchAdapter.StarClick -= ListAdapter_FavStarClick;
                            unlatchAdapter.StarClick += ListAdapter_FavStarClick;
                            unlatchAdapter.NotifyDataSetChanged();
                            break;
                        // The Doors tab shows the expandable list, so the flat adapter keeps
                        // whatever data it had.
                        case 2:
                            DoorSelection();
                            break;
                        case 3:
                            ElevatorDoorSelection();
                            unlatchAdapter.UnlatchDoors = elevatorsDoors;
                            unlatchAdapter.StarClick -= ListAdapter_FavStarClick;
                            unlatchAdapter.StarClick += ListAdapter_FavStarClick;
                            unlatchAdapter.NotifyDataSetChanged();
                            break;
                    }
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics(nameof(SetVisiblityOfTab), e.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Show elevator view with elevator tab selected
        /// </summary>
        private void ElevatorDoorSelection()
        {
            // Shows the flat list with elevators and hides the floor list and the search box. It
            // also sets isElev, which AddDeleteFavorites reads.
            currentTab = CurrentTab.Elevator;
            rlListLayout.Visibility = ViewStates.Visible;
            rlDoorListLayout.Visibility = ViewStates.Gone;
            rlSearch.Visibility = ViewStates.Gone;
            vElevators.Visibility = ViewStates.Visible;
            lblInitiatingAlert1.Text = "Tap to enable elevator floor selection";
            vDoors.Visibility = ViewStates.Invisible;
            btnDoor.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_unselected)));
            btnElevators.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_selected)));
            isElev = true;
            NoFavourites.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The add-favourite prompt leads to the Doors tab, where the stars on the floor list add
        /// favourites. It calls DoorSelection directly, outside the UI-thread wrapper of
        /// SetVisiblityOfTab.
        /// </summary>
        private void AddFavourite_Click(object sender, EventArgs e)
        {
            DoorSelection();
        }

        /// <summary>
        /// Show list view with the door selected
        /// </summary>
        private void DoorSelection()
        {
            // Shows the floor list and the search box and hides the flat list and the
            // no-favourites panel. currentTab becomes Doors.
            currentTab = CurrentTab.Doors;
            rlListLayout.Visibility = ViewStates.Gone;
            rlDoorListLayout.Visibility = ViewStates.Visible;
            rlSearch.Visibility = ViewStates.Visible;
            vDoors.Visibility = ViewStates.Visible;
            lblInitiatingAlert1.Text = "Tap on the icon to unlock door";
            btnDoor.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_selected)));
            NoFavourites.Visibility = ViewStates.Gone;
            vFav.Visibility = ViewStates.Gone;
            vElevators.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Show favourit list according with fav door tab selected
        /// </summary>
        private void FavDoorSelection()
        {
            // Shows the flat list for favourites and hides the header and search. The empty-state
            // panel appears only when favDoors is empty; hiding it again is left to DoorSelection
            // and ElevatorDoorSelection.
            currentTab = CurrentTab.Favorite;
            rlListLayout.Visibility = ViewStates.Visible;
            rlDoorListLayout.Visibility = ViewStates.Gone;
            rlSearch.Visibility = ViewStates.Gone;
            vFav.Visibility = ViewStates.Visible;
            rlHeaderLayout.Visibility = ViewStates.Gone;
            vElevators.Visibility = ViewStates.Gone;
            vDoors.Visibility = ViewStates.Invisible;
            btnDoor.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_unselected)));
            btnFav.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_selected)));
            if (favDoors.Count == 0)
            {
                NoFavourites.Visibility = ViewStates.Visible;
            }
        }


        /// <summary>
        /// Baseline tab look: the Doors underline is visible and highlighted, and the others are
        /// dimmed. Each selection method then overrides the parts it owns.
        /// </summary>
        private void DefaultStateOfTabs()
        {
            try
            {
                vFav.Visibility = ViewStates.Invisible;
                vDoors.Visibility = ViewStates.Visible;
                vElevators.Visibility = ViewStates.Gone;

                btnFav.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_unselected)));
                btnDoor.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_selected)));
                btnElevators.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.tab_unselected)));
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(DefaultStateOfTabs), e.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Re-applies only the layout for currentTab and leaves the adapters untouched. For None it
        /// changes nothing.
        /// </summary>
        public void SelectTabOnResume()
        {
            try
            {
                switch (currentTab)
                {
                    case CurrentTab.Favorite:
                        FavDoorSelection();
                        break;
                    case CurrentTab.Doors:
                        DoorSelection();
                        break;
                    case CurrentTab.Elevator:
                        ElevatorDoorSelection();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(SelectTabOnResume), e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Fetches reader data from the server on a worker task. When the fetch succeeds, it
        /// reloads building locations, clears the search and restarts location updates. isRefreshed
        /// is set first so the next GetDoors keeps the current tab.
        /// </summary>
        private async void BtnRefresh_Click(object sender, EventArgs e)
        {
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    isRefreshed = true;
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                    // Network and site checks run on the worker. An alert is shown from there and
                    // the task returns, and the finally block still hides the loading dialog.
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            "Network connection unavailable.");
                        return;
                    }
                    else if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            "Network connection unavailable.");
                        return;
                    }
                    // GetNonBleReaders blocks the worker. A null response ends the refresh without
                    // a message, and the finally block hides the dialog on every path.
                    var response = ServiceHelper.GetNonBleReaders(Activity);
                    if (response == null)
                    {
                        return;
                    }
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            (!string.IsNullOrEmpty(response.Message)) ? response.Message :
                            "Your account is no longer active, please contact your authorizer for more information."));
                        return;
                    }
                    if (response.IsSuccess)
                    {
                        // The stop and the later restart are both posted to the main looper, which
                        // runs them in posting order. The old registration is therefore removed
                        // and isRequestingLocationUpdates cleared before the restart checks it.
                        stopLocationUpdates();
                        buildingLocations = DroidUtilities.GetAllBuildingForRemoteUnlock();

                        this.Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Clearing the query fires OnQueryTextChange with an empty text,
                                // which rebuilds the unfiltered floor list and collapses its
                                // groups.
                                searchView.SetQuery(string.Empty, false);
                                searchView.ClearFocus();

                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(nameof(BtnRefresh_Click), ex.Message, LogType.Exception);
                            }
                        });
                        GetLastLocation();
                    }
                    return;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(BtnRefresh_Click), ex.Message, LogType.Exception);
                }
                finally
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                }
            });
        }


        /// <summary>
        /// An unlock starts only for a reader found in readers with a nonzero ID whose mode is not
        /// Motion; GetDoors labels Motion readers as biometric. The chosen reader is kept in
        /// bleReaderDetails for the PIN fallback.
        /// </summary>
        private void UnlatchDoors_Click(int readerId)
        {
            BleReaderDetails bleReader = readers?.Where(x => x.ReaderId.Equals(readerId)).FirstOrDefault();

            if (bleReader == null || bleReader.ReaderId == 0)
                return;
            if (bleReader.ModeOfOperation == DoorModeOfOperation.Motion)
            {
                return;
            }
            bleReaderDetails = bleReader;
            isFromRemoteUnlockFragment = true;
            tapRdrWithPINFragment = new TapRdrWithPINFragment(bleReader);
            tapRdrWithPINFragment.OnVailidate += TapRdrWithPINFragment_OnVailidate;
            fingerPrintInfo = new FingerPrintInfo();
            // With fingerprint hardware on API level 28 (Android 9) or later, the biometric prompt
            // comes first and its status is forwarded to the PIN fragment. Otherwise the PIN
            // dialog opens directly, under the same fragment tag.
            if (fingerPrintInfo.CheckHardwareExists() && (int)Android.OS.Build.VERSION.SdkInt >= 28)
            {
                fingerPrintInfo.OnFingerPrintStatus += tapRdrWithPINFragment.FingerPrintInfo_OnFingerPrintStatus;
                fingerPrintInfo.OnShowPINDialog += FingerPrintInfo_OnPINDialogStatus;
                fingerPrintInfo.Description = DroidUtilities.GetFormattedString(string.Format("Use TouchID to unlock <b>{0}</b>.", bleReader?.Description), FromHtmlOptions.ModeLegacy).ToString();
                fingerPrintInfo.Title = "Unlock Door";
                fingerPrintInfo.IsAppBiometricMode = false;
                fingerPrintInfo.CancelText = "Use PIN";
                fingerPrintInfo.VerifyFingerPrint();
            }
            else
            {
                dialogFragment = tapRdrWithPINFragment;
                dialogFragment?.Show(ParentFragmentManager, "fingerprint_auth_fragment");
            }
        }

        /// <summary>
        /// Handles the fingerprint prompt asking for a PIN. It builds a new PIN fragment for the
        /// stored reader, subscribes it and shows it; a false flag or no stored reader does
        /// nothing.
        /// </summary>
        private void FingerPrintInfo_OnPINDialogStatus(bool isPIN)
        {
            try
            {
                if (isPIN && bleReaderDetails != null)
                {
                    tapRdrWithPINFragment = new TapRdrWithPINFragment(bleReaderDetails);
                    tapRdrWithPINFragment.OnVailidate += TapRdrWithPINFragment_OnVailidate;
                    dialogFragment = tapRdrWithPINFragment;
                    dialogFragment?.Show(ParentFragmentManager, "fingerprint_auth_fragment");
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"UnlatchDoor Fragment : {nameof(FingerPrintInfo_OnPINDialogStatus)}", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Handles the PIN fragment's OnVailidate event and returns the outcome in an
        /// OnValidateResponse. The response starts as success with "Done" and turns into a failure
        /// when the network or site is unavailable, the reader is unknown, or the unlock is
        /// refused. A detached fragment gets the initial response back without any unlock call.
        /// </summary>
        private async Task<OnValidateResponse> TapRdrWithPINFragment_OnVailidate(int readerid)
        {
            OnValidateResponse response =
                new OnValidateResponse { IsSuccess = true, Message = "Done" };
            try
            {
                if (this.Activity == null)
                {
                    return response;
                }
                else if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    response.IsSuccess = false;
                    response.Message = "Network connection unavailable.";
                    return response;
                }
                else if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    response.IsSuccess = false;
                    response.Message = "Network connection unavailable.";
                    return response;
                }

                // The reader is looked up in Doors. An unknown ID returns a failure with the
                // default "Done" text.
                var reader = Doors?.Where(a => a.ReaderId == readerid).FirstOrDefault();
                if (reader == null)
                {
                    response.IsSuccess = false;
                    return response;
                }
                // IsDoorOpened performs the unlock request itself, so the door is opened inside
                // this check.
                if (!this.IsDoorOpened(reader))
                {
                    response = new OnValidateResponse
                    { IsSuccess = false, Message = ConstantMessages.ErrorOpenDoor };
                }
                else
                {
                    DroidUtilities.LogAnalytics("RemoteUnLock_TapRdrWithPINFragment_OnVailidate",
                    $"{reader.DoorName} Door open with remote unlock",
                    LogType.Info);
                    this.Activity?.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Shows the unlocked tile. The app rating prompt appears only when the
                            // app is in the foreground and the review helper allows it for door
                            // openings.
                            UpdateUnlatchDoorItem(readerid, "Unlocked", "#009645", Resource.Drawable.remoteunlocking, Resource.Drawable.lock_unlatch_black, reader);
                            if (ApplicationStartup.IsApplicationInTheForeground &&
                                AppReviewHelper.IsAppReadyToShowPrompt(AppRatingSettingFlag.OnOpenDoor))
                            {
                                AppReviewHelper.ShowAppRatingPrompt();
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(TapRdrWithPINFragment_OnVailidate), ex.Message, LogType.Exception);
                        }
                    });

                    // After 4000 ms, i.e. 4 seconds, a main-looper handler resets the tile to
                    // locked. This changes the display only; it makes no server call.
                    Handler h = new Handler(Looper.MainLooper);
                    h.PostDelayed(new Runnable(() =>
                    {
                        this.Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                UpdateUnlatchDoorItem(readerid, "Locked", "#11B5EF", Resource.Drawable.remote_unlock, Resource.Drawable.lock_unlatch, reader);
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(nameof(TapRdrWithPINFragment_OnVailidate), ex.Message, LogType.Exception);
                            }
                        });
                    }), 4000);

                    // Elevators never enter the recent list. Trace with [5, 9, 2] and reader 7: 7
                    // is absent, the count of 3 drops the last ID to give [5, 9], and the insert
                    // gives [7, 5, 9]. Unlocking 9 next removes it first, so the list is [9, 7, 5]
                    // with no duplicate.
                    if (!isElevator(reader.ReaderType))
                    {
                        if (recentDoorsID.Contains(readerid))
                        {
                            recentDoorsID.Remove(readerid);
                        }
                        if (recentDoorsID.Count >= 3)
                        {
                            recentDoorsID.Remove(recentDoorsID.Last());
                        }
                        recentDoorsID.Insert(0, readerid);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("RecentDoorsPreference", recentDoorsID);
                        List<UnlatchDoors> recentDoors = new List<UnlatchDoors>();
                        foreach (var item in recentDoorsID)
                        {
                            UnlatchDoors tempItem = Doors.Find(x => x.ReaderId == item);
                            if (tempItem != null)
                            {
                                recentDoors.Add(tempItem);
                            }
                        }
                        // Doors that fell out of the recent list lose their flag, then the current
                        // recent doors gain it.
                        Doors?.Except(recentDoors)?.Where(x => x.IsRecent)?.ToList()?.ForEach(x => x.IsRecent = false);
                        recentDoors?.ForEach(x => x.IsRecent = true);
                        // The recent group is matched by its name. A missing group is inserted at
                        // index 0 so it is listed before the floors; an existing one gets its
                        // children replaced.
                        GroupItem<UnlatchDoors> recentDoorsGroup = listChildUnlatchDoors.Find(x => !string.IsNullOrWhiteSpace(x.Name) && x.Name.Equals("Recent Doors"));
                        if (recentDoorsGroup == null)
                        {
                            listChildUnlatchDoors.Insert(0, new GroupItem<UnlatchDoors>
                            {
                                Name = "Recent Doors",
                                ChildItems = recentDoors ?? new List<UnlatchDoors>()
                            });
                        }
                        else
                        {
                            recentDoorsGroup.ChildItems = recentDoors ?? new List<UnlatchDoors>();
                        }
                        // Re-applies the current query so the visible groups pick up the new
                        // recent list.
                        SearchData(searchView?.Query);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-TapRdrWithPINFragment_OnVailidate", ex.Message, LogType.Exception);
            }
            finally
            {
                // The loading dialog is hidden on every path, including early returns and
                // exceptions.
                DroidUtilities.HideCurrentDialog(Activity);
            }

            return response;
        }

        /// <summary>
        /// Sends the unlatch request and returns its result. On success it logs and stores an audit
        /// text of the form "Name (ReaderId)", for example "Lobby (42)", under the last-open-door
        /// key.
        /// </summary>
        public bool IsDoorOpened(UnlatchDoors ud)
        {
#pragma warning disable 612
            var response = ServiceHelper.UnlatchDoor(Android.App.Application.Context, ud);
#pragma warning restore 612
            SimpleStorage.SetContext(Application.Context);
            if (response)
            {
                var openDoorAudit = $"{ud?.DoorName} ({ud.ReaderId})";

                DroidUtilities.LogAnalytics("RemoteUnlock-Open Door",
                                         openDoorAudit,
                                         LogType.Info);
                SimpleStorage.EditGroup("MkMobileStorage").Put("LastOpenDoor", openDoorAudit);
            }

            return response;
        }

        /// <summary>
        /// Compares the building IDs near this fix with the stored list using SequenceEqual, which
        /// also checks order. If they match, it hides the progress bar when the list is non-empty
        /// and returns false, so OnLocationUpdate skips the rebuild. Otherwise it stores the new
        /// list and returns true. An empty result on the first fix matches the empty start, so
        /// nothing is rebuilt.
        /// </summary>
        private bool IsLocationChanged(double userLat, double userLong, List<BuildingLocations> buildingLocations)
        {
            List<int> bldgNearUser = DroidUtilities.GetBldgIsnearUserCurrentLocaton(userLat, userLong, buildingLocations);

            if (bldgdNearUser.SequenceEqual(bldgNearUser))
            {
                if (bldgdNearUser.Count > 0)
                {
                    this.Activity?.RunOnUiThread(() =>
                    {
                        try
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(IsLocationChanged), ex.Message, LogType.Exception);
                        }
                    });
                }
                return false;
            }
            bldgdNearUser = bldgNearUser;
            return true;
        }

        /// <summary>
        /// Rebuilds every door list from stored reader details filtered to the buildings in
        /// bldgdNearUser, then selects a tab. It must run on the UI thread, because it touches the
        /// progress bar and dialogs.
        /// </summary>
        public List<UnlatchDoors> GetDoors()
        {
            // The progress bar stays visible while no building is near the user.
            if (bldgdNearUser == null || !bldgdNearUser.Any())
            {
                progressBar.Visibility = ViewStates.Visible;
            }
            else
            {
                progressBar.Visibility = ViewStates.Gone;
            }
            Doors = new List<UnlatchDoors>();
            favDoors = new List<UnlatchDoors>();
            elevatorsDoors = new List<UnlatchDoors>();
            filterDoors = Doors;
            SimpleStorage.SetContext(Application.Context);
            // Stored readers are kept only when their building is in bldgdNearUser, then ordered
            // by Description. A missing stored list becomes empty.
            readers = DroidUtilities.GetAllDoorsForRemoteUnlock();
            readers = readers == null ? new List<BleReaderDetails>() :
                 readers.FindAll(x => bldgdNearUser.Contains(x.BuildingId)).OrderBy(x => x.Description).ToList();

            // The out-of-range alert appears only when buildings are near but none has readers.
            // With no nearby buildings, the progress bar shows instead.
            if (!readers.Any() && bldgdNearUser.Count > 0)
            {
                ReaderRangeAlertDialog = DroidUtilities.ShowAlertBox(Activity,
                EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, Resource.String.app_name),
                "You are currently not in the range of the building for Remote Unlock.");
            }
            else
            {
                DroidUtilities.DismissAlertDialog(ReaderRangeAlertDialog);
            }

            // The card ID is parsed with TryParse, so an empty or non-numeric stored value leaves
            // cardid at 0.
            string s_null = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
            string ext = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
            string fName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
            string lName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
            int cardid;
            int.TryParse(s_null, out cardid);
            try
            {
                foreach (var item in readers)
                {
                    UnlatchDoors ud = new UnlatchDoors();
                    ud.CardId = cardid;
                    ud.ExternalNumber = ext;
                    ud.FirstName = fName;
                    ud.LastName = lName;
                    ud.ReaderDesignator = item.ReaderDesignator;
                    ud.ReaderId = item.ReaderId;
                    ud.DoorName = item.Description;
                    // Motion readers get the biometric text and tile. Every door starts in the
                    // locked colour.
                    ud.LockText = item.ModeOfOperation == DoorModeOfOperation.Motion ? "Locked (Biometric)" : "Locked";
                    ud.LockTextColor = "#00aaef";
                    ud.BGTile = item.ModeOfOperation == DoorModeOfOperation.Motion ? Resource.Drawable.lockbiometric : Resource.Drawable.remotelocked;
                    ud.ImageName = Resource.Drawable.lock_unlatch;
                    ud.ModeOfOperation = item.ModeOfOperation;
                    ud.FloorDescription = item.FloorDescription;
                    ud.ReaderType = item.ReaderType;
                    // Favourite and recent flags come from the ID lists loaded from storage.
                    ud.IsFav = favDoorsID.Exists(x => x.Equals(item.ReaderId));
                    ud.IsRecent = recentDoorsID.Contains(item.ReaderId);
                    Doors.Add(ud);
                }

                // Groups are keyed on exact FloorDescription. Children are matched
                // case-insensitively, so keys differing only in case both get the same doors.
                // Readers with a null FloorDescription are grouped together.
                var groups = Doors.GroupBy(x => x.FloorDescription);
                // A fresh list replaces the old groups, so a group from the previous rebuild does
                // not survive.
                listChildUnlatchDoors = new List<GroupItem<UnlatchDoors>>();
                // The recent group is added only when some door is flagged recent. Its children
                // follow recentDoorsID order, newest first, and skip elevators.
                if (Doors.Exists(x => x.IsRecent))
                {
                    List<UnlatchDoors> recentDoors = new List<UnlatchDoors>();
                    foreach (var item in recentDoorsID)
                    {
                        UnlatchDoors tempItem = Doors.Find(x => x.ReaderId.Equals(item) && !isElevator(x.ReaderType));
                        if (tempItem != null)
                        {
                            recentDoors.Add(tempItem);
                        }
                    }
                    listChildUnlatchDoors.Add(new GroupItem<UnlatchDoors>()
                    {
                        Name = "Recent Doors",
                        ChildItems = recentDoors
                    });
                }
                // Floor groups exclude elevators. A floor with only elevators therefore yields an
                // empty group, which FnExpGetListData and SearchData drop.
                foreach (var item in groups)
                {
                    listChildUnlatchDoors.Add(new GroupItem<UnlatchDoors>()
                    {
                        Name = item.Key,
                        ChildItems = Doors.FindAll(y => string.Equals(y.FloorDescription, item.Key, StringComparison.OrdinalIgnoreCase) && !isElevator(y.ReaderType))
                    });
                }
                elevatorsDoors.AddRange(Doors.Where(x => isElevator(x.ReaderType)).ToList());
                // favDoors follows the stored favourite ID order, not the name order of Doors.
                favDoorsID?.ForEach(x =>
                {
                    favDoors.AddRange(Doors.FindAll(y => y.ReaderId == x));
                });
                // A first load picks the Favorites tab (1) when there are favourites and the Doors
                // tab (2) otherwise.
                if (!isRefreshed)
                {
                    if (favDoors != null && favDoors.Count > 0)
                    {
                        SetVisiblityOfTab(1);
                    }
                    else
                    {
                        SetVisiblityOfTab(2);
                    }
                }
                else
                {
                    // After a refresh the current tab number is reused; for example, Elevator
                    // casts to 3. None casts to 0, which matches no case and leaves only the
                    // default tab look.
                    SetVisiblityOfTab((int)currentTab);
                }
                filterDoors = Doors;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("UnlatchDoorFragment", "---GetDoors---" + ex.Message);
            }

            return Doors;
        }

        /// <summary>
        /// Elevator readers and destination-dispatch hallway readers both count as elevators. Those
        /// doors go to elevatorsDoors instead of the floor groups or the recent list.
        /// </summary>
        bool isElevator(int readerType)
        {
            if (DroidUtilities.IsElevatorReader(readerType) || DroidElevatorHelper.IsDestinationDispatchHallwayReader(readerType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Changes the lock text, colour, tile and icon on the door object itself. Because every
        /// list holds the same instance, both adapters show the change. The flat row position comes
        /// from favDoors on the Favorites tab, or from elevatorsDoors for an elevator; the
        /// expandable list is refreshed whole.
        /// </summary>
        public void UpdateUnlatchDoorItem(int readerId, string lockText, string textColor, int bgTile, int imgName, UnlatchDoors currentDoor)
        {
            try
            {
                int itemPosition = -1;
                if (currentDoor == null)
                {
                    return;
                }
                if (currentTab == CurrentTab.Favorite && currentDoor.IsFav)
                {
                    itemPosition = favDoors.FindIndex(x => x.ReaderId == readerId);
                }
                else if (isElevator(currentDoor.ReaderType))
                {
                    itemPosition = elevatorsDoors.FindIndex(x => x.ReaderId == readerId);
                }
                currentDoor.LockText = lockText;
                currentDoor.LockTextColor = textColor;
                currentDoor.BGTile = bgTile;
                currentDoor.ImageName = imgName;
                unlatchAdapter.NotifyItemChanged(itemPosition);
                listAdapter.NotifyDataSetChanged();
                
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-UpdateUnlatchDoorItem", e.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Resume handling is passed to the shared helper together with this fragment.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                ApplicationStartup.objUnlatchDoorFragmentHelper.UnlatchDoorOnResume(this);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-OnResume", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Resets the tabs and closes any open PIN dialog. When GPS is off it clears the lists and
        /// asks the user to turn location on, unless that alert is already showing. Otherwise it
        /// builds the location request, loads building locations and starts updates.
        /// </summary>
        public void GetSetLocation()
        {
            try
            {
                DefaultStateOfTabs();
                if (dialogFragment != null && !dialogFragment.IsHidden)
                {
                    dialogFragment.Dismiss();
                }
                LocationManager locationManager = (LocationManager)Activity.GetSystemService(Context.LocationService);
                if (locationManager != null && !locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    if (alertDialog == null || !alertDialog.IsShowing)
                    {
                        // All three lists are set to the same new empty list, and the flat adapter
                        // is bound to it, so no door can be tapped while location is off.
                        filterDoors = favDoors = elevatorsDoors = new List<UnlatchDoors>();
                        unlatchAdapter.UnlatchDoors = filterDoors;
                        unlatchAdapter.NotifyDataSetChanged();
                        alertDialog = DroidUtilities.ShowCustomLocationPopUp(Activity, "Please turn ON location services for Remote-Unlock access.");
                        return;
                    }
                }
                // The request must exist before GetLastLocation, because startLocationUpdates
                // registers nothing while mLocationRequest is null.
                createLocationRequest();
                List<BleReaderDetails> listOfBleReaders =
                         SimpleStorage.EditGroup("MkMobileStorage").Get
                         ("NonBleReaders", default(List<BleReaderDetails>));
                // When no readers are cached, they are fetched on a worker task, and the building
                // locations are loaded again once the fetch succeeds. Meanwhile the code below
                // loads whatever is stored and starts updates at once.
                if (listOfBleReaders == null || listOfBleReaders.Count == 0)
                {

                    Task.Factory.StartNew(async () =>
                    {

                        if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                        {
                            Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            "Network connection unavailable."));
                        }
                        if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                        {
                            Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            "Network connection unavailable."));
                        }
                        var response = ServiceHelper.GetNonBleReaders(Activity);
                        if (response == null)
                        {
                            return;
                        }
                        if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name),
                            (!string.IsNullOrEmpty(response.Message)) ? response.Message :
                            "Your account is no longer active, please contact your authorizer for more information."));
                            return;
                        }
                        else
                        {
                            buildingLocations = DroidUtilities.GetAllBuildingForRemoteUnlock();
                        }
                        return;
                    });
                }
                buildingLocations = DroidUtilities.GetAllBuildingForRemoteUnlock();
                GetLastLocation();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-OnResume", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// starts the location updates of the doors
        /// </summary>
        private void GetLastLocation()
        {
            // Starting updates is the only work done here; fixes then arrive through the callback.
            startLocationUpdates();
        }

        /// <summary>
        /// Creates a location request
        /// </summary>
        private void createLocationRequest()
        {
            // Balanced-power priority with a 10-second interval, 4-second fastest interval and
            // 10-minute expiry.
            mLocationRequest = LocationRequest.Create();
            mLocationRequest.SetPriority(LocationRequest.PriorityBalancedPowerAccuracy);
            mLocationRequest.SetInterval(SET_INTERVAL);
            mLocationRequest.SetExpirationDuration(EXPIRATION_DURATION);
            mLocationRequest.SetFastestInterval(FASTEST_INTERVAL);
        }
        /// <summary>
        /// starts the location updates from fused locations provider
        /// </summary>
        protected void startLocationUpdates()
        {
            // Posting to the main looper keeps the flag and the registration on one thread, in
            // order with stopLocationUpdates. A second call while updates are active does nothing.
            new Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    if (!isRequestingLocationUpdates)
                    {
                        if (mLocationRequest != null)
                        {
                            fusedLocationProviderClient?.RequestLocationUpdatesAsync(mLocationRequest,
                            fusedLocationProviderCallback, null);
                            isRequestingLocationUpdates = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics("UnlatchDoorFragment:startLocationUpdates", e.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Stops the location updates
        /// </summary>
        protected void stopLocationUpdates()
        {
            // Removes the callback only while it is registered, then clears the flag so a later
            // start can register again.
            new Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    if (isRequestingLocationUpdates)
                    {
                        fusedLocationProviderClient?.RemoveLocationUpdatesAsync(fusedLocationProviderCallback);
                        isRequestingLocationUpdates = false;
                    }
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics("UnlatchDoorFragment:stopLocationUpdates", e.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Leaving the screen drops search focus and stops location fixes, so no rebuild runs in
        /// the background.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (searchView != null)
                {
                    searchView.ClearFocus();
                }
                stopLocationUpdates();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-OnPause", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// The same cleanup runs on destroy, in case the pause path threw before the updates were
        /// stopped.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                if (searchView != null)
                {
                    searchView.ClearFocus();
                }
                stopLocationUpdates();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-OnDestroy", e.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Applies the app's font weights to the title, labels, search box and tab buttons.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, addFavouriteText);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.MediumItalic, lblInitiatingAlert1);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, searchView);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnFav);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnDoor);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnElevators);
        }

        /// <summary>
        /// Keeps the search field always expanded, routes text changes to this fragment and shows a
        /// submit button. It also sizes the texts relative to the screen height.
        /// </summary>
        private void setupSearchView()
        {
            searchView.SetIconifiedByDefault(false);
            searchView.SetOnQueryTextListener(this);
            searchView.SubmitButtonEnabled = true;
            searchView.QueryHint = "Search by name";

            var pxHeight = this.Resources.DisplayMetrics.HeightPixels;
            var dpHeight = (int)(pxHeight / this.Resources.DisplayMetrics.Density);
            var txtSearch = ((searchView.GetChildAt(0) as ViewGroup).GetChildAt(2)
                as ViewGroup).GetChildAt(1) as ViewGroup;


            var searchTextView = ((AutoCompleteTextView)txtSearch.GetChildAt(0));
            // For example, a screen height of 800 dp gives (int)(0.02051 * 800) = (int)16.4 = 16.
            // The search text, the add-favourite text and the hint label all use this size.
            searchTextView.TextSize = (int)(0.02051 * dpHeight);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context,
                AvenirFontSize.Book, searchTextView);
            addFavouriteText.TextSize = (int)(0.02051 * dpHeight);
            lblInitiatingAlert1.TextSize= (int)(0.02051 * dpHeight);

            this.searchView.RequestFocus();
            this.searchView.RequestFocusFromTouch();

        }

        /// <summary>
        /// Filters the groups, then expands every visible group for a non-empty query and collapses
        /// them for an empty one. SearchData runs immediately on the UI thread, so searchItems is
        /// already updated when the loops read its count. Returning true marks the change as
        /// handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            SearchData(newText);
            if (searchItems != null)
            {
                if (!string.IsNullOrWhiteSpace(newText))
                {
                    for (int i = 0; i < searchItems.Count; i++)
                    {
                        listFavElev.ExpandGroup(i);
                    }
                }
                else
                {
                    for (int i = 0; i < searchItems.Count; i++)
                    {
                        listFavElev.CollapseGroup(i);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps the groups whose door names contain the query, ignoring case. For example, "lab"
        /// keeps "Lab 2" and "Collaboration Room" and drops groups left empty. An empty query
        /// restores every group through FnExpGetListData.
        /// </summary>
        public void SearchData(string newText)
        {
            this.Activity?.RunOnUiThread(() =>
            {
                try
                {
                    if (Doors == null)
                    {
                        Doors = new List<UnlatchDoors>();
                    }
                    if (string.IsNullOrEmpty(newText))
                    {
                        FnExpGetListData();
                    }
                    else
                    {
                        // The filtered groups get new child lists, so the source groups in
                        // listChildUnlatchDoors are not changed.
                        searchItems = listChildUnlatchDoors.Select(x =>
                                                  new GroupItem<UnlatchDoors>()
                                                  {
                                                      Name = x.Name,
                                                      ChildItems =
                                                      x.ChildItems.FindAll(y => y.DoorName.Contains(newText, StringComparison.OrdinalIgnoreCase))
                                                  }).Where(x => x.ChildItems.Count > 0).ToList();
                        listAdapter.ListDataChild = searchItems;
                        listAdapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics(nameof(SearchData), e.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Returning false leaves submit handling to the SearchView; filtering already happens on
        /// every text change.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }

        /// <summary>
        /// Forces the soft keyboard on for the focused view, then toggles it with the forced flag.
        /// </summary>
        public  void ShowKeyboard()
        {
            try
            {
                //Show soft keyboard
                var view = Activity.CurrentFocus;
                var imm = Android.App.Application.Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                imm.ShowSoftInput(view, Android.Views.InputMethods.ShowFlags.Forced);
                imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("UnlatchDoorFragment", "---ShowKeyboard---" + e.Message);
            }
        }

        /// <summary>
        /// Hides the keyboard only when a view has focus. Any exception is logged, not rethrown.
        /// </summary>
        public  void DismissKeyboard()
        {
            try
            {
                var view = Activity.CurrentFocus;
                if (view != null)
                {
                    Android.Views.InputMethods.InputMethodManager inputManager = Android.App.Application.Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                    inputManager.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                }
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("UnlatchDoorFragment", "---DismissKeyboard---" + e.Message);
            }
        }

        /// <summary>
        /// Ignores null fixes and fixes that leave the set of nearby buildings unchanged. Otherwise
        /// it rebuilds all lists on the UI thread, rebinds the flat adapter for the Favorites or
        /// Elevators tab, and re-applies the current search to the expandable list. The Doors tab
        /// needs no rebinding because it shows the expandable list.
        /// </summary>
        public void OnLocationUpdate(Android.Locations.Location location)
        {
            try
            {
                if (location != null)
                {
                    if (!IsLocationChanged(location.Latitude, location.Longitude, buildingLocations))
                    {
                        return;
                    }

                    this.Activity.RunOnUiThread(() =>
                     {
                         try
                         {
                             filterDoors = Doors = GetDoors();
                             switch (currentTab)
                             {
                                 case CurrentTab.Favorite:
                                     unlatchAdapter.UnlatchDoors = favDoors ?? new List<UnlatchDoors>();
                                     unlatchAdapter.NotifyDataSetChanged();
                                     break;
                                 case CurrentTab.Elevator:
                                     unlatchAdapter.UnlatchDoors = elevatorsDoors;
                                     unlatchAdapter.NotifyDataSetChanged();
                                     break;
                             }
                             if (!string.IsNullOrEmpty(searchView?.Query))
                             {
                                 SearchData(searchView?.Query);
                             }
                             else
                             {
                                 FnExpGetListData();
                             }
                         }
                         catch (Exception ex)
                         {
                             DroidUtilities.LogAnalytics("RemoteUnlock-OnLocationChanged", ex.Message, LogType.Exception);
                         }
                     });


                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RemoteUnlock-OnLocationChanged", ex.Message, LogType.Exception);
            }
        }
    }
}
