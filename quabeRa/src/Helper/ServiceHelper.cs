/*
 * Wraps server calls for the Android app. Each wrapper forwards a request through
 * ApplicationStartup.objServiceManager or objEmergencyManager, then turns the result into entries
 * in the SimpleStorage group "MkMobileStorage" and into static state on DroidBleService. Nearly
 * every call sends security parameters built from the stored SecurityToken plus a signature and
 * nonce fetched for that call. Each response then passes through IsTerminatedUser, which on an
 * expired token stops BLE work and wipes stored credentials. RegisterUser and GetAuthorizedReaders
 * write most of the profile, card, reader and building data that later calls read back. Exceptions
 * are mostly caught and logged, so callers get either the server's response or a freshly
 * constructed one.
 */
namespace quabeRa.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using Android.App;
    using Android.Content;
    using Android.Locations;
    using Android.OS;
    using Android.Text.Format;
    using Android.Text.Method;
    using Android.Util;

    using Firebase;
    using Firebase.Messaging;

    using iTextSharp.text;
    using iTextSharp.text.pdf;

    using Java.Net;
    using Java.Security;
    using Java.Security.Cert;
    using Javax.Net.Ssl;

    using Galdarix.Ble.DataContracts;
    using Galdarix.Ble.DataContracts.Request;
    using Galdarix.Ble.DataContracts.Response;

    using alraVo.Common;

    using quabeRa.Model;

    using PerpetualEngine.Storage;

    using CardDetails = Galdarix.Ble.DataContracts.CardDetails;
    using UserType = Galdarix.Ble.DataContracts.UserType;

    using Common = alraVo.Common.Common;
    using Feature = alraVo.Common.Feature;
    using ZonesDetail = quabeRa.Model.ZonesDetail;

    /// <summary>
    /// Holds only static methods and no fields, so all state these calls share lives in
    /// SimpleStorage and in static members of other classes such as DroidBleService. Many methods
    /// call SimpleStorage.SetContext before touching storage. A method that writes without setting
    /// the context itself depends on an earlier call having set it.
    /// </summary>
    public class ServiceHelper
    {
        /// <summary>
        /// Send a noncebleheartbeat message to the server.
        /// </summary>
        /// <returns>The deserialized response from the server as a ServiceResponse</returns>
        public static ServiceResponse<string> BLEHeartbeat()
        {
            // Unlike the other wrappers, this one sends no security parameters, skips the
            // IsTerminatedUser check and has no try block. Any exception from the service manager
            // therefore reaches the caller unchanged.
            return ApplicationStartup.objServiceManager.BLEHeartbeat();
        }

        /// <summary>
        /// Send a POST Request To Server To check Server date Time And Features Per Enterprise
        /// </summary>
        /// <param name="context"> Context of current activity</param>
        /// <returns>Whether success or not</returns>
        public static ServiceResponse<ServerDateTimeAndFeatureResponse> ServerDateTimeAndFeaturesAPI(Context context)
        {
            // The list starts empty, so a successful response with no features still overwrites
            // the stored "SupportedFeatures" with an empty list rather than keeping older flags.
            var features = new List<Feature>();
            var apiResponse = ApplicationStartup.objServiceManager.ServerDateTimeAndFeaturesAPI();
            // Only a successful response touches storage. On a failed or null response the
            // previously stored feature list stays as it was, and the response is returned as
            // received.
            if (apiResponse?.IsSuccess == true)
            {
                if (apiResponse?.Data?.Features != null)
                {
                    foreach (Galdarix.Ble.DataContracts.Feature feature in apiResponse.Data.Features)
                    {
                        // Each server feature is copied field by field into the local Feature
                        // model, keeping the flag name and its enterprise IDs exactly as
                        // delivered.
                        features.Add(new Feature()
                        {
                            FeatureFlagName = feature.FeatureFlag,
                            EnterpriseIds = feature.EnterpriseId
                        });
                    }
                }

                SimpleStorage.EditGroup("MkMobileStorage").Put<List<Feature>>("SupportedFeatures", features);
                SimpleStorage.SetContext(context);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get the security parameters. 
        /// This will be used for authenticated area requests. 
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Returns the security parameters (SecurityToken, DigitalSignature, Nonce)</returns>
        private static Common.SecurityParameters GetSecurityParameters(Context context)
        {
            // Sets the storage context before reading, because this helper also runs on background
            // tasks started by UpdateReaderRefreshTime and UpdatePublicKey. Every authenticated
            // wrapper calls it once per request.
            SimpleStorage.SetContext(context);
            // A missing token comes back as an empty string rather than null.
            // GetNotificationHistory tests for that emptiness to skip its request entirely.
            string securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken", string.Empty);
            // The signature and nonce come from the platform key helper singleton. If it returns
            // null, both fields are sent as null while the token is still filled in.
            var digitalSignatureDetails = BleHelper.PlatformEncryptionKeyHelper.Instance.GetDigitalSignature();
            return new Common.SecurityParameters()
            {
                SecurityToken = securityToken,
                DigitalSignature = digitalSignatureDetails?.DigitalSignature,
                Nonce = digitalSignatureDetails?.Nonce
            };
        }

        /// <summary>
        /// Send a POST request to the server to validate a user.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="validateUserRequest">Validate User Request object containing EmailId and MobileNumber.</param>
        /// <returns>Return API response of ValidateUserResponse type.</returns>
        public static ServiceResponse<ValidateUserResponse> ValidateUser(Context context, ValidateUserRequest validateUserRequest)
        {
            // Starting from a new response object matters. If the service manager throws, this
            // empty object is returned. If something throws after the assignment below, the caller
            // gets the server's own response.
            var apiResponse = new ServiceResponse<ValidateUserResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.ValidateUser(validateUserRequest);
                // Runs before the success check. An expired-token response therefore wipes stored
                // credentials even though this method then stores nothing.
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && apiResponse.IsSuccess)
                {
                    // Only Authorizer and Employee users are persisted; any other user type still
                    // gets the response back but leaves storage untouched. EmailId comes from the
                    // request, not the response. The stored SecurityToken becomes the one later
                    // GetSecurityParameters calls send.
                    if (apiResponse.Data.UserType == Galdarix.Ble.DataContracts.UserType.Authorizer || apiResponse.Data.UserType == Galdarix.Ble.DataContracts.UserType.Employee)
                    {
                        SimpleStorage.SetContext(context);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("EmailId", validateUserRequest.EmailId);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("UserType", apiResponse.Data.UserType);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("UserStatus", apiResponse.Data.UserStatus);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("SecurityToken", apiResponse.Data.SecurityToken);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsInstAlertEnabled", apiResponse.Data.InstAlertEnabled);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here, including one from a success response whose Data is null, is
                // only logged. Keys already written before the failure are not rolled back, and
                // the response received so far is returned.
                DroidUtilities.LogAnalytics(methodName: "ValidateUser", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to register a user.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="registerRequest">Register Request object containing the detailed parameters.</param>
        /// <returns>Return API response of RegisterResponse type.</returns>
        public static ServiceResponse<RegisterResponse> RegisterUser(Context context, RegisterRequest registerRequest)
        {
            // The storage context is set first because the FCM token may be stored inside the try
            // block below, before any other write.
            SimpleStorage.SetContext(context);
            string deviceRegistrationId = string.Empty;
            try
            {
                // Token retrieval is best effort. Any failure is logged with Log.Debug, and
                // registration continues with an empty DeviceRegistrationID instead of aborting.
                FirebaseApp.InitializeApp(context);
                deviceRegistrationId = Firebase.Iid.FirebaseInstanceId.Instance?.GetToken("YOUR_FCM_SENDER_ID", "FCM");
                if (!string.IsNullOrWhiteSpace(deviceRegistrationId))
                {
                    // Stored only when non-blank, so a failed or empty lookup keeps whatever
                    // registration ID was saved earlier.
                    SimpleStorage.EditGroup("MkMobileStorage").Put("DeviceRegistrationID", deviceRegistrationId);
                }
            }
            catch (Exception ex)
            {
                Log.Debug("galdarix", ex.Message);
            }

            // Device model, build, manufacturer and app and web API versions come from
            // DroidUtilities.GetDeviceInfo. PKOC is produced locally by DroidUtilities.GetPKOC and
            // sent with the registration.
            var deviceInfo = DroidUtilities.GetDeviceInfo();
            registerRequest.DeviceModel = deviceInfo.Model;
            registerRequest.DeviceBuildId = deviceInfo.BuildId;
            registerRequest.DeviceManufacturer = deviceInfo.Manufacturer;
            registerRequest.DeviceOS = deviceInfo.BuildId;
            // Null or whitespace becomes an empty string, so the request field is never null even
            // when Firebase returned nothing.
            registerRequest.DeviceRegistrationID = string.IsNullOrWhiteSpace(deviceRegistrationId) ? string.Empty : deviceRegistrationId;
            registerRequest.AppVersion = deviceInfo.AppVersion;
            registerRequest.WebApiVersion = deviceInfo.WebApiVersion;
            registerRequest.PKOC = DroidUtilities.GetPKOC();
            var apiResponse = new ServiceResponse<RegisterResponse>();
            try
            {
                // GetSecurityParameters is evaluated before the request goes out, so the token
                // that ValidateUser stored earlier travels with the registration.
                apiResponse = ApplicationStartup.objServiceManager.RegisterUser(registerRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && apiResponse.IsSuccess)
                {
                    // The new SecurityToken replaces the one ValidateUser stored. UserStatus is
                    // set to Registered locally rather than read from the response.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("SecurityToken", apiResponse.Data.SecurityToken);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("VirtualCard", apiResponse.Data.VirtualCard);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("UserStatus", UserStatus.Registered);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserFirstName", apiResponse.Data.CardholderDetails.FirstName);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserLastName", apiResponse.Data.CardholderDetails.LastName);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("BuildingNumber", apiResponse.Data.CardholderDetails.BuildingNumber);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("DefaultBuildingId", apiResponse.Data.CardholderDetails.BuildingId);
                    // Stored inverted: IsBleEnabledInst true writes IsNoneBleEnabled false, and
                    // false writes true. GetAuthorizedReaders rewrites the same key the same way
                    // on each refresh.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsNoneBleEnabled", !(apiResponse.Data.CardholderDetails.IsBleEnabledInst));
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AlertPin", apiResponse.Data.AlertPin);
                    // Saving the ID sent with this request gives UpdateDeviceId a baseline to
                    // compare against, so it only calls the server once the FCM token differs from
                    // this value.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("FCMDeviceRegistrationId", registerRequest.DeviceRegistrationID);
                    // Clearing the flag here means UpdatePublicKey skips its key upload for as
                    // long as the flag stays false.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("NeeToUpdatePK", false);
                    // The single card is copied into Model.CardDetail, and its ExternalNumber and
                    // CardID are also written as separate keys. When the response has no card
                    // details, all three keys keep their previous values.
                    if (apiResponse.Data.CardDetails != null)
                    {
                        var cardDetail = new Model.CardDetail()
                        {
                            CardFormatID = apiResponse.Data.CardDetails.CardFormatID,
                            CardID = apiResponse.Data.CardDetails.CardID,
                            CardNumber = apiResponse.Data.CardDetails.CardNumber,
                            CityCode = apiResponse.Data.CardDetails.CityCode,
                            ExternalNumber = apiResponse.Data.CardDetails.ExternalNumber,
                            OfflineCode = apiResponse.Data.CardDetails.OfflineCode,
                            VirtualCard = apiResponse.Data.CardDetails.VirtualCard
                        };

                        SimpleStorage.EditGroup("MkMobileStorage").Put<Model.CardDetail>("CardDetails", cardDetail);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("ExternalNumber", apiResponse.Data.CardDetails.ExternalNumber);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CardID", apiResponse.Data.CardDetails.CardID);


                    }

                    // Unlike the single card, the list is always written. A response without
                    // CardDetailsList therefore replaces any stored list with an empty one.
                    List<Model.CardDetail> cardsList = new List<Model.CardDetail>();
                    if (apiResponse?.Data?.CardDetailsList != null)
                    {
                        if (apiResponse?.Data?.CardDetailsList.Count > 0)
                        {
                            foreach (CardDetails cardd in apiResponse.Data.CardDetailsList)
                            {
                                Model.CardDetail cardDetail = new Model.CardDetail()
                                {
                                    CardFormatID = cardd.CardFormatID,
                                    CardID = cardd.CardID,
                                    CardNumber = cardd.CardNumber,
                                    CityCode = cardd.CityCode,
                                    ExternalNumber = cardd.ExternalNumber,
                                    OfflineCode = cardd.OfflineCode,
                                    VirtualCard = cardd.VirtualCard
                                };
                                cardsList.Add(cardDetail);
                            }
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<Model.CardDetail>>("CardDetailsList", cardsList);
                    // Fetches cardholder data through DroidUtilities only after the card entries
                    // are already in storage.
                    DroidUtilities.GetCardholder(context);

                    // Save All Enterprice Subscription IDS
                    List<Model.EnterpriseSubscription> enterpriseSubscriptions = new List<Model.EnterpriseSubscription>();

                    // The null-conditional comparison is false when the list is null, so a missing
                    // list also ends with an empty list stored. These entries keep ModuleFlag and
                    // go under "AllEnterpriseSubscription". GetAuthorizedReaders writes a separate
                    // "EnterpriseSubscriptions" key without ModuleFlag.
                    if (apiResponse?.Data?.EnterpriseSubscriptions?.Count > 0)
                    {
                        foreach (var enterpriceSubs in apiResponse.Data.EnterpriseSubscriptions)
                        {
                            var subscriptions = new Model.EnterpriseSubscription()
                            {
                                EnterpriseId = enterpriceSubs.EnterpriseId,
                                ModuleId = enterpriceSubs.ModuleId,
                                ModuleName = enterpriceSubs.ModuleName,
                                ModuleFlag = enterpriceSubs.ModuleFlag
                            };
                            enterpriseSubscriptions.Add(subscriptions);
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<Model.EnterpriseSubscription>>("AllEnterpriseSubscription", enterpriseSubscriptions);
                }
            }
            catch (Exception ex)
            {
                // A failure partway through the success block leaves the keys already written in
                // place, logs the message, and still returns the server's response.
                DroidUtilities.LogAnalytics(methodName: "RegisterUser", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to report of offline access event.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="reportableRequest">Reportable Request object containing the detailed parameters of Reportable request.</param>
        /// <returns>Return API response of ResponseBase type</returns>
        public static ServiceResponse<ResponseBase> ReportableOfflineAccess(Context context, ReportableRequest reportableRequest)
        {
            // Unlike most wrappers, a thrown exception is turned into a failed response carrying a
            // retry message. Callers then read IsSuccess and Message instead of inspecting an
            // empty default object.
            var apiResponse = new ServiceResponse<ResponseBase>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.ReportableOfflineAccess(reportableRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
                DroidUtilities.LogAnalytics(methodName: "ReportableOfflineAccess", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a GET request to the server to generate a temporary 4 digit pin.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of ValiadteUserResponse type</returns>
        public static ServiceResponse<ValidateUserResponse> GenerateTempPin(Context context)
        {
            SimpleStorage.SetContext(context);
            // Both values are read from storage. EmailId is written by ValidateUser and
            // MobileNumber by GetAuthorizedReaders in this class; a value never stored goes out as
            // an empty string.
            string emailId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
            string mobileNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber", string.Empty);
            var generateTempPinRequest = new GenerateTempPinRequest()
            {
                EmailId = emailId,
                MobileNumber = mobileNumber
            };

            var apiResponse = new ServiceResponse<ValidateUserResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.GenerateTempPin(generateTempPinRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GenerateTempPin", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a GET request to the server to generate a forgot  pin.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of ValiadteUserResponse type</returns>
        public static ServiceResponse<ValidateUserResponse> ForgotPin(Context context)
        {
            // Shows a local notification labelled "ForgotPin" before any other work. Several other
            // wrappers start the same way with their own label.
            DroidUtilities.ShowLocalNotification("ForgotPin");
            SimpleStorage.SetContext(context);
            string emailId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
            // Without a stored UserType, the request defaults to VisitorPendingRegistration.
            UserType userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType", UserType.VisitorPendingRegistration);
            var updatePinRequest = new UpdatePinRequest()
            {
                EmailId = emailId,
                UserType = userType
            };

            var apiResponse = new ServiceResponse<ValidateUserResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.ForgotPin(updatePinRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "ForgotPin", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a Post request to the server to generate a new Mykastle pin.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="setMyGaldarixPinRequest"> Detailed message containing all the required parameters.</param>
        /// <returns>Return API response of MyJalbevikPinResponse type</returns>
        public static ServiceResponse<MyJalbevikPinResponse> SetMyGaldarixPin(Context context, MyGaldarixPinRequest setMyGaldarixPinRequest)
        {
            // A straight pass-through: build security parameters, forward the caller's request,
            // check for an expired token, and log any exception. No storage is touched.
            var apiResponse = new ServiceResponse<MyJalbevikPinResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.SetMyGaldarixPin(setMyGaldarixPinRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SetMyGaldarixPin", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to get authorized readers.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of AuthorizedReadersResponse type</returns>
        public static ServiceResponse<AuthorizedReadersResponse> GetAuthorizedReaders(Context context)
        {
            // The storage context is set and permission flags refreshed through DroidUtilities
            // before any request field is filled in.
            SimpleStorage.SetContext(context);
            DroidUtilities.UpdatePermissionFlags();
            var securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken", string.Empty);
            AuthorizedReadersRequest authorizedReadersRequest = new AuthorizedReadersRequest();

            // Device model, manufacturer, OS build and versions go out with every reader refresh,
            // so the server receives the handset's current details each time.
            var deviceInfo = DroidUtilities.GetDeviceInfo();
            authorizedReadersRequest.DeviceModel = deviceInfo.Model;
            authorizedReadersRequest.DeviceManufacturer = deviceInfo.Manufacturer;
            authorizedReadersRequest.DeviceOS = deviceInfo.BuildId;
            authorizedReadersRequest.AppVersion = deviceInfo.AppVersion;
            authorizedReadersRequest.WebApiVersion = deviceInfo.WebApiVersion;
            authorizedReadersRequest.PKOC = DroidUtilities.GetPKOC();
            authorizedReadersRequest.PKOC = null;
            // IsAppUpdated compares this device with values saved by the previous successful
            // refresh. It is true when stored DeviceOSVersion is empty or differs, ignoring case,
            // from deviceInfo.BuildId. Otherwise InstalledAppVersion is compared with
            // deviceInfo.AppVersion: stored "2.1" against current "2.2" gives true, equal values
            // give false.
            var OsInstalledFlag = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("DeviceOSVersion", string.Empty);
            authorizedReadersRequest.IsAppUpdated = string.IsNullOrEmpty(OsInstalledFlag) || !OsInstalledFlag.Equals(deviceInfo.BuildId, StringComparison.InvariantCultureIgnoreCase);
            if (!authorizedReadersRequest.IsAppUpdated)
            {
                var InstalledAppVersion = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("InstalledAppVersion", string.Empty);
                authorizedReadersRequest.IsAppUpdated = string.IsNullOrEmpty(InstalledAppVersion) || !InstalledAppVersion.Equals(deviceInfo.AppVersion, StringComparison.InvariantCultureIgnoreCase);
            }

            var apiResponse = new ServiceResponse<AuthorizedReadersResponse>();
            try
            {
                // GetBeaconDescription then makes a second request whether this one succeeded or
                // not, refreshing the authorized beacon list on every call.
                apiResponse = ApplicationStartup.objServiceManager.GetAuthorizedReaders(authorizedReadersRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                GetBeaconDescription(context);
                // Everything below runs only on success, in order. An exception anywhere stops the
                // remaining writes while earlier ones stay, leaving storage partly refreshed; the
                // outer catch only logs it.
                if (apiResponse.IsSuccess)
                {
                    // Blocks until the refresh-time update has finished on its background task, so
                    // that request completes before any reader data from this response is
                    // processed.
                    UpdateReaderRefreshTime(context);
                    // Elevator details, default floors and reader subscription data are stored by
                    // DroidUtilities from this response. The selected floors are checked against
                    // the stored elevator list only afterwards.
                    DroidUtilities.SetElevatorDetails(apiResponse);
                    DroidUtilities.SetDefaultFloors(apiResponse);
                    DroidUtilities.SetReaderInstSubscription(apiResponse);
                    // A destination or current floor chosen earlier is dropped from both memory
                    // and storage when the refreshed elevator list no longer contains its FloorId.
                    var elevatorDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ElevatorDetails>>("ElevatorDetailsList");
                    if (elevatorDetails != null)
                    {
                        if ((elevatorDetails.Count(x => x.FloorId == DroidBleService.SelectedDestinationFloor?.FloorId)) == 0)
                        {
                            DroidBleService.SelectedDestinationFloor = null;
                            SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedDestinationFloorDetails");
                        }

                        if ((elevatorDetails.Count(x => x.FloorId == DroidBleService.SelectedCurrentFloor?.ElevatorDetail.FloorId)) == 0)
                        {
                            DroidBleService.SelectedCurrentFloor = null;
                            SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedCurrentFloorDetails");
                        }
                    }

                    // Country code and mobile number are overwritten only when present, so a
                    // response lacking them keeps earlier values. GenerateTempPin reads the stored
                    // mobile number.
                    if (apiResponse.Data.CardholderDetails.CountryCode != null)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("CountryDialCode", apiResponse.Data.CardholderDetails.CountryCode);
                    }

                    if (apiResponse.Data.CardholderDetails.MobileNumber != null)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("MobileNumber", apiResponse.Data.CardholderDetails.MobileNumber);
                    }

                    // ModeOfOperation defaults to 7 and changes only when an enterprise
                    // configuration entry with PropertyId 5 exists. Its PropertyValue string goes
                    // through Convert.ToInt16: "3" stores 3 and null stores 0. A non-numeric value
                    // throws into the outer catch, skipping every later write.
                    int modeOfOperation = 7;

                    if (apiResponse.Data.EnterpriseConfiguration != null && apiResponse.Data.EnterpriseConfiguration.Count > 0)
                    {
                        if (apiResponse.Data.EnterpriseConfiguration.Exists(x => x.PropertyId == 5))
                        {
                            modeOfOperation = Convert.ToInt16(apiResponse.Data?.EnterpriseConfiguration?.Where(x => x.PropertyId == 5)?.FirstOrDefault()?.PropertyValue);
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put("ModeOfOperation", modeOfOperation);

                    GetUserPreferences(context);

                    // Only the first configuration entry is examined. A value of "eddystone" in
                    // any letter case stores IsEddystone true; any other value, or no entries at
                    // all, stores false.
                    if (apiResponse.Data.EnterpriseConfiguration != null && apiResponse.Data.EnterpriseConfiguration.Count > 0 && apiResponse.Data.EnterpriseConfiguration[0].PropertyValue.ToLower() == "eddystone")
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsEddystone", true);
                    }
                    else
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsEddystone", false);
                    }

                    // PKOC data is saved from the response through DataPKOCHelper before the card
                    // and cardholder fields are stored.
                    DataPKOCHelper.savePKOCData(apiResponse);
                    var virtualCard = apiResponse.Data?.CardDetails?.VirtualCard;
                    // Null or whitespace becomes an empty string, so the VirtualCard value written
                    // here is never null.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("VirtualCard", string.IsNullOrWhiteSpace(virtualCard) ? string.Empty : virtualCard);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("InstalledAppVersion", deviceInfo.AppVersion);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("EnterpriseName", apiResponse.Data.CardholderDetails.EnterpriseName);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsNoneBleEnabled", !(apiResponse.Data.CardholderDetails.IsBleEnabledInst));
                    // UserType is refreshed from the cardholder details. ForgotPin and
                    // GetMissingNotification read this key later.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<UserType>("UserType", apiResponse.Data.CardholderDetails.UserType);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("IsParkerFlag", apiResponse.Data.ParkerFlags);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsSymPark", apiResponse.Data.IsSymPark);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("ServiceUUID", apiResponse.Data.ServiceUUID);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("DeviceOSVersion", Android.OS.Build.VERSION.Release);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsInstAlertEnabled", apiResponse.Data.InstAlertEnabled);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsIC", apiResponse.Data.CardholderDetails.IsIc);

                    // The latest app version is overwritten only when the server sends one;
                    // otherwise the stored value stays.
                    if (apiResponse.Data.CardholderDetails.AppLatestVersion != null)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AppVersion", apiResponse.Data.CardholderDetails.AppLatestVersion);
                    }

                    // Alert registration is inferred purely from the registration time: any
                    // non-empty time string stores true, null or empty stores false.
                    var isAlertRegistered = !string.IsNullOrEmpty(apiResponse.Data.CardholderDetails.GaldarixAlertRegistrationTime);

                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsGaldarixAlertRegistered", isAlertRegistered);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("EnterpriseFlag", apiResponse.Data.CardholderDetails.EnterpriseFlag);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("EnterpriseId", apiResponse.Data.CardholderDetails.EnterpriseID);

                    // Stores MobileVerified true only for a MobileVerificationFlag of exactly 1;
                    // any other value stores false. The storage context switches to the
                    // application context here and stays that way for the rest of this method.
                    bool phoneVerified = apiResponse.Data.CardholderDetails.MobileVerificationFlag == 1;
                    SimpleStorage.SetContext(Application.Context);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("MobileVerified", phoneVerified);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("EnterpriseFlag", apiResponse.Data.CardholderDetails.EnterpriseFlag);

                    // These subscriptions drop ModuleFlag. The key is overwritten with an empty
                    // list when none arrive.
                    List<EnterpriseSubscription> enterpriseSubscriptions = new List<EnterpriseSubscription>();

                    if (apiResponse.Data.EnterpriseSubscriptions != null && apiResponse.Data.EnterpriseSubscriptions.Count > 0)
                    {
                        foreach (var enterpriceSubs in apiResponse.Data.EnterpriseSubscriptions)
                        {
                            enterpriseSubscriptions.Add(new EnterpriseSubscription()
                            {
                                EnterpriseId = enterpriceSubs.EnterpriseId,
                                ModuleId = enterpriceSubs.ModuleId,
                                ModuleName = enterpriceSubs.ModuleName
                            });
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<EnterpriseSubscription>>("EnterpriseSubscriptions", enterpriseSubscriptions);

                    // EmcEnabled is true exactly when DoorActionHelper.EmergencyFlag returns a
                    // non-null module from the subscriptions.
                    var emergencyModule = DoorActionHelper.EmergencyFlag(apiResponse.Data.EnterpriseSubscriptions);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("EmcEnabled", emergencyModule != null);

                    // DefaultBuildingNumber changes only for a non-blank building number.
                    // DefaultBuildingId and CardHolderGUID are written whenever cardholder details
                    // exist.
                    if (!string.IsNullOrWhiteSpace(apiResponse?.Data?.CardholderDetails?.BuildingNumber))
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("DefaultBuildingNumber", apiResponse.Data.CardholderDetails.BuildingNumber);
                    }

                    if (apiResponse?.Data?.CardholderDetails != null)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<int>("DefaultBuildingId", apiResponse.Data.CardholderDetails.BuildingId);

                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CardHolderGUID", apiResponse.Data.CardholderDetails.CardHolderGUID);
                    }

                    // Building locations are stored only when the list is non-empty, so an empty
                    // response keeps the previous locations. BuildingDetails below, by contrast,
                    // is always overwritten.
                    if (apiResponse.Data.BuildingLocations != null && apiResponse.Data.BuildingLocations.Count > 0)
                    {
                        List<BuildingLocations> buildingLocationList = new List<BuildingLocations>();
                        foreach (BuildingLocation buildingInfo in apiResponse.Data.BuildingLocations)
                        {
                            buildingLocationList.Add(new BuildingLocations()
                            {
                                BuildingId = buildingInfo.BuildingId,
                                Latitude = buildingInfo.Latitude,
                                AndroidRadius = buildingInfo.AndroidRadius,
                                Longitude = buildingInfo.Longitude,
                                BuildingNumber = buildingInfo.BuildingNumber,
                                BuildingAddress = buildingInfo.BuildingAddress,
                                EmergencyNo = buildingInfo.EmergencyNumber
                            });
                        }

                        SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingLocations>>("BuildingLocations", buildingLocationList);
                    }

                    // Always written, so a response without building details stores an empty list
                    // in place of older entries.
                    List<BuildingDetails> buildingInfoList = new List<BuildingDetails>();

                    if (apiResponse.Data.BuildingDetailsList != null && apiResponse.Data.BuildingDetailsList.Count > 0)
                    {
                        foreach (Galdarix.Ble.DataContracts.BuildingDetails buildingInfo in apiResponse.Data.BuildingDetailsList)
                        {
                            buildingInfoList.Add(new BuildingDetails()
                            {
                                CredentialSourceGuid = buildingInfo.CredentialSourceGuid,
                                InstitutionId = buildingInfo.InstitutionId,
                                InstitutionName = buildingInfo.InstitutionName,
                                EnterpriseName = buildingInfo.EnterpriseName,
                                BuildingId = buildingInfo.BuildingId,
                                BuildingNumber = buildingInfo.BuildingNumber,
                                BuildingAddress = buildingInfo.BuildingAddress
                            });
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingDetails>>("BuildingDetails", buildingInfoList);

                    // A null Pin clears AlertPin to an empty string rather than keeping an older
                    // PIN.
                    if (apiResponse.Data.Pin != null)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AlertPin", apiResponse.Data.Pin);
                    }
                    else
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AlertPin", string.Empty);
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("InstId", apiResponse.Data.InstId);

                    // ServiceUUID is split on commas, so "a,b" becomes ["a", "b"] on
                    // DroidBleService.GarageBeaconUUID. A null or empty value leaves the in-memory
                    // list as it was, though the raw string was already stored above.
                    if (apiResponse.Data.ServiceUUID != null && apiResponse.Data.ServiceUUID != string.Empty)
                    {
                        DroidBleService.GarageBeaconUUID = apiResponse.Data.ServiceUUID.Split(',').ToList();
                    }

                    // The profile image URL is trimmed before DroidUtilities downloads the bitmap;
                    // no download happens without a URL.
                    if (!string.IsNullOrEmpty(apiResponse.Data.CardholderDetails.ProfileImageUrl))
                    {
                        DroidUtilities.GetImageBitmapFromUrl(context: context, strurl: apiResponse.Data.CardholderDetails.ProfileImageUrl.Trim());
                    }

                    // Attributes are always overwritten, with an empty list when the response has
                    // none.
                    var deviceattr = new List<DeviceAttribute>();
                    if (apiResponse.Data.DeviceAttribute != null && apiResponse.Data.DeviceAttribute.Count > 0)
                    {
                       
                        foreach (var attribute in apiResponse.Data.DeviceAttribute)
                        {
                            deviceattr.Add(new DeviceAttribute()
                            {
                                Id = attribute.AttributeID,
                                Value = attribute.AttributeValue
                            });
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<DeviceAttribute>>("DeviceAttributes",deviceattr);
                    // The scanner is stopped before the new reader details are stored. A non-empty
                    // reader list then reinitialises BLE service data; an empty one logs and stops
                    // the BLE service.
                    DroidBleService.StopBleScanner();
                    DroidUtilities.SetBleReaderDetails(context, apiResponse.Data.AuthorizedReadersList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("ReaderListUpdateTime", DateTime.Now);
                    if (apiResponse.Data.AuthorizedReadersList.Count() > 0)
                    {
                        DroidUtilities.InitializeBleServiceData(context);
                    }
                    else
                    {
                        DroidUtilities.LogAnalytics(methodName: "GetAuthorizedReaders", message: "Authorized reader list count is less than 0 ,Stopping BleService", logType: LogType.Info);
                        DroidUtilities.StopBleService();
                    }

                    // Glimpse readers are built only when DroidUtilities.GlimpseEnable() is true;
                    // otherwise an empty list replaces any stored ones.
                    List<GlimpseReader> glimpseReaderList = DroidUtilities.GlimpseEnable() ? DoorActionHelper.FillGlimpseReaderList(apiResponse) : new List<GlimpseReader>();
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<GlimpseReader>>("GlimpseReaders", glimpseReaderList);

                    SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList");
                    // Picks the first authorized reader in the cardholder's default building. A
                    // BuildingId of zero or less skips the lookup, so Minor, Major and RssiValue
                    // keep their previous values.
                    ReaderDetails readerdeatil = null;
                    if (apiResponse.Data.AuthorizedReadersList != null &&
                        apiResponse.Data.AuthorizedReadersList.Count() > 0 &&
                        apiResponse.Data?.CardholderDetails?.BuildingId > 0)
                    {
                        readerdeatil = apiResponse.Data.AuthorizedReadersList.FirstOrDefault(x => x.BuildingId == apiResponse.Data.CardholderDetails.BuildingId);
                    }

                    if (readerdeatil != null)
                    {
                        // A null vObjectID counts as 0, which gives both Minor and Major a value
                        // of 0.
                        uint vobject = 0;
                        if (readerdeatil.vObjectID != null)
                        {
                            vobject = (uint)readerdeatil.vObjectID;
                        }

                        // The 32-bit object ID is split into two 16-bit halves by byte position.
                        // On a little-endian device, 0x00030005 becomes bytes 05 00 03 00, so
                        // Minor is 5 (low half) and Major is 3 (high half).
                        var Buuid = BitConverter.GetBytes(vobject);
                        DroidBleService.Minor = BitConverter.ToUInt16(Buuid, 0);
                        DroidBleService.Major = BitConverter.ToUInt16(Buuid, 2);
                        // The presence RSSI threshold comes from the same reader that supplied
                        // Minor and Major.
                        DroidBleService.RssiValue = readerdeatil.PresenceRssi;
                    }

                    // App review settings are handed to AppReviewHelper even when null, through
                    // the null-conditional access.
                    AppReviewHelper.SetReviewSettings(apiResponse.Data?.AppReviewSetting);
                    // UpdateDeviceId runs on a background task that is not awaited, so this method
                    // returns before the FCM check finishes. Failures there are logged under this
                    // method's name.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            UpdateDeviceId(context);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(methodName: "GetAuthorizedReaders", message: ex.Message, logType: LogType.Exception);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetAuthorizedReaders", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Update refresh time irrespective of authorized readers.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        private static void UpdateReaderRefreshTime(Context context)
        {
            // Task.Run followed by GetAwaiter().GetResult makes this synchronous for the caller:
            // GetAuthorizedReaders waits here until the update finishes. All exceptions are caught
            // inside the task, so GetResult does not rethrow them.
            Task.Run(() =>
            {
                try
                {
                    SimpleStorage.SetContext(context);
                    var apiResponse = ApplicationStartup.objServiceManager.UpdateReaderRefreshTime(GetSecurityParameters(context));
                    IsTerminatedUser(apiResponse);
                    // A null response is not logged; only an explicit failure is reported, at Info
                    // level.
                    if (apiResponse != null && !apiResponse.IsSuccess)
                    {
                        DroidUtilities.LogAnalytics(methodName: "UpdateReaderRefreshTime", message: "Error while updating the Reader List time", logType: LogType.Info);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(methodName: "UpdateReaderRefreshTime", message: ex.Message, logType: LogType.Exception);
                }
            }).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Send a POST request to the server to get questionnaire and last updated time of question.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="covidQuestionnaireRequest">CovidQuestionnaireRequest object containing the LastSavedResponse</param>
        /// <returns>Return API response of QuestionnaireDetails model</returns>
        public static QuestionnaireDetails GetQuestionnaireCOVID19(Context context, CovidQuestionnaireRequest covidQuestionnaireRequest)
        {
            try
            {
                SimpleStorage.SetContext(context);
                // Starts from the cached details, or a fresh empty object when nothing is cached.
                // A response without a version change therefore keeps the cached questions and
                // texts.
                QuestionnaireDetails questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<QuestionnaireDetails>("QuestionnaireDetails", new QuestionnaireDetails());
                var apiResponse = new ServiceResponse<CovidQuestionnaireResponse>();
                apiResponse = ApplicationStartup.objServiceManager.GetQuestionnaireCOVID19(GetSecurityParameters(context), covidQuestionnaireRequest);
                IsTerminatedUser(apiResponse);
                // A null service response is the only case that returns null. Callers must tell it
                // apart from the empty object returned when unsubscribed or after an exception.
                if (apiResponse == null)
                {
                    DroidUtilities.LogAnalytics(methodName: "GetQuestionnaireCOVID19", message: "api response is null", logType: LogType.Info);
                    return null;
                }

                if (apiResponse.IsSuccess && apiResponse.Data != null)
                {
                    // When the user is neither subscribed nor exempt, the cache is reset to an
                    // empty object and QuestionnaireResponseTime to DateTime.MinValue. An empty
                    // object is returned without copying any flags.
                    if (!apiResponse.Data.IsQuestionnaireSubscribed && !apiResponse.Data.Exempt)
                    {

                        SimpleStorage.EditGroup("MkMobileStorage").Put("QuestionnaireDetails", new QuestionnaireDetails());
                        SimpleStorage.EditGroup("MkMobileStorage").Put("QuestionnaireResponseTime", DateTime.MinValue);
                        return new QuestionnaireDetails();
                    }

                    questionnaireDetails.IsQuestionnaireSubscribed = apiResponse.Data.IsQuestionnaireSubscribed;
                    questionnaireDetails.IsQuestionnaireVersionChanged = apiResponse.Data.IsQuestionnaireVersionChanged;
                    questionnaireDetails.ExemptQuestionnaire = apiResponse.Data.Exempt;

                    // Questions and texts are replaced only when the server reports a version
                    // change. The question list is recreated first, so an empty Questions list
                    // leaves no stale questions behind.
                    if (apiResponse.Data.IsQuestionnaireVersionChanged)
                    {
                        questionnaireDetails.CovidQuestionnaires = new List<CovidQuestionnaire>();

                        if (apiResponse.Data.Questions != null && apiResponse.Data.Questions.Count > 0)
                        {
                            foreach (Question questionDetails in apiResponse.Data.Questions)
                            {
                                var covidQuestionnares = new CovidQuestionnaire
                                {
                                    SerialNo = questionDetails.SerialNo,
                                    QuestionText = questionDetails.QuestionText
                                };
                                questionnaireDetails.CovidQuestionnaires.Add(covidQuestionnares);

                            }
                        }

                        questionnaireDetails.AgreeButtonText = apiResponse.Data.QuestionnaireAgreeButtonText;
                        questionnaireDetails.AgreeResponseHeader = apiResponse.Data.AgreeResponseHeader;
                        questionnaireDetails.AgreeResponseText = apiResponse.Data.ResponseAgreeText;
                        questionnaireDetails.DisagreeButtonText = apiResponse.Data.QuestionnaireDisagreeButtonText;
                        questionnaireDetails.DisagreeResponseHeader = apiResponse.Data.DisagreeResponseHeader;
                        questionnaireDetails.DisagreeResponseText = apiResponse.Data.ResponseDisagreeText;
                        questionnaireDetails.ReposnseOKButtonText = apiResponse.Data.ResponseOKButtonText;
                        questionnaireDetails.QuestionnaireHeaderText = apiResponse.Data.QuestionnaireHeader;
                        questionnaireDetails.QuestionnaireRetakeButtonText = apiResponse.Data.QuestionnaireRetakeButtonText;
                        questionnaireDetails.QuestionnaireID = apiResponse.Data.QuestionnaireID;
                        questionnaireDetails.VersionNumber = apiResponse.Data.VersionNumber;
                        questionnaireDetails.Header = apiResponse.Data.Header;
                    }

                    // Each flag is true when any module in the list carries the matching
                    // DefaultModule ID. A missing or empty module list resets all three to false.
                    if (apiResponse.Data.QuestionnaireModuleList != null && apiResponse.Data.QuestionnaireModuleList.Count > 0)
                    {
                        questionnaireDetails.IsOptInQuestionnaireAccess = apiResponse.Data.QuestionnaireModuleList.Any(x => x.ModuleId == (int)DefaultModule.QuestionnaireAccessVisitor);
                        questionnaireDetails.IsOptOutEmployeeQuestionnaire = apiResponse.Data.QuestionnaireModuleList.Any(x => x.ModuleId == (int)DefaultModule.Employee);
                        questionnaireDetails.IsOptOutVisitorQuestionnaire = apiResponse.Data.QuestionnaireModuleList.Any(x => x.ModuleId == (int)DefaultModule.Visitor);
                    }
                    else
                    {
                        questionnaireDetails.IsOptInQuestionnaireAccess = false;
                        questionnaireDetails.IsOptOutEmployeeQuestionnaire = false;
                        questionnaireDetails.IsOptOutVisitorQuestionnaire = false;
                    }

                    // Written only on this success path. A failed response skips the write and
                    // returns the cached object unchanged.
                    SimpleStorage.EditGroup("MkMobileStorage").Put("QuestionnaireDetails", questionnaireDetails);


                    return questionnaireDetails;
                }

                return questionnaireDetails;
            }
            catch (Exception ex)
            {
                // After an exception, a new empty object is returned rather than the cached
                // details.
                DroidUtilities.LogAnalytics(methodName: "GetQuestionnaireCOVID19", message: ex.Message, logType: LogType.Exception);
                return new QuestionnaireDetails();
            }
        }

        /// <summary>
        /// Send a POST request to the server to check the validity of user provided authorizer pin.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="authorizerPin">Validate Authorizer Pin</param>
        /// <returns>Return API response of MyGaldarixTokenResponse</returns>
        public static ServiceResponse<string> MyGaldarixToken(Context context, string authorizerPin)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // The PIN is wrapped in a token request and sent with the usual security
                // parameters.
                apiResponse = ApplicationStartup.objServiceManager.MyGaldarixToken(new MyGaldarixTokenRequest() { AuthorizerPin = authorizerPin }, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && !apiResponse.IsSuccess)
                {
                    // Error code 10001 starts the background key upload in UpdatePublicKey. That
                    // upload only goes out when NeeToUpdatePK is stored as true.
                    if (apiResponse.ErrorCode == 10001)
                    {
                        UpdatePublicKey();
                    }
                    else if (apiResponse.Message == "Invalid Security Token provided in HTTP header.")
                    {
                        // The server message is swapped for a PIN prompt only on an exact,
                        // case-sensitive match of the invalid-token text.
                        apiResponse.Message = "Please enter correct PIN.";
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "MyGaldarixToken", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to log ble event for reader.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="bleLogRequest"> Detail request object of ble log parameters</param>
        /// <returns> API response </returns>
        public static ServiceResponse<string> BleLogger(Context context, BleLogRequest bleLogRequest)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the BLE log request unchanged; nothing is stored and exceptions are
                // only logged.
                apiResponse = ApplicationStartup.objServiceManager.BleLog(bleLogRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "BleLogger", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a GET request to obtain the reader sensitivity for all the door.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of ReaderSensitivityResponse type</returns>
        public static ServiceResponse<ReaderSensitivityResponse> GetReadersensitivity(Context context)
        {
            var apiResponse = new ServiceResponse<ReaderSensitivityResponse>();
            try
            {
                // Sends no body beyond the security parameters; the result is returned without
                // being stored.
                apiResponse = ApplicationStartup.objServiceManager.GetReaderSensitivity(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetReadersensitivity", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a PUT request to Save the reader Sensitivity for all door/ one door.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="readerSensitivity">ReaderSensitivity object containg readerId and sensititivy</param>
        /// <returns>Return API response of ReaderSensitivityResponse type</returns>
        public static ServiceResponse<ReaderSensitivityResponse> SaveReadersensitivity(Context context, ReaderSensitivity readerSensitivity)
        {
            DroidUtilities.ShowLocalNotification("SaveReadersensitivity");
            SimpleStorage.SetContext(context);
            List<ReaderSensitivity> readerSensitivityList = new List<ReaderSensitivity>();
            var apiResponse = new ServiceResponse<ReaderSensitivityResponse>();
            try
            {
                // A null argument sends every reader in the stored BleReaderDetailsList with its
                // stored Sensitivity; nothing stored means an empty list is sent. A non-null
                // argument is copied into a new object, so only its ReaderId and Sensitivity go
                // out.
                if (readerSensitivity == null)
                {
                    foreach (BleReaderDetails readerDetails in SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList", new List<BleReaderDetails>()))
                    {
                        readerSensitivityList.Add(new ReaderSensitivity() { ReaderId = readerDetails.ReaderId, Sensitivity = readerDetails.Sensitivity });
                    }
                }
                else
                {
                    readerSensitivityList.Add(new ReaderSensitivity() { ReaderId = readerSensitivity.ReaderId, Sensitivity = readerSensitivity.Sensitivity });
                }

                apiResponse = ApplicationStartup.objServiceManager.SaveReaderSensitivity(readerSensitivityList, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SaveReadersensitivity", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Save user favorite,recent door preference on server for user.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="userPreferencesRequest">Request object containg user preference parameters</param>
        /// <returns>API response</returns>
        public static ServiceResponse<string> SaveUserPreferences(Context context, SetPreferencesRequest userPreferencesRequest)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the caller's preference request as is; the stored preference keys are
                // refreshed only through GetUserPreferences.
                apiResponse = ApplicationStartup.objServiceManager.SavePreferences(userPreferencesRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SaveUserPreferences", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get user favorite,recent door preference from server for user.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="enterpriseModeOfOperation">Value for Enterprice Mode of operation configration value</param>
        /// <returns>API response</returns>
        public static ServiceResponse<GetPreferencesResponse> GetUserPreferences(Context context, int enterpriseModeOfOperation = 0)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<GetPreferencesResponse>();
            try
            {
                // Also runs as part of each successful GetAuthorizedReaders refresh. The
                // enterpriseModeOfOperation argument is not read.
                apiResponse = ApplicationStartup.objServiceManager.GetPreferences(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                // On success all four preference keys are rewritten. A response without
                // preferences clears favorites, recents, general preferences and unfavorite zones
                // to empty lists.
                if (apiResponse.IsSuccess)
                {
                    List<AppPreferences> preferenceList = new List<AppPreferences>();
                    List<int> favDoorspreferenceId = new List<int>();
                    List<int> recentDoorspreferenceId = new List<int>();
                    List<int> userFavoriteZone = new List<int>();
                    if (apiResponse.Data.UserPreferences != null && apiResponse.Data.UserPreferences.Count > 0)
                    {
                        // Preferences with ID 14 or 15 are left out of the general list.
                        // Favorites, recents and unfavorite floors below are still extracted from
                        // the unfiltered list.
                        List<Galdarix.Ble.DataContracts.UserPreferences> appPreferenceList = apiResponse.Data.UserPreferences.FindAll(x => x.ID != 14 && x.ID != 15);

                        if (appPreferenceList != null && appPreferenceList.Any())
                        {
                            foreach (Galdarix.Ble.DataContracts.UserPreferences response in appPreferenceList)
                            {
                                preferenceList.Add(new AppPreferences() { Id = response.ID, Value = response.Value });
                            }

                            //Add preference for invitor alert which does not come from server, but we need it for platforms.
                            if (!preferenceList.Any(x => x.Id == (int)ApplicationConstants.SettingUserPreferences.ForegroundMode))
                            {
                                // Added only inside this branch, so when the filtered list is
                                // empty no ForegroundMode entry is stored at all.
                                preferenceList.Add(new AppPreferences() { Id = (int)ApplicationConstants.SettingUserPreferences.ForegroundMode, Name = "ForegroundMode", Value = (int)ApplicationConstants.SettingPreferencesMode.Notify });
                            }
                        }

                        //Favorite Readers
                        if (apiResponse.Data.UserPreferences.Exists(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.Favourites))
                        {
                            // Every Favourites entry contributes its Value, in server order, to
                            // the stored favorite door IDs.
                            favDoorspreferenceId = apiResponse.Data.UserPreferences
                                .FindAll(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.Favourites)
                                .Select(y => y.Value).ToList();
                        }

                        //Recent Readers
                        if (apiResponse.Data.UserPreferences.Exists(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.MostRecentlyUsed))
                        {
                            // Only the first three MostRecentlyUsed values in server order are
                            // kept: five entries store the first three.
                            recentDoorspreferenceId = apiResponse.Data.UserPreferences.Where(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.MostRecentlyUsed)
                                .Select(y => y.Value).Take(3).ToList();
                        }

                        if (apiResponse.Data.UserPreferences.Exists(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.UnfavoriteFloor))
                        {
                            // UnfavoriteFloor values are stored under the key "UnfavoriteZone".
                            userFavoriteZone = apiResponse.Data.UserPreferences
                                .FindAll(x => x.ID == (int)ApplicationConstants.SettingUserPreferences.UnfavoriteFloor)
                                .Select(y => y.Value).ToList();
                        }
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put("FavoriteDoorsPreference", favDoorspreferenceId);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("RecentDoorsPreference", recentDoorspreferenceId);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<AppPreferences>>("UserPreferences", preferenceList);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<int>>("UnfavoriteZone", userFavoriteZone);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetUserPreferences", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Shows a local notification for a trace log entry.
        /// </summary>
        /// <param name="methodName">Name of method where TraceLog called.</param>
        /// <param name="message">log message</param>
        public static void TraceLog(string methodName, string message)
        {
            // Only shows a local notification labelled "TraceLog"; nothing is sent to the server
            // or written to storage.
            DroidUtilities.ShowLocalNotification("TraceLog");
        }

        /// <summary>
        /// Send ble presence detail to server.For presence we are required to send bluetooth beacon details along with card and cardholder details.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="beaconRecords">Detected beacons in current location</param>
        /// <param name="cardDetails">User card detail</param>
        /// <param name="cardholderDetails">User details</param>
        /// <returns>API response</returns>
        public static ServiceResponse<string> BLEPresence(Context context, List<BeaconDetail> beaconRecords, CardDetails cardDetails, Galdarix.Ble.DataContracts.CardholderDetails cardholderDetails)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Debug log lines with local timestamps bracket the server call.
                Log.Debug("ServiceHelper BLEPresence", "--before response ServiceHelper--" + DateTime.Now.ToString());
                // Offset in minutes with the sign flipped. The cast applies to TotalMinutes before
                // the multiplication, so UTC+05:30 gives 330, then -330, and UTC-04:00 gives 240.
                var timeZoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                // TimeStamp is local time with no zone designator; TimezoneOffset travels
                // alongside it in the same record.
                BlePresenceRequest blePresenceRequest = new BlePresenceRequest()
                {
                    BeaconDetails = beaconRecords,
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                    TimezoneOffset = timeZoneOffset
                };

                // The presence request always carries exactly one BlePresenceRequest, which holds
                // all the beacons passed in.
                List<BlePresenceRequest> blePresenceRequests = new List<BlePresenceRequest>();
                blePresenceRequests.Add(blePresenceRequest);
                PresenceRequest presenceRequest = new PresenceRequest()
                {
                    BeaconList = blePresenceRequests,
                    CardholderDetails = cardholderDetails,
                    CardDetails = cardDetails,
                };

                // Security parameters are passed first here, the reverse of the argument order
                // some other manager calls use.
                apiResponse = ApplicationStartup.objServiceManager.BLEPresence(GetSecurityParameters(context), presenceRequest);

                IsTerminatedUser(apiResponse);
                Log.Debug("ServiceHelper BLEPresence", "--after response ServiceHelper--" + DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "BLEPresence", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Register user for alert.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="registerUserForAlertRequest"> Detail request object of AlertRequest </param>
        /// <returns>API response containing registration number</returns>
        public static ServiceResponse<RegisterAlertResponse> RegisterUserForAlert(Context context, RegisterUserForAlertRequest registerUserForAlertRequest)
        {
            // Shows a labelled local notification, sets the storage context, then forwards the
            // registration request unchanged.
            DroidUtilities.ShowLocalNotification("RegisterUserForAlert");
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<RegisterAlertResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.RegisterUserForAlert(GetSecurityParameters(context), registerUserForAlertRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "RegisterUserForAlert", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send user alert to server for distress.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="alertRequest"> Detail request object of AlertRequest </param>
        /// <returns>API response containing alert confirmation number</returns>
        public static ServiceResponse<SendAlertResponse> SendAlert(Context context, AlertRequest alertRequest)
        {
            // Shows a labelled local notification before the alert is sent; debug lines log local
            // times before and after the call.
            DroidUtilities.ShowLocalNotification("SendAlert");
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<SendAlertResponse>();
            try
            {
                Log.Debug("AlertSentActivity", "--SeriveHelper SendAlert before--" + DateTime.Now.ToString());
                apiResponse = ApplicationStartup.objServiceManager.SendAlert(GetSecurityParameters(context), alertRequest);
                IsTerminatedUser(apiResponse);
                Log.Debug("AlertSentActivity", "--SeriveHelper SendAlert after--" + DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SendAlert", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get the cardholder details from the server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="securityToken"> Not in use</param>
        /// <returns>API response the cardholder details in case of success</returns>
        public static ServiceResponse<CardholderResponse> GetCardholder(Context context, string securityToken)
        {
            var apiResponse = new ServiceResponse<CardholderResponse>();
            try
            {
                // The token sent comes from storage through GetSecurityParameters; the
                // securityToken argument is not read.
                apiResponse = ApplicationStartup.objServiceManager.GetCardholder(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "Cardholder", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Update device registration on server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>API response</returns>
        public static ServiceResponse<UpdateDeviceIdResponse> UpdateDeviceId(Context context)
        {
            // Shows a labelled local notification first, then works with the application context
            // for Firebase.
            DroidUtilities.ShowLocalNotification("UpdateDeviceId");
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<UpdateDeviceIdResponse>();
            try
            {
                // The stored FCM ID is the one RegisterUser or an earlier successful update saved.
                string currentregistrationID = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("FCMDeviceRegistrationId");
                // Firebase is initialised with the application context, not the passed context,
                // before the token is requested.
                FirebaseApp.InitializeApp(Application.Context);

                // Registration ID should be sent to your server. 
                // On your server, it should be saved and used for targeting this application.
                var registrationToken = Firebase.Iid.FirebaseInstanceId.Instance?.GetToken("YOUR_FCM_SENDER_ID", "FCM");
                // With no token, or with a token equal to the stored one, nothing is sent and the
                // empty response object is returned.
                if (!string.IsNullOrEmpty(registrationToken))
                {
                    if (string.IsNullOrEmpty(currentregistrationID) || !registrationToken.Equals(currentregistrationID))
                    {
                        UpdateDeviceIdRequest updateDeviceIdrequest = new UpdateDeviceIdRequest()
                        {
                            DeviceRegistrationID = registrationToken
                        };

                        apiResponse = ApplicationStartup.objServiceManager.UpdateDeviceId(GetSecurityParameters(context), updateDeviceIdrequest);
                        IsTerminatedUser(apiResponse);
                        // Both keys change only on success, so a failed update is retried on a
                        // later call because the IDs still differ.
                        if (apiResponse.IsSuccess)
                        {
                            SimpleStorage.EditGroup("MkMobileStorage").Put("DeviceRegistrationID", updateDeviceIdrequest.DeviceRegistrationID);
                            SimpleStorage.EditGroup("MkMobileStorage").Put("FCMDeviceRegistrationId", updateDeviceIdrequest.DeviceRegistrationID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "UpdateDeviceId", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Used to retrieve notification history from server so that older messages can be shown.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        public static void GetNotificationHistory(Context context)
        {
            SimpleStorage.SetContext(context);

            // Security parameters are built once and reused for the request. An empty token
            // returns early with no network call and no storage change.
            Common.SecurityParameters securityParameters = GetSecurityParameters(context);
            bool stopCallOfApi = string.IsNullOrEmpty(securityParameters?.SecurityToken);
            if (stopCallOfApi)
            {
                return;
            }

            var apiResponse = new ServiceResponse<NotificationHistoryResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.GetNotificationHistory(securityParameters);
                IsTerminatedUser(apiResponse);
                var notificationHistoryResponse = new List<NotificationData>();
                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.Data != null && apiResponse.Data.HistoryData != null && apiResponse.Data.HistoryData.Count > 0)
                {
                    foreach (Galdarix.Ble.DataContracts.NotificationDetail notificationdetail in apiResponse.Data.HistoryData)
                    {
                        // History entries are all marked as read. The message ID becomes the
                        // string Id that GetMissingNotification later reports back.
                        NotificationData notificationData = new NotificationData()
                        {
                            Title = notificationdetail.Subject,
                            Description = notificationdetail.Body,
                            IsRead = true,
                            Id = notificationdetail.MessageId.ToString()
                        };

                        var localDateInThatFormat = ((Java.Text.SimpleDateFormat)DateFormat.GetDateFormat(context)).ToLocalizedPattern();
                        // MessageDate must match exactly "yyyy-MM-ddTHH:mm:ss". The parsed value
                        // is marked as UTC with SpecifyKind, then converted to local time. An
                        // entry that fails to parse is dropped, not stored with a default date.
                        if (DateTime.TryParseExact(notificationdetail.MessageDate, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime notificationDate))
                        {
                            var endDateInString = notificationDate.ToString(localDateInThatFormat, System.Globalization.CultureInfo.InvariantCulture);
                            notificationDate = DateTime.SpecifyKind(notificationDate, DateTimeKind.Utc);
                            notificationData.Date = notificationDate.ToLocalTime();

                            notificationHistoryResponse.Add(notificationData);
                        }
                    }
                }

                // Only a non-empty result replaces the stored NotificationList. A failed request
                // or an empty history keeps the existing list.
                if (notificationHistoryResponse.Count > 0)
                {
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<NotificationData>>("NotificationList", notificationHistoryResponse);
                }
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("GetNotificationHistory", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Gets missing notification data.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="isFirstRequestAfterRegistration">bool</param>
        /// <returns>notification model</returns>
        public static ServiceResponse<MissingNotificationResponse> GetMissingNotification(Context context, bool isFirstRequestAfterRegistration = false)
        {
            SimpleStorage.SetContext(context);
            ServiceResponse<MissingNotificationResponse> response = new ServiceResponse<MissingNotificationResponse>();
            // Starts from the stored list. Entries with Id "10" are removed before the request, so
            // they are not reported and are written back only if the server returns them again.
            List<NotificationData> missingNotifications = SimpleStorage.EditGroup("MkMobileStorage").Get<List<NotificationData>>("NotificationList", new List<NotificationData>());
            if (missingNotifications != null && missingNotifications.Count > 0)
            {
                //Remove welcome message manually
                missingNotifications.RemoveAll(x => x.Id == "10");
            }
            else
            {
                missingNotifications = new List<NotificationData>();
            }

            // isFirstRequestAfterRegistration decides IsRead for every entry added below.
            bool markAllAsRead = isFirstRequestAfterRegistration;

            var userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType");
            try
            {
                MissingNotificationRequest missingNotificationRequest = new MissingNotificationRequest()
                {
                    MessageId = new List<int>(),
                    IncidentIds = new List<string>()
                };
                // The IDs already held locally are sent: incident IDs as strings, the rest parsed
                // with Convert.ToInt32. A non-numeric regular ID throws into the catch, and the
                // whole call fails.
                foreach (var item in missingNotifications)
                {
                    if (item.IsIncidentNotification)
                    {
                        missingNotificationRequest.IncidentIds.Add(item.Id);
                    }
                    else
                    {
                        missingNotificationRequest.MessageId.Add(Convert.ToInt32(item.Id));
                    }
                }

                // IsAuthorizer is set only for the Authorizer user type read from storage.
                if (userType == UserType.Authorizer)
                {
                    missingNotificationRequest.IsAuthorizer = true;
                }

                response = ApplicationStartup.objServiceManager.MissingNotification(GetSecurityParameters(context), missingNotificationRequest);
                IsTerminatedUser(response);
                if (response != null && response.IsSuccess && response.Data != null)
                {
                    if (response.Data.MissingData != null && response.Data.MissingData.Count > 0)
                    {
                        // New messages are appended after existing entries, using the same date
                        // rules as the history: an unparsable MessageDate drops the entry.
                        foreach (Galdarix.Ble.DataContracts.NotificationDetail notificationDetail in response.Data.MissingData)
                        {
                            NotificationData missingNotification = new NotificationData()
                            {
                                Title = notificationDetail.Subject,
                                Description = notificationDetail.Body,
                                IsRead = markAllAsRead,
                                Id = notificationDetail.MessageId.ToString()
                            };
                            var localDateInThatFormat = ((Java.Text.SimpleDateFormat)DateFormat.GetDateFormat(context)).ToLocalizedPattern();
                            if (DateTime.TryParseExact(notificationDetail.MessageDate, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime notificationDate))
                            {
                                var endDateInString = notificationDate.ToString(localDateInThatFormat, System.Globalization.CultureInfo.InvariantCulture);
                                notificationDate = DateTime.SpecifyKind(notificationDate, DateTimeKind.Utc);
                                missingNotification.Date = notificationDate.ToLocalTime();
                                missingNotifications.Add(missingNotification);
                            }
                        }
                    }

                    if (response.Data.MissingIncident != null && response.Data.MissingIncident.Count > 0)
                    {
                        // Incident entries carry VideoUrl and IsIncidentNotification, so later
                        // calls send their IDs in IncidentIds. Two local notifications are shown
                        // per incident before mapping.
                        foreach (IncidentNotificationHistory notificationDetail in response.Data.MissingIncident)
                        {
                            DroidUtilities.ShowLocalNotification("0 ");
                            DroidUtilities.ShowLocalNotification($" {notificationDetail.IncidentIds}");
                            NotificationData missingNotification = new NotificationData()
                            {
                                Title = notificationDetail.Subject,
                                VideoUrl = notificationDetail.VideoUrl,
                                Description = notificationDetail.Body,
                                IsRead = markAllAsRead,
                                Id = notificationDetail.IncidentIds,
                                IsIncidentNotification = true
                            };

                            var localDateInThatFormat = ((Java.Text.SimpleDateFormat)DateFormat.GetDateFormat(context)).ToLocalizedPattern();
                            if (DateTime.TryParseExact(notificationDetail.IncidentDate, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime notificationDate))
                            {
                                var endDateInString = notificationDate.ToString(localDateInThatFormat, System.Globalization.CultureInfo.InvariantCulture);
                                notificationDate = DateTime.SpecifyKind(notificationDate, DateTimeKind.Utc);
                                missingNotification.Date = notificationDate.ToLocalTime();
                                missingNotifications.Add(missingNotification);
                            }
                        }
                    }
                }

                // sorted
                if (missingNotifications.Count > 0)
                {
                    // The list DroidUtilities.GetManagedNotiFicationList returns replaces the
                    // local one before it is stored.
                    missingNotifications = DroidUtilities.GetManagedNotiFicationList(missingNotifications);
                }

                // Written even when the server call failed, so the stored list still loses any Id
                // "10" entries.
                SimpleStorage.EditGroup("MkMobileStorage").Put<List<NotificationData>>("NotificationList", missingNotifications);
            }
            catch (Exception ex)
            {
                // Shows the exception message as a local notification and marks the response
                // failed. If the throw came after the server response was assigned, the server's
                // own object is modified and returned.
                DroidUtilities.ShowLocalNotification("e: " + ex.Message);
                response.IsSuccess = false;
                response.Message = "The request did not go through. Please try again.";
            }

            return response;
        }

        /// <summary>
        /// Post beacon description for given beacon.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="beaconDetail">Beacon details.</param>
        /// <returns>api response</returns>
        public static ServiceResponse<BeaconDescriptionResponse> PostBeaconDescription(Context context, BeaconDetail beaconDetail)
        {
            // Shows a labelled local notification, then forwards the beacon detail; the result is
            // not stored.
            DroidUtilities.ShowLocalNotification("PostBeaconDescription");
            var apiResponse = new ServiceResponse<BeaconDescriptionResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.PostBeaconDescription(GetSecurityParameters(context), beaconDetail);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostBeaconDescription", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Refreshes authorized beacon descriptions. A successful response with at least one beacon
        /// replaces DroidBleService.AuthorizedBeacons and the stored "BeaconDescription" list with
        /// the same mapped list. A failure or an empty beacon list leaves both unchanged.
        /// GetAuthorizedReaders calls this after every reader request.
        /// </summary>
        public static void GetBeaconDescription(Context context)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<BeaconDescriptionResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.GetBeaconDescription(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && apiResponse.Data != null && apiResponse.Data.Beacons != null && apiResponse.Data.Beacons.Count > 0
                    && apiResponse.IsSuccess)
                {
                    List<BeaconDescription> beaconDescriptionList = new List<BeaconDescription>();
                    foreach (var beacon in apiResponse.Data.Beacons)
                    {
                        beaconDescriptionList.Add(new BeaconDescription()
                        {
                            Description = beacon.Description,
                            VObjectID = beacon.VObjectID,
                            HotSpotId = beacon.HotSpotId,
                            BuildingNumber = beacon.BuildingNumber,
                            FloorDescription = beacon.FloorDescription,
                            FloorNumber = beacon.FloorNumber,
                            InstID = beacon.InstID,
                            FloorId = beacon.FloorId,
                            BuildingId = beacon.BuildingId,
                            FloorLabel = beacon.FloorLabel,
                            BeaconType = beacon.BeaconType
                        });
                    }

                    DroidBleService.AuthorizedBeacons = beaconDescriptionList;
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<BeaconDescription>>("BeaconDescription", beaconDescriptionList);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetBeaconDescription", message: ex.Message, logType: LogType.Exception);
            }
        }

        /// <summary>
        /// Send a POST request to the server to post door unlatch alert.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="unlatchDoor">UnlatchDoors model contain the required parameters of unlatch request.</param>
        /// <returns>Return flag of Success</returns>
        public static bool UnlatchDoor(Context context, UnlatchDoors unlatchDoor)
        {
            // Returns only a bool, so callers cannot see the server message. The result is true
            // only for a non-null successful response.
            bool returnFlag = false;
            var response = new ServiceResponse<string>();
            try
            {
                var unlatchDoorRequest = new UnlatchDoorRequest()
                {
                    CardId = unlatchDoor.CardId,
                    ExternalNumber = unlatchDoor.ExternalNumber,
                    FirstName = unlatchDoor.FirstName,
                    LastName = unlatchDoor.LastName,
                    ReaderDesignator = unlatchDoor.ReaderDesignator,
                    ReaderId = unlatchDoor.ReaderId
                };
                response = ApplicationStartup.objServiceManager.PostUnlatchDoor(GetSecurityParameters(context), unlatchDoorRequest);
                IsTerminatedUser(response);
                if (response != null && response.IsSuccess)
                {
                    returnFlag = true;
                }
                else if (response != null && !response.IsSuccess && response.ErrorCode == 10001)
                {
                    // Error code 10001 starts the background key upload, and the method still
                    // returns false for this attempt.
                    UpdatePublicKey();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetBeaconDescription", message: ex.Message, logType: LogType.Exception);
            }

            return returnFlag;
        }

        /// <summary>
        /// Fire-and-forget key upload. StartNew with an async lambda returns at once, and nothing
        /// awaits the task; every exception inside is logged instead. It stops silently with no
        /// network or an unreachable site. It uploads only when NeeToUpdatePK is true, and is
        /// started when a request fails with error code 10001.
        /// </summary>
        private static void UpdatePublicKey()
        {
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                        return;

                    if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                        return;

                    // The PKOC is generated before the flag check, so it is computed even when no
                    // upload follows.
                    UpdatePKOCRequest updatePKOCRequest = new UpdatePKOCRequest()
                    {
                        PKOC = DroidUtilities.GetPKOC()
                    };
                    if (SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("NeeToUpdatePK", false))
                    {
                        // Passing true also refreshes the authorized readers after the PKOC call.
                        // A successful update clears NeeToUpdatePK.
                        var updatePKOCResponse = UpdatePKOCRequest(Application.Context, updatePKOCRequest, true);
                        // Only an explicit failure is logged; a null response produces no log
                        // entry.
                        if (updatePKOCResponse?.IsSuccess == false)
                        {
                            DroidUtilities.LogAnalytics(methodName: "UpdatePublicKey", message: updatePKOCResponse.Message, logType: LogType.Info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(methodName: "UpdatePublicKey", message: ex.Message, logType: LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Send a POST request to the server to set new pin.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="newPin">New pin given by User</param>
        /// <returns>Return API response of string type</returns>
        public static ServiceResponse<string> SetNewPin(Context context, string newPin)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // The new PIN is passed as a plain string argument alongside the security
                // parameters.
                apiResponse = ApplicationStartup.objServiceManager.SetNewPin(GetSecurityParameters(context), newPin);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SetNewPin", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to post building exit event.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="alertRequest">alert request method</param>
        /// <returns>api response</returns>
        public static ServiceResponse<SendAlertResponse> BuildingExit(Context context, AlertRequest alertRequest)
        {
            // Shows a labelled local notification, then forwards the exit alert; nothing is
            // stored.
            DroidUtilities.ShowLocalNotification("BuildingExit");
            var apiResponse = new ServiceResponse<SendAlertResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.BuildingExit(GetSecurityParameters(context), alertRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "BuildingExit", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get glimpse data.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="glimpseRequest">Glimpse request object containing required parameter.</param>
        /// <returns>Glimpse response contains keys which needs to send in query params.</returns>
        public static ServiceResponse<GlimpseResponse> GlimpseData(Context context, GlimpseRequest glimpseRequest)
        {
            var apiResponse = new ServiceResponse<GlimpseResponse>();

            try
            {
                // Sends no security parameters, unlike most calls here, though the response still
                // goes through the expired-token check.
                apiResponse = ApplicationStartup.objServiceManager.GetGlimpseData(glimpseRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GlimpseData", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        ///  Send a Post request to the server to upload device information.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="request">Request object containing all the detailed parameters.</param>
        /// <returns>API response</returns>
        public static ServiceResponse<string> DeviceInfo(Context context, DeviceInformationRequest request)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<string>();

            try
            {
                // Exceptions here are not logged; they become a failed response with a retry
                // message.
                apiResponse = ApplicationStartup.objServiceManager.DeviceInfo(GetSecurityParameters(context), request);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a Post request to the server to upload questionnaire response.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="questionnaireDetails">Questionaire Detail object which we got from the QuestionareCovid API response we store in local in manner.</param>
        /// <param name="userResponse">Bool parameter to pass which will pass in the request if user agreed or not</param>
        /// <returns>API response</returns>
        public static ServiceResponse<SetQuestionnaireResponse> SetQuestionaireRequest(Context context, QuestionnaireDetails questionnaireDetails, bool userResponse)
        {
            ServiceResponse<SetQuestionnaireResponse> apiResponse = new ServiceResponse<SetQuestionnaireResponse>();
            try
            {
                // Connectivity is checked before anything else. Offline returns a failed response
                // with its own message and makes no request.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    apiResponse.IsSuccess = false;
                    apiResponse.Message = "Network connection unavailable.";
                    return apiResponse;
                }

                // Only the questionnaire ID, version and the user's agree flag are sent. A null
                // questionnaireDetails throws into the catch and returns a failed response.
                SetQuestionnaireRequest setQuestionnaireRequest = new SetQuestionnaireRequest()
                {
                    QuestionnaireID = questionnaireDetails.QuestionnaireID,
                    VersionNumber = questionnaireDetails.VersionNumber,
                    QuestionnaireResponseFlag = userResponse
                };

                apiResponse = ApplicationStartup.objServiceManager.SetQuestionaireRequest(GetSecurityParameters(context), setQuestionnaireRequest);

                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
                DroidUtilities.LogAnalytics(methodName: "CallElevator", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to Request Elevator.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="callElevatorRequest">Call elevator Request object containing the reader id and integer versions of their respective zone values as given by the BLE.</param>
        /// <returns>Return API response of string type</returns>
        public static ServiceResponse<string> CallElevator(Context context, CallElevatorRequest callElevatorRequest)
        {
            ServiceResponse<string> apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the elevator request unchanged; exceptions are logged, and the response
                // is not stored.
                apiResponse = ApplicationStartup.objServiceManager.CallElevatorRequest(GetSecurityParameters(context), callElevatorRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "CallElevator", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to get contact details for safety concern.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of ContactDetailResponse type</returns>
        public static ServiceResponse<ContactDetailsResponse> ContactDetails(Context context)
        {
            ServiceResponse<ContactDetailsResponse> apiResponse = new ServiceResponse<ContactDetailsResponse>();
            try
            {
                // An exception becomes a failed response with a retry message, without logging;
                // the result is not stored.
                apiResponse = ApplicationStartup.objServiceManager.ContactDetails(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to get zones details for current building.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of GetZoneDetailsResponse type</returns>
        public static ServiceResponse<GetZoneDetailsResponse> GetZoneDetails(Context context)
        {
            ServiceResponse<GetZoneDetailsResponse> apiResponse = new ServiceResponse<GetZoneDetailsResponse>();
            try
            {
                // Same shape as ContactDetails: no body beyond security parameters, exceptions
                // turned into a retry message.
                apiResponse = ApplicationStartup.objServiceManager.GetZoneDetails(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        /// Requests building zone data with only the security parameters. An exception becomes a
        /// failed response with a retry message, and the result is returned without being stored.
        /// </summary>
        public static ServiceResponse<GetBuildingZonesResponse> GetBuildingZoneDetails(Context context)
        {
            ServiceResponse<GetBuildingZonesResponse> apiResponse = new ServiceResponse<GetBuildingZonesResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.GetBuildingZoneDetails(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to get zones occupancy details for current building.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <returns>Return API response of ZonesOccupancyResponse type</returns>
        public static ServiceResponse<ZonesOccupancyResponse> GetZonesOccupancy(Context context)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<ZonesOccupancyResponse>();
            try
            {
                ServiceResponse<ZonesOccupancyResponse> response = new ServiceResponse<ZonesOccupancyResponse>();
                // Zone IDs come from the stored "ZoneDetails", deduplicated: stored zones with
                // NCZoneID 4, 4 and 7 send [4, 7]. With nothing stored, the null-conditional chain
                // leaves ZoneIds null.
                List<int> zoneids = SimpleStorage.EditGroup("MkMobileStorage").Get<List<ZonesDetail>>("ZoneDetails")?.Select(x => x.NCZoneID).Distinct().ToList();
                ZonesOccupancyRequest zonesOccupancyRequest = new ZonesOccupancyRequest()
                {
                    ZoneIds = zoneids
                };
                apiResponse = ApplicationStartup.objServiceManager.GetZonesOccupancy(GetSecurityParameters(context), zonesOccupancyRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        /// Api for Entry/Exit in Glimpse readers.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="alertRequest">Detail request object of AlertRequest</param>
        /// <returns>API response containing alert confirmation number</returns>
        public static ServiceResponse<SendAlertResponse> BuildingEntryExit(Context context, AlertRequest alertRequest)
        {
            var apiResponse = new ServiceResponse<SendAlertResponse>();
            try
            {
                // Single entry or exit alert; exceptions become a failed response with a retry
                // message.
                apiResponse = ApplicationStartup.objServiceManager.BuildingEntryExit(GetSecurityParameters(context), alertRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception)
            {
                apiResponse.IsSuccess = false;
                apiResponse.Message = "The request did not go through. Please try again.";
            }

            return apiResponse;
        }

        /// <summary>
        ///  Sends active shooter alert message to server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="emergencyRequest">Emergency request containing all the required parameters.</param>
        /// <returns>Returns API response of EmergencyResponse type.</returns>
        public static ServiceResponse<EmergencyResponse> Emergency(Context context, EmergencyRequest emergencyRequest)
        {
            var apiResponse = new ServiceResponse<EmergencyResponse>();
            try
            {
               
                // Emergency requests go through objEmergencyManager rather than objServiceManager,
                // with the same token check afterwards.
                apiResponse =
                    ApplicationStartup.objEmergencyManager.Emergency(emergencyRequest,
                        GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "ActiveShooter", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send request to get active shooter docs from server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="activeShooterDocRequest">Emergency docs request containing all the required parameters.</param>
        /// <returns>Returns API response of EmergencyDocsResponse type.</returns>
        public static ServiceResponse<EmergencyDocsResponse> GetEmergencyDocs(Context context, EmergencyDocsRequest activeShooterDocRequest)
        {
            var apiResponse = new ServiceResponse<EmergencyDocsResponse>();
            try
            {
                // Forwards the docs request; exceptions are logged and the response is returned as
                // is.
                apiResponse = ApplicationStartup.objEmergencyManager.EmergencyDocs(activeShooterDocRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetActiveShooterDocs", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Sends active shooter info request message to server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="time">last updated time of emergency  error code </param>
        /// <param name="ecGuild"> emergency enterprice GUID</param>
        /// <returns>Returns API response of GetEmergencyInfoResponse type.</returns>
        public static ServiceResponse<GetEmergencyInfoResponse> GetEmergencyReportInfo(Context context, string time, string ecGuild)
        {
            // Builds a relative query path: ecGuild "g1" and time "t1" give
            // "EmergencyReportInfo?EcGuid=g1&UtcTime=t1", with both values appended exactly as
            // passed.
            string url = "EmergencyReportInfo?EcGuid=" + ecGuild + "&UtcTime=" + time;

            var apiResponse = new ServiceResponse<GetEmergencyInfoResponse>();
            try
            {
                apiResponse =
                    ApplicationStartup.objEmergencyManager.GetEmergencyReportInfo(GetSecurityParameters(context),
                        url);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetActiveShooterReportInfo", message: ex.Message,
                    logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Sends active shooter report info message to server if user want to edit the message.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="textMessage">message to send on server</param>
        /// <param name="imagePath">if user has image path</param>
        /// <param name="emergencyReportId">emergencyReportId got from shooterInfo</param>
        /// <returns>Returns API response of EmergencyReportInfoResponse type.</returns>
        public static ServiceResponse<EmergencyReportInfoResponse> PostEmergencyReportInfo(Context context, string textMessage, string imagePath, string emergencyReportId)
        {
            SimpleStorage.SetContext(context);
            // EcGuid comes from the stored EmergencyDetails; it stays an empty string when nothing
            // is stored.
            EmergencyDetails emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
            var ecGuild = string.Empty;
            if (emergencyDetails != null)
            {
                ecGuild = emergencyDetails.EcGuid;
            }

            string filename = string.Empty;
            byte[] imageData = null;
            // The image is read fully into memory, and the file name part of the path becomes the
            // name of the uploaded part.
            if (!string.IsNullOrEmpty(imagePath))
            {
                filename = System.IO.Path.GetFileName(imagePath);
                imageData = System.IO.File.ReadAllBytes(imagePath);
            }

            var queryParameters = new List<KeyValuePair<string, string>>();
            var sendEcGuid = new StringContent(ecGuild);
            var sendEmergencyReportId = new StringContent(emergencyReportId);
            var sendTextMessage = new StringContent(textMessage);
            // The form always has three text parts: TextMessage, EcGuid and EmergencyReportId. The
            // EmergencyImage part is added only with a path. All of this runs before the try
            // block, so exceptions from reading the file or building content reach the caller.
            var formData = new MultipartFormDataContent
            {
                {sendTextMessage, "TextMessage"},
                {sendEcGuid, "EcGuid"},
                {sendEmergencyReportId, "EmergencyReportId"}
            };

            if (!string.IsNullOrEmpty(imagePath))
            {
                HttpContent bytesContent = new ByteArrayContent(imageData);
                formData.Add(bytesContent, "EmergencyImage", filename);
            }

            var apiResponse = new ServiceResponse<EmergencyReportInfoResponse>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostEmergencyReportInfo(GetSecurityParameters(context), formData);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "ActiveShooterReportInfo", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        ///  Send request to get lockdown status from server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="buildingNumber">Building Number extracted from  cache. Optional parameter.</param>
        /// <returns>Returns API response of BuildingLockStatusResponse type.</returns>
        public static ServiceResponse<BuildingLockStatusResponse> GetBuildingLockdownStatus(Context context, string buildingNumber)
        {
            var apiResponse = new ServiceResponse<BuildingLockStatusResponse>();
            try
            {
                // The building number is forwarded as passed, together with the security
                // parameters.
                apiResponse = ApplicationStartup.objEmergencyManager.GetBuildingLockdownStatus(GetSecurityParameters(context), buildingNumber);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetBuildingLockdownStatus", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Sending request to post lockdown request for  user authorized for building lockdown
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="buildingLockDownRequest">BuildingLockdownRequest class containing all the required parameter to send on server.</param>
        /// <returns>Returns API response of BuildingLockdownResponse type.</returns>
        public static ServiceResponse<BuildingLockdownResponse> PostBuildingLockDown(Context context, BuildingLockdownRequest buildingLockDownRequest)
        {
            var apiResponse = new ServiceResponse<BuildingLockdownResponse>();
            try
            {
                // Forwards the lockdown request unchanged; exceptions are logged and nothing is
                // stored.
                apiResponse = ApplicationStartup.objEmergencyManager.PostBuildingLockdown(GetSecurityParameters(context), buildingLockDownRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostBuildingLockDown", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send request to server to send SMS for verification.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="sendOTPRequest">SendOTPRequest class containing all the required parameter to send on server.</param>
        /// <returns>Returns API response ias string.</returns>
        public static ServiceResponse<string> SendOTP(Context context, SendOTPRequest sendOTPRequest)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the OTP send request through the emergency manager; request first,
                // security parameters second.
                apiResponse = ApplicationStartup.objEmergencyManager.SendOTP(sendOTPRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SendOTP", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send request to server to  verification of SMS.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="verifyOTPRequest">VerifyOTPRequest class containing all the required parameter to send on server.</param>
        /// <returns>Returns API response of string type.</returns>
        public static ServiceResponse<string> VerifyOTP(Context context, VerifyOTPRequest verifyOTPRequest)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the OTP verification request; the string result is returned as
                // received.
                apiResponse = ApplicationStartup.objEmergencyManager.VerifyOTP(verifyOTPRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "VerifyOTP", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send request to server to  verification of SMS.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="reportApprovalRequest">ReportApprovalRequest class containing all the required parameter to send on server.</param>
        /// <returns>Returns API response of string type.</returns>
        public static ServiceResponse<EmergencyReportApprovalResponse> GetEmergencyReportApproval(Context context, EmergencyReportApprovalRequest reportApprovalRequest)
        {
            var apiResponse = new ServiceResponse<EmergencyReportApprovalResponse>();
            try
            {
                // Forwards the approval request; exceptions are logged and the response is
                // returned unchanged.
                apiResponse = ApplicationStartup.objEmergencyManager.GetEmergencyReportApproval(GetSecurityParameters(context), reportApprovalRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetEmergencyReportApproval", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Posts the caller's safety status request through objEmergencyManager.GetSafetyStatus
        /// with the fixed argument "Me". Exceptions are logged, and the response is returned
        /// without storing anything.
        /// </summary>
        public static ServiceResponse<string> PostSafetyStatus(Context context, SafetyStatusRequest safetyStatusRequest)
        {
            var apiResponse = new ServiceResponse<string>();

            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.GetSafetyStatus(GetSecurityParameters(context), safetyStatusRequest, "Me");
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetSafetyStatus", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Forwards a multipart form built by the caller, who supplies all of its parts; the string
        /// result is returned unchanged.
        /// </summary>
        public static ServiceResponse<string> PostEmergencyImage(Context context, MultipartFormDataContent formData)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostEmergencyImage(GetSecurityParameters(context), formData);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostEmergencyImage", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Forwards the emergency message together with the optional emergency types; a null list
        /// is passed through as null.
        /// </summary>
        public static ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(Context context, EmergencyMessageRequest messageRequest, List<EmergencyTypes> emergencyTypes = null)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<EmergencyMessageResponse>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostEmergencyMessage(GetSecurityParameters(context), messageRequest, emergencyTypes);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostEmergencyImage", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Posts initiator details. On success it updates the cached EmergencyDetails with
        /// building, drill mode, emergency type and additional info, but only when the cached
        /// EcGuid matches the request's EmergencyId, ignoring case. Otherwise the cache is left as
        /// it was.
        /// </summary>
        public static ServiceResponse<EmergencyInitiatorDetailsResponse> PostEmergencyInitiatorDetails(Context context, EmergencyInitiatorDetailsRequest initiatorRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<EmergencyInitiatorDetailsResponse>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostEmergencyInitiatorDetails(GetSecurityParameters(context), initiatorRequest);
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.Data != null)
                {
                    var data = apiResponse.Data;
                    // Falling back to a new EmergencyDetails with a blank EcGuid means nothing is
                    // written when no emergency is cached.
                    EmergencyDetails emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
                    if (!(string.IsNullOrWhiteSpace(emergencyDetails.EcGuid)) && emergencyDetails.EcGuid.Equals(initiatorRequest.EmergencyId.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        emergencyDetails.BuildingId = data.BuildingId;
                        emergencyDetails.IsDrillMode = data.IsDrill;
                        // The emergency type is stored as its integer value.
                        emergencyDetails.EmergencyType = (int)data.EmergencyType;
                        emergencyDetails.AdditionalInfo = data.AdditionalInfo;
                        SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", emergencyDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostEmergencyInitiatorDetails", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }
        /// <summary>
        /// Forwards the notify-users request to objEmergencyManager and checks the token; nothing
        /// is stored.
        /// </summary>
        public static ServiceResponse<string> PostSafetyStatusNotifyUsers(Context context, SafetyStatusNotifyUsersRequest safetyStatusNotifyUsersRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<string>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostSafetyStatusNotifyUsers(GetSecurityParameters(context), safetyStatusNotifyUsersRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostEmergencyInitiatorDetails", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Posts the virtual room request, then serialises Data to JSON with Newtonsoft and stores
        /// it under "VirtualRoomResponse" whatever the outcome. A response with null Data stores
        /// the string "null".
        /// </summary>
        public static ServiceResponse<VirtualRoomResponse> PostVirtualRoom(Context context, VirtualRoomRequest virtualRoomRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<VirtualRoomResponse>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.PostVirtualRoom(GetSecurityParameters(context), virtualRoomRequest);
                IsTerminatedUser(apiResponse);
                var serializedSpaceStatusDataResponse = Newtonsoft.Json.JsonConvert.SerializeObject(apiResponse.Data);
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("VirtualRoomResponse", serializedSpaceStatusDataResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostVirtualRoom", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }
        /// <summary>
        /// Sends a batch of entry and exit alerts in one call through objServiceManager.
        /// BuildingEntryExit sends one alert at a time.
        /// </summary>
        public static ServiceResponse<string> BuildingEntryExitList(Context context, List<AlertRequest> alertRequestList)
        {
            var apiResponse = new ServiceResponse<string>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.BuildingEntryExitList(GetSecurityParameters(context), alertRequestList);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "BuildingEntryExitList", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get list of cardholders for list of enterprise ids passed.
        /// </summary>
        /// <param name="context">Context of current activity.</param>
        /// <param name="cardHolderRequest">Request object containing all the parameter.</param>
        /// <returns>response object of type GetAllCardHolderResponse.</returns>
        public static ServiceResponse<GetAllCardHolderResponse> GetAllCardHolder(Context context, GetAllCardHolderRequest cardHolderRequest)
        {
            var apiResponse = new ServiceResponse<GetAllCardHolderResponse>();
            try
            {
                // Forwards the enterprise cardholder request; the list is returned to the caller,
                // not stored.
                apiResponse = ApplicationStartup.objServiceManager.GetAllCardHolder(cardHolderRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetAllCardHolder", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Gets the Authorizer Scope.
        /// </summary>
        /// <param name="context">Context of current activity.</param>
        /// <returns> response object of type AuthorizerScopeResponse.</returns>
        public static ServiceResponse<AuthorizerScopeResponse> AuthorizerScope(Context context)
        {
            var apiResponse = new ServiceResponse<AuthorizerScopeResponse>();
            try
            {
                // Requests the authorizer scope with only the security parameters; the result is
                // not stored.
                apiResponse = ApplicationStartup.objServiceManager.AuthorizerScope(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "AuthorizerScope", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Forwards the emergency type request through objEmergencyManager; exceptions are logged
        /// and the response returned unchanged.
        /// </summary>
        public static ServiceResponse<EmergencyTypeResponse> GetEmergencyTypes(Context context, EmergencyTypeRequest emergencyTypeRequest)
        {
            var apiResponse = new ServiceResponse<EmergencyTypeResponse>();
            try
            {
                apiResponse = ApplicationStartup.objEmergencyManager.GetEmergencyTypes(emergencyTypeRequest, GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetEmergencyTypes", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }


        /// <summary>
        /// On success, the reader and building lists go to DroidUtilities for storage. A response
        /// with null Data passes null for both.
        /// </summary>
        public static ServiceResponse<NonBleReadersResponse> GetNonBleReaders(Context context)
        {
            var apiResponse = new ServiceResponse<NonBleReadersResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.GetNonBleReaders(GetSecurityParameters(context));
                IsTerminatedUser(apiResponse);
                if (apiResponse != null && apiResponse.IsSuccess)
                {
                    DroidUtilities.SetNonBleReaderDetails(context, apiResponse.Data?.ReaderDetailsList);
                    DroidUtilities.SetNonBleBuildingDetails(context, apiResponse.Data?.BuildingLocationList);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetNonBleReaders", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Uploads the profile image request; the bool result comes back wrapped in the usual
        /// ServiceResponse.
        /// </summary>
        public static ServiceResponse<bool> PostProfileImage(Context context, UploadProfileImageRequest uploadProfileImageRequest)
        {
            var apiResponse = new ServiceResponse<bool>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.PostProfileImage(GetSecurityParameters(context), uploadProfileImageRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "PostProfileImage", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Returns a CountryInfoResponse rather than a ServiceResponse, so no security parameters
        /// are sent and no token check runs. An exception returns the new empty object.
        /// </summary>
        public static Common.CountryInfoResponse CountryInfo(Context context)
        {
            var apiResponse = new Common.CountryInfoResponse();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.CountriesInfo();                
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "CountryInfoResponse", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Sets the storage context, then forwards the device log request; exceptions are logged.
        /// </summary>
        public static ServiceResponse<DeviceLogResponse> DeviceLog(Context context, DeviceLogRequest request)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<DeviceLogResponse>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.DeviceLog(GetSecurityParameters(context), request);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "DeviceLog", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get emergencies by providing desired emergency ids.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="getEmergencyRequest">GetEmergencyRequest object containing all the parameters.</param>
        /// <returns>GetEmergencyResponse object containing all the parameters.</returns>
        public static ServiceResponse<GetEmergencyResponse> GetEmergencies(Context context, GetEmergencyRequest getEmergencyRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<GetEmergencyResponse>();
            try
            {
                // Forwards the emergency ID request; the emergencies come back to the caller
                // without being cached.
                apiResponse = ApplicationStartup.objEmergencyManager.GetEmergencies(GetSecurityParameters(context), getEmergencyRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetEmergencies", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Get lockdown status of buildings passed. Lockdown status would only be returned for those buildings form which lockdown  event has been raised by any user.
        /// </summary>
        /// <param name="context">Context of current activity.</param>
        /// <param name="getBuildingLockdownStatusRequest">request object containing all the parameters.</param>
        /// <returns>API response of type GetBuildingLockdownStatusResponse</returns>
        public static ServiceResponse<GetBuildingLockdownStatusResponse> GetBuildingLockDownStatus(Context context, GetBuildingLockdownStatusRequest getBuildingLockdownStatusRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<GetBuildingLockdownStatusResponse>();
            try
            {
                // Forwards the multi-building lockdown status request; exceptions are logged under
                // this method's name.
                apiResponse = ApplicationStartup.objEmergencyManager.GetBuildingLockDownStatus(GetSecurityParameters(context), getBuildingLockdownStatusRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetBuildingLockDownStatus", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// For pass and fail user group test.
        /// </summary>
        /// <param name="context">Context of current activity.</param>
        /// <param name="testUserGroupOperationsRequest">request object containing all the parameters.</param>
        /// <returns>API response of type GetBuildingLockdownStatusResponse</returns>
        public static ServiceResponse<bool> PostTestGroupResponse(Context context, TestUserGroupOperationsRequest testUserGroupOperationsRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<bool>();
            try
            {
                // Forwards the test group pass or fail request; the bool result is returned
                // unchanged.
                apiResponse = ApplicationStartup.objEmergencyManager.PostTestGroupResponse(GetSecurityParameters(context), testUserGroupOperationsRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "GetBuildingLockDownStatus", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }


        /// <summary>
        /// Sends the chosen default floor to the server without updating any locally stored floor
        /// data.
        /// </summary>
        public static ServiceResponse<bool> SetDefaultFloor(Context context, SetDefaultFloorRequest setDefaultFloorRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<bool>();
            try
            {
                apiResponse = ApplicationStartup.objServiceManager.SetDefaultFloor(GetSecurityParameters(context), setDefaultFloorRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "SetDefaultFloor", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to update PKOC on server.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="updatePKOCRequest"> Request object Which contain PKOC</param>
        /// <param name="callAuthReaders">Check to call authorized reader or not</param>
        /// <returns>API Response</returns>
        public static ServiceResponse<UpdatePKOCResponse> UpdatePKOCRequest(Context context, UpdatePKOCRequest updatePKOCRequest, bool callAuthReaders = true)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<UpdatePKOCResponse>();
            try
            {
                // The PKOC request goes out with the usual security parameters before any reader
                // refresh.
                apiResponse = ApplicationStartup.objServiceManager.UpdatePKOCRequest(GetSecurityParameters(context), updatePKOCRequest);
                IsTerminatedUser(apiResponse);
                // Authorized readers are refreshed right after the call, before success is
                // checked, so even a failed update triggers a full reader refresh. UpdatePublicKey
                // passes true explicitly.
                if (callAuthReaders)
                {
                    GetAuthorizedReaders(context);
                }

                if (apiResponse == null || !apiResponse.IsSuccess)
                {
                    DroidUtilities.LogAnalytics(methodName: "UpdatePKOCRequest", message: apiResponse?.Message, logType: LogType.Exception);
                }
                else
                {
                    // On success, any returned card detail replaces the stored "CardDetails", and
                    // NeeToUpdatePK is cleared so UpdatePublicKey stops uploading.
                    if (apiResponse?.Data?.CardDetail != null)
                    {
                        var cardDetail = new Model.CardDetail()
                        {
                            CardFormatID = apiResponse.Data.CardDetail.CardFormatID,
                            CardID = apiResponse.Data.CardDetail.CardID,
                            CardNumber = apiResponse.Data.CardDetail.CardNumber,
                            CityCode = apiResponse.Data.CardDetail.CityCode,
                            ExternalNumber = apiResponse.Data.CardDetail.ExternalNumber,
                            OfflineCode = apiResponse.Data.CardDetail.OfflineCode,
                            VirtualCard = apiResponse.Data.CardDetail.VirtualCard
                        };

                        SimpleStorage.EditGroup("MkMobileStorage").Put<Model.CardDetail>("CardDetails", cardDetail);
                    }

                    SimpleStorage.EditGroup("MkMobileStorage").Put("NeeToUpdatePK", false);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdatePKOCRequest=>Error while saving the public key in the database.", ex.Message, LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Send a POST request to the server to remotely unlock the door.
        /// </summary>
        /// <param name="context">Context of current activity</param>
        /// <param name="bleRemoteUnlockRequest">BLERemoteUnlockRequest object containing all the required values.</param>
        /// <returns>Return API response</returns>
        public static ServiceResponse<string> BLERemoteUnlock(Context context, BLERemoteUnlockRequest bleRemoteUnlockRequest)
        {
            SimpleStorage.SetContext(context);
            var apiResponse = new ServiceResponse<string>();
            try
            {
                // Forwards the remote unlock request; exceptions are logged and the response is
                // returned for the caller to inspect.
                apiResponse = ApplicationStartup.objServiceManager.BLERemoteUnlock(GetSecurityParameters(context), bleRemoteUnlockRequest);
                IsTerminatedUser(apiResponse);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: "BLERemoteUnlock=>Error while opening the door.", message: ex.Message, logType: LogType.Exception);
            }

            return apiResponse;
        }

        /// <summary>
        /// Runs after nearly every server response. Users that DroidUtilities reports as suspended
        /// or deactivated return at once. On TokenStatus.Expired it stops BLE, cancels any
        /// scheduled alarm and alerts a foreground user. It then resets stored identity, card, PIN
        /// and preference entries and deletes the platform encryption key. Exceptions are logged at
        /// Info level, so callers carry on.
        /// </summary>
        private static void IsTerminatedUser<T>(ServiceResponse<T> serviceResponse)
        {
            bool isMessageShown = false;
            try
            {
                if (DroidUtilities.IsSuspendedorDeactivatedUser(serviceResponse))
                {
                    return;
                }

                if (serviceResponse != null && serviceResponse.TokenStatus == TokenStatus.Expired)
                {
                    // BLE work stops and the alarm is cancelled before any stored value is
                    // cleared.
                    DroidUtilities.StopBleService();
                    if (DroidUtilities.IsAlarmScheduled(Android.App.Application.Context))
                    {
                        DroidUtilities.CancelAlarm(Android.App.Application.Context);
                    }

                    if (quabeRa.Base.ApplicationState.IsAppInForground && !isMessageShown)
                    {
                        // The alert is shown on the current activity's UI thread. Its title is
                        // enterprise-specific text, its body the server message, and
                        // GoOnLoginScreen is the callback.
                        quabeRa.Base.ApplicationState.CurrentActivity?.RunOnUiThread(() => DroidUtilities.ShowAlertBox(quabeRa.Base.ApplicationState.CurrentActivity, EnterpriseHelper.GetTextForCurrentEnterprise(quabeRa.Base.ApplicationState.CurrentActivity, Resource.String.text_SessionExpired), serviceResponse?.Message, GoOnLoginScreen));
                        isMessageShown = true;
                    }

                    // An empty reader list is stored, replacing any saved reader details.
                    DroidUtilities.SetBleReaderDetails(Application.Context, new List<ReaderDetails>());
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("EmailId", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("ContactPhone", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", string.Empty);
                    // PhoneNumberLength is reset to 10 rather than removed.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", 10);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("SecurityToken", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("VirtualCard", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("UserStatus", UserStatus.Invalid);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserFirstName", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("UserLastName", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("BuildingNumber", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsNoneBleEnabled", false);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AlertPin", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("FCMDeviceRegistrationId", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("NeeToUpdatePK", false);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("VirtualCard", "");
                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsValidated", false);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsRegistered", false);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("InstalledAppVersion", string.Empty);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsNewPinSet", false);
                    SimpleStorage.EditGroup("MkMobileStorage").Put("FilePath", "");
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<DeviceAttribute>>("DeviceAttributes", new List<DeviceAttribute>());
                    // Deleting QuestionnaireDetails makes the next questionnaire request start
                    // from an empty object.
                    SimpleStorage.EditGroup("MkMobileStorage").Delete("QuestionnaireDetails");
                    SimpleStorage.EditGroup("MkMobileStorage").Put<List<int>>("FavoriteDoorsPreference", new List<int>());
                    SimpleStorage.EditGroup("MkMobileStorage").Delete("MkMobileStorage");
                    // The platform encryption key is deleted last, after all storage resets have
                    // run.
                    BleHelper.PlatformEncryptionKeyHelper.Instance.DeleteKey();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: nameof(IsTerminatedUser), message: ex.Message, logType: LogType.Info);
            }
        }

        /// <summary>
        /// Callback for the session-expired alert: starts ValidateUserActivity from the application
        /// context and returns true to the alert.
        /// </summary>
        private static bool GoOnLoginScreen()
        {
            DroidUtilities.StartActivity(Application.Context, typeof(Activities.ValidateUserActivity));
            return true;
        }
    }
}
