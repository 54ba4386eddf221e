using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.Fragments
{
    /// <summary>
    /// The emergency type picker of EmergencyActivity: a grid of the emergency types the
    /// enterprise offers. Picking one opens the screen that raises it.
    /// </summary>
    public class EmergencyFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Types per grid row.
        /// </summary>
        private const int SpanCount = 2;

        /// <summary>
        /// The item that sends the alert through a nearby reader; it is usable only while a reader
        /// is in range.
        /// </summary>
        private const int ReaderAlertTypeId = -2;

        private RecyclerView recyclerView;
        private GridLayoutManager gridLayoutManager;
        private EmergencyAdapter emergencyAdapter;
        private List<EmergencyItems> emergencyItems = new List<EmergencyItems>();
        private ServiceDataReceiver serviceDataReceiver;
        private bool isReaderInRange;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_emergency, container, false);
            try
            {
                EmergencyActivity.SetEmergencyToolbarIcon(2);
                ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : "Emergency";
                ((EmergencyActivity)Activity).ToolbarCall911.Visibility = ViewStates.Visible;
                recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
                gridLayoutManager = new GridLayoutManager(Activity, SpanCount);
                recyclerView.SetLayoutManager(gridLayoutManager);

                SimpleStorage.SetContext(Android.App.Application.Context);
                emergencyItems = SimpleStorage.EditGroup(Constants.GroupName).Get(Constants.EmergencyList, new List<EmergencyItems>()) ?? new List<EmergencyItems>();
                ShowItems();
                _ = LoadEmergencyTypes();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyFragment: OnCreateView", ex.Message, LogType.Exception);
            }
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            ApplicationStartup.IsEmergnecyScreenInFront = true;
            if (Activity is BaseActionBarActivity baseActivity)
            {
                baseActivity.CurrentFragment = this;
            }
            serviceDataReceiver ??= new ServiceDataReceiver(false, this);
            DroidUtilities.RegisterBroadcastReceiver(Activity, serviceDataReceiver, new IntentFilter(DroidBleService.ServiceDataBroadcast));
        }

        public override void OnPause()
        {
            base.OnPause();
            ApplicationStartup.IsEmergnecyScreenInFront = false;
            DroidUtilities.UnRegisterBrodcastReceiver(Activity, serviceDataReceiver);
        }

        /// <summary>
        /// Fetches the enterprise's emergency types and keeps them under EmergencyList, where the
        /// emergency screens read their default messages.
        /// </summary>
        private async Task LoadEmergencyTypes()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() || !await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    return;
                }
                var storage = SimpleStorage.EditGroup(Constants.GroupName);
                int buildingId = DroidUtilities.BuildingIdForEmergency;
                var request = new EmergencyTypeRequest
                {
                    EnterpriseId = storage.Get(Constants.EnterpriseId, 0),
                    BuildingId = buildingId != 0 ? buildingId : storage.Get(Constants.CommonConstants.DefaultBuildingId, 0)
                };
                var response = await Task.Run(() => ServiceHelper.GetEmergencyTypes(Android.App.Application.Context, request));
                if (response == null || !response.IsSuccess || response.Data?.EmergencyTypes == null)
                {
                    return;
                }
                var items = response.Data.EmergencyTypes.Select(x => new EmergencyItems
                {
                    EmergencyName = x.EmergencyType,
                    EmergencyTypeId = x.EmergencyTypeId,
                    Message = x.EmergencyTypeMessage,
                    EmergencyEnableForCardHolder = x.EmergencyEnableForCardHolder
                }).ToList();
                storage.Put(Constants.EmergencyList, items);
                Activity?.RunOnUiThread(() =>
                {
                    emergencyItems = items;
                    ShowItems();
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyFragment: LoadEmergencyTypes", ex.Message, LogType.Exception);
            }
        }

        private void ShowItems()
        {
            foreach (var item in emergencyItems)
            {
                item.IsInGeoFence = isReaderInRange;
            }
            emergencyAdapter = new EmergencyAdapter(emergencyItems, this, recyclerView, gridLayoutManager);
            recyclerView.SetAdapter(emergencyAdapter);
        }

        /// <summary>
        /// Enables or dims the reader alert, as Bluetooth and the readers in range change.
        /// </summary>
        public void UpdateItem(bool isInRange)
        {
            try
            {
                isReaderInRange = isInRange;
                foreach (var item in emergencyItems)
                {
                    item.IsInGeoFence = isInRange;
                }
                emergencyAdapter?.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyFragment: UpdateItem", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Opens the screen that raises the picked emergency: the building choice for an incident
        /// commander, the active shooter form, or the general form with a photo. The reader alert
        /// goes to the alert countdown (after alert registration when there is none yet).
        /// </summary>
        public void CreateEmergency(int emergencyTypeId, int emergencyEnableForCardHolder)
        {
            try
            {
                var storage = SimpleStorage.EditGroup(Constants.GroupName);
                storage.Put(Constants.IsTwoWayCommunication, ApplicationStartup.objEmergencyHelper.EmergencyLiveUpdatesPermission(emergencyEnableForCardHolder));
                if (emergencyTypeId == ReaderAlertTypeId)
                {
                    if (storage.Get("IsAlertRegistered", false))
                    {
                        DroidUtilities.StartActivity(Activity, typeof(AlertSentActivity));
                    }
                    else
                    {
                        HomeFragment.IsAlertIcon = true;
                        DroidUtilities.StartActivity(Activity, typeof(AlertRegisterActivity));
                    }
                    return;
                }

                var emergencyType = (EmergencyType)emergencyTypeId;
                EmergencyActivity._emergencyType = emergencyType;
                AndroidX.Fragment.App.Fragment fragment;
                AppFragments fragmentName;
                if (storage.Get(Constants.IsIC, false))
                {
                    EmergencyActivity.IsBuildingFragment = false;
                    fragment = new BuildingSelection(DroidUtilities.BuildingIdForEmergency, emergencyType);
                    fragmentName = AppFragments.BuildingSelection;
                }
                else if (emergencyType == EmergencyType.ActiveShooter)
                {
                    fragment = new ASAlertFragment();
                    fragmentName = AppFragments.ASAlertFragment;
                    EmergencyActivity.LastFragment = fragmentName;
                }
                else
                {
                    fragment = new EmergencyInitiateFragment(emergencyType);
                    fragmentName = AppFragments.EmergencyInitiateFragment;
                    EmergencyActivity.LastFragment = fragmentName;
                }
                ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, fragment)
                    .AddToBackStack(fragmentName.ToString()).CommitAllowingStateLoss();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyFragment: CreateEmergency", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Lets the last tile of an odd count take the whole row.
        /// </summary>
        public class customSpanLookup : GridLayoutManager.SpanSizeLookup
        {
            private readonly int itemCount;

            public customSpanLookup(int itemCount)
            {
                this.itemCount = itemCount;
            }

            public override int GetSpanSize(int position)
            {
                return itemCount % SpanCount == 1 && position == itemCount - 1 ? SpanCount : 1;
            }
        }
    }
}
