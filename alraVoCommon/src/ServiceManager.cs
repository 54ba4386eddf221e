/*
 * Wraps calls to a remote service behind the IServiceManager interface. Each public method chooses
 * a route string, a numeric argument and a ClientMethodType, then hands the request object and the
 * caller's SecurityParameters to the generic ProcessRequest helper and returns its ServiceResponse
 * unchanged. A few methods go further: they rewrite a request field, retry once on a null result,
 * convert a nullable result, or trim building and floor lists to the zones the reply names. The
 * class declares no fields, so the methods share no state and can be called in any order;
 * CountriesInfo is the one method that reads data through JsonHelper instead of ProcessRequest.
 */
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common.Common;
using alraVo.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace alraVo.Common
{
    /// <summary>
    /// Callers depend on IServiceManager, so a change to a method's signature here has to be made
    /// on the interface as well.
    /// </summary>
    public class ServiceManager : IServiceManager
    {
        /// <summary>
        /// Passes null for the security parameters, as do GetReaderSettings, PostReaderSettings,
        /// GetSecurityToken and GetGlimpseData, so these calls carry no caller credentials into
        /// ProcessRequest.
        /// </summary>
        public ServiceResponse<ValidateUserResponse> ValidateUser(ValidateUserRequest validateUserRequest)
        {
            return ProcessRequest<ValidateUserRequest, ValidateUserResponse>.Process(validateUserRequest, null, "ValidateUser", 30, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// The only method here that uses ClientMethodType.DeleteAsync; the NfcCardDeleteRequest is
        /// still passed as the payload.
        /// </summary>
        public ServiceResponse<ResponseBase> DeleteNFCCards(NfcCardDeleteRequest nfcCardDeleteRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<NfcCardDeleteRequest, ResponseBase>.Process(nfcCardDeleteRequest, securityParameters, "NfcCardDelete", 20, ClientMethodType.DeleteAsync);
        }

        public ServiceResponse<RegisterResponse> RegisterUser(RegisterRequest registerRequest, SecurityParameters securityParameters)
        {
           return ProcessRequest<RegisterRequest, RegisterResponse>.Process(registerRequest, securityParameters, "RegisterUser", 15, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Uses the "ForgotPIN" route but returns ValidateUserResponse, the same reply type as
        /// ValidateUser and GenerateTempPin.
        /// </summary>
        public ServiceResponse<ValidateUserResponse> ForgotPin(UpdatePinRequest updatePinRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<UpdatePinRequest, ValidateUserResponse>.Process(updatePinRequest, securityParameters, "ForgotPIN", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<AuthorizedReadersResponse> GetAuthorizedReaders(AuthorizedReadersRequest authorizedReadersRequest, SecurityParameters securityParameters)
        {
            // Replaces whatever LastUpdateDateTime the caller set with today's UTC date. The
            // invariant culture keeps the format fixed at four-digit year, month and day, for
            // example "2024-03-05", whatever the device locale is. The caller's request object is
            // changed in place.
            authorizedReadersRequest.LastUpdateDateTime = DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return ProcessRequest<AuthorizedReadersRequest, AuthorizedReadersResponse>.Process(authorizedReadersRequest, securityParameters, "AuthorizedReaders", 60, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<ResponseBase> ReportableOfflineAccess(ReportableRequest reportableRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<ReportableRequest, ResponseBase>.Process(reportableRequest, securityParameters, "ReportOfflineAccess", 60, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<ValidateUserResponse> GenerateTempPin(GenerateTempPinRequest generateTempPinRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<GenerateTempPinRequest, ValidateUserResponse>.Process(generateTempPinRequest, securityParameters, "GenerateTempPin", 15, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Unlike the other methods, this one catches every exception from ProcessRequest, so
        /// callers get null instead of an exception and must check for it.
        /// </summary>
        public ServiceResponse<MyJalbevikPinResponse> SetMyGaldarixPin(MyGaldarixPinRequest setMyGaldarixPinRequest, SecurityParameters securityParameters)
        {
            ServiceResponse<MyJalbevikPinResponse> response = null;

            try
            {
                // The local keeps its initial null when Process throws, and that null is what gets
                // returned.
                response = ProcessRequest<MyGaldarixPinRequest, MyJalbevikPinResponse>.Process(setMyGaldarixPinRequest, securityParameters, "SetMyGaldarixPin", -1, ClientMethodType.PostAsJsonAsync);
            }
            catch (Exception)
            {
                
            }

            return response;
        }

        /// <summary>
        /// Shares the "ReaderSensitivity" route with SaveReaderSensitivity; this one uses GetAsync
        /// and sends no payload.
        /// </summary>
        public ServiceResponse<ReaderSensitivityResponse> GetReaderSensitivity(SecurityParameters securityParameters)
        {
            return ProcessRequest<ReaderSensitivityResponse>.Process(securityParameters, "ReaderSensitivity", 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<GetAllCardHolderResponse> GetAllCardHolder(GetAllCardHolderRequest request, SecurityParameters securityParameters)
        {
            return ProcessRequest<GetAllCardHolderRequest, GetAllCardHolderResponse>.Process(request, securityParameters, "GetAllCardHolder", 20, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<ReaderSensitivityResponse> SaveReaderSensitivity(List<ReaderSensitivity> readerSensitivity, SecurityParameters securityParameters)
        {
            // The list itself is the payload rather than a wrapper request object, so
            // ProcessRequest is closed over List<ReaderSensitivity>.
            return ProcessRequest<List<ReaderSensitivity>, ReaderSensitivityResponse>.Process(readerSensitivity, securityParameters, "ReaderSensitivity", -1, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> MyGaldarixToken(MyGaldarixTokenRequest myGaldarixTokenRequest,SecurityParameters securityParameters)
        {
            // Asks for a plain string as the response type, so whatever ProcessRequest extracts
            // from the reply reaches the caller without a typed contract.
            return ProcessRequest<MyGaldarixTokenRequest, string>.Process(myGaldarixTokenRequest, securityParameters, "MyGaldarixToken", -1, ClientMethodType.PostAsJsonAsync);

        }

        public ServiceResponse<string> BleLog(BleLogRequest bleLogRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<BleLogRequest, string>.Process(bleLogRequest, securityParameters, "BleLog", 15, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Shares the "Preferences" route with GetPreferences; the method type (POST here, GET
        /// there) is what tells the two calls apart.
        /// </summary>
        public ServiceResponse<string> SavePreferences(SetPreferencesRequest setPreferencesRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<SetPreferencesRequest, string>.Process(setPreferencesRequest, securityParameters, "Preferences", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GetPreferencesResponse> GetPreferences(SecurityParameters securityParameters)
        {
            return ProcessRequest<GetPreferencesResponse>.Process(securityParameters, "Preferences", -1, ClientMethodType.GetAsync);
        }

        /// <summary>
        /// Takes its parameters in the opposite order to most methods above (security parameters
        /// first), but forwards them in the usual order.
        /// </summary>
        public ServiceResponse<string> BLEPresence(SecurityParameters securityParameters, PresenceRequest blePresenceRequest)
        {
            return ProcessRequest<PresenceRequest, string>.Process(blePresenceRequest, securityParameters, "Presence", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> BLEHeartbeat()
        {
            // Uses the overload without a request object and passes null security parameters. The
            // current UTC time is appended to the route as a datetime query value using the
            // parameterless ToString, so its text follows the current culture's date format and is
            // not URL-encoded here.
            return ProcessRequest<string>.Process(null, "Heartbeat?datetime=" + DateTime.UtcNow.ToString() ,-1 , ClientMethodType.GetAsync);
        }

        public ServiceResponse<ServerDateTimeAndFeatureResponse> ServerDateTimeAndFeaturesAPI()
        {
            // Builds the route the same way as BLEHeartbeat, with the current UTC time as the
            // datetime query value.
            return ProcessRequest<ServerDateTimeAndFeatureResponse>.Process(null, "GetDateAndTimeFeature?datetime=" + DateTime.UtcNow.ToString(), -1, ClientMethodType.GetAsync);
        }
        public ServiceResponse<UpdateDeviceIdResponse> UpdateDeviceId(SecurityParameters securityParameters, UpdateDeviceIdRequest updateDeviceIdRequest)
        {
            return ProcessRequest<UpdateDeviceIdRequest, UpdateDeviceIdResponse>.Process(updateDeviceIdRequest, securityParameters, "UpdateDeviceId", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<SendAlertResponse> SendAlert(SecurityParameters securityParameters, AlertRequest alertRequest)
        {
            return ProcessRequest<AlertRequest, SendAlertResponse>.Process(alertRequest, securityParameters, "Alert", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<RegisterAlertResponse> RegisterUserForAlert(SecurityParameters securityParameters, RegisterUserForAlertRequest registerUserForAlertRequest)
        {
            return ProcessRequest<RegisterUserForAlertRequest, RegisterAlertResponse>.Process(registerUserForAlertRequest, securityParameters, "RegisterUserForAlert", 15, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Uses the payload-free overload, so only the security parameters and route reach
        /// ProcessRequest.
        /// </summary>
        public ServiceResponse<CardholderResponse> GetCardholder(SecurityParameters securityParameters)
        {
            return ProcessRequest<CardholderResponse>.Process(securityParameters, "Cardholder", -1, ClientMethodType.GetAsync);
        }

        /// <summary>
        /// Sends to the same "Alert" route with the same arguments as SendAlert, so the two methods
        /// produce identical calls.
        /// </summary>
        public ServiceResponse<SendAlertResponse> DRPathSendAlert(SecurityParameters securityParameters, AlertRequest alertRequest)
        {
            return ProcessRequest<AlertRequest, SendAlertResponse>.Process(alertRequest, securityParameters, "Alert", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<NotificationHistoryResponse> GetNotificationHistory(SecurityParameters securityParameters)
        {
            // Uses PostAsJsonAsync even though no request object is supplied; this overload takes
            // only the security parameters and route.
            return ProcessRequest<NotificationHistoryResponse>.Process(securityParameters, "NotificationHistory", 10, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<BeaconDescriptionResponse> PostBeaconDescription(SecurityParameters securityParameters, BeaconDetail beaconDetail)
        {
            return ProcessRequest<BeaconDetail, BeaconDescriptionResponse>.Process(beaconDetail, securityParameters, "BeaconDescription", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> PostUnlatchDoor(SecurityParameters securityParameters, UnlatchDoorRequest unltachDoor)
        {
            return ProcessRequest<UnlatchDoorRequest, string>.Process(unltachDoor, securityParameters, "UnlatchDoor", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<BeaconDescriptionResponse> GetBeaconDescription(SecurityParameters securityParameters)
        {
            return ProcessRequest<BeaconDescriptionResponse>.Process(securityParameters, "BeaconDescription", 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<ReaderSettingsResponse> GetReaderSettings (int readerId)
        {
            // Puts the reader id into the route's query string, for example readerId 42 gives
            // "ReaderSettings?ReaderID=42".
            string readerIdString = string.Format("ReaderSettings?ReaderID={0}", readerId);

            // The id is also handed over as the payload, which is why ProcessRequest is closed
            // over int; no security parameters are sent.
            return ProcessRequest<int, ReaderSettingsResponse>.Process(readerId, null, readerIdString, 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<string> PostReaderSettings(ReaderSettingsRequest readerSettingsRequest)
        {
            // Posts to the same "ReaderSettings" base route that GetReaderSettings reads, again
            // without security parameters.
            return ProcessRequest<ReaderSettingsRequest, string>.Process(readerSettingsRequest, null, "ReaderSettings", -1, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<MissingNotificationResponse> MissingNotification(SecurityParameters securityParameters, MissingNotificationRequest missingNotificationRequest)
        {
            return ProcessRequest<MissingNotificationRequest, MissingNotificationResponse>.Process(missingNotificationRequest, securityParameters, "MissingNotification", 10, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<ReaderTypeResponse> GetReaderType()
        {
            return ProcessRequest<ReaderTypeResponse>.Process(null, "ReaderType", -1, ClientMethodType.GetAsync);
        }
        public ServiceResponse<TokenResponse> GetSecurityToken(MyGaldarixUser myGaldarixUser)
        {
            // Passes null security parameters, so the user object alone is sent to obtain a
            // TokenResponse.
            return ProcessRequest<MyGaldarixUser, TokenResponse>.Process(myGaldarixUser, null, "SecurityToken", -1, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> SetNewPin(SecurityParameters securityParameters, string newPIN)
        {
            // Wraps the bare PIN string in a NewPinRequest so the payload is an object with a Pin
            // property rather than a raw string.
            return ProcessRequest<NewPinRequest, String>.Process(new NewPinRequest { Pin = newPIN }, securityParameters, "SetNewPin", -1, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<SendAlertResponse> BuildingExit(SecurityParameters securityParameters, AlertRequest alertRequest)
        {
            // Same request and response types as SendAlert, but sent to the "BuildingExit" route.
            return ProcessRequest<AlertRequest, SendAlertResponse>.Process(alertRequest, securityParameters, "BuildingExit",15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GlimpseResponse> GetGlimpseData(GlimpseRequest glimpseRequest)
        {
            return ProcessRequest<GlimpseRequest, GlimpseResponse>.Process(glimpseRequest, null, "Glimpse", 10, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> DeviceInfo(SecurityParameters securityParameters, DeviceInformationRequest deviceInfoRequest)
        {
            // Goes through ProcessPost instead of Process; DeviceLog and BLERemoteUnlock are the
            // only other methods that do.
            return ProcessRequest<DeviceInformationRequest, string>.ProcessPost(deviceInfoRequest, securityParameters, "DeviceInformation",15 , ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Same route and method type as GetContactDetails; the two differ only in the numeric
        /// argument, -1 here and 10 there.
        /// </summary>
        public ServiceResponse<ContactDetailsResponse> ContactDetails(SecurityParameters securityParameters)
        {
            return ProcessRequest<ContactDetailsResponse>.Process(securityParameters, "ContactDetails", -1, ClientMethodType.GetAsync);
        }

        public ServiceResponse<SendAlertResponse> BuildingEntryExit(SecurityParameters securityParameters, AlertRequest alertRequest)
        {
            return ProcessRequest<AlertRequest, SendAlertResponse>.Process(alertRequest, securityParameters, "BuildingEntryExit", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> BuildingEntryExitList(SecurityParameters securityParameters, List<AlertRequest> alertRequestList)
        {
            // Sends a whole list of AlertRequest objects in one call, where BuildingEntryExit
            // sends a single one.
            return ProcessRequest<List<AlertRequest>, string>.Process(alertRequestList, securityParameters, "BuildingEntryExitList", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<ContactDetailsResponse> GetContactDetails(SecurityParameters securityParameters)
        {
            return ProcessRequest<ContactDetailsResponse>.Process(securityParameters, "ContactDetails", 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<string> AppAwake(AppAwakeRequest appAwakeRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<AppAwakeRequest, string>.Process(appAwakeRequest, securityParameters, "AppAwake", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> SendOTP(SendOTPRequest sendOTPRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<SendOTPRequest, string>.Process(sendOTPRequest, securityParameters, "SendOTP", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> VerifyOTP(VerifyOTPRequest verifyOTPRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<VerifyOTPRequest, string>.Process(verifyOTPRequest, securityParameters, "VerifyOTP", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<AuthorizerScopeResponse> AuthorizerScope(SecurityParameters securityParameters)
        {
            return ProcessRequest<AuthorizerScopeResponse>.Process(securityParameters, "AuthorizerScope", 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<PreparePushProvisioningResponse> PreparePushProvisioning(SecurityParameters securityParameters)
        {
            return ProcessRequest<PreparePushProvisioningResponse>.Process(securityParameters, "PreparePushProvisioning", 10, ClientMethodType.GetAsync);
        }
        public ServiceResponse<ResponseBase> CheckAndCreateNfcCard(SecurityParameters securityParameters)
        {
            // Returns only the base response type, so callers learn about the outcome but get no
            // typed data.
            return ProcessRequest<ResponseBase>.Process(securityParameters, "CheckAndCreateNfcCard", 10, ClientMethodType.GetAsync);
        }

        public ServiceResponse<NonBleReadersResponse> GetNonBleReaders(SecurityParameters securityParameters)
        {
            return ProcessRequest<NonBleReadersResponse>.Process(securityParameters, "NonBleReaders", 20, ClientMethodType.GetAsync);
        }

        /// <summary>
        /// PostProfileImage below makes exactly the same call, with the same route, argument and
        /// method type.
        /// </summary>
        public ServiceResponse<bool> PostUploadProfileImage(SecurityParameters securityParameters, UploadProfileImageRequest uploadProfileImageRequest)
        {
            return ProcessRequest<UploadProfileImageRequest, bool>.Process(uploadProfileImageRequest, securityParameters, "UploadProfileImage", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<bool> PostProfileImage(SecurityParameters securityParameters, UploadProfileImageRequest uploadProfileImageRequest)
        {
            return ProcessRequest<UploadProfileImageRequest, bool>.Process(uploadProfileImageRequest, securityParameters, "UploadProfileImage", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<bool> UpdateReaderRefreshTime(SecurityParameters securityParameters)
        {
            // Issues a PUT with no request object; only the security parameters and route reach
            // ProcessRequest.
            return ProcessRequest<bool>.Process(securityParameters, "UpdateReaderRefreshTime", 10, ClientMethodType.PutAysnc);
        }

        public ServiceResponse<CovidQuestionnaireResponse> GetQuestionnaireCOVID19(SecurityParameters securityParameters, CovidQuestionnaireRequest covidQuestionnaireRequest)
        {
            // Sends the questionnaire request with GetAsync, then checks for a null result right
            // after the call.
            var response = ProcessRequest<CovidQuestionnaireRequest, CovidQuestionnaireResponse>.Process(covidQuestionnaireRequest, securityParameters, "CovidQuestionnaire", 10, ClientMethodType.GetAsync); if (response == null)
            {
                // Retries once with identical arguments when the first attempt returns null; if
                // the retry is null too, null is returned to the caller.
                response = ProcessRequest<CovidQuestionnaireRequest, CovidQuestionnaireResponse>.Process(covidQuestionnaireRequest, securityParameters, "CovidQuestionnaire", 10, ClientMethodType.GetAsync);
            }
            return response;
        }

        public ServiceResponse<SetQuestionnaireResponse> SetQuestionaireRequest(SecurityParameters securityParameters, SetQuestionnaireRequest setQuestionnaireRequest)
        {
            return ProcessRequest<SetQuestionnaireRequest, SetQuestionnaireResponse>.Process(setQuestionnaireRequest, securityParameters, "SetquestionnaireRespone", 10, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<String> CallElevatorRequest(SecurityParameters securityParameters, CallElevatorRequest callElevatorRequest)
        {
            return ProcessRequest<CallElevatorRequest, String>.Process(callElevatorRequest, securityParameters, "CallElevator", 10, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<bool> SetDefaultFloor(SecurityParameters securityParameters, SetDefaultFloorRequest setDefaultFloorRequest)
        {
            // Asks for a nullable bool so that a reply without a value can be told apart from an
            // explicit false.
            ServiceResponse<bool?> response = ProcessRequest<SetDefaultFloorRequest, bool?>.Process(setDefaultFloorRequest,securityParameters,"SetDefaultFloor", 10, ClientMethodType.PostAsJsonAsync);
            // Builds a new non-nullable response and copies the success flag, token status and
            // message across one field at a time.
            ServiceResponse<bool> serviceResponse = new ServiceResponse<bool>();
            serviceResponse.IsSuccess = response.IsSuccess;
            serviceResponse.TokenStatus = response.TokenStatus;
            serviceResponse.Message = response.Message;

            // When the reply carries no value, Data is left at default(bool), so callers see
            // false; for example, a successful reply with no value still yields IsSuccess true and
            // Data false.
            if (response.Data.HasValue)
            {
                serviceResponse.Data = response.Data.Value;
            }

            return serviceResponse;
        }
        /// <summary>
        /// UpdateNFCPKOCRequest below makes the same "UpdatePKOC" PUT call with the same arguments.
        /// </summary>
        public ServiceResponse<UpdatePKOCResponse> UpdatePKOCRequest(SecurityParameters securityParameters, UpdatePKOCRequest updatePKOCRequest)
        {
            return ProcessRequest<UpdatePKOCRequest, UpdatePKOCResponse>.Process(updatePKOCRequest, securityParameters, "UpdatePKOC", 10, ClientMethodType.PutAysnc);
        }

        public ServiceResponse<UpdatePKOCResponse> UpdateNFCPKOCRequest(SecurityParameters securityParameters, UpdatePKOCRequest updatePKOCRequest)
        {
            return ProcessRequest<UpdatePKOCRequest, UpdatePKOCResponse>.Process(updatePKOCRequest, securityParameters, "UpdatePKOC", 10, ClientMethodType.PutAysnc);
        }

        public ServiceResponse<GetZoneDetailsResponse> GetZoneDetails(SecurityParameters securityParameters)
        {
            // The raw reply may list buildings and floors that no zone refers to; the steps below
            // narrow those lists before returning.
            ServiceResponse<GetZoneDetailsResponse> getZoneDetailsResponse = ProcessRequest<GetZoneDetailsResponse>.Process(securityParameters, "GetZoneDetails", 20, ClientMethodType.GetAsync);

            // Filtering runs only on a successful reply that has data; a null, failed or empty
            // reply is returned exactly as received.
            if (getZoneDetailsResponse != null && getZoneDetailsResponse.IsSuccess && getZoneDetailsResponse.Data != null)
            {
                // With no zones, both detail lists are replaced with empty lists, so callers never
                // get null lists from a successful reply.
                if (getZoneDetailsResponse.Data.ZoneDetailsList == null || !getZoneDetailsResponse.Data.ZoneDetailsList.Any())
                {
                    getZoneDetailsResponse.Data.BuildingDetailsList = new List<BuildingsDetail>();
                    getZoneDetailsResponse.Data.FloorDetailsList = new List<FloorsDetail>();
                }
                else
                {
                    // Both id sequences are deferred LINQ queries and are enumerated again for
                    // each Contains test below.
                    var bldgids = getZoneDetailsResponse.Data.ZoneDetailsList.Select(x => x.BuildingID);
                    var floorIds = getZoneDetailsResponse.Data.ZoneDetailsList.Select(x => x.FloorID);
                    // Keeps only buildings whose id appears in some zone. For example, zones on
                    // buildings 1 and 3 with details for buildings 1, 2 and 3 keep 1 and 3. A null
                    // list stays null through the null-conditional call.
                    var filteredBuildingDeatils = getZoneDetailsResponse.Data.BuildingDetailsList?.FindAll(x => bldgids.Contains(x.BuildingId));
                    var filteredFloorDeatils = getZoneDetailsResponse.Data.FloorDetailsList?.FindAll(x => floorIds.Contains(x.FloorID));

                    // A null filtered list, which arises only when the reply's own list was null,
                    // becomes an empty list so both properties are always non-null here.
                    getZoneDetailsResponse.Data.BuildingDetailsList = filteredBuildingDeatils == null ? new List<BuildingsDetail>() : filteredBuildingDeatils;
                    getZoneDetailsResponse.Data.FloorDetailsList = filteredFloorDeatils == null ? new List<FloorsDetail>() : filteredFloorDeatils;
                }
            }

            return getZoneDetailsResponse;
        }

        public ServiceResponse<ZonesOccupancyResponse> GetZonesOccupancy(SecurityParameters securityParameters, ZonesOccupancyRequest zonesOccupancyRequest)
        {            
                // A single pass-through; unlike the two zone-detail methods around it, the reply
                // is not filtered.
                return ProcessRequest<ZonesOccupancyRequest, ZonesOccupancyResponse>.Process(zonesOccupancyRequest, securityParameters, "GetZonesOccupancy", 20, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GetBuildingZonesResponse> GetBuildingZoneDetails(SecurityParameters securityParameters)
        {
            // Follows the same filtering pattern as GetZoneDetails, but zones are grouped per
            // building and each carries its own list of floors.
            ServiceResponse<GetBuildingZonesResponse> getBuildingZonesResponse = ProcessRequest<GetBuildingZonesResponse>.Process(securityParameters, "GetBuildingZoneDetails", 20, ClientMethodType.GetAsync);

            if (getBuildingZonesResponse != null && getBuildingZonesResponse.IsSuccess && getBuildingZonesResponse.Data != null)
            {
                // A null or empty building-zone list empties both detail lists, matching the
                // no-zone case in GetZoneDetails.
                if (getBuildingZonesResponse.Data.BuildingZonesList == null || !getBuildingZonesResponse.Data.BuildingZonesList.Any())
                {
                    getBuildingZonesResponse.Data.BuildingDetailsList = new List<BuildingsDetail>();
                    getBuildingZonesResponse.Data.FloorDetailsList = new List<FloorsDetail>();
                }
                else
                {
                    var bldgids = getBuildingZonesResponse.Data.BuildingZonesList.Select(x => x.BuildingID);
                    // Flattens every building zone's Floors into one list of floor ids; for
                    // example, zones with floors {10, 11} and {20} give [10, 11, 20]. ToList runs
                    // the flattening once instead of once per Contains test.
                    var floorIds = getBuildingZonesResponse.Data.BuildingZonesList.SelectMany(x => x.Floors.Select(y => y.FloorID)).ToList();
                    var filteredBuildingDeatils = getBuildingZonesResponse.Data.BuildingDetailsList?.FindAll(x => bldgids.Contains(x.BuildingId));
                    var filteredFloorDeatils = getBuildingZonesResponse.Data.FloorDetailsList?.FindAll(x => floorIds.Contains(x.FloorID));

                    // Null filtered results become empty lists, so a successful reply never
                    // carries null detail lists.
                    getBuildingZonesResponse.Data.BuildingDetailsList = filteredBuildingDeatils == null ? new List<BuildingsDetail>() : filteredBuildingDeatils;
                    getBuildingZonesResponse.Data.FloorDetailsList = filteredFloorDeatils == null ? new List<FloorsDetail>() : filteredFloorDeatils;
                }
            }

            return getBuildingZonesResponse;
        }

        public ServiceResponse<DeviceLogResponse> DeviceLog(SecurityParameters securityParameters, DeviceLogRequest deviceLogRequest)
        {
            return ProcessRequest<DeviceLogRequest, DeviceLogResponse>.ProcessPost(deviceLogRequest, securityParameters, "DeviceLog", 10, ClientMethodType.PostAsJsonAsync);
        }

        /// <summary>
        /// Returns a bare CountryInfoResponse rather than a ServiceResponse, because the data comes
        /// from JsonHelper.JsonReader with the "CountryResponse" key instead of a service call.
        /// </summary>
        public CountryInfoResponse CountriesInfo()
        {
            return JsonHelper.JsonReader<CountryInfoResponse>("CountryResponse");
        }
        public ServiceResponse<string> BLERemoteUnlock(SecurityParameters securityParameters, BLERemoteUnlockRequest bLERemoteUnlockRequest)
        {
            // Goes through ProcessPost, like DeviceInfo and DeviceLog, instead of Process.
            return ProcessRequest<BLERemoteUnlockRequest, string>.ProcessPost(bLERemoteUnlockRequest, securityParameters, "BLERemoteUnlock", 10, ClientMethodType.PostAsJsonAsync);

        }
    }
}
