/*
 * Static Android helpers that fetch and show emergency documents, toggle a test-user banner,
 * connect to a reader named in an intent, pick the home fragment and return a hex-encoded public
 * key. Stored values come from one SimpleStorage group, and every method that reads or writes it
 * sets the storage context first, so none depends on an earlier call having done so. Network work
 * runs off the UI thread, either on an awaited task or on a fire-and-forget thread-pool task.
 * Alerts, toasts, adapter binding and banner changes are posted with RunOnUiThread. The longer
 * methods catch exceptions and log them with LogAnalytics or show a toast instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.BleHelper;
using quabeRa.Fragments;
using quabeRa.Model;
using PerpetualEngine.Storage;
using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;
using EmergencyDoc = quabeRa.Adapters.EmergencyDoc;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace quabeRa.Helper
{
	public static partial class DroidUtilities
    {
        #region Sync on thread/lock objects
        static readonly object LockObject = new object();
        static readonly object _lockObject = new object();
        static readonly object dailAlarmLocker = new object();
        #endregion

        /// <summary>
        /// The current alert dialog
        /// </summary>
        static AlertDialog alertDialog = null;

        /// <summary>
        /// Loads the emergency document list for a building and binds it to recyclerView. The steps
        /// run in order: loading dialog, connectivity check, reachability check, building
        /// resolution, service call on a background task, then an alert or adapter binding on the
        /// UI thread.
        /// </summary>
        public static async Task GetDocuments(RecyclerView recyclerView)
        {
            try
            {
                ShowLoading(ApplicationState.CurrentActivity, TimeSpan.FromSeconds(20), null);
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    HideCurrentDialog(ApplicationState.CurrentActivity);
                    ApplicationState.CurrentActivity.RunOnUiThread(() => ShowAlertBox(ApplicationState.CurrentActivity, ApplicationState.CurrentActivity.GetTextForCurrentEnterprise(Resource.String.label_alert), ApplicationState.CurrentActivity.GetString(Resource.String.noNetworkToast)));
                    return;
                }

                if (ApplicationState.CurrentActivity == null)
                    return;
                
                // Awaited after the plain connectivity check, so a device that has a connection
                // but cannot reach the site still gets the no-network alert.
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                { 
                    HideCurrentDialog(ApplicationState.CurrentActivity);
                    ApplicationState.CurrentActivity.RunOnUiThread(() => ShowAlertBox(ApplicationState.CurrentActivity, ApplicationState.CurrentActivity.GetTextForCurrentEnterprise(Resource.String.label_alert), ApplicationState.CurrentActivity.GetString(Resource.String.noNetworkToast)));
                    return;
                }

                // Zero means no building has been resolved yet, and it is replaced by
                // BuildingIdForEmergency when the request is built. Only on ActiveShooterActivity
                // is it taken from the stored EmergencyDetails. For example, a stored BuildingId
                // of 12 is sent as 12, while on any other activity the request uses
                // BuildingIdForEmergency.
                int buildingId = 0;
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                if (ApplicationState.CurrentActivity != null && ApplicationState.CurrentActivity is ActiveShooterActivity)
                {
                    var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                    // With no saved emergency details the method stops after closing the loading
                    // dialog, and no alert is shown.
                    if (emergencyDetails == null)
                    {
                        HideCurrentDialog(ApplicationState.CurrentActivity);
                        return;
                    }
                    buildingId = emergencyDetails.BuildingId;
                }
                // A missing stored enterprise id reads as 0 and is sent as it is.
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                // Because this task is awaited, an exception thrown inside it surfaces at the
                // await and reaches the outer catch, which shows the retry toast.
                await Task.Factory.StartNew(() =>
                {
                    var emergencyDocsRequest = new EmergencyDocsRequest
                    {
                        BuildingId = buildingId == 0 ? BuildingIdForEmergency : buildingId,
                        EnterpriseId =enterpriseId
                    };

                    var response = ServiceHelper.GetEmergencyDocs(Application.Context, emergencyDocsRequest);
                    // The dialog is dismissed as soon as the call returns and before any result is
                    // checked, so every branch below runs with it closed.
                    HideCurrentDialog(ApplicationState.CurrentActivity);
                    // A null response ends the method with no message to the user.
                    if (response == null)
                        return;

					// Checked before the empty-list case, so a deactivated account sees the
					// server's message rather than the no-documents alert. The call also sets the
					// global deactivated flag.
					if (IsSuspendedorDeactivatedUser<EmergencyDocsResponse>(response))
					{
						ApplicationState.CurrentActivity.RunOnUiThread(() => ShowAlertBox(ApplicationState.CurrentActivity, ApplicationState.CurrentActivity.GetTextForCurrentEnterprise(Resource.String.label_alert), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information."));
						return;
					}
					// A successful response with no data, no list or an empty list is reported as
					// having no documents. An unsuccessful response that is not a deactivation
					// fails both this test and the next one, so it ends silently.
					if (response != null
            		    && response.IsSuccess && ((response.Data == null || response.Data.EmergencyDocs == null
            		        || !response.Data.EmergencyDocs.Any())))
            		{
            		    ApplicationState.CurrentActivity.RunOnUiThread(() => ShowAlertBox(ApplicationState.CurrentActivity, ApplicationState.CurrentActivity.GetTextForCurrentEnterprise(Resource.String.label_alert), ConstantMessages.NoEmergencyDocuments));
						return;
            		}
                    if (response != null && response.IsSuccess && response.Data != null && response.Data.EmergencyDocs != null
                        && response.Data.EmergencyDocs.Any())
                    {

                        // Server items are copied into adapter models that carry only the name and
                        // URL, in server order.
                        List<EmergencyDoc> lstDocs = new List<EmergencyDoc>();
                        foreach (var doc in response.Data.EmergencyDocs)
                        {
                            var emergencyDoc = new  EmergencyDoc() { EmergencyDocName = doc.Name, EmergencyDocURL = doc.Url };

                            lstDocs.Add(emergencyDoc);
                        }


                        // Needed because exceptions in this lambda are raised later on the UI
                        // thread and would not reach the surrounding try blocks.
                        ApplicationState.CurrentActivity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // A null recyclerView skips binding, so the fetched list is
                                // dropped.
                                if (recyclerView != null)
                                {
                                    ImportantDocumentsAdapter objImportantDocumentsAdapter = new ImportantDocumentsAdapter(ApplicationState.CurrentActivity, lstDocs, recyclerView);

                                    recyclerView.SetAdapter(objImportantDocumentsAdapter);
                                }
                            }
                            catch (Exception ex)
                            {

                                LogAnalytics(nameof(GetDocuments), ex.Message, LogType.Exception);
                            }
                        });
                    }
                });
            }
            catch (Exception)
            {
                // Catches failures in the checks, the service call or the background task. The
                // dialog is closed and a short retry toast is shown instead of rethrowing.
                HideCurrentDialog(ApplicationState.CurrentActivity);
                ApplicationState.CurrentActivity.RunOnUiThread(() =>
                {
                    Toast.MakeText(global::Android.App.Application.Context, ApplicationState.CurrentActivity.GetString(Resource.String.request_failed_tray_again), ToastLength.Short).Show();
                });
            }
        }

        /// <summary>
        /// Shows the test-user banner only when both stored flags, IsTestGroupEnable and
        /// IsEMCTestUser, are true, and hides it otherwise. The flags are read on the calling
        /// thread, and the view changes are posted to the UI thread.
        /// </summary>
        public static void HideShowBanner(Activity activity)
        {
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                bool isTestGroupEnable = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsTestGroupEnable",false);
                bool isEMCTestUser = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsEMCTestUser",false);
                var toolbarBanner = activity?.FindViewById(Resource.Id.is_test_user_layout);
                // A null activity, or a layout without the banner view, leaves nothing to toggle.
                if (activity == null || toolbarBanner == null)
                    return;

                activity.RunOnUiThread(() =>
                {
                    // A separate catch is needed because this lambda runs later on the UI thread,
                    // outside the outer try.
                    try
                    {
                        if (isTestGroupEnable && isEMCTestUser)
                        {
                            toolbarBanner.Visibility = ViewStates.Visible;
                            bool isICUser = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC");
                            RelativeLayout tvTestUserLayout = activity.FindViewById<RelativeLayout>(Resource.Id.tv_test_user_layout);
                            // For a user whose stored IsIC flag is false, the toolbar image is
                            // hidden and the test-user layout is centred. Users with the flag set
                            // keep the default toolbar. A missing view throws here and is logged
                            // by the inner catch.
                            if (!isICUser)
                            {
                                ImageView tbImageView = activity.FindViewById<ImageView>(Resource.Id.defualt_enterprise_toolbarImageView);
                                TextView textView = activity.FindViewById<TextView>(Resource.Id.defualt_enterprise_toolbar_title);
                                tbImageView.Visibility = ViewStates.Gone;
                                tvTestUserLayout.SetGravity(GravityFlags.Center); 
                            }
                        }
                        else
                        {
                            toolbarBanner.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogAnalytics("HideShowBannerInternal", ex.Message, LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(HideShowBanner), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Asks the server whether the enterprise's test group is enabled, stores the answer and
        /// refreshes the banner. The service call completes before this method goes on, so
        /// HideShowBanner reads the newly stored flag.
        /// </summary>
        public static void ExistTestMode(Activity activity)
        {
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId",0);
                Galdarix.Ble.DataContracts.Request.TestUserGroupOperationsRequest request= new Galdarix.Ble.DataContracts.Request.TestUserGroupOperationsRequest
                {
                    EnterpriseID = enterpriseId
                };
                ServiceResponse<Boolean> response = ServiceHelper.PostTestGroupResponse(Application.Context, request);
                // A failed response leaves the stored flag and the banner unchanged. A null
                // response throws and is logged by the catch.
                if (response.IsSuccess)
                {
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsTestGroupEnable", response.Data);
                    HideShowBanner(activity);
                }
            } catch (Exception ex)
            {
                LogAnalytics(nameof(ExistTestMode), ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Connects to the reader whose id arrives in the intent's R_ID extra. The work runs on a
        /// thread-pool task that is not awaited, so the method returns at once and errors only
        /// reach the log. Each guard below logs why it stopped.
        /// </summary>
        public static void UnlockKPKReader(Intent intent)
        {
            Task.Run(() =>
            {
                try
                {
                    var StringReaderId = intent.GetStringExtra("R_ID");
                    if (string.IsNullOrEmpty(StringReaderId))
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, "Reader id is blank", LogType.Info);
                        return;
                    }
                    var readerID = 0;
                    // A non-numeric id leaves readerID at 0 and is rejected by the next check, as
                    // are negative ids.
                    int.TryParse(StringReaderId, out readerID);

                    LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, $"Reader id is {readerID}", LogType.Info);

                    if (readerID <= 0)
                        return;

                    if (DroidBleService.CustomReaderWhiteList == null)
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, "Reader List is blank", LogType.Info);
                        return;
                    }

                    // The first whitelisted reader with this id is used, and any later duplicates
                    // are ignored.
                    var selectedReader = DroidBleService.CustomReaderWhiteList?.Where(x => x.ReaderId == readerID)?.FirstOrDefault();
                    if (selectedReader == null || string.IsNullOrWhiteSpace(selectedReader.ReaderMacAddress))
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, "Reader not found", LogType.Info);
                        return;
                    }

                    if (!selectedReader.IsKPKReader)
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, $"Reader is not a KPK reader.", LogType.Info);
                        return;
                    }

                    // A KPKNotifyAT of MinValue stops the connect. The field is reset to MinValue
                    // after connecting, so a repeated intent for the same reader stops here until
                    // the field is set again.
                    if (selectedReader.KPKNotifyAT == DateTime.MinValue)
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, $"Reader is not a KPK reader.", LogType.Info);
                        return;
                    }

                    // A null default adapter yields a null device and stops here. An address the
                    // call rejects throws and is logged by the catch.
                    BluetoothDevice device = BluetoothAdapter.DefaultAdapter?.GetRemoteDevice(selectedReader.ReaderMacAddress);
                    if (device == null)
                    {
                        LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, $"Device not in range", LogType.Info);
                        return;
                    }
                    SimpleStorage.SetContext(global::Android.App.Application.Context);

                    if (selectedReader != null)
                    {
                        // These values are set and SelectedReaderId is stored before the connect
                        // call, so they are already in place when ConnectToDevice receives the
                        // reader.
                        selectedReader.IsIntentGiven = true;
                        selectedReader.NotifyDoorOpen = DoorAction.None;
                        SimpleStorage.EditGroup("MkMobileStorage").Put<int>("SelectedReaderId",selectedReader.ReaderId);
                    }

                    DroidBleManager.Current.ConnectToDevice(device, selectedReader);

                    // Cleared after the connect call. The notification whose id equals the reader
                    // id is then cancelled.
                    selectedReader.KPKNotifyAT = DateTime.MinValue;

                    new NotificationHelper(Application.Context).CancelNotification(selectedReader.ReaderId);
                }
                catch (Exception ex)
                {
                    // Failures are logged at Info level together with the stack trace.
                    LogAnalytics(DroidLogMethod.UNLOCKKPKREADER, $"{ex.Message}{Environment.NewLine}{ex.StackTrace}", LogType.Info);
                }
            });
        }

        /// <summary>
        /// Get Home Fragment Instance
        /// </summary>
        /// <returns>The home fragment instance.</returns>
        public static Fragment GetHomeFragmentInstance()
        {
            Fragment fragment;
            // Returns a new HomeNonBLEFragment when the stored IsNoneBleEnabled flag is set, and a
            // new HomeFragment otherwise, creating a fresh instance on each call.
            if (IsNonBLEUser())
            {
                fragment = new HomeNonBLEFragment();
            }
            else
            {
                fragment = new HomeFragment();
            }

            return fragment;
        }

        /// <summary>
        /// Reads the flag from storage on every call, so a change to it takes effect at the next
        /// call.
        /// </summary>
        public static bool IsNonBLEUser()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            return SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNoneBleEnabled");
        }

        /// <summary>
        /// Returns the device public key as upper-case hex, creating a key pair first if none
        /// exists. Only a newly created key also stores NeeToUpdatePK as true. Any exception is
        /// logged and string.Empty is returned.
        /// </summary>
        public static string GetPKOC()
        {
            try
            {
                SimpleStorage.SetContext (global::Android.App.Application.Context);
                var keyBytes = PlatformEncryptionKeyHelper.Instance.GetPublicKey()?.GetEncoded();
                if (keyBytes != null)
                {
                    return PublicKey();
                }

                PlatformEncryptionKeyHelper.Instance.CreateKeyPair();
                SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("NeeToUpdatePK", true);
                return PublicKey();
            }
            catch (Exception ex)
            {
                LogAnalytics("Error while generating the keypair=>GetPKOC", ex.Message, LogType.Exception);
            }

            return string.Empty;
        }

        /// <summary>
        /// Re-reads the public key, strips it with RemoveASNHeaderFromPublicKey and hex-encodes the
        /// remaining bytes.
        /// </summary>
        private static string PublicKey()
        {
            var publicKey = PlatformEncryptionKeyHelper.Instance?.GetPublicKey()?.GetEncoded();
            return ByteArrayToHexString(PlatformEncryptionKeyHelper.RemoveASNHeaderFromPublicKey(PlatformEncryptionKeyHelper.Instance.GetPublicKey().GetEncoded()));
        }

        /// <summary>
        /// Writes two upper-case hex digits per byte and keeps leading zeros, so {0x0A, 0xFF} gives
        /// "0AFF". An empty array returns "" and a null array throws.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            string hexString = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                hexString += bytes[i].ToString("X2");
            }
            return hexString;
        }

        public static bool ISLIVEUPDATESHOWING = false;

        /// <summary>
        /// Treats a response as a deactivated account only when it failed and its Message equals
        /// the fixed account-inactive text, ignoring case. Every call overwrites
        /// ApplicationStartup.IsSuspendedorDeactivated, so the flag reflects the last response
        /// checked, and a null response resets it to false.
        /// </summary>
        public static bool IsSuspendedorDeactivatedUser<T>(ServiceResponse<T> serviceResponse)
        {
            if (serviceResponse != null && !string.IsNullOrEmpty(serviceResponse.Message) && serviceResponse.Message.Equals("Your account is no longer active, please contact your authorizer for more information.", StringComparison.OrdinalIgnoreCase) && !serviceResponse.IsSuccess)
            {
                ApplicationStartup.IsSuspendedorDeactivated = true;
                return true;
            }
            ApplicationStartup.IsSuspendedorDeactivated = false;
            return false;
        }
    }
}
