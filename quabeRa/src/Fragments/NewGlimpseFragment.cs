/*
 * Shows building zones (spaces) with their occupancy counts in two tabs: favourites, and all
 * spaces with search plus building and floor filters. Each resume runs OnRefresh, which fetches
 * zone, building and floor details, writes them to the "MkMobileStorage" group, and fetches
 * occupancy when needed. settingData then joins occupancy onto the stored zones to build
 * allZonesList, and derives favZonesList by leaving out the zone IDs saved as unfavourite. Tab,
 * filter and search handlers all put subsets of allZonesList into one shared adapter. A star click
 * sends a preference to the service and, only on success, flips the zone's flag and saves the
 * unfavourite IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Calendar = Android.Icu.Util.Calendar;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using BuildingsDetail = quabeRa.Model.BuildingsDetail;
using FloorsDetail = quabeRa.Model.FloorsDetail;
using ZonesOccupancy = quabeRa.Model.ZonesOccupancy;
using ZoneFloorDetails = quabeRa.Model.ZoneFloorDetails;
using ZonesDetail = quabeRa.Model.ZonesDetail;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Also listens to its SearchView, so every change to the query text re-filters the list
    /// through SearchData.
    /// </summary>
    public class NewGlimpseFragment : Fragment, SearchView.IOnQueryTextListener
    {
        #region Propery & Private Variables

        /// <summary>
        /// The tab labels swap colours when the tab changes. The underline views vFav and vSpaces
        /// mark the active tab, and settingData and AddDeleteFavorites check vFav.IsShown and
        /// vSpaces.IsShown to decide which tab to redraw.
        /// </summary>
        TextView btnFav, btnSpaces;
        View vSpaces, vFav;
        RelativeLayout rlSearch;
        /// <summary>
        /// filterSpace is the row that opens and closes the extended filter. ExtendedFilter holds
        /// the building picker row, and SelectFloor holds the floor picker row.
        /// </summary>
        LinearLayout filterSpace, ExtendedFilter, SelectFloor;
        TextView selectFloorText;
        LinearLayout rlHeaderLayout;
        TextView FilterText, FloorText, BuildingText, SpaceNameText, OccupancyText;
        LinearLayout NoFavourites;
        ImageView btnClose;
        RelativeLayout llFAv, llSpaces;
        LinearLayout SelectBuilding;
        TextView selectBuildingText;
        RelativeLayout rlListLayout;
        ListView listFavElev;

        /// <summary>
        /// Floor label last chosen in the floor picker.
        /// </summary>
        string selectedLable;
        /// <summary>
        /// One dialog field serves both the floor picker and the building picker; each click builds
        /// a new dialog, and OnPause and OnDestroy dismiss and dispose whichever one is showing.
        /// </summary>
        Dialog popupDialog;
        NumberPicker floorSelect, buildingSelect;
        Button done, buildingdone;
        TextView addFavourite, addFavouriteText;

        /// <summary>
        /// Address label last picked in the building picker; SelectFloor_Click uses it to find
        /// which building's floors to list.
        /// </summary>
        string SelectedBuilding;
        /// <summary>
        /// Picker values for the building dialog; the picker's Value is an index into this array.
        /// </summary>
        string[] buildingAddressArray;
        private GlimpseAdapter glimpseAdapter { get; set; }
        private ImageView rightPointer;
        /// <summary>
        /// True while the building and floor filter panel is expanded; OnRefresh and the favourites
        /// tab reset it to false.
        /// </summary>
        bool isExtendedfilter;

        private TextView bannerText;
        private LinearLayout bannerLayout;
        ImageView Searchicon;
        SearchView searchView;
        ImageView bannerImage;
        AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout SwipeRefreshLayout;

        /// <summary>
        /// Both lists hold the same GlimpseDetails instances, because favZonesList is filtered from
        /// allZonesList and AddDeleteFavorites adds items taken from allZonesList. A flag changed
        /// on one item is therefore seen in both lists.
        /// </summary>
        List<GlimpseDetails> favZonesList;
        List<GlimpseDetails> allZonesList;
        /// <summary>
        /// Zone IDs the user has unfavourited, stored under "UnfavoriteZone". Every zone not in
        /// this list counts as a favourite.
        /// </summary>
        List<int> unfavZonesID;
        List<BuildingsDetail> buildingDetailsList;
        List<FloorsDetail> floorDetailsList;
        List<ZonesDetail> zoneDetailsList;
        /// <summary>
        /// Occupancy from the last fetch. An empty list means the fetch succeeded with no data.
        /// Null means the fetch failed, and settingData then gives rows -99 instead of 0.
        /// </summary>
        List<ZonesOccupancy> zonesOccupancy;
        /// <summary>
        /// Current filtered subset shown on the spaces tab, produced by search, building or floor
        /// filtering.
        /// </summary>
        List<GlimpseDetails> searchItems;
        ElevatorBuildingAddress selectedBuildingObj;
        /// <summary>
        /// Picker entries: the first is "All Buildings" with ID -999, followed by "address
        /// (number)" labels. Filters find a building by comparing selectBuildingText with these
        /// labels.
        /// </summary>
        List<ElevatorBuildingAddress> finalBuidingAddresses;
        /// <summary>
        /// Floor picker values: "All Floors" first, then the chosen building's floors by descending
        /// floor number.
        /// </summary>
        string[] floorsDescription;
        #endregion

        #region Default Method

        /// <summary>
        /// Reads the saved unfavourite IDs, sets up the host activity's toolbar and footer, wires
        /// the views, and opens on the favourites tab. No data is loaded here; OnResume runs
        /// OnRefresh. If anything throws, the exception is logged and the possibly half-wired view
        /// is still returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.newfragment_glimpse, container, false);
            try
            {
                SimpleStorage.SetContext(Application.Context);
                // Defaults to an empty list when nothing has been saved yet, so the favourite
                // checks in settingData treat every zone as a favourite.
                unfavZonesID = SimpleStorage.EditGroup("MkMobileStorage").Get("UnfavoriteZone", new List<int>());
                MainActivity.SetLightBg(true);
                MainActivity.HomeOrServiceSelcetion(2);
                MainActivity.SetIconToolbar(1);
                MainActivity.Footervisibility(true);
                EnterpriseHelper.Text(((MainActivity)Activity)._textview, Application.Context, Resource.String.Glimpse_Header);
                searchItems = new List<GlimpseDetails>();
                // Must run before SetExtendedFilter and SetFavourites, because both read the view
                // fields assigned in Initialize.
                Initialize(view);
                SetViewTypeFace();
                SetExtendedFilter();
                // Both zone lists are still null at this point, so SetFavourites takes its "no
                // zones" branch: header hidden and an empty list shown.
                SetFavourites();
                searchView.SetOnQueryTextListener(this);
                return view;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse: OnCreateView", ex.Message, LogType.Exception);
                return view;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds every view, styles the error banner, creates the adapter with an empty list and
        /// attaches all click and refresh handlers. Any failure is logged, and the fields not yet
        /// assigned stay null.
        /// </summary>
        private void Initialize(View view)
        {
            try
            {
                btnFav = view.FindViewById<TextView>(Resource.Id.btnFavourites);
                btnSpaces = view.FindViewById<TextView>(Resource.Id.btnSpace);
                vFav = view.FindViewById<View>(Resource.Id.vFav);
                vFav.SetBackgroundResource(Resource.Color.gradientorange);
                vSpaces = view.FindViewById<View>(Resource.Id.vspace);
                vSpaces.SetBackgroundResource(Resource.Color.gradientorange);
                filterSpace = view.FindViewById<LinearLayout>(Resource.Id.rlSpace);
                ExtendedFilter = view.FindViewById<LinearLayout>(Resource.Id.ExtendedFilterLayout);
                SelectBuilding = view.FindViewById<LinearLayout>(Resource.Id.SelectBuildingLayout);
                SelectFloor = view.FindViewById<LinearLayout>(Resource.Id.SelectFloorLayout);
                selectBuildingText = view.FindViewById<TextView>(Resource.Id.txtSelectBuildingText);
                selectFloorText = view.FindViewById<TextView>(Resource.Id.txtSelectFloorText);
                BuildingText = view.FindViewById<TextView>(Resource.Id.txtBuilding);
                FloorText = view.FindViewById<TextView>(Resource.Id.txtFloor);
                listFavElev = view.FindViewById<ListView>(Resource.Id.NewGlimpeListView);
                rlHeaderLayout = view.FindViewById<LinearLayout>(Resource.Id.rlHeader);
                SpaceNameText = view.FindViewById<TextView>(Resource.Id.txtSpaceName);
                OccupancyText = view.FindViewById<TextView>(Resource.Id.txtOccupancy);

                bannerLayout = view.FindViewById<LinearLayout>(Resource.Id.BannerLayout);
                bannerText = view.FindViewById<TextView>(Resource.Id.tvmessageText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, bannerText);
                bannerText.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.broadcastheader, null));
                btnClose = view.FindViewById<ImageView>(Resource.Id.ivClose);
                // The close button is hidden, so the banner is hidden only by a refresh or a tab
                // switch.
                btnClose.Visibility = ViewStates.Gone;
                btnClose.Click += BtnClose_Click;
                // The banner text is set once here; getZoneDetails and getZonesOccupancy make the
                // banner visible when a response fails.
                bannerText.Text = "We're having trouble retrieving the Glimpse data, please swipe down to refresh the page.";
                rightPointer = view.FindViewById<ImageView>(Resource.Id.rightpointer);
                bannerImage = view.FindViewById<ImageView>(Resource.Id.messageicon);
                bannerImage.SetImageResource(Resource.Drawable.broadcastnewsicon);
                bannerLayout.SetBackgroundResource(Resource.Color.background_selector);

                llFAv = view.FindViewById<RelativeLayout>(Resource.Id.LLFav);
                llSpaces = view.FindViewById<RelativeLayout>(Resource.Id.LlSpaces);
                searchView = view.FindViewById<SearchView>(Resource.Id.txtSearchBar);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, searchView);
                rlSearch = view.FindViewById<RelativeLayout>(Resource.Id.rlSearch);
                rlListLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlList);
                NoFavourites = view.FindViewById<LinearLayout>(Resource.Id.llNoFavourite);
                addFavourite = view.FindViewById<TextView>(Resource.Id.btnAddFav);
                addFavouriteText = view.FindViewById<TextView>(Resource.Id.txtnoFavourite);
                Searchicon = view.FindViewById<ImageView>(Resource.Id.Searchicon);
                FilterText = view.FindViewById<TextView>(Resource.Id.txtFilter);

                SwipeRefreshLayout = view.FindViewById<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Resource.Id.newglimpse_swiperefreshLayout);

                // A single adapter serves both tabs; each view mode replaces _glimpseData and
                // calls NotifyDataSetChanged.
                glimpseAdapter = new GlimpseAdapter(Application.Context, new List<GlimpseDetails>());
                listFavElev.Adapter = glimpseAdapter;
                // The adapter raises StarClick with the zone ID of the tapped row.
                glimpseAdapter.StarClick += ListAdapter_FavStarClick;
                filterSpace.Click += FilterSpace_Click;
                SelectBuilding.Click += SelectBuilding_Click;
                SelectFloor.Click += SelectFloor_Click;
                llFAv.Click += LlFAv_Click;
                llSpaces.Click += LlSpaces_Click;
                addFavourite.Click += AddFavourite_Click;
                SwipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;
                isExtendedfilter = false;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: Initialise", ex.Message, LogType.Exception);
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            bannerLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Resets the filter panel, hides the banner and rebuilds the building picker entries from
        /// storage. It then posts an occupancy fetch when zone details are already stored, and
        /// always posts a zone details fetch. Both lambdas are async, so after their first await
        /// the two fetches overlap, and each can end in settingData.
        /// </summary>
        private void OnRefresh()
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                isExtendedfilter = false;
                bannerLayout.Visibility = ViewStates.Gone;
                initializeBuildingsData();
                // Zone details stored by an earlier run; their presence is what allows occupancy
                // to be fetched before fresh zone details arrive.
                var itemlist = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ZonesDetail>>("ZoneDetails", new List<ZonesDetail>());
                if (itemlist != null && itemlist.Count > 0)
                {
                    Activity.RunOnUiThread(async () =>
                    {
                        await getZonesOccupancy();
                    });
                }
                Activity.RunOnUiThread(async () =>
                {
                    await getZoneDetails();
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: OnRefresh", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Clears the swipe spinner as soon as the fetches are posted; the loading dialog shown by
        /// the fetches covers the rest of the wait.
        /// </summary>
        void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            OnRefresh();
            SwipeRefreshLayout.Refreshing = false;
        }

        /// <summary>
        /// Resets both filter labels to their defaults first, so the getListWithFilter call inside
        /// SetAllSpaces shows every zone.
        /// </summary>
        private void LlSpaces_Click(object sender, EventArgs e)
        {
            selectFloorText.Text = "All Floors";
            selectBuildingText.Text = "All Buildings";
            bannerLayout.Visibility = ViewStates.Gone;
            SetAllSpaces();
        }

        /// <summary>
        /// Flips the panel state, then SetExtendedFilter applies the matching icon and visibility.
        /// </summary>
        private void FilterSpace_Click(object sender, EventArgs e)
        {
            if (isExtendedfilter == true)
            {
                isExtendedfilter = false;
            }
            else
            {
                isExtendedfilter = true;
            }

            SetExtendedFilter();
        }

        /// <summary>
        /// The empty-favourites button switches to the spaces tab but keeps the current filter
        /// labels.
        /// </summary>
        private void AddFavourite_Click(object sender, EventArgs e)
        {
            SetAllSpaces();
        }

        /// <summary>
        /// Switches the tab styling to spaces and shows the search bar and list. If data has
        /// loaded, it reapplies the building and floor filters taken from the labels; the search
        /// text is not reapplied. Finally it sets the filter panel visibility.
        /// </summary>
        private void SetAllSpaces()
        {
            try
            {
                btnFav.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.tab_showbg)));
                btnSpaces.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.tab_transparentbg)));
                vFav.Visibility = ViewStates.Gone;
                vSpaces.Visibility = ViewStates.Visible;
                rlSearch.Visibility = ViewStates.Visible;

                rlHeaderLayout.Visibility = ViewStates.Visible;
                rlListLayout.Visibility = ViewStates.Visible;
                NoFavourites.Visibility = ViewStates.Gone;
                // Before the first load allZonesList is null, so the adapter keeps whatever it is
                // showing.
                if (allZonesList != null)
                {
                    getListWithFilter();
                }
                SetExtendedFilter();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: SetAllSpaces", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Runs on every query change. It reaches the search text field by walking the child index
        /// path 0, 2, 1, 0, so it depends on the SearchView's internal layout. searchPlateView and
        /// testst are the same view.
        /// </summary>
        private void SetupSearchView()
        {
            searchView.SetIconifiedByDefault(false);
            searchView.Iconified = false;
            searchView.QueryHint = "Search by name";
            var searchPlateView = ((((((searchView.GetChildAt(0) as ViewGroup).GetChildAt(2) as ViewGroup).GetChildAt(1) as ViewGroup).GetChildAt(0))));
            var testst = (((searchView.GetChildAt(0) as ViewGroup).GetChildAt(2) as ViewGroup).GetChildAt(1) as ViewGroup).GetChildAt(0);
            (testst as TextView).SetTextColor(Color.Black);
            // Screen height in dp. Text size is 0.02051 of it, truncated: a 2400 px screen at
            // density 3 gives 800 dp, and 0.02051 × 800 = 16.4, so size 16.
            var height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            ((TextView)searchPlateView).TextSize = (int)(0.02051 * height);
            addFavouriteText.TextSize = (int)(0.02051 * height);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, (TextView)searchPlateView);
        }

        /// <summary>
        /// Collapsed: the panel is hidden, and the floor row is forced visible when a specific
        /// floor is selected. Expanded: the panel is shown, and the floor row is hidden while no
        /// building is selected. In the other cases the floor row keeps the visibility that
        /// getListWithFilter last gave it.
        /// </summary>
        private void SetExtendedFilter()
        {
            try
            {
                if (isExtendedfilter == false)
                {
                    rightPointer.SetImageResource(Resource.Drawable.menuliston);
                    filterSpace.Visibility = ViewStates.Visible;
                    ExtendedFilter.Visibility = ViewStates.Gone;
                    if (selectFloorText?.Text != "All Floors")
                    {
                        FloorText.Visibility = ViewStates.Visible;
                        SelectFloor.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    rightPointer.SetImageResource(Resource.Drawable.menulistoff);
                    filterSpace.Visibility = ViewStates.Visible;
                    ExtendedFilter.Visibility = ViewStates.Visible;
                    if (selectBuildingText?.Text == "All Buildings")
                    {
                        FloorText.Visibility = ViewStates.Gone;
                        SelectFloor.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: SetExtendedFilter", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Resets the panel flag so the spaces tab reopens collapsed.
        /// </summary>
        private void LlFAv_Click(object sender, EventArgs e)
        {
            bannerLayout.Visibility = ViewStates.Gone;
            isExtendedfilter = false;
            SetFavourites();
        }

        /// <summary>
        /// Chooses one of three layouts. With favourites present, the list shows them sorted by
        /// SpaceName. With no zones loaded at all, the list is shown without a header. With zones
        /// loaded but all unfavourited, the "no favourites" panel with its add button replaces the
        /// list.
        /// </summary>
        private void SetFavourites()
        {
            try
            {
                btnFav.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.tab_transparentbg)));
                btnSpaces.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.tab_showbg)));
                vFav.Visibility = ViewStates.Visible;
                vSpaces.Visibility = ViewStates.Gone;
                rlSearch.Visibility = ViewStates.Gone;
                filterSpace.Visibility = ViewStates.Gone;
                ExtendedFilter.Visibility = ViewStates.Gone;
                rlHeaderLayout.Visibility = ViewStates.Visible;
                rlListLayout.Visibility = ViewStates.Visible;
                if (favZonesList != null && favZonesList.Count > 0)
                {
                    // The adapter receives a sorted copy, so later changes to favZonesList only
                    // show after _glimpseData is assigned again, as AddDeleteFavorites does.
                    glimpseAdapter._glimpseData = favZonesList?.OrderBy(x => x.SpaceName)?.ToList();
                    glimpseAdapter.NotifyDataSetChanged();
                    NoFavourites.Visibility = ViewStates.Gone;
                    rlHeaderLayout.Visibility = ViewStates.Visible;
                    rlListLayout.Visibility = ViewStates.Visible;
                }
                else if (allZonesList == null || allZonesList?.Count == 0)
                {
                    NoFavourites.Visibility = ViewStates.Gone;
                    rlHeaderLayout.Visibility = ViewStates.Gone;
                    rlListLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    NoFavourites.Visibility = ViewStates.Visible;
                    rlHeaderLayout.Visibility = ViewStates.Gone;
                    rlListLayout.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse: SetFavourites", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Every resume, including the first display, triggers a full data refresh.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                OnRefresh();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: OnResume", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Rebuilds allZonesList from the zone details in storage, not from the field, so callers
        /// must store zone details before calling. It then splits the zones into favourites using
        /// unfavZonesID and redraws whichever tab is showing.
        /// </summary>
        private void settingData(List<ZonesOccupancy> zonesOccupancy)
        {
            try
            {
                // Rebuilds the building entries so the filter labels match the buildings just
                // stored.
                initializeBuildingsData();
                allZonesList = new List<GlimpseDetails>();
                // Read without a default, so a missing key gives null and the method drops to the
                // branch for no stored zones.
                zoneDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ZonesDetail>>("ZoneDetails");
                if (zoneDetailsList != null && zoneDetailsList.Count > 0)
                {
                    if (zonesOccupancy != null)
                    {
                        // Left outer join from zones to occupancy by zone ID. A zone with no
                        // occupancy record gets 0. Example: zones 1 and 2 with occupancy [{ZoneId
                        // 1, Count 5}] give rows (1, 5) and (2, 0). Two records for one zone would
                        // give two rows for it.
                        var zoneDetails = (from item in zoneDetailsList
                                           join zoneinfo in zonesOccupancy on item.NCZoneID equals zoneinfo.ZoneId into fullzoneinfo
                                           from id in fullzoneinfo.DefaultIfEmpty()
                                           select new
                                           {
                                               SpaceName = item.NCZoneName,
                                               SpaceDetails = item.ZoneBuildingDescription,
                                               Occupancy = id == null ? 0 : id.OccupancyCount,
                                               Isfav = true,
                                               ZoneId = item.NCZoneID,
                                               BuildingId = item.BuildingID,
                                               Floors = item.Floors
                                           }).ToList();
                        if (zoneDetails == null)
                        {
                            return;
                        }
                        // Every row starts with Isfav true; the loop after the favourite split
                        // clears the flag on unfavourited rows.
                        foreach (var zone in zoneDetails)
                        {
                            var obj = new GlimpseDetails()
                            {
                                SpaceName = zone.SpaceName,
                                SpaceDetails = zone.SpaceDetails,
                                Isfav = zone.Isfav,
                                Occupancy = zone.Occupancy,
                                ZoneId = zone.ZoneId,
                                BuildingID = zone.BuildingId,
                                Floors = zone.Floors
                            };
                            allZonesList.Add(obj);
                        }
                    }
                    else
                    {
                        // The occupancy fetch failed, so every row gets -99 instead of the 0 a
                        // successful empty fetch would give.
                        foreach (var zone in zoneDetailsList)
                        {
                            var obj = new GlimpseDetails()
                            {
                                SpaceName = zone.NCZoneName,
                                SpaceDetails = zone.ZoneBuildingDescription,
                                Isfav = true,
                                Occupancy = -99,
                                ZoneId = zone.NCZoneID,
                                BuildingID = zone.BuildingID,
                                Floors = zone.Floors
                            };
                            allZonesList.Add(obj);
                        }
                    }
                    // Favourites are every zone whose ID is not in the unfavourite list. Example:
                    // zones 1, 2, 3 with unfavourite IDs [2] give favourites 1 and 3.
                    favZonesList = allZonesList;
                    var favList = new List<GlimpseDetails>();
                    foreach (var favZone in favZonesList)
                    {
                        if (unfavZonesID == null || !unfavZonesID.Contains(favZone.ZoneId))
                        {
                            favList.Add(favZone);
                        }
                    }
                    favZonesList = favList;

                    // Rows of allZonesList that did not make it into favZonesList, here zone 2,
                    // get Isfav set to false.
                    foreach (var item in allZonesList?.Except(favZonesList)?.ToList())
                    {
                        item.Isfav = false;
                    }
                }
                else
                {
                    // With no stored zones, allZonesList stays empty and the previous favZonesList
                    // is kept. After a failed occupancy fetch its rows are marked -99.
                    if (zonesOccupancy == null && favZonesList != null && favZonesList.Count > 0)
                    {
                        foreach (var items in favZonesList)
                        {
                            items.Occupancy = -99;
                        }
                    }
                }
                // IsShown is true only for the active tab's underline while the fragment is on
                // screen, so at most one tab is redrawn, and neither is redrawn when the fragment
                // is hidden.
                if (vFav.IsShown)
                {
                    ApplicationState.CurrentActivity.RunOnUiThread(() =>
                    {
                        SetFavourites();
                    });
                }
                if (vSpaces.IsShown)
                {
                    SetAllSpaces();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: settingData", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Shows a loading dialog (10 s limit), checks connectivity and reachability, and fetches
        /// zone data on a worker thread. On success it converts and stores the data, then decides
        /// whether occupancy must be fetched again. On failure it stores empty lists and shows the
        /// banner. The finally block hides the loading dialog on every path, including the early
        /// returns.
        /// </summary>
        private async Task getZoneDetails()
        {
            try
            {
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                // Fresh lists for savingZonesApiData to append to. On the failure path these empty
                // lists overwrite the stored data.
                zoneDetailsList = new List<ZonesDetail>();
                floorDetailsList = new List<FloorsDetail>();
                buildingDetailsList = new List<BuildingsDetail>();

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.message_NoInternetConnection));
                    return;
                }
                bool isReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!isReachable)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.message_NoInternetConnection));
                    return;
                }
                var apiResponseZones = await Task.Run(() => ServiceHelper.GetBuildingZoneDetails(Application.Context));
                // The suspended or deactivated check runs before the success check and falls back
                // to a fixed message when the response has none.
                if (DroidUtilities.IsSuspendedorDeactivatedUser(apiResponseZones))
                {
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), !string.IsNullOrEmpty(apiResponseZones.Message) ? apiResponseZones.Message : "Your account is no longer active, please contact your authorizer for more information.");
                    });
                    return;
                }
                if (apiResponseZones != null && apiResponseZones.IsSuccess)
                {
                    // A successful response with no zones shows an alert and leaves the stored
                    // data unchanged.
                    if (apiResponseZones?.Data == null || apiResponseZones?.Data?.BuildingZonesList == null || !apiResponseZones.Data.BuildingZonesList.Any())
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.message_NoZonesFound));
                        return;
                    }
                    savingZonesApiData(apiResponseZones);
                    DroidUtilities.HideCurrentDialog(Activity);
                    // Compares the zone IDs stored before this fetch with the new ones. Stored [1,
                    // 2, 3] and fetched [2, 3, 4] give list1 = [1] (removed) and list2 = [4]
                    // (added), so occupancy is fetched again.
                    var zoneIDListSaved = SimpleStorage.EditGroup("MkMobileStorage").Get("ZoneDetails", new List<ZonesDetail>())?.Select(x => x.NCZoneID)?.ToList();
                    var zonedata = zoneDetailsList?.Select(x => x.NCZoneID)?.ToList();
                    var savedZonesOccupancy = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ZonesOccupancy>>("ZonesOccupancyList");
                    var list1 = zoneIDListSaved != null ? zoneIDListSaved.Except(zonedata).ToList() : null;
                    var list2 = zonedata != null ? zonedata.Except(zoneIDListSaved).ToList() : null;

                    // The new data is written before occupancy is handled, because settingData
                    // reads zones from storage.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<ZonesDetail>>("ZoneDetails", zoneDetailsList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingsDetail>>("BuildingDetailsList", buildingDetailsList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<FloorsDetail>>("FloorDetailsList", floorDetailsList);

                    // Occupancy is fetched again when the zone set changed or when no occupancy
                    // has been saved.
                    if ((list1 != null && list1.Any()) || (list2 != null && list2.Any()) || (savedZonesOccupancy == null || savedZonesOccupancy?.Count == 0))
                    {
                        getZonesOccupancy();
                    }
                    else
                    {
                        // With the same zones and saved occupancy, it reuses the occupancy in the
                        // field. If this instance has not fetched any yet the field is null, and
                        // settingData marks rows -99.
                        settingData(zonesOccupancy);
                    }
                }
                else
                {
                    // Failure path: null occupancy and empty stored lists send settingData into
                    // its branch for no stored zones, which keeps the earlier favourites and marks
                    // them -99.
                    zonesOccupancy = null;
                    DroidUtilities.LogAnalytics("GetZoneDetails", "The request did not go through. Please try again.", LogType.Info);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<ZonesDetail>>("ZoneDetails", zoneDetailsList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingsDetail>>("BuildingDetailsList", buildingDetailsList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<FloorsDetail>>("FloorDetailsList", floorDetailsList);
                    if (!bannerLayout.IsShown)
                    {
                        bannerLayout.Visibility = ViewStates.Visible;
                    }
                    settingData(zonesOccupancy);
                }
            }
            catch (Exception ex)
            {

                DroidUtilities.LogAnalytics("Glimpse Fragment: getZoneDetails", ex.Message, LogType.Exception);
                DroidUtilities.HideCurrentDialog(Activity);
            }
            finally
            {
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }


        /// <summary>
        /// Converts the response into the local model lists, appending to the lists getZoneDetails
        /// has just reset. A zone with null Floors gets an empty floor list, so the filters'
        /// Floors.Any calls have a list to check. Building and floor lists are copied only when the
        /// response has entries.
        /// </summary>
        private void savingZonesApiData(ServiceResponse<GetBuildingZonesResponse> apiResponseZones)
        {
            try
            {
                foreach (var p in apiResponseZones.Data.BuildingZonesList)
                {
                    var Floors = new List<ZoneFloorDetails>();
                    if (p.Floors != null)
                    {
                        Floors = p.Floors.Select(x => new ZoneFloorDetails()
                        {
                            FloorID = x.FloorID,
                            ZoneFloorDescription = x.ZoneFloorDescription
                        }).ToList();
                    }
                    var obj = new ZonesDetail()
                    {
                        BuildingID = p.BuildingID,
                        ZoneBuildingDescription = p.ZoneBuildingDescription,
                        NCZoneID = p.NCZoneID,
                        Floors = Floors,
                        NCZoneName = p.NCZoneName
                    };
                    zoneDetailsList.Add(obj);
                }
                if (apiResponseZones.Data?.BuildingDetailsList != null && apiResponseZones.Data?.BuildingDetailsList?.Any() == true)
                {
                    foreach (var p in apiResponseZones.Data.BuildingDetailsList)
                    {
                        var obj = new BuildingsDetail()
                        {
                            BuildingAddress = p.BuildingAddress,
                            BuildingId = p.BuildingId,
                            BuildingNumber = p.BuildingNumber
                        };
                        buildingDetailsList.Add(obj);
                    }
                }
                if (apiResponseZones.Data?.FloorDetailsList != null && apiResponseZones.Data?.FloorDetailsList?.Any() == true)
                {
                    foreach (var p in apiResponseZones.Data.FloorDetailsList)
                    {
                        var obj = new FloorsDetail()
                        {
                            FloorDesc = p.FloorDesc,
                            FloorID = p.FloorID,
                            BuildingId = p.BuildingId,
                            floorNumber = p.floorNumber
                        };
                        floorDetailsList.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: savingZonesApiData", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Fetches occupancy on a worker thread. A successful response gives a list, which may be
        /// empty. A failed one sets the field to null and shows the banner. In both cases it
        /// rebuilds the lists, saves the occupancy, hides the loading dialog, and may show the app
        /// rating prompt.
        /// </summary>
        private async Task getZonesOccupancy()
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                var apiResponse = await Task.Run(() => ServiceHelper.GetZonesOccupancy(Application.Context));
                zonesOccupancy = new List<ZonesOccupancy>();
                if (apiResponse != null && apiResponse.IsSuccess)
                {
                    if (apiResponse.Data?.ZonesOccupancyList != null && apiResponse.Data.ZonesOccupancyList.Any())
                    {
                        foreach (var p in apiResponse.Data.ZonesOccupancyList)
                        {
                            var obj = new ZonesOccupancy()
                            {
                                OccupancyCount = p.OccupancyCount,
                                ZoneId = p.ZoneId
                            };
                            zonesOccupancy.Add(obj);
                        }
                    }
                }
                else
                {
                    zonesOccupancy = null;
                    DroidUtilities.LogAnalytics("GetZonesOccupancy", "The request did not go through. Please try again.", LogType.Exception);
                    if (!bannerLayout.IsShown)
                    {
                        bannerLayout.Visibility = ViewStates.Visible;
                    }
                }
                settingData(zonesOccupancy);
                // Saved after settingData; getZoneDetails reads this saved list to decide whether
                // occupancy needs fetching.
                SimpleStorage.EditGroup("MkMobileStorage").Put<List<ZonesOccupancy>>("ZonesOccupancyList", zonesOccupancy);
                DroidUtilities.HideCurrentDialog(Activity);
                // The rating prompt is shown only while the app is in the foreground and the
                // review helper reports it ready for the Glimpse-visited flag.
                if (ApplicationStartup.IsApplicationInTheForeground && AppReviewHelper.IsAppReadyToShowPrompt(AppRatingSettingFlag.GlimpseScreenVisited))
                {
                    AppReviewHelper.ShowAppRatingPrompt();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("Glimpse Fragment: getZonesOccupancy", ex.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Event handlers return void, so this async void wrapper awaits the task;
        /// AddDeleteFavorites catches its own exceptions.
        /// </summary>
        private async void ListAdapter_FavStarClick(int zoneId)
        {
            await AddDeleteFavorites(zoneId);
        }

        /// <summary>
        /// The preference is named "Unfavorite Zone": a favourite zone is sent with Add, an
        /// unfavourited one with Delete. Local state changes only after a successful response.
        /// Example: favourite zone 7 sends Add; on success it gets Isfav false, leaves
        /// favZonesList, and 7 is appended to the saved unfavourite IDs.
        /// </summary>
        private async Task AddDeleteFavorites(int zoneId)
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.message_NoInternetConnection));
                    return;
                }
                bool isReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!isReachable)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.message_NoInternetConnection));
                    return;
                }

                // The tapped zone must exist in allZonesList; a null allZonesList throws here and
                // is caught below.
                var tempItem = allZonesList.Where(x => x.ZoneId == zoneId).FirstOrDefault();
                if (tempItem == null)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                List<UserPreferences> userPreferences = new List<UserPreferences>();
                userPreferences.Add(new UserPreferences
                {
                    ID = 17,
                    Name = "Unfavorite Zone",
                    OperationType = tempItem.Isfav ? OperationType.Add : OperationType.Delete,
                    Value = tempItem.ZoneId,
                });
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                // The service call runs on a worker thread, and every view change is posted back
                // with RunOnUiThread. A null response ends silently after the dialog is hidden.
                await System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    var response = ServiceHelper.SaveUserPreferences(Application.Context, new SetPreferencesRequest() { UserPreferences = userPreferences });
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (response == null)
                    {
                        return;
                    }
                    if (!response.IsSuccess)
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), response.Message);
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("AddDeleteFavorites", ex.Message, LogType.Exception);
                            }
                        });
                        return;
                    }
                    Activity?.RunOnUiThread(() =>
                    {
                        try
                        {
                            // tempItem is the instance held in allZonesList, so the lookups on
                            // allZonesList set the flag on the same object again.
                            if (!tempItem.Isfav)
                            {
                                tempItem.Isfav = true;
                                favZonesList.Add(tempItem);
                                unfavZonesID?.Remove(tempItem.ZoneId);
                                allZonesList.Where(x => x.ZoneId == zoneId).FirstOrDefault().Isfav = true;
                                if (vFav.IsShown && favZonesList != null && favZonesList.Count > 0)
                                {
                                    glimpseAdapter._glimpseData = favZonesList?.OrderBy(x => x.SpaceName)?.ToList();
                                }
                            }
                            else
                            {
                                tempItem.Isfav = false;
                                // IndexOf finds the item because favZonesList holds the same
                                // instances as allZonesList.
                                int index = favZonesList.IndexOf(tempItem);
                                favZonesList?.RemoveAt(index);
                                unfavZonesID?.Add(tempItem.ZoneId);
                                allZonesList.Find(x => x.ZoneId == zoneId).Isfav = false;
                                if (vFav.IsShown)
                                {
                                    if (favZonesList != null && favZonesList.Count > 0)
                                    {
                                        glimpseAdapter._glimpseData = favZonesList?.OrderBy(x => x.SpaceName)?.ToList();
                                    }
                                    else
                                    {
                                        // Removing the last favourite while the favourites tab is
                                        // open swaps the list for the "no favourites" panel.
                                        NoFavourites.Visibility = ViewStates.Visible;
                                        rlHeaderLayout.Visibility = Android.Views.ViewStates.Gone;
                                        rlListLayout.Visibility = Android.Views.ViewStates.Gone;
                                    }
                                }
                            }

                            glimpseAdapter.NotifyDataSetChanged();
                            // Saves under the same key OnCreateView reads, so the choice is kept
                            // across visits.
                            SimpleStorage.EditGroup("MkMobileStorage").Put<List<int>>("UnfavoriteZone", unfavZonesID);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("New Glimpse Fragment: AddDeleteFavorites", ex.Message, LogType.Exception);
                        }
                    });
                });

            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("Glimpse Fragment: AddDeleteFavourites", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Builds a full-screen transparent dialog with a NumberPicker listing the floors of the
        /// building last chosen in the building picker, and preselects the current floor label.
        /// Floors numbered 1, 2, 3 labelled L1, L2, L3 give values ["All Floors", "L3", "L2", "L1"]
        /// with range 0 to 3.
        /// </summary>
        private void SelectFloor_Click(object sender, EventArgs e)
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                popupDialog = new Dialog(Context);
                popupDialog.SetContentView(Resource.Layout.floor_selectors);
                popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
                popupDialog.Window.SetLayout(-1, -1);
                popupDialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);

                floorSelect = popupDialog.FindViewById<NumberPicker>(Resource.Id.floorpicker);
                // SelectionDividerHeight is available only on API level 29 and later.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    floorSelect.SelectionDividerHeight = 3;
                }
                done = popupDialog.FindViewById<Button>(Resource.Id.btndone);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, done);

                this.selectedBuildingObj = this.finalBuidingAddresses?.Where(x => x.BuildingAddress == SelectedBuilding).FirstOrDefault();
                floorDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<FloorsDetail>>("FloorDetailsList");
                var floordetails = floorDetailsList?.FindAll(x => x.BuildingId == selectedBuildingObj.BuildingId)?.OrderByDescending(x => x.floorNumber).Select(x => x.FloorDesc).ToList();
                floordetails.Insert(0, "All Floors");
                this.floorsDescription = floordetails.ToArray();
                if (floorsDescription.Length > 0)

                {
                    floorSelect.MinValue = 0;
                    floorSelect.MaxValue = this.floorsDescription.Length - 1;
                    var selectedIndex = -1;
                    selectedIndex = Array.IndexOf(floorsDescription, selectFloorText.Text);
                    if (selectedIndex > -1)
                    {
                        floorSelect.Value = selectedIndex;
                    }
                    floorSelect.WrapSelectorWheel = false;
                    floorSelect.SetDisplayedValues(floorsDescription);
                    popupDialog.Show();
                    // Each click builds a new dialog and button, so only one Done handler is
                    // attached to each button.
                    done.Click += Done_Click;
                }
                else
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.label_alertElevatorNan));
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: SelectFloor_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// The picker's Value indexes floorsDescription. A zone matches a floor when its Floors
        /// contain that floor's ID and its BuildingID equals the floor's building. The search text
        /// is ignored here, and the result is not sorted.
        /// </summary>
        private void Done_Click(object sender, EventArgs e)
        {
            try
            {
                selectedLable = floorsDescription[floorSelect.Value];
                selectFloorText.Text = selectedLable;
                popupDialog?.Dismiss();
                var filterBuildingObj = this.finalBuidingAddresses?.Find(x => x.BuildingAddress == selectBuildingText.Text);
                if (selectFloorText.Text != "All Floors")
                {
                    var floorFilterObj = floorDetailsList?.FindAll(x => x.BuildingId == filterBuildingObj?.BuildingId)?.Where(x => x.FloorDesc == selectFloorText.Text)?.FirstOrDefault();
                    searchItems = allZonesList?.FindAll(x =>
                    {
                        if (x.Floors.Any(y => y.FloorID == floorFilterObj?.FloorID))
                        {
                            return x.BuildingID == floorFilterObj?.BuildingId;
                        }
                        else
                        {
                            return false;
                        }
                    });
                }
                else
                {
                    // "All Floors" shows every zone of the building named in the label.
                    searchItems = allZonesList?.FindAll(x => x.BuildingID == filterBuildingObj?.BuildingId);
                }

                if (searchItems != null)
                {
                    glimpseAdapter._glimpseData = searchItems;
                    glimpseAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: Done_Click", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Reuses the floor picker layout with a new title, and lists finalBuidingAddresses with
        /// "All Buildings" at index 0. The current building label is preselected when found.
        /// </summary>
        private void SelectBuilding_Click(object sender, EventArgs e)
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                popupDialog = new Dialog(Context);
                popupDialog.SetContentView(Resource.Layout.floor_selectors);
                popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
                popupDialog.Window.SetLayout(-1, -1);
                popupDialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);

                buildingSelect = popupDialog.FindViewById<NumberPicker>(Resource.Id.floorpicker);
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    buildingSelect.SelectionDividerHeight = 3;
                }
                // The picker is stretched to the full screen width in pixels.
                buildingSelect.LayoutParameters.Width = base.Resources.DisplayMetrics.WidthPixels;

                TextView alertTitle = popupDialog.FindViewById<TextView>(Resource.Id.alertTitle);
                alertTitle.Text = "Select Building";
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, alertTitle);

                buildingdone = popupDialog.FindViewById<Button>(Resource.Id.btndone);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, buildingdone);

                this.buildingAddressArray = this.finalBuidingAddresses?.Select(x => x.BuildingAddress).ToArray();
                if (buildingAddressArray.Length > 0)
                {
                    buildingSelect.MinValue = 0;
                    buildingSelect.MaxValue = this.buildingAddressArray.Length - 1;
                    var selectedIndex = -1;
                    selectedIndex = Array.IndexOf(buildingAddressArray, selectBuildingText.Text);
                    if (selectedIndex > -1)
                    {
                        buildingSelect.Value = selectedIndex;
                    }
                }
                buildingSelect.WrapSelectorWheel = false;
                buildingSelect.SetDisplayedValues(buildingAddressArray);
                popupDialog?.Show();
                buildingdone.Click += buildingdone_Click;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: PickDialogForBuilding", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Picking a different building resets the floor to "All Floors", because floor labels
        /// belong to one building. Picking the same building keeps the chosen floor.
        /// getListWithFilter then redraws the list.
        /// </summary>
        private void buildingdone_Click(object sender, EventArgs e)
        {
            try
            {
                SelectedBuilding = buildingAddressArray[buildingSelect.Value];

                if (selectBuildingText.Text != SelectedBuilding)
                {
                    selectBuildingText.Text = SelectedBuilding;
                    selectFloorText.Text = "All Floors";
                }

                popupDialog?.Dismiss();

                getListWithFilter();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: buildingdone_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Turns the two labels back into building and floor objects, resets any label that matches
        /// nothing, and fills the adapter. "All Buildings" matches the -999 entry, but no floor has
        /// that building ID, so the floor label is reset too and the full list is shown sorted by
        /// name.
        /// </summary>
        private void getListWithFilter()
        {
            try
            {
                var filterBuildingObj = this.finalBuidingAddresses?.Find(x => x.BuildingAddress == selectBuildingText.Text);
                floorDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<FloorsDetail>>("FloorDetailsList");
                var floorFilterObj = floorDetailsList?.FindAll(x => x.BuildingId == filterBuildingObj?.BuildingId)?.Where(x => x.FloorDesc == selectFloorText.Text)?.FirstOrDefault();
                if (floorFilterObj == null)
                {
                    selectFloorText.Text = "All Floors";
                }
                if (filterBuildingObj == null)
                {
                    selectBuildingText.Text = "All Buildings";
                }
                // The building filter is applied first. When a floor is chosen, the result is
                // replaced by all zones on that floor of the floor's building. The floor row is
                // shown only while a building is selected.
                if (selectBuildingText.Text != "All Buildings")
                {
                    searchItems = allZonesList?.FindAll(x => x.BuildingID == filterBuildingObj?.BuildingId);
                    if (selectFloorText.Text != "All Floors")
                    {
                        searchItems = allZonesList?.FindAll(x =>
                        {
                            if (x.Floors.Any(y => y.FloorID == floorFilterObj?.FloorID))
                            {
                                return x.BuildingID == floorFilterObj?.BuildingId;
                            }
                            else
                            {
                                return false;
                            }
                        });
                    }
                    if (searchItems != null)
                    {
                        glimpseAdapter._glimpseData = searchItems;
                        glimpseAdapter.NotifyDataSetChanged();
                    }
                    FloorText.Visibility = ViewStates.Visible;
                    SelectFloor.Visibility = ViewStates.Visible;
                }
                else
                {
                    // No building selected: the floor row is hidden and every zone is shown,
                    // sorted by SpaceName.
                    FloorText.Visibility = ViewStates.Gone;
                    SelectFloor.Visibility = ViewStates.Gone;
                    if (allZonesList != null)
                    {
                        glimpseAdapter._glimpseData = allZonesList?.OrderBy(x => x.SpaceName)?.ToList();
                        glimpseAdapter.NotifyDataSetChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: getListWithFilter", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Dismisses and disposes a picker dialog that is still showing, so it does not outlive the
        /// fragment.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                if (popupDialog != null && popupDialog.IsShowing)
                {
                    popupDialog.Dismiss();
                    popupDialog.Dispose();
                    popupDialog = null;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: OnDestroy", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Same cleanup on pause, so a resumed fragment starts with no picker open.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            try
            {
                if (popupDialog != null && popupDialog.IsShowing)
                {
                    popupDialog.Dismiss();
                    popupDialog.Dispose();
                    popupDialog = null;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: OnPause", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Builds the building picker entries. "All Buildings" with ID -999 comes first, then the
        /// stored buildings after Distinct, ordered by BuildingNumber and then BuildingAddress,
        /// labelled "address (number)". Example: address "Main St" with number 5 gives "Main St
        /// (5)". The lookups take the first entry with a matching label.
        /// </summary>
        private void initializeBuildingsData()
        {
            try
            {
                var tempBuildingAddress = new ElevatorBuildingAddress
                {
                    BuildingId = -999,
                    BuildingAddress = "All Buildings"
                };
                this.finalBuidingAddresses = new List<ElevatorBuildingAddress>();
                this.finalBuidingAddresses.Add(tempBuildingAddress);
                buildingDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingsDetail>>("BuildingDetailsList", new List<BuildingsDetail>());
                if (buildingDetailsList != null && buildingDetailsList.Count > 0)
                {
                    this.buildingDetailsList = buildingDetailsList?.Distinct()?.OrderBy(x => x.BuildingNumber).ThenBy(x => x.BuildingAddress).ToList();
                    foreach (var obj in this.buildingDetailsList)
                    {
                        var elevatorBuildingAddress = new ElevatorBuildingAddress
                        {
                            BuildingId = obj.BuildingId,
                            BuildingAddress = obj.BuildingAddress + " (" + obj.BuildingNumber + ")"
                        };
                        if (elevatorBuildingAddress != null)
                        {
                            this.finalBuidingAddresses.Add(elevatorBuildingAddress);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: initializeBuildingsData", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Restyles the search field on every change, then filters. Returning true marks the change
        /// as handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            SetupSearchView();
            SearchData(newText);
            return true;
        }

        /// <summary>
        /// Case-insensitive substring match on SpaceName, narrowed by the selected building and
        /// then the selected floor. An empty query starts from allZonesList itself, unsorted. The
        /// work is posted to the UI thread because it replaces the adapter data.
        /// </summary>
        public void SearchData(string newText)
        {
            Activity?.RunOnUiThread(() =>
            {
                try
                {
                    // Typing before data has loaded gets an empty list instead of null.
                    if (allZonesList == null)
                    {
                        allZonesList = new List<GlimpseDetails>();
                    }
                    if (string.IsNullOrEmpty(newText))
                    {
                        searchItems = allZonesList;
                    }
                    else
                    {
                        searchItems = allZonesList?.FindAll(x => x.SpaceName.Contains(newText, StringComparison.OrdinalIgnoreCase))?.ToList();
                    }
                    if (this.selectBuildingText.Text != "All Buildings")
                    {
                        floorDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<FloorsDetail>>("FloorDetailsList");
                        var filterBuildingObj = this.finalBuidingAddresses?.Find(x => x.BuildingAddress == selectBuildingText.Text);
                        searchItems = searchItems?.FindAll(x => x.BuildingID == filterBuildingObj?.BuildingId);
                        if (this.selectFloorText.Text != "All Floors")
                        {
                            var floorFilterObj = floorDetailsList?.FindAll(x => x.BuildingId == filterBuildingObj?.BuildingId)?.Where(x => x.FloorDesc == selectFloorText.Text)?.FirstOrDefault();
                            searchItems = searchItems?.FindAll(x =>
                            {
                                if (x.Floors.Any(y => y.FloorID == floorFilterObj?.FloorID))
                                {
                                    return x.BuildingID == floorFilterObj?.BuildingId;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                        }
                    }
                    if (searchItems != null)
                    {
                        glimpseAdapter._glimpseData = searchItems;
                        glimpseAdapter.NotifyDataSetChanged();
                    }

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("Glimpse Fragment: SearchData", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Filtering already happens as the text changes; returning false leaves submit to the
        /// SearchView's default handling.
        /// </summary>
        public bool OnQueryTextSubmit(string newText)
        {
            return false;
        }

        /// <summary>
        /// Applies the Avenir weights to the tab labels, the host activity's header text, the
        /// empty-state texts, the column headers, the filter labels and the search view.
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnFav);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, btnSpaces);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, addFavouriteText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, addFavourite);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, SpaceNameText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, OccupancyText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, BuildingText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, selectBuildingText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, selectFloorText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, FloorText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, FilterText);
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, searchView);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Glimpse Fragment: SetViewTYpeFace", ex.Message, LogType.Exception);
            }
        }
        #endregion
    }
}
