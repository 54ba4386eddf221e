/*
 * Shows a fixed list of three demo buildings and opens the detail screen for the one tapped.
 * OnCreateView hides the search field, binds each building text to ShowDetails with IDs 1, 2 and
 * 3, and sets MainActivity's footer, background and toolbar.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    public class DemoBuildingFragment : Fragment
    {
        private TextView txtBuildingFirst;
        private TextView txtBuildingSecond;
        private TextView txtBuildingThird;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.building_screen, container, false);
            EditText _edittextKey = view.FindViewById<EditText>(Resource.Id.edittxtFindNearByBuilding);
            // Invisible rather than Gone, so the search box keeps its space in the layout.
            _edittextKey.Visibility = ViewStates.Invisible;
            txtBuildingFirst = view.FindViewById<TextView>(Resource.Id.txtBuildingfirst);
            txtBuildingFirst.Click += (a, b) =>
            {
                ShowDetails(1);
            };
            txtBuildingSecond = view.FindViewById<TextView>(Resource.Id.txtBuildingSecond);
            txtBuildingSecond.Click += (a, b) =>
            {
                ShowDetails(2);
            };
            txtBuildingThird = view.FindViewById<TextView>(Resource.Id.txtBuildingThird);
            txtBuildingThird.Click += (a, b) =>
            {
                ShowDetails(3);
            };
            SimpleStorage.SetContext(Android.App.Application.Context);
            MainActivity.Footervisibility(false);
            MainActivity.SetLightBg(true);
            MainActivity.HomeOrServiceSelcetion(3);
            MainActivity.SetIconToolbar(1);
            MainActivity.Toolbarcolor(false);
            return view;
        }

        /// <summary>
        /// Each tap builds a new OnBuildingSelectionFragment for the given ID and replaces the
        /// content frame with it. The transaction is added to the back stack as
        /// "DemoBuildingFragment", so Back returns to this list.
        /// </summary>
        private void ShowDetails(int buildingID)
        {
            Fragment detailsFragment = new OnBuildingSelectionFragment(buildingID);
            ParentFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.content_frame, detailsFragment)
                .AddToBackStack("DemoBuildingFragment").Commit();
        }
    }

}
