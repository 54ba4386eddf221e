/*
 * Builds and drives the main activity's navigation drawer. GetMenuItems filters a resource string
 * array using user flags from local storage, and FnGetMenuItems turns the result into group
 * headers and child lists while keeping the activity, toolbar, title view, drawer and list in
 * fields. MenuClickEvents then wires the list's group and child events to SelectItem and
 * SetChildItem, which read those fields and the static header and child collections, so
 * FnGetMenuItems must run first. The other methods show an emergency banner as the list header,
 * upload settings, open a bundled PDF or the dialer, and check stored app-state flags, all through
 * the same "MkMobileStorage" group.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using AndroidX.DrawerLayout.Widget;
using AndroidX.AppCompat.Widget;
using System.Threading.Tasks;
using quabeRa.Activities;
using quabeRa.Helper.Interface;
using quabeRa.Model;
using System.Linq;
using System.IO;
using quabeRa.Fragments;
using Android.Bluetooth;
using Android.OS;

using Android.Widget;
using AndroidX.Fragment.App;
using PerpetualEngine.Storage;
using Android.Content;
using Android.App;
using Android.Graphics;
using alraVo.Common;
using Galdarix.Ble.DataContracts;
using AndroidX.Core.Content;
using Java.Security;
using Android.Content.PM;
using AndroidApp = Android.App.Application;
using Android.Views;
using Square.Picasso;
using Context = Android.Content.Context;
using View = Android.Views.View;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;
using Feature = alraVo.Common.Feature;

namespace quabeRa.Helper.Concrete
{
    /// <summary>
    /// Holds the drawer's views and menu lists between calls. The header and child collections are
    /// static, so every instance shares whatever the last FnGetMenuItems call built.
    /// </summary>
    public class MainActivityHelper: IMainActivityHelper
    {
        ExpandableListView _drawerList;
        /// <summary>
        /// Header labels after filtering and enterprise mapping. SelectItem indexes this list by
        /// the same position it uses for listDataHeader, which works because FnGetMenuItems copies
        /// the headers from it in order.
        /// </summary>
        List<string> _items;
        /// <summary>
        /// Child labels for the "Support &amp; FAQs" group. Only the BLE path of GetMenuItems
        /// assigns it; the non-BLE path leaves it as it was.
        /// </summary>
        List<string> _itemsSupport;
        /// <summary>
        /// Child labels for the "Parking" group, or null when that group has no children.
        /// </summary>
        List<string> _itemsParking;

        MainActivity mainActivity;
        /// <summary>
        /// Static, so SelectItem and the event handlers on any instance see the headers from the
        /// most recent FnGetMenuItems call.
        /// </summary>
        static List<string> listDataHeader;
        /// <summary>
        /// Maps a header label to its child labels. Only "Support &amp; FAQs" and, when loaded,
        /// "Parking" get entries.
        /// </summary>
        static Dictionary<string, List<string>> listDataChild;
        AndroidX.AppCompat.Widget.Toolbar _toolbar;
        TextView _textview;
        AndroidX.DrawerLayout.Widget.DrawerLayout _drawerLayout;


        /// <summary>
        /// Chooses the base menu array by BLE status, then removes entries according to stored user
        /// flags. List.Remove drops only the first match and does nothing when the label is absent,
        /// so a missing entry is harmless. The literals are compared before the enterprise mapping
        /// at the end, so they must match the raw resource labels.
        /// </summary>
        List<string> GetMenuItems()
        {
            //Getting user status from local DB
            var isRemoteEnable = DroidUtilities.RemoteUnlockEnable();
            // An integer status where 0 means the parking profile is not shown. It is combined
            // with the access flag below.
            var isProfileShown = DroidUtilities.ShowEditParkingProfile();
            var isTORRAVIOUser = DroidUtilities.UserHasTORRAVIOAccess();

            if (DroidUtilities.IsNonBLEUser())
            {
                // Non-BLE users get a separate array and no child lists. FnGetMenuItems skips the
                // child setup for the same condition.
                _items = mainActivity.Resources.GetStringArray(Resource.Array.NonBleMenuList).ToList();
            }
            else
            {
                //List view data for menu items
                _items = mainActivity.Resources.GetStringArray(Resource.Array.menulist).ToList();
                _itemsSupport = mainActivity.Resources.GetStringArray(Resource.Array.support_menulist).ToList();
                // The support children are mapped for the current enterprise so their labels match
                // what the drawer shows.
                _itemsSupport = EnterpriseHelper.GetArrayByCurrentEnterprise(mainActivity, _itemsSupport.ToArray()).ToList();
            }
               
            if(!isRemoteEnable)
                _items.Remove("Remote Unlock");

            if (!DroidUtilities.IsAnyOverlayReaderInScope())
            {
                // "Digital Keys" stays only while some overlay reader is in scope.
                _items.Remove("Digital Keys");
            }

            //Show Parking only for TORRAVIO cardholder
            if (!isTORRAVIOUser && isProfileShown == 0)
            {
                // Both parking entries go only when the access flag is false and the status is 0.
                // For example, access true with status 0 keeps "Parking" but loads no children,
                // and access false with status 1 keeps it too.
                _items.Remove("Parking");
                _items.Remove("Edit Parking Profile");

            }
            // The parking child list is loaded only when both conditions hold. Otherwise
            // _itemsParking is cleared.
            if (isTORRAVIOUser && isProfileShown != 0)
            {
                _itemsParking = mainActivity.Resources.GetStringArray(Resource.Array.parking_menu).ToList();
            }
            else
            {
                _itemsParking = null;
            }
            if (_items.Contains("About"))
            {
                // The "About" entry becomes "About " followed by the enterprise's sign_out text.
                // SelectItem opens AboutFragment only if the result matches one of its "About ..."
                // cases; any other label falls through to the home fragment.
                _items[_items.FindIndex(ind => ind.Equals("About"))] = "About " + EnterpriseHelper.GetTextForCurrentEnterprise(AndroidApp.Context, Resource.String.sign_out);
            }

            // The final mapping runs after all removals, so the returned labels can differ from
            // the literals tested above.
            _items = EnterpriseHelper.GetArrayByCurrentEnterprise(mainActivity, _items.ToArray()).ToList();

            return _items;
        }

        /// <summary>
        /// Fills the context menu.
        /// </summary>
        public void FnGetMenuItems(MainActivity activity, out List<string> 
            outListDataHeader, out List<string> _items, out Dictionary<string, List<string>> outListDataChild, 
            AndroidX.AppCompat.Widget.Toolbar toolbar, TextView textview, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, 
            ExpandableListView drawerList)
        {
            // Every failure inside is caught below, so callers always get the out values assigned,
            // possibly null.
            try {


                // These fields are read later by SelectItem, SetChildItem, MenuClickEvents and
                // EmergencyStatusVisibility, so they must be set before any of those run.
                _toolbar = toolbar;
                _textview = textview;
                _drawerLayout = drawerLayout;
                mainActivity = activity;
                _drawerList = drawerList;

                // This assigns the out parameter named _items, which hides the field here.
                // GetMenuItems has already set the field to the same list, so both refer to one
                // object.
                _items = GetMenuItems();

                // Fresh collections replace the shared static ones on each call, so old children
                // never carry over.
                listDataHeader = new List<string>();
                listDataChild = new Dictionary<string, List<string>>();

                //Getting user status from local DB
                var isRemoteEnable = DroidUtilities.RemoteUnlockEnable();
                var isProfileShown = DroidUtilities.ShowEditParkingProfile();

                // Adding child data
                foreach (var s in _items)
                {
                    // Headers are copied in the same order as _items, so a position means the same
                    // entry in both lists.
                    listDataHeader.Add(s);
                }

                // Only BLE users get child lists. Non-BLE headers all act as plain items.
                if (!DroidUtilities.IsNonBLEUser())
                {
                    //Adding Child Data
                    List<string> support = new List<string>();
                   foreach (var c in _itemsSupport)
                    {
                        support.Add(c);
                    }
                    // If no "Support & FAQs" header exists, IndexOf gives -1. The indexer then
                    // throws, and the catch sets every out value to null.
                    var index = listDataHeader.IndexOf("Support & FAQs");
                    listDataChild.Add(listDataHeader[index], support);
                    // Parking children are attached only when GetMenuItems loaded them. Their key
                    // is the "Parking" header, which SelectItem and the event handlers look up by
                    // that name.
                    if (_itemsParking != null)
                    {
                        List<string> parking = new List<string>();
                        foreach (var c in _itemsParking)
                        {
                            parking.Add(c);
                        }
                        var index1 = listDataHeader.IndexOf("Parking");
                        listDataChild.Add(listDataHeader[index1], parking);
                    }
                }                
                outListDataHeader = listDataHeader;
                outListDataChild = listDataChild;
               
            }
            catch (Exception ex)
            {
                // On failure the three outs are null, but the fields and static collections keep
                // whatever the try block had already assigned.
                outListDataHeader = null;
                outListDataChild = null;
                _items = null;
                DroidUtilities.LogAnalytics(nameof(FnGetMenuItems), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Emergencies the status visibility.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="_drawerList">Drawer list.</param>
        public void EmergencyStatusVisibility(Android.App.Activity activity, ExpandableListView _drawerList)
        {
            // Only a MainActivity carries the header view. Any other activity, or a null view,
            // ends the method with nothing changed.
            View view = (activity as MainActivity)?.INFView;
            if (view == null)
                return;

            View iddivLine = view.FindViewById<View>(Resource.Id.divLine);
            LinearLayout headerLayout = view.FindViewById<LinearLayout>(Resource.Id.emergencyLayout);
            var rlemergency = view.FindViewById<RelativeLayout>(Resource.Id.rlemergency);
            TextView emergencyText = view.FindViewById<TextView>(Resource.Id.txtEmergency);
            ImageView emergencyImage = view.FindViewById<ImageView>(Resource.Id.imgEmergency);

            // Every banner part is hidden first, so the branches below only need to turn it on.
            iddivLine.Visibility = ViewStates.Gone;
            emergencyText.Visibility = ViewStates.Gone;
            emergencyImage.Visibility = ViewStates.Gone;
            headerLayout.Visibility = ViewStates.Gone;
            rlemergency.Visibility = ViewStates.Gone;
            // Stored defaults apply when a key is missing: enterprise 0, the alert-registered flag
            // true and an empty feature list.
            var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
            bool isIC = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC");
            int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
            bool isKastlealertRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsGaldarixAlertRegistered", true);
            List<Feature> supportedFeatures = SimpleStorage.EditGroup("MkMobileStorage").Get<List<Feature>>("SupportedFeatures", new List<Feature>());

            // The built-in alert feature depends on both the stored feature list and the
            // enterprise id.
            bool alertFunctionalityBuiltInSupport = Utilities.EvaluateFeatureFlag(supportedFeatures, FeatureFlagName.GaldarixAlertBuiltIn, enterpriseId);

            // For a non-IC user, the banner applies only to an emergency they started that still
            // has status 0.
            if (!isIC && emergencyDetails != null && emergencyDetails.IsEmergencyInitiatedByMe && emergencyDetails.EmergencyStatus == 0)
            {
                // The banner shows unless all three hold: the external alert app is installed, the
                // feature flag is on and registration is set. For example, installed with the flag
                // on but registration false still shows the banner.
                if (!(DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert",mainActivity) && alertFunctionalityBuiltInSupport && isKastlealertRegistered))
                {

                    headerLayout.Visibility = ViewStates.Visible;
                    rlemergency.Visibility = ViewStates.Visible;
                    _drawerList.SetHeaderDividersEnabled(false);
                    emergencyText.Visibility = ViewStates.Visible;
                    emergencyImage.Visibility = ViewStates.Visible;
                    emergencyText.Text = "The emergency initiated by you is under review.You will be contacted or notified soon.";
                    iddivLine.Visibility = ViewStates.Visible;
                    DroidUtilities.OverrideFontsToAvenir(mainActivity, AvenirFontSize.Medium, emergencyText);
                }
                else
                {
                    // When the external app handles alerts, the banner stays hidden and the first
                    // toolbar menu item gets the white icon.
                    headerLayout.Visibility = ViewStates.Gone;
                    rlemergency.Visibility = ViewStates.Gone;
                    emergencyText.Visibility = ViewStates.Gone;
                    emergencyImage.Visibility = ViewStates.Gone;
                    iddivLine.Visibility = ViewStates.Gone;
                    emergencyText.Text = "";
                    var menuItem = mainActivity.Menu?.GetItem(0);
                    if (menuItem != null)
                        menuItem.SetIcon(Resource.Drawable.emergency_mode_white);
                }
            }
            // IC users see any pending emergency, not just one they started.
            if (isIC)
            {
               
                // RunOnUiThread runs the action at once on the UI thread and posts it from any
                // other thread. When it is posted, the visibility check near the end of this
                // method sees the hidden state set above.
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        if (emergencyDetails != null && emergencyDetails.EmergencyStatus == 0)
                        {
                            if (!(DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", mainActivity) && alertFunctionalityBuiltInSupport && isKastlealertRegistered))
                            {
                                _drawerList.SetPadding(0, 0, 0, 0);
                                headerLayout.Visibility = ViewStates.Visible;
                                rlemergency.Visibility = ViewStates.Visible;
                                _drawerList.SetHeaderDividersEnabled(false);
                                emergencyText.Visibility = ViewStates.Visible;
                                emergencyImage.Visibility = ViewStates.Visible;
                                emergencyText.Text = "An emergency is pending for approval.";
                                iddivLine.Visibility = ViewStates.Visible;
                                DroidUtilities.OverrideFontsToAvenir(mainActivity, AvenirFontSize.Medium, emergencyText);
                                // The pending flag is set in both sub-branches.
                                // EmergencyText_Click reads it to decide whether a tap does
                                // anything.
                                HomeFragment.IsEmergencyPendingForApproval = true;
                                var menuItem = mainActivity.Menu?.GetItem(0);
                                // This return leaves only the lambda, after the banner is already
                                // visible.
                                if (menuItem == null) return;
                                menuItem.SetIcon(Resource.Drawable.emergency_mode_red);

                            }
                            else
                            {
                                headerLayout.Visibility = ViewStates.Gone;
                                rlemergency.Visibility = ViewStates.Gone;
                                emergencyText.Visibility = ViewStates.Gone;
                                emergencyImage.Visibility = ViewStates.Gone;
                                iddivLine.Visibility = ViewStates.Gone;
                                emergencyText.Text = "";
                                HomeFragment.IsEmergencyPendingForApproval = true;
                                var menuItem = mainActivity.Menu?.GetItem(0);
                                if (menuItem == null) return;
                                menuItem.SetIcon(Resource.Drawable.emergency_mode_white); 
                            }
                        }
                        else
                        {

                            // With nothing pending the banner is hidden, the pending flag is
                            // cleared and the menu icon turns white.
                            activity.RunOnUiThread(() => {
                                headerLayout.Visibility = ViewStates.Gone;
                                rlemergency.Visibility = ViewStates.Gone;
                                emergencyText.Visibility = ViewStates.Gone;
                                emergencyImage.Visibility = ViewStates.Gone;
                                iddivLine.Visibility = ViewStates.Gone;
                                emergencyText.Text = "";
                                HomeFragment.IsEmergencyPendingForApproval = false;
                                var menuItem = mainActivity.Menu?.GetItem(0);
                                if (menuItem == null) return;
                                menuItem.SetIcon(Resource.Drawable.emergency_mode_white);
                            });
                        }

                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics(nameof(EmergencyStatusVisibility), ex.Message, LogType.Exception);
                    }
                });
            }
            // A null lookup means the header has not been attached to the list yet. Checking it
            // keeps the header from being added twice across calls.
            LinearLayout _getHeaderLayout = _drawerList.FindViewById<LinearLayout>(Resource.Id.emergencyLayout);
            // The handler is detached before it is attached, so one tap runs
            // EmergencyText_Click once however often this method is called.
            headerLayout.Click-= EmergencyText_Click;
            // Only a visible banner is added as the list header. A hidden one is left detached.
            headerLayout.Click+= EmergencyText_Click;
            if (_getHeaderLayout == null && headerLayout.Visibility == ViewStates.Visible)
            {
               _drawerList.AddHeaderView(headerLayout);                              
            }
            
        }

        /// <summary>
        /// Reads the same stored values as EmergencyStatusVisibility, so a tap reflects the current
        /// storage rather than the values from when the banner was built.
        /// </summary>
        void EmergencyText_Click(object sender, EventArgs e)
        {
            bool isIC = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC");
            int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
            bool isKastlealertRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsGaldarixAlertRegistered", true);
            List<Feature> supportedFeatures = SimpleStorage.EditGroup("MkMobileStorage").Get<List<Feature>>("SupportedFeatures", new List<Feature>());

            bool alertFunctionalityBuiltInSupport = Utilities.EvaluateFeatureFlag(supportedFeatures, FeatureFlagName.GaldarixAlertBuiltIn, enterpriseId);

            // When the external alert app is installed and the feature flag is on, an IC user with
            // a pending emergency is deep-linked into that app. Any other user gets no action in
            // this branch.
            if (DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", mainActivity) && alertFunctionalityBuiltInSupport)
            {
                if (isIC && HomeFragment.IsEmergencyPendingForApproval)
                {
                    DroidUtilities.DeepLinkingtoGaldarixAlert(mainActivity);
                }
            }
            else if (isIC && HomeFragment.IsEmergencyPendingForApproval)
            {
                // Without the external app path, an IC user with a pending emergency opens the
                // in-app approval screen.
                DroidUtilities.StartActivity(AndroidApp.Context, typeof(EmergencyReportApproval));
            }
        }

        /// <summary>
        /// Method selects a specific fragment based on the menu item clicked.
        /// </summary>
        /// <param name="position">position of the menu item selected</param>
        public void SelectItem(int position)
        {            
            // Leaving the settings screen saves preferences first. The task is not awaited, so the
            // selection goes on at once while the upload runs.
            if (mainActivity.GetCurrentFragmentName().Equals("App Settings"))
            {
                SavePreferences(AndroidApp.Context);
               
            }
            Bundle bundle = new Bundle();
            // The position indexes the shared header list, so it must fall inside that list's
            // range.
            string menuItemName = listDataHeader[position];
            AndroidX.Fragment.App.Fragment fragment = null;

            switch (menuItemName)
            {
                case "GaldarixPresence":
                case "ObvemexPresence":
                case "TORRAVIO SMITH":
                    fragment = DroidUtilities.GetHomeFragmentInstance();
                    bundle.PutBoolean("isExit", false);
                    fragment.Arguments = bundle;
                    break;
                case "Remote Unlock":
                    QuestionnaireDetails questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());
                    // A subscribed, opted-in user whose access tag is Disagreed gets no fragment
                    // here. The title is also left unchanged further down.
                    if (questionnaireDetails.IsQuestionnaireSubscribed && questionnaireDetails.IsOptInQuestionnaireAccess && DroidUtilities.setAccessStatusTag(questionnaireDetails) == TagUI.Disagreed) {
                        break;
                    }
                    fragment = new UnlatchDoorFragment();

                    break;
                case "Profile":
                    fragment = new EditProfileFragment();
                    bundle.PutBoolean("isExit", false);
                    fragment.Arguments = bundle;
                    break;
                   
                case "Parking":
                case "Edit Parking Profile":
                    // A parking entry whose child list exists but is empty loads nothing.
                    if (listDataChild != null && listDataChild.Any(x => (x.Key.Equals(menuItemName)) && x.Value.Count == 0))
                    {
                        break;
                    }
                    var url = "https://parking.example/Account/LogOn?id=7842";
                    // The default sign-on page is used unless the parking access check passes and
                    // the status is 0; in that case the portal page is used.
                    var status = DroidUtilities.ShowEditParkingProfile();
                    if (DroidUtilities.UserHasTORRAVIOAccess() && status == 0)
                    {
                        url= "https://parking.example/portal/parkingportaldemo?id=7832";
                    }
                    fragment = new EditParkingProfileFragment(url);
                    break;
                case "Digital Keys":
                    fragment = new ManageDigitalKeysFragment();
                    break;
                case "Settings":
                    fragment = new SettingsFragment();
                    break;
                case "Notifications":
                    fragment = new NotificationFragment();
                    break;
               
                case "Location Services FAQs":
                    fragment = new FAQFragment();
                    break;
                case "Contact Galdarix":
                case "Contact TORRAVIO":
                case "Contact Support":
                    fragment = new ContactFragment();
                    break;
                case "About":
                case "About GaldarixPresence":
                case "About ObvemexPresence":
                case "About TORRAVIO SMITH":
                    fragment = new AboutFragment();
                    break;
                case "Exit":
                    fragment = DroidUtilities.GetHomeFragmentInstance();
                    bundle.PutBoolean("isExit", true);
                    fragment.Arguments = bundle;
                    break;
                // This group header only expands; its children are handled in SetChildItem.
                case "Support & FAQs":
                    break;
                default:
                    // Any label not matched above, such as an enterprise-mapped label, opens the
                    // home fragment with isExit false.
                    fragment = DroidUtilities.GetHomeFragmentInstance();
                    bundle.PutBoolean("isExit", false);
                    fragment.Arguments = bundle;
                    break;

            }

            if (menuItemName != string.Empty && menuItemName != "Support & FAQs")
            {
                if (menuItemName.Equals("Parking"))
                {
                    // "Parking" with a non-empty child list returns before the title changes or
                    // the drawer closes, so the group just expands to show its children.
                    if (listDataChild != null && listDataChild.Any(x => x.Key.Equals("Parking") && x.Value.Count > 0))
                    {
                        return;
                    }
                }

                if (menuItemName == "Exit")
                    EnterpriseHelper.Text(_textview, AndroidApp.Context, Resource.String.sign_out);
                else
                {
                    QuestionnaireDetails questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());
                    if (!(menuItemName.Equals("Remote Unlock") && questionnaireDetails.IsQuestionnaireSubscribed && questionnaireDetails.IsOptInQuestionnaireAccess && DroidUtilities.setAccessStatusTag(questionnaireDetails) == TagUI.Disagreed)) {
                        // The title comes from _items at the same position, which matches
                        // listDataHeader because the headers were copied from it in order.
                        _textview.Text = _items[position];
                    }
                }
                // to set up for other brands
                EnterpriseHelper.SetNavigationIcon(_toolbar, AndroidApp.Context, EnterpriseHelper.LogoHeaderDict);
                // A null fragment, from a blocked remote unlock or an empty parking list, skips
                // loading but still lets the drawer close below.
                if(fragment != null)
                {
                    mainActivity.LoadFragment(position, fragment, _items.ToArray());
                }
            }

            if (!string.IsNullOrWhiteSpace(menuItemName) && !menuItemName.Equals("Support & FAQs"))
            {
                if (menuItemName.Equals("Parking"))
                {
                    if (listDataChild != null && listDataChild.Any(x => x.Key.Equals("Parking") && x.Value.Count > 0))
                    {
                        return;
                    }
                }
                // The drawer closes for every item except "Support & FAQs" and a "Parking" entry
                // that has children.
                _drawerLayout.CloseDrawer(_drawerList);
            }
        }

        /// <summary>
        /// Saves settings locally and marks them as not yet uploaded, then uploads only when a
        /// setting has changed, the network is connected and the site is reachable. The flag is
        /// cleared only after a successful response, so a true value means the local settings have
        /// not reached the server.
        /// </summary>
        public async Task SavePreferences(Android.Content.Context context)
        {
            List<UserPreferences> userPreferences;
            try
            {
                SimpleStorage.SetContext(AndroidApp.Context);
                SettingsFragment.LocalSaveAppPreferences();
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsLocalSaveAppPreferences", true);
                // With none of the four dirty flags set, nothing is uploaded and the local-save
                // flag stays true.
                if (SettingsFragment.IsSoundSwitch == false && SettingsFragment.IsVibrateSwitch == false && SettingsFragment.IsDoorAdjustBarchange == false && AdvanceSettingsFragment.IsDirty == false)
                    return;
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    return;
                var StatusOfSite = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                //Validate site reachable or not
                if (!StatusOfSite)
                    return;

                userPreferences = new List<UserPreferences>();
                // Each stored preference becomes a request item, with Id copied to ID and the
                // Value copied as is.
                foreach (var item in SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>()))
                {
                    UserPreferences userPreference = new UserPreferences() { ID = item.Id, Value = item.Value };
                    userPreferences.Add(userPreference);
                }

                // The service call runs on a pool thread, so the alert for a suspended or
                // deactivated account is shown through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    ServiceResponse<string> response = new ServiceResponse<string>();

                    response = ServiceHelper.SaveUserPreferences(AndroidApp.Context, new SetPreferencesRequest() { UserPreferences = userPreferences });
                    {
                        if (response == null)
                            return;

                        bool isSuspendedorDeactivatedUser = DroidUtilities.IsSuspendedorDeactivatedUser(response);
                        if (isSuspendedorDeactivatedUser)
                        {
                            mainActivity.RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(mainActivity,
                                                           EnterpriseHelper.GetTextForCurrentEnterprise(AndroidApp.Context, Resource.String.sign_out),
                                                           !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                            });
                            // A suspended or deactivated account leaves the flag true and skips
                            // the success handling.
                            return;
                        }
                      
                        //Validate response is not null for Exception
                        if (response != null && response.IsSuccess)
                        {
                           
                            SimpleStorage.EditGroup("MkMobileStorage").Put("IsLocalSaveAppPreferences", false);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(SavePreferences), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Sets the child item in the menu by groupPosition and childPosition.
        /// </summary>
        /// <param name="groupPosition">Group position.</param>
        /// <param name="childPosition">Child position.</param>
        public void SetChildItem(int groupPosition, int childPosition)
        {
            // The child position alone picks the action, and the group position only separates
            // "Parking" from "Support & FAQs". In "Parking", positions 0 and 1 open one of two
            // parking pages. In the support group, 0 opens the PDF, 1 opens HowToActivity, 2
            // restarts into the tutorial, and 3 and 4 open the FAQ and document fragments.
            AndroidX.Fragment.App.Fragment currentFragment = null;
            Bundle bundle = new Bundle();

            switch (childPosition)
            {
                case 0:
                    // If no "Parking" header exists, IndexOf gives -1, which never equals a real
                    // group position, so the support actions apply.
                    if (listDataHeader.IndexOf("Parking") == groupPosition)
                    {
                        currentFragment = new EditParkingProfileFragment("https://parking.example/Account/LogOn?id=7832");
                    }
                    else
                        OpenPdfFile();
                    break;
                case 1:
                    if (listDataHeader.IndexOf("Parking") == groupPosition)
                        currentFragment = new EditParkingProfileFragment("https://parking.example/portal/parkingportaldemo?id=7832");
                    else
                        DroidUtilities.StartActivity(mainActivity, typeof(HowToActivity));
                    break;
                case 2:
                    var intent = new Intent(mainActivity, typeof(TutorialActivity));
                    bundle.PutBoolean("isFromHome", true);
                    // NewTask with ClearTask clears the current task, and Finish ends this
                    // activity, so the tutorial starts fresh with isFromHome set.
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    intent.PutExtras(bundle);
                    mainActivity.StartActivity(intent);
                    mainActivity.Finish();
                    break;
                case 3:
                    currentFragment = new FAQFragment();
                    break;
                case 4:
                    currentFragment = new ImportantDocumentFragment();
                    break;
            }

            // Only positions 3 and 4 load through this call. Parking positions 0 and 1 load in the
            // block below, and the other positions start activities or open the PDF.
            if (childPosition != 0 && childPosition != 1 && childPosition != 2)
                mainActivity.SetChildItemFragment(childPosition, currentFragment, _itemsSupport.ToArray());

            if (listDataHeader.IndexOf("Parking") == groupPosition)
            {
                // The parking pages reuse the support label array for SetChildItemFragment.
                if (childPosition != 2 && childPosition != 3 && childPosition != 4)
                {
                    mainActivity.SetChildItemFragment(childPosition, currentFragment, _itemsSupport.ToArray());
                    _drawerLayout.CloseDrawer(_drawerList);
                }
            }
            // The drawer closes for every child except position 0. For example, opening the PDF
            // leaves the drawer open, while parking child 0 was already closed above.
            if (childPosition != 0)
                _drawerLayout.CloseDrawer(_drawerList);
        }

        /// <summary>
        /// Method to Open the troubleshooting PDF file.
        /// </summary>
        void OpenPdfFile()
        {
            // Copies the bundled PDF from assets into the app's files directory on first use and
            // reuses that file afterwards. It then opens the file through a FileProvider URI in an
            // app chooser. Any failure shows a short toast.
            try
            {
                ApplicationStartup.IsShowPopUp = false;
                var authority = "com.galdarix.galdarixPresence.fileprovider";
                var assetName = "Troubleshooting.pdf";
                var filePath = System.IO.Path.Combine(mainActivity.FilesDir.Path, assetName);
                var file = new Java.IO.File(mainActivity.FilesDir, assetName);

                if (!file.Exists())
                {
                    using (Stream asset = AndroidApp.Context.Assets.Open(assetName))
                    {
                        using (Stream destination = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[1024];
                            int bytesRead;

                            // The copy runs until a read returns 0. That last pass writes zero
                            // bytes, which is harmless.
                            do
                            {
                                bytesRead = asset.Read(buffer, 0, buffer.Length);
                                destination.Write(buffer, 0, bytesRead);
                            } while (bytesRead > 0);
                        }
                    }
                }

                Intent pdfIntent = new Intent(Intent.ActionView);
                var pdfPath = AndroidX.Core.Content.FileProvider.GetUriForFile(AndroidApp.Context, authority, file);
                pdfIntent.SetDataAndType(pdfPath, "application/pdf");
                pdfIntent.SetFlags(ActivityFlags.NoHistory);
                pdfIntent.SetFlags(ActivityFlags.GrantReadUriPermission);

                var intent = Intent.CreateChooser(pdfIntent, "Open File");
                // NewTask lets the chooser start from the application context, and ClearTask
                // clears that task first.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                mainActivity.StartActivity(intent);

            }
            catch (Exception ex)
            {
                var error = ex.Message;
                mainActivity.RunOnUiThread(() =>
                {
                    Toast.MakeText(AndroidApp.Context, "Unable to open document.", ToastLength.Short).Show();
                });
            }
           
        }

       

        /// <summary>
        /// Handles all the events wrt the navigation menu.
        /// </summary>
        public void MenuClickEvents()
        {
            // The questionnaire state is read once, when the handlers are attached. The handlers
            // use that snapshot, not later changes. Each call adds another set of handlers, so
            // calling this twice runs every action twice per event.
            QuestionnaireDetails questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());
            _drawerList.ChildClick += (sender, e) =>
            {
                var v = e.ClickedView;
                var groupPosition = e.GroupPosition;
                var childPosition = e.ChildPosition;
                SetChildItem(groupPosition, childPosition);
            };

            // Expanding or collapsing a group both count as selecting it, so each tap on a
            // childless header reaches SelectItem. The support group is skipped so it can expand
            // freely.
            _drawerList.GroupExpand += (sender, e) =>
            {

                int MenuIndexSupport = listDataHeader.IndexOf("Support & FAQs");
                int MenuIndexParking = listDataHeader.IndexOf("Parking");
                int Menu_RemoteUnlock = listDataHeader.IndexOf("Remote Unlock");

                if (e.GroupPosition != MenuIndexSupport)
                {
                    if (e.GroupPosition == MenuIndexParking)
                    {
                        // "Parking" with children only expands, mirroring the early return in
                        // SelectItem.
                        if (listDataChild != null && listDataChild.Any(x => x.Key.Equals("Parking") && x.Value.Count > 0))
                        {
                            return;
                        }
                    }
                    // set conditions because there is logic which control remote unlock icon
                    if (!(questionnaireDetails.IsQuestionnaireSubscribed && questionnaireDetails.IsOptInQuestionnaireAccess && DroidUtilities.setAccessStatusTag(questionnaireDetails) == TagUI.Disagreed && e.GroupPosition == Menu_RemoteUnlock))
                    {
                        // The drawer stays open when remote unlock is blocked by a Disagreed
                        // questionnaire tag.
                        _drawerLayout.CloseDrawer(_drawerList);
                    }
                    SelectItem(e.GroupPosition);
                }

            };

            // This repeats the expand handler, so a tap that collapses a group also selects it.
            _drawerList.GroupCollapse += (sender, e) =>
            {
                int MenuIndexSupport = listDataHeader.IndexOf("Support & FAQs");
                int MenuIndexParking = listDataHeader.IndexOf("Parking");
                int Menu_RemoteUnlock = listDataHeader.IndexOf("Remote Unlock");
                if (e.GroupPosition != MenuIndexSupport)
                {
                    if (e.GroupPosition == MenuIndexParking)
                    {
                        if (listDataChild != null && listDataChild.Any(x => x.Key.Equals("Parking") && x.Value.Count > 0))
                        {
                            return;
                        }
                    }
                    if (!(questionnaireDetails.IsQuestionnaireSubscribed && questionnaireDetails.IsOptInQuestionnaireAccess && DroidUtilities.setAccessStatusTag(questionnaireDetails) == TagUI.Disagreed && e.GroupPosition == Menu_RemoteUnlock))
                    {
                        _drawerLayout.CloseDrawer(_drawerList);
                    }
                    SelectItem(e.GroupPosition);
                }
            };
        }

        /// <summary>
        /// Method to Check the Current pin and the new pin entered in the text box should not be same.
        /// </summary>
        /// <param name="currentPin">Current pin.</param>
        /// <param name="newPin">New pin.</param>
        public bool CheckPin(string currentPin, string newPin)
        {
            // Returns true only when the current PIN is non-empty and equal to the new one,
            // meaning the two are the same. For example, "1234" and "1234" give true, while a null
            // or empty current PIN always gives false.
            if (!string.IsNullOrEmpty(currentPin))
            {
                if (newPin == currentPin)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Method to Update the authorized reader.
        /// </summary>
        /// <param name="serviceResponse">Service response.</param>
        public void UpdateAuthorizedReader(ServiceResponse<AuthorizedReadersResponse> serviceResponse)
        {
            // Requests the user preferences, then stores the cardholder name, IC flag and parker
            // flags. serviceResponse.Data and its cardholder details must be non-null. The IsIC
            // value stored here is what the emergency banner and its tap handler read.
            ServiceHelper.GetUserPreferences(AndroidApp.Context, 0);
            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserFirstName", serviceResponse.Data.CardholderDetails.FirstName);
            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserLastName", serviceResponse.Data.CardholderDetails.LastName);
            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsIC", serviceResponse.Data.CardholderDetails.IsIc);
            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("IsParkerFlag", serviceResponse.Data.ParkerFlags);
        }

        /// <summary>
        /// Method to Open the dialer.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="numberToDial">Number to dial.</param>
        public void OpenDialer(Android.Content.Context context, string numberToDial, Activity activity)
        {
            try
            {

                // The permission popup is shown and the permission is checked straight away. If it
                // is not granted yet, the method returns without dialing, and the number is handed
                // to the popup.
                List<string> permissionList = new List<string> { Android.Manifest.Permission.ReadPhoneState };
                PermissionHelper.PermissionPopup(activity, PermissionRequestCode.Permission_READ_PHONE_STATE, permissionList, null, numberToDial);
                bool isPermissionAvailable = PermissionHelper.HasReadPhoneStatePermission();
                if (!isPermissionAvailable)
                {
                    return;
                }
                DroidUtilities.StartDialer(context, numberToDial);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(OpenDialer), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Method to Check the Bluetooth is ON.
        /// </summary>
        public bool IsBluetoothEnabled()
        {
            // A device with no Bluetooth adapter has a null default adapter and gets false.
            return BluetoothAdapter.DefaultAdapter?.IsEnabled ?? false;
        }

        /// <summary>
        /// Method to Compare the appIDs with different build types.
        /// </summary>
        /// <param name="appId">App identifier.</param>
        public bool CompareAppId(string appId)
        {
            // Null, empty or whitespace ids are never a match.
            if (string.IsNullOrWhiteSpace(appId))
                return false;

            // The comparison ignores case, so upper- and lower-case forms of this fixed id both
            // return true.
            if (appId.Equals("00000000-0000-0000-0000-000000000000", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Method to Validate the application state.
        /// </summary>
        public void ValidateAppState(Context context)
        {
            // Storage is pointed at the application context before reading. Missing keys read as
            // false.
            SimpleStorage.SetContext(AndroidApp.Context);
            var IsValidated = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated");
            bool IsRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered");

            // Both branches start ValidateUserActivity, so registration makes no difference. Only
            // a validated state skips the screen.
            if (!IsValidated && !IsRegistered)
            {
                DroidUtilities.StartActivity(context, typeof(ValidateUserActivity));
            }
            else if (!IsValidated)
            {
                DroidUtilities.StartActivity(context, typeof(ValidateUserActivity));
            }
            else
            {
                return;
            }
        }

    }


}
