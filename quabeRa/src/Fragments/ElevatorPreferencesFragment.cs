/*
 * Lets the user pick a building and a preferred elevator destination floor, then saves that floor
 * as the building's default through a service call and local storage. InitilizeView reads stored
 * building locations, elevator details and default floors and sets the starting labels; OnResume
 * then builds finalBuidingAddresses, which both pickers and Save_Click look buildings up in. The
 * building picker and the floor picker share the static popupDialog, and their Done handlers
 * update SelectedBuilding and selectedLable. Save_Click turns those two strings back into ids, and
 * SetDefaultFloor posts them on a background task, updates buildingFloor and storage, and briefly
 * shows a banner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.Lang;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using SoftInput = Android.Views.SoftInput;
using Dialog = Android.App.Dialog;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.Fragments
{
    public class ElevatorPreferencesFragment : Fragment
    {
        private static LinearLayout PickerDialogCalled;
        private static LinearLayout BuildingPickerDialogCalled;
        private static ImageView selectFloor2;
        private static ImageView SelectBuilding;
        private static Dialog popupDialog;
        public static int totalFloors = 0;
        /// <summary>
        /// Button labels shown in the floor picker, highest FloorNumber first; a picker index is an
        /// index into this array, so Done_Click reads the chosen label from it.
        /// </summary>
        private static string[] elevatorButtonFloors;
        private static TextView Save;
        private static ImageView btnClose;
        private static TextView bannerText;
        private static TextView selects;
        private LinearLayout bannerLayout;
        private static List<BuildingLocations> buildingLocations;
        /// <summary>
        /// Button label the user last settled on; Save_Click matches it against
        /// ElevatorDetails.ButtonLabel to find the floor id to send.
        /// </summary>
        private static string selectedLable;
        private static int currentBuildingId;
        private static TextView txtChooseBuilding;
        private static TextView txtPreferredDestinationFloor;
        /// <summary>
        /// Subscriptions taken from DroidBleService; a building appears in the picker only if a
        /// subscription for it has the Smart Elevator module id.
        /// </summary>
        private List<InstitutionSubscription> ReaderInstModeSubscription = new List<InstitutionSubscription>();
        /// <summary>
        /// Stored default floor per building; SetDefaultFloor replaces an entry with the same
        /// BuildingId or appends one, so it holds one entry per building.
        /// </summary>
        private List<BuildingFloor> buildingFloor = new List<BuildingFloor>();
        public static NumberPicker floorSelect;
        public static NumberPicker buildingSelect;
        public static TextView selectFloor;
        public static TextView txtselectBuilding;
        public static Button done;
        public static Button buildingdone;
        /// <summary>
        /// Every known elevator button (building, floor id, floor number, label), read from
        /// storage; the floor picker and all label lookups filter it by building.
        /// </summary>
        private List<ElevatorDetails> elevatorDetails = new List<ElevatorDetails>();
        public static Spinner spinner;
        public static List<string> buildings;
        /// <summary>
        /// Display text of the chosen building in the form "Address (Number)". It is the key used
        /// to find the building in finalBuidingAddresses, and being static it outlives one fragment
        /// instance, so InitilizeView can show it again later.
        /// </summary>
        public static string SelectedBuilding;
        public static ElevatorBuildingAddress selectedBuildingObj;
        /// <summary>
        /// Buildings the user may pick, in picker order; rebuilt on each OnResume by
        /// initializeBuildingsData.
        /// </summary>
        public static List<ElevatorBuildingAddress> finalBuidingAddresses;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                // Inflated without attaching to the container, since the fragment's view is added
                // by the fragment system from the returned view.
                View myView = inflater.Inflate(Resource.Layout.fragment_elevatorFloorpreference, container, false);
                MainActivity.SetIconToolbar((int)Constants.HamburgerLogo.BackIcon);
                ((MainActivity)Activity)._textview.Text = "Elevator Floor Preferences";
                MainActivity.SetLightBg(true);
                MainActivity.Footervisibility(false);
                MainActivity.Toolbarcolor(false);
                // Storage needs a context before InitilizeView reads the stored lists.
                SimpleStorage.SetContext(Android.App.Application.Context);
                InitilizeView(myView);
                SetViewTypeFace();
                return myView;
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("Elevator Preferences : OnCreateView", exception.Message, LogType.Exception);
                // On failure the fragment ends up with no view; the error is only logged.
                return null;
            }
        }

        private void InitilizeView(View view)
        {
            // Building the app currently treats as current; it decides which building and floor
            // are shown first.
            currentBuildingId = DroidUtilities.GetCurrentBuilding();
            // No fallback is given here, so this can be null; GetBuildingAddress and
            // initializeBuildingsData both allow for that.
            buildingLocations = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations");
            PickerDialogCalled = view.FindViewById<LinearLayout>(Resource.Id.pickerlayout);
            bannerText = view.FindViewById<TextView>(Resource.Id.bannerText);
            bannerText.Text = "Your Preferences have been saved";
            BuildingPickerDialogCalled = view.FindViewById<LinearLayout>(Resource.Id.buildingpickerlayout);
            // The layout, its text and its arrow image all open the same picker, so each of the
            // three views gets the same handler.
            PickerDialogCalled.Click += PickerDialogCalled_Click;
            BuildingPickerDialogCalled.Click += SelectBuildingPicker_Click;
            selectFloor = view.FindViewById<TextView>(Resource.Id.selectFloor);
            txtselectBuilding = view.FindViewById<TextView>(Resource.Id.txtselectBuilding);

            selectFloor.Click += PickerDialogCalled_Click;
            txtselectBuilding.Click += SelectBuildingPicker_Click;

            selectFloor2 = view.FindViewById<ImageView>(Resource.Id.selectFloor2);
            SelectBuilding = view.FindViewById<ImageView>(Resource.Id.SelectBuilding);
            selectFloor2.Click += PickerDialogCalled_Click;
            SelectBuilding.Click += SelectBuildingPicker_Click;
            txtPreferredDestinationFloor = view.FindViewById<TextView>(Resource.Id.txtSelectFloor);
            txtChooseBuilding = view.FindViewById<TextView>(Resource.Id.txt_chooseBuilding);
            ReaderInstModeSubscription = DroidBleService.ReaderInstModeSubscription;
            elevatorDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ElevatorDetails>>("ElevatorDetailsList", new List<ElevatorDetails>());
            // Default floors saved by earlier SetDefaultFloor calls, under the same key that
            // method writes.
            buildingFloor = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingFloor>>("DefaultFloorsList", new List<BuildingFloor>());

            // The current building is shown only when it has both a subscription and elevator
            // buttons; otherwise the text remembered from an earlier selection is kept, or the
            // placeholder is shown.
            if (ReaderInstModeSubscription?.Any(x => x.BuildingId == currentBuildingId) == true &&
                elevatorDetails?.Any(x => x.BuildingId == currentBuildingId) == true)
            {
                // Uses the same "Address (Number)" form as initializeBuildingsData, so this text
                // later matches an entry in finalBuidingAddresses. If no location matches, the
                // text is empty.
                txtselectBuilding.Text = GetBuildingAddress(buildingLocations, currentBuildingId);
            }
            else
            {
                if (!string.IsNullOrEmpty(SelectedBuilding))
                    txtselectBuilding.Text = SelectedBuilding;
                else
                    txtselectBuilding.Text = "Select Building";
            }

            // Copied back so later lookups by address use exactly what is displayed, including the
            // placeholder.
            SelectedBuilding = txtselectBuilding.Text;
            // A FloorId of 0 stands for "no default"; a stored default with FloorId 0 is treated
            // the same way.
            int defaultFloor = 0;
            
            if (buildingFloor != null && buildingFloor.Count > 0)
            {
                var record = buildingFloor?.FirstOrDefault(x => x.BuildingId == currentBuildingId);
                if (record != null)
                {
                    defaultFloor = record.FloorId;
                }
            }
            
            if(defaultFloor != 0)
            {
                // The default floor is shown by its button label; if no button of this building
                // has that floor id, the placeholder is shown instead.
                selectFloor.Text = elevatorDetails?.FirstOrDefault(x => x.BuildingId == currentBuildingId && x.FloorId == defaultFloor)?.ButtonLabel;
                if(string.IsNullOrEmpty(selectFloor.Text))
                    selectFloor.Text = "Select Floor";
            }
            else
            {
                selectFloor.Text = "Select Floor";
            }

            // Save with no picker use sends the floor already shown. When the text is the
            // placeholder, normally no button label matches it, so Save sends nothing.
            selectedLable = selectFloor.Text;

            bannerLayout = view.FindViewById<LinearLayout>(Resource.Id.bannerLayout);
            btnClose = view.FindViewById<ImageView>(Resource.Id.btnClose);
            btnClose.Click += BtnClose_Click;
            selects = view.FindViewById<TextView>(Resource.Id.selects);
            Save = view.FindViewById<TextView>(Resource.Id.btnsaves);
            Save.SetBackgroundResource(Resource.Drawable.muli_selected);
            Save.Click += Save_Click;
        }

        private void SelectBuildingPicker_Click(object sender, System.EventArgs e)
        {
            PickDialogForBuilding();
        }

        /// <summary>
        /// Resolves the building by its display text and the floor by its button label, then hands
        /// the pair to SetDefaultFloor. If the label matches no button of that building, no request
        /// is made.
        /// </summary>
        private void Save_Click(object sender, System.EventArgs e)
        {
            try
            {
                selectedBuildingObj = finalBuidingAddresses?.Where(x => x.BuildingAddress == SelectedBuilding)?.FirstOrDefault();

                var elevatorDetail = elevatorDetails?.FirstOrDefault(x => x.BuildingId == selectedBuildingObj.BuildingId && x.ButtonLabel == selectedLable);
                if (elevatorDetail != null)
                {
                    BuildingFloor defaultFloorSelected = new BuildingFloor()
                    {
                        BuildingId = elevatorDetail.BuildingId,
                        FloorId = elevatorDetail.FloorId
                    };
                    SetDefaultFloor(defaultFloorSelected);
                }
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("ElevatorPreferences : Save_Click", exception.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Runs on a thread-pool task, so every UI change is sent through RunOnUiThread or the main
        /// looper. The finally block hides the loading dialog on every exit path, including the
        /// early returns.
        /// </summary>
        private void SetDefaultFloor(BuildingFloor defaultFloorSelected)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    // Both a missing connection and an unreachable site show the same alert and
                    // skip the request.
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_alert), GetString(Resource.String.net)); });
                        return;
                    }
                    else if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_alert), GetString(Resource.String.net)); });
                        return;
                    }
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);
                    SetDefaultFloorRequest floorPreferenceRequest = new SetDefaultFloorRequest()
                    {
                        BuildingId = defaultFloorSelected.BuildingId,
                        FloorId = defaultFloorSelected.FloorId,
                    };
                    // Blocks this background task until the response arrives; a null response ends
                    // the method without any message.
                    var response = ServiceHelper.SetDefaultFloor(Android.App.Application.Context, floorPreferenceRequest);
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (response == null)
                        return;

                    // Suspended or deactivated users get the server's message when it has one, or
                    // a built-in text otherwise.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_alert), !string.IsNullOrEmpty(response.Message) ? response.Message : GetString(Resource.String.alert_suspendedaccount)); });
                        return;
                    }

                    if (response.IsSuccess)
                    {
                        SimpleStorage.SetContext(Android.App.Application.Context);
                        // Keeps one entry per building. For example, with [{B1,F3}], saving
                        // {B1,F5} gives [{B1,F5}], and saving {B2,F1} after that gives
                        // [{B1,F5},{B2,F1}].
                        if (buildingFloor.Any(x => x.BuildingId == defaultFloorSelected.BuildingId))
                        {
                            int index = buildingFloor.FindIndex(x => x.BuildingId == defaultFloorSelected.BuildingId);
                            buildingFloor[index] = defaultFloorSelected;
                        }
                        else
                        {
                            buildingFloor.Add(defaultFloorSelected);
                        }

                        // Passes the updated list to the BLE service, so that service works with
                        // the new default without rereading storage.
                        DroidBleService.DefaultFloors = buildingFloor;

                        // Writes under the key that InitilizeView and buildingdone_Click read, so
                        // the default survives a restart.
                        SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingFloor>>("DefaultFloorsList", buildingFloor);
                        Activity.RunOnUiThread(() =>
                        {
                            bannerLayout.Visibility = ViewStates.Visible;
                            // The banner hides itself 2000 ms later, posted on the main looper;
                            // BtnClose_Click can hide it sooner.
                            new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() => { bannerLayout.Visibility = ViewStates.Gone; }), 2000);
                        });
                    }
                    else
                    {
                        // Server-side failures show only the returned message, in a short toast.
                        Activity.RunOnUiThread(() => { Toast.MakeText(Android.App.Application.Context, response?.Message, ToastLength.Short).Show(); });
                    }
                }
                catch (System.Exception exception)
                {
                    DroidUtilities.LogAnalytics("SetDefaultFloor", exception.Message, LogType.Exception);
                }
                finally
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                }
            });
        }

        /// <summary>
        /// Hides the saved banner and shows the selects view in its place.
        /// </summary>
        private void BtnClose_Click(object sender, System.EventArgs e)
        {
            bannerLayout.Visibility = ViewStates.Gone;
            selects.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Returns "Address (Number)" for the first location with the given id. Returns an empty
        /// string when the list is null or has no such id.
        /// </summary>
        private string GetBuildingAddress(List<BuildingLocations> buildingLocations, int buildingId)
        {
            if (buildingLocations != null)
            {
                var record = buildingLocations.Where(x => x.BuildingId == buildingId).FirstOrDefault();
                if (record != null)
                {
                    return $"{record.BuildingAddress} ({record.BuildingNumber})";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the picker list. Subscriptions are filtered to the Smart Elevator module and
        /// mapped to stored locations, duplicates are dropped, and the result is sorted and
        /// formatted the same way as GetBuildingAddress.
        /// </summary>
        private void initializeBuildingsData()
        {
            try
            {
                List<BuildingLocations> builidingLocation = new List<BuildingLocations>();
                // Cleared on every call, so each OnResume starts from the current subscriptions.
                // If the subscription list is null, the loop throws, the catch logs it, and this
                // list stays empty.
                finalBuidingAddresses = new List<ElevatorBuildingAddress>();
                foreach (var item in ReaderInstModeSubscription?.Where(x => x.ModuleId == Constants.SmartElevatorModuleID))
                {
                    // Subscriptions whose building has no stored location are skipped.
                    var building = buildingLocations?.Find(x => x.BuildingId == item.BuildingId);
                    if (building != null)
                    {
                        builidingLocation.Add(building);
                    }
                }

                // Find returns the same location object for the same building, so Distinct removes
                // repeats from several subscriptions to one building. The sort by number, then
                // address, sets the order in the building picker.
                builidingLocation = builidingLocation?.Distinct().OrderBy(x => x.BuildingNumber).ThenBy(x => x.BuildingAddress).ToList();
                foreach (BuildingLocations buildingLocations in builidingLocation)
                {
                    ElevatorBuildingAddress buildingDetail = new ElevatorBuildingAddress()
                    {
                        BuildingId = buildingLocations.BuildingId,
                        BuildingAddress = $"{buildingLocations.BuildingAddress} ({buildingLocations.BuildingNumber})"
                    };
                    if(buildingDetail != null)
                        finalBuidingAddresses.Add(buildingDetail);
                }
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("ElevatorPreferences : initializeBuildingsData", exception.Message, LogType.Exception);
            }
        }

        private void PickerDialogCalled_Click(object sender, System.EventArgs e)
        {
            PickerDialogFloor();
        }

        /// <summary>
        /// Returns the stored default for the building named by SelectedBuilding as an
        /// ElevatorDetails holding only BuildingId and FloorId. When there is no default, it
        /// returns an empty object and resets the floor text to the placeholder.
        /// </summary>
        private ElevatorDetails GetDefaultFloor()
        {
            ElevatorDetails defaultFloorDetails = new ElevatorDetails();
            try
            {
                // If no address matches SelectedBuilding, reading BuildingId throws, the catch
                // logs it, and the empty object is returned.
                int? buildingId = finalBuidingAddresses?.FirstOrDefault(a => a.BuildingAddress.Equals(SelectedBuilding)).BuildingId;
                BuildingFloor floorDetails = buildingFloor?.FirstOrDefault(a => a.BuildingId == buildingId);
                if (floorDetails != null)
                {
                    defaultFloorDetails.BuildingId = floorDetails.BuildingId;
                    defaultFloorDetails.FloorId = floorDetails.FloorId;
                }
                else
                {
                    selectFloor.Text = "Select Floor";
                }
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("ElevatorPreferences : GetDefaultFloor", exception.Message, LogType.Exception);
            }
            return defaultFloorDetails;
        }

        private void SetViewTypeFace()
        {
            try
            {
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, selects);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtChooseBuilding);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtselectBuilding);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtPreferredDestinationFloor);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, selectFloor);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, Save);
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("SetViewTypeFace", exception.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Fills a fresh dialog's NumberPicker with the selected building's button labels,
        /// preselects the shown label and opens it. Done_Click then reads the choice.
        /// </summary>
        private void PickerDialogFloor()
        {
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                popupDialog = new Dialog(Context);
                popupDialog.SetContentView(Resource.Layout.picker_dialog);
                popupDialog.Window.SetSoftInputMode(SoftInput.StateVisible);
                popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent,
             ViewGroup.LayoutParams.MatchParent);
                popupDialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
                floorSelect = popupDialog.FindViewById<NumberPicker>(Resource.Id.sensitivitySeekBar);
                // SelectionDividerHeight exists only from API level 29, so older devices keep the
                // default divider.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    floorSelect.SelectionDividerHeight = 3;
                }
                done = popupDialog.FindViewById<Button>(Resource.Id.btnDone);


                selectedBuildingObj = finalBuidingAddresses?.Where(x => x.BuildingAddress == SelectedBuilding)?.FirstOrDefault();

                // Labels for the selected building, ordered by FloorNumber from high to low. For
                // example, floor numbers 1, 2, 3 labelled "G", "1", "2" give ["2","1","G"] and a
                // picker range of 0 to 2.
                elevatorButtonFloors = elevatorDetails?.FindAll(x => x.BuildingId == selectedBuildingObj.BuildingId).OrderByDescending(x => x.FloorNumber).Select(x => x.ButtonLabel)?.ToArray();
                if (elevatorButtonFloors.Length != 0)
                {
                    floorSelect.MinValue = 0;
                    // The range must cover exactly as many values as labels, because
                    // SetDisplayedValues needs an array that long.
                    floorSelect.MaxValue = elevatorButtonFloors.Length - 1;
                    int selectedIndex = -1;
                    // Publishes the stored default of this building to DroidBleService before the
                    // user picks anything.
                    DroidBleService.SelectedDestinationFloor = GetDefaultFloor();
                    // When the shown text is not one of the labels, such as the placeholder, the
                    // index is -1 and the picker keeps its starting value.
                    selectedIndex = Array.IndexOf(elevatorButtonFloors, selectFloor.Text);
                    if (selectedIndex > -1)
                        floorSelect.Value = selectedIndex;

                    floorSelect.WrapSelectorWheel = false;
                    floorSelect.SetDisplayedValues(elevatorButtonFloors);
                    popupDialog.Show();
                    // Each call creates a new dialog and button, so the handler is attached to
                    // that new button.
                    done.Click += Done_Click;
                }
                else
                {
                    // A building with no elevator buttons gets an alert instead of an empty
                    // picker.
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_alert), GetString(Resource.String.alert_noBuilding));
                }
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("Elevator Preferences : PickDialog", exception.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Reuses the floor picker layout with a new title and fills it with finalBuidingAddresses.
        /// Because the picker index is an index into that list, buildingdone_Click can read the
        /// choice directly.
        /// </summary>
        private void PickDialogForBuilding()
        {
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                popupDialog = new Dialog(Context);
                popupDialog.SetContentView(Resource.Layout.picker_dialog);
                popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
                popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent,
             ViewGroup.LayoutParams.MatchParent);
                popupDialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
                buildingSelect = popupDialog.FindViewById<NumberPicker>(Resource.Id.sensitivitySeekBar);
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    buildingSelect.SelectionDividerHeight = 3;
                }
                // Widens the picker to the screen width so long "Address (Number)" strings fit.
                buildingSelect.LayoutParameters.Width = Resources.DisplayMetrics.WidthPixels;
                var textView = popupDialog.FindViewById<TextView>(Resource.Id.popup_Title_TextView);
                textView.Text = "Select Building";
                buildingdone = popupDialog.FindViewById<Button>(Resource.Id.btnDone);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, buildingdone);


                // Depends on OnResume having filled finalBuidingAddresses; the array order matches
                // that list.
                string[] buildingName = finalBuidingAddresses.Select(x => x.BuildingAddress).ToArray();

                // With no buildings, no dialog is shown and nothing else happens.
                if (buildingName.Length != 0)
                {
                    buildingSelect.MinValue = 0;
                    buildingSelect.MaxValue = buildingName.Length - 1;
                    int selectedIndex = -1;
                    // Preselects the building whose text is shown now; the placeholder matches
                    // none, so the picker starts at its minimum.
                    selectedIndex = Array.IndexOf(buildingName, txtselectBuilding.Text);
                    if (selectedIndex > -1)
                        buildingSelect.Value = selectedIndex;

                    buildingSelect.WrapSelectorWheel = false;
                    buildingSelect.SetDisplayedValues(buildingName);
                    popupDialog.Show();
                    buildingdone.Click += buildingdone_Click;
                }
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("Elevator Preferences : PickDialogForBuilding", exception.Message, LogType.Exception);
            }
        }

        private void FloorSelect_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            selectFloor.Text = elevatorButtonFloors[e.NewVal];
        }

        /// <summary>
        /// Rebuilds the building list on every resume, so the pickers and Save_Click work from the
        /// current subscriptions.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            currentBuildingId = DroidUtilities.GetCurrentBuilding();
            initializeBuildingsData();
            SetViewTypeFace();
        }

        /// <summary>
        /// Applies the chosen building. It sets the shown building, looks up that building's stored
        /// default floor, persists the selection and closes the dialog.
        /// </summary>
        private void buildingdone_Click(object sender, System.EventArgs e)
        {
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                // Reread from storage so defaults saved since the fragment was created are taken
                // into account.
                buildingFloor = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingFloor>>("DefaultFloorsList", new List<BuildingFloor>());
                // The picker value indexes finalBuidingAddresses directly, because the displayed
                // values were built from it in the same order.
                SelectedBuilding = finalBuidingAddresses[buildingSelect.Value].BuildingAddress;
                txtselectBuilding.Text = SelectedBuilding;
                selectedBuildingObj = finalBuidingAddresses?.Where(x => x.BuildingAddress == SelectedBuilding)?.FirstOrDefault();
                int defaultFloor = 0;
                if (buildingFloor != null && buildingFloor.Count > 0) {
                    var record = buildingFloor?.FirstOrDefault(x => x.BuildingId == selectedBuildingObj.BuildingId);
                    defaultFloor = record != null ? record.FloorId : 0;
                }
                if (defaultFloor != 0)
                {
                    // Both the label sent on save and the shown text take the stored default of
                    // the new building. When there is no default, both are reset to the
                    // placeholder.
                    selectedLable = selectFloor.Text = elevatorDetails?.FirstOrDefault(x => x.BuildingId == selectedBuildingObj.BuildingId && x.FloorId == defaultFloor)?.ButtonLabel;
                    if (string.IsNullOrEmpty(selectFloor.Text))
                        selectFloor.Text = "Select Floor";
                }
                else
                {
                    selectedLable = selectFloor.Text = "Select Floor";
                }
                // Stores the chosen building's display text under its own key; Save_Click does not
                // depend on this stored value.
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("SelectedBuilding", SelectedBuilding);
                popupDialog?.Dismiss();
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("Elevator Preferences : buildingdone_Click", exception.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Takes the label at the picker's index as the chosen floor and shows it. Nothing is sent
        /// until Save is pressed.
        /// </summary>
        private void Done_Click(object sender, System.EventArgs e)
        {
            try
            {
                selectedLable = elevatorButtonFloors[floorSelect.Value];
                selectFloor.Text = selectedLable;
                popupDialog?.Dismiss();
            }
            catch (System.Exception exception)
            {
                DroidUtilities.LogAnalytics("Elevator Preferences : Done_Click", exception.Message, LogType.Exception);
            }
        }
    }
}
