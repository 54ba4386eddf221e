/*
 * Contract for MainActivity's work: building the drawer menu, selecting menu and child items,
 * saving preferences, comparing PINs, updating authorized readers, dialing a number, and checking
 * Bluetooth, the app id and app state. FnGetMenuItems returns the headers, the items and a map
 * from header to children through out parameters, so every implementation must assign all three
 * before it returns. SavePreferences is the only asynchronous member and returns a Task to await.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.App;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.DrawerLayout.Widget;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Fragments;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdarix.Ble.DataContracts;
using Xamarin.Essentials;

namespace quabeRa.Helper.Interface
{
    public interface IMainActivityHelper
    {
        void FnGetMenuItems(MainActivity activity, out List<string> listDataHeader, out List<string> items, out Dictionary<string, List<string>> listDataChild, AndroidX.AppCompat.Widget.Toolbar toolbar, TextView textview, DrawerLayout drawerLayout, ExpandableListView drawerList);
        void EmergencyStatusVisibility(Android.App.Activity activity, ExpandableListView _drawerList);
        void SelectItem(int position);
        Task SavePreferences(Context context);
        void SetChildItem(int groupPosition, int childPosition);
        void MenuClickEvents();
        bool CheckPin(string currentPin, string newPin);
        void UpdateAuthorizedReader(ServiceResponse<AuthorizedReadersResponse> serviceResponse);
        void OpenDialer(Context context, string numberToDial, Android.App.Activity activity);
        bool IsBluetoothEnabled();
        bool CompareAppId(string appId);
        void ValidateAppState(Context context);
    }
}
