using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    /// <summary>
    /// Demo mode: a fixed drawer, every PIN accepted, Bluetooth on, nothing saved or sent.
    /// </summary>
    public class MockMainActivityHelper : IMainActivityHelper
    {
        public void FnGetMenuItems(MainActivity activity, out List<string> listDataHeader, out List<string> items, out Dictionary<string, List<string>> listDataChild, AndroidX.AppCompat.Widget.Toolbar toolbar, TextView textview, DrawerLayout drawerLayout, ExpandableListView drawerList)
        {
            items = new List<string> { "GaldarixPresence", "Settings", "About", "Exit" };
            listDataHeader = new List<string>(items);
            listDataChild = new Dictionary<string, List<string>>();
            foreach (var item in items)
            {
                listDataChild.Add(item, new List<string>());
            }
        }

        public void EmergencyStatusVisibility(Android.App.Activity activity, ExpandableListView _drawerList)
        {
        }

        public void SelectItem(int position)
        {
        }

        public Task SavePreferences(Context context)
        {
            return Task.CompletedTask;
        }

        public void SetChildItem(int groupPosition, int childPosition)
        {
        }

        public void MenuClickEvents()
        {
        }

        public bool CheckPin(string currentPin, string newPin)
        {
            return true;
        }

        public void UpdateAuthorizedReader(ServiceResponse<AuthorizedReadersResponse> serviceResponse)
        {
        }

        public void OpenDialer(Context context, string numberToDial, Android.App.Activity activity)
        {
            DroidUtilities.StartDialer(context, numberToDial);
        }

        public bool IsBluetoothEnabled()
        {
            return true;
        }

        public bool CompareAppId(string appId)
        {
            return true;
        }

        public void ValidateAppState(Context context)
        {
        }
    }
}
