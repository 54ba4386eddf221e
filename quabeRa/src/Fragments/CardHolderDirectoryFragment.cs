/*
 * Lists card holders with a search box that filters them by first name. Tapping a person opens
 * their details, and tapping the building name opens the status and building selection view. The
 * constructor takes the holder list, the title flag and the building name from Constants.
 * OnCreateView sets the toolbar title from that flag and fills the list, sorted by first name.
 * lstCardHolderDetails always mirrors the list behind the current adapter, so a tapped position
 * indexes into it. Both taps replace lyt_bixby_right_frame, push a back-stack entry and set static
 * flags.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Adapters;
using alraVo.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using quabeRa.Model;
using quabeRa.Helper;
using Constants = alraVo.Common.Constants;
namespace quabeRa.Fragments
{

    public class CardHolderDirectoryFragment : AndroidX.Fragment.App.Fragment, AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener
    {

        #region Field Initilization
        private AndroidX.AppCompat.Widget.SearchView searchView;
        private static RelativeLayout rLayoutOccupantList;
        private ListView lstView;
        private List<GetAllCardHolder> CardHolderList;
        private GetAllCardHolder cardHolderDetails;
        private static RelativeLayout RLListLayout;
        private TextView txtBuildingName;
        private RelativeLayout rlbuildingName;
        /// <summary>
        /// Holds the list shown by the current adapter; item clicks index into it, so it must be
        /// replaced whenever the adapter is.
        /// </summary>
        List<GetAllCardHolder> lstCardHolderDetails = new List<GetAllCardHolder>();
        List<BuildingLocations> lstBuildings = new List<BuildingLocations>();
        int iUsers;
        #endregion
        private static object LockObject = new object();
        private static string bName = string.Empty;
        /// <summary>
        /// Static flags that are set by the click handlers and can be read from other classes.
        /// </summary>
        public static bool isUserClicked = false;
        public static bool isBuildNameClicked = false;

        public CardHolderDirectoryFragment()
        {
            // Values are copied once at construction, with a null list replaced by an empty one;
            // later changes in Constants are not seen by this instance.
            CardHolderList = Constants.getAllCardHolderList ?? new List<GetAllCardHolder>();
            iUsers = Constants.BNameFlag;
            bName = Constants.bName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.directory_source_fragment_layout, container, false);
            try
            {
                InitializeControls(view);
                // Flag 1 or any unknown value gives "Total Users", 2 gives "Seen Users", 3 gives
                // "Unseen Users".
                switch (iUsers)
                {
                    case 1:
                        ((CardHoldersActivity)Activity)._toolbarTitle.Text = "Total Users";
                        break;
                    case 2:
                        ((CardHoldersActivity)Activity)._toolbarTitle.Text = "Seen Users";
                        break;
                    case 3:
                        ((CardHoldersActivity)Activity)._toolbarTitle.Text = "Unseen Users";
                        break;
                    default:
                        ((CardHoldersActivity)Activity)._toolbarTitle.Text = "Total Users";
                        break;
                }
                CardHoldersActivity.SetDirectoryToolbarIcon(2);
                SetData();
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics("SendMessage", ex.Message, Model.LogType.Exception);
            }
            return view;
        }
        /// <summary>
        /// An empty query rebinds the full sorted list. Otherwise it keeps holders whose FirstName
        /// contains the query, ignoring case under the current culture; for example, "an" matches
        /// both "Dana" and "ANNA". Returns true to mark the change as handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    if (string.IsNullOrEmpty(newText))
                    {
                        lstView.Adapter = new CardHolderAdapter(this.Activity, GetOccupants());
                    }
                    else
                    {
                        // GetOccupants first overwrites lstCardHolderDetails with the full sorted
                        // list, so the filtered result has to be assigned afterwards to keep click
                        // positions aligned.
                        lstCardHolderDetails = GetOccupants().Where(p => CultureInfo.CurrentCulture.CompareInfo.IndexOf(p.FirstName, newText, CompareOptions.IgnoreCase) >= 0).ToList();
                        lstView.Adapter = new CardHolderAdapter(this.Activity, lstCardHolderDetails);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SendMessage", ex.Message, Model.LogType.Exception);
                }
            });
            return true;
        }

        /// <summary>
        /// Returning false leaves submit handling to the SearchView's default behaviour.
        /// </summary>
        public bool OnQueryTextSubmit(string query) => false;


        private void InitializeControls(View view)
        {
            rLayoutOccupantList = view.FindViewById<RelativeLayout>(Resource.Id.lyt_root);
            rlbuildingName = view.FindViewById<RelativeLayout>(Resource.Id.rlbuildingName);
            lstView = view.FindViewById<ListView>(Resource.Id.lv_account);
            searchView = view.FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.search_view_card_holder);
            RLListLayout = view.FindViewById<RelativeLayout>(Resource.Id.root);
            txtBuildingName = view.FindViewById<TextView>(Resource.Id.txtBuildingName);
            txtBuildingName.Text = bName;
            rLayoutOccupantList.Visibility = ViewStates.Visible;
            // The handler is attached to the layout found in the view passed in.
            rlbuildingName.Click += RlbuildingName_Click;
            SetupSearchView();
        }
        private void RlbuildingName_Click(object sender, EventArgs e)
        {
            DismissKeyboard();
            FragmentManager fragmentManager = this.ParentFragmentManager;
            var fragment = new CardHoldersStatusFragment(true);
            // Replaces the right frame with the status fragment, created with true, and pushes it
            // onto the back stack.
            fragmentManager.BeginTransaction().Replace(Resource.Id.lyt_bixby_right_frame, fragment).AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context,"CardHoldersStatusFragment"))
                .CommitAllowingStateLoss();
            CardHoldersStatusFragment.isShowBList = true;
            isBuildNameClicked = true;
        }
        private void SetupSearchView()
        {
            // Keeps the search field expanded, takes focus and raises the keyboard as soon as the
            // list appears.
            searchView.SetIconifiedByDefault(false);
            searchView.SetOnQueryTextListener(this);
            searchView.SubmitButtonEnabled = true;
            searchView.QueryHint = "Search";
            searchView.RequestFocus();
            searchView.RequestFocusFromTouch();
            ShowKeyboard();
        }
        private void SetData()
        {
            if (CardHolderList != null)
            {
                var list = GetOccupants();
                lstView.Adapter = new CardHolderAdapter(this.Activity, list);
                lstView.TextFilterEnabled = true;
                // The click handler is only attached when a holder list exists.
                lstView.ItemClick += LstView_ItemClick;
            }
        }
        private void LstView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    isUserClicked = true;
                    DismissKeyboard();
                    // ElementAtOrDefault yields null for a position outside the list, and that
                    // null is passed on to the details fragment as it is.
                    cardHolderDetails = lstCardHolderDetails.ElementAtOrDefault(e.Position);
                    this.ParentFragmentManager.BeginTransaction().Replace(Resource.Id.lyt_bixby_right_frame, new OccupantDetailsFragmnet(cardHolderDetails)).AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "OccupantDetailsFragmnet"))
                        .CommitAllowingStateLoss();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(LstView_ItemClick), ex.Message, Model.LogType.Exception);
                }
            });
        }

        private void DismissKeyboard()
        {
            var view = Activity.CurrentFocus;
            if (view != null)
            {
                var imm = (InputMethodManager)Android.App.Application.Context.GetSystemService(Android.App.Application.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }
        public void ShowKeyboard()
        {
            // Falls back to the search view when nothing has focus; the forced show is followed by
            // a toggle.
            View view = Activity.CurrentFocus ?? searchView;
            var imm = (InputMethodManager)Android.App.Application.Context.GetSystemService(Android.App.Application.InputMethodService);
            imm.ShowSoftInput(view, ShowFlags.Forced);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }
        /// <summary>
        /// Re-sorts the full list by FirstName on every call and stores it in lstCardHolderDetails.
        /// It falls back to an empty list only if that field is null.
        /// </summary>
        private List<GetAllCardHolder> GetOccupants()
        {
            if (CardHolderList != null)
                lstCardHolderDetails = CardHolderList.OrderBy(a => a.FirstName).ToList();
            return lstCardHolderDetails ?? new List<GetAllCardHolder>();
        }
    }
}
