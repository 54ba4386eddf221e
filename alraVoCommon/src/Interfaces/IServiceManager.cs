/*
 * Declares the synchronous client contract for the V6 calls: nearly every method takes request
 * contracts and, for most calls, a SecurityParameters value, and returns a ServiceResponse
 * wrapping a typed result. Argument order is not uniform. Earlier members take the request first
 * and SecurityParameters last, while later ones reverse that. A handful of members take no
 * SecurityParameters at all, among them ValidateUser, GetReaderSettings, GetGlimpseData and
 * ServerDateTimeAndFeaturesAPI. Callers must therefore check each signature instead of assuming a
 * shared shape.
 */
using System.Collections.Generic;
using System.Net.Http;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common.Common;

namespace alraVo.Common.Interfaces
{
    /// <summary>
    /// Every member returns a plain value rather than a Task, so a caller blocks until the response
    /// comes back.
    /// </summary>
    public interface IServiceManager
    {
        #region V6 API Interface

        /// <summary>
        /// Takes no SecurityParameters, and its ValidateUserResponse result type is shared with
        /// ForgotPin and GenerateTempPin, so code that handles that response can serve all three.
        /// </summary>
        ServiceResponse<ValidateUserResponse> ValidateUser(ValidateUserRequest validateUserRequest);
        /// <summary>
        /// Wraps the base ResponseBase rather than a dedicated type, as CheckAndCreateNfcCard and
        /// ReportableOfflineAccess also do.
        /// </summary>
        ServiceResponse<ResponseBase> DeleteNFCCards(NfcCardDeleteRequest nfcCardDeleteRequest, SecurityParameters securityParameters);
        ServiceResponse<RegisterResponse> RegisterUser(RegisterRequest registerRequest, SecurityParameters securityParameters);
        /// <summary>
        /// Although it takes an UpdatePinRequest, it yields a ValidateUserResponse rather than a
        /// type of its own.
        /// </summary>
        ServiceResponse<ValidateUserResponse> ForgotPin(UpdatePinRequest updatePinRequest, SecurityParameters securityParameters);
        ServiceResponse<AuthorizedReadersResponse> GetAuthorizedReaders(AuthorizedReadersRequest authorizedReadersRequest, SecurityParameters securityParameters);
        ServiceResponse<ValidateUserResponse> GenerateTempPin(GenerateTempPinRequest generateTempPinRequest, SecurityParameters securityParameters);
        ServiceResponse<MyJalbevikPinResponse> SetMyGaldarixPin(MyGaldarixPinRequest setMyGaldarixPinRequest, SecurityParameters securityParameters);
        ServiceResponse<ReaderSensitivityResponse> GetReaderSensitivity(SecurityParameters securityParameters);
        ServiceResponse<GetAllCardHolderResponse> GetAllCardHolder(GetAllCardHolderRequest request, SecurityParameters securityParameters);
        /// <summary>
        /// Shares ReaderSensitivityResponse with GetReaderSensitivity, and saves a whole List of
        /// ReaderSensitivity entries at once rather than a single one.
        /// </summary>
        ServiceResponse<ReaderSensitivityResponse> SaveReaderSensitivity(List<ReaderSensitivity> readerSensitivity, SecurityParameters securityParameters);
        /// <summary>
        /// MyGaldarixToken, BleLog and SavePreferences carry only a string payload in their
        /// ServiceResponse, with no typed result to read.
        /// </summary>
        ServiceResponse<string> MyGaldarixToken(MyGaldarixTokenRequest myGaldarixTokenRequest, SecurityParameters securityParameters);
        ServiceResponse<string> BleLog(BleLogRequest bleLogRequest, SecurityParameters securityParameters);
        ServiceResponse<string> SavePreferences(SetPreferencesRequest setPreferencesRequest, SecurityParameters securityParameters);
        ServiceResponse<GetPreferencesResponse> GetPreferences(SecurityParameters securityParameters);
        /// <summary>
        /// From here on most members take SecurityParameters first and the request second, the
        /// reverse of the members above; the types differ, so a swapped call fails to compile
        /// rather than sending the wrong data.
        /// </summary>
        ServiceResponse<string> BLEPresence(SecurityParameters securityParameters, PresenceRequest blePresenceRequest);
        /// <summary>
        /// Takes no arguments at all, not even SecurityParameters.
        /// </summary>
        ServiceResponse<string> BLEHeartbeat();
        ServiceResponse<UpdateDeviceIdResponse> UpdateDeviceId(SecurityParameters securityParameters, UpdateDeviceIdRequest updateDeviceIdRequest);
        /// <summary>
        /// SendAlert, DRPathSendAlert, BuildingExit and BuildingEntryExit share one signature, an
        /// AlertRequest in and a SendAlertResponse out, so callers choose among them by method name
        /// and not by argument type.
        /// </summary>
        ServiceResponse<SendAlertResponse> SendAlert(SecurityParameters securityParameters, AlertRequest alertRequest);
        ServiceResponse<RegisterAlertResponse> RegisterUserForAlert(SecurityParameters securityParameters, RegisterUserForAlertRequest registerUserForAlertRequest);
        ServiceResponse<CardholderResponse> GetCardholder(SecurityParameters securityParameters);
        ServiceResponse<SendAlertResponse> DRPathSendAlert(SecurityParameters securityParameters, AlertRequest alertRequest);
        ServiceResponse<NotificationHistoryResponse> GetNotificationHistory(SecurityParameters securityParameters);
        /// <summary>
        /// Post and Get beacon description return the same BeaconDescriptionResponse; only the post
        /// sends a BeaconDetail.
        /// </summary>
        ServiceResponse<BeaconDescriptionResponse> PostBeaconDescription(SecurityParameters securityParameters, BeaconDetail beaconDetail);
        ServiceResponse<string> PostUnlatchDoor(SecurityParameters securityParameters, UnlatchDoorRequest unltachDoor);
        ServiceResponse<BeaconDescriptionResponse> GetBeaconDescription(SecurityParameters securityParameters);
        /// <summary>
        /// Reader settings are addressed by an int readerId and, like PostReaderSettings, need no
        /// SecurityParameters.
        /// </summary>
        ServiceResponse<ReaderSettingsResponse> GetReaderSettings(int readerId);
        ServiceResponse<string> PostReaderSettings(ReaderSettingsRequest readerSettingsRequest);
        ServiceResponse<MissingNotificationResponse> MissingNotification(SecurityParameters securityParameters, MissingNotificationRequest missingNotificationRequest);
        ServiceResponse<ReaderTypeResponse> GetReaderType();
        /// <summary>
        /// Returns a TokenResponse from a MyGaldarixUser alone, without SecurityParameters, so it can
        /// be called before a security context exists.
        /// </summary>
        ServiceResponse<TokenResponse> GetSecurityToken(MyGaldarixUser myGaldarixUser);
        /// <summary>
        /// The new PIN is passed as a bare string rather than inside a request contract.
        /// </summary>
        ServiceResponse<string> SetNewPin(SecurityParameters securityParameters, string newPIN);
        ServiceResponse<SendAlertResponse> BuildingExit(SecurityParameters securityParameters, AlertRequest alertRequest);
        ServiceResponse<GlimpseResponse> GetGlimpseData(GlimpseRequest glimpseRequest);
        ServiceResponse<string> DeviceInfo(SecurityParameters securityParameters, DeviceInformationRequest deviceInfoRequest);
        ServiceResponse<ContactDetailsResponse> ContactDetails(SecurityParameters securityParameters);
        ServiceResponse<SendAlertResponse> BuildingEntryExit(SecurityParameters securityParameters, AlertRequest alertRequest);
        /// <summary>
        /// The list form of BuildingEntryExit takes many AlertRequest items but returns a single
        /// string payload, not one SendAlertResponse per item.
        /// </summary>
        ServiceResponse<string> BuildingEntryExitList(SecurityParameters securityParameters, List<AlertRequest> alertRequestList);
        /// <summary>
        /// Has exactly the same parameter and result types as ContactDetails above.
        /// </summary>
        ServiceResponse<ContactDetailsResponse> GetContactDetails(SecurityParameters securityParameters);
        ServiceResponse<string> AppAwake(AppAwakeRequest appAwakeRequest, SecurityParameters securityParameters);
        ServiceResponse<string> SendOTP(SendOTPRequest sendOTPRequest, SecurityParameters securityParameters);
        ServiceResponse<string> VerifyOTP(VerifyOTPRequest verifyOTPRequest, SecurityParameters securityParameters);
        ServiceResponse<AuthorizerScopeResponse> AuthorizerScope(SecurityParameters securityParameters);
        ServiceResponse<PreparePushProvisioningResponse> PreparePushProvisioning(SecurityParameters securityParameters);
        ServiceResponse<NonBleReadersResponse> GetNonBleReaders(SecurityParameters securityParameters);
        ServiceResponse<ResponseBase> CheckAndCreateNfcCard(SecurityParameters securityParameters);
        /// <summary>
        /// PostProfileImage, UpdateReaderRefreshTime and SetDefaultFloor report their outcome as a
        /// bool payload.
        /// </summary>
        ServiceResponse<bool> PostProfileImage(SecurityParameters securityParameters, UploadProfileImageRequest uploadProfileImageRequest);
        ServiceResponse<bool> UpdateReaderRefreshTime(SecurityParameters securityParameters);
        ServiceResponse<CovidQuestionnaireResponse> GetQuestionnaireCOVID19(SecurityParameters securityParameters, CovidQuestionnaireRequest covidQuestionnaireRequest);
        ServiceResponse<SetQuestionnaireResponse> SetQuestionaireRequest(SecurityParameters securityParameters, SetQuestionnaireRequest covidQuestionnaireRequest);
        ServiceResponse<string> CallElevatorRequest(SecurityParameters securityParameters, CallElevatorRequest callElevatorRequest);
        ServiceResponse<bool> SetDefaultFloor(SecurityParameters securityParameters, SetDefaultFloorRequest setDefaultFloorRequest);
        /// <summary>
        /// UpdatePKOCRequest and UpdateNFCPKOCRequest share both request and response types, so an
        /// argument built for one is also accepted by the other.
        /// </summary>
        ServiceResponse<UpdatePKOCResponse> UpdatePKOCRequest(SecurityParameters securityParameters, UpdatePKOCRequest updatePKOCRequest);
        ServiceResponse<UpdatePKOCResponse> UpdateNFCPKOCRequest(SecurityParameters securityParameters, UpdatePKOCRequest updatePKOCRequest);
        ServiceResponse<ZonesOccupancyResponse> GetZonesOccupancy(SecurityParameters securityParameters, ZonesOccupancyRequest zonesOccupancyRequest);
        ServiceResponse<GetZoneDetailsResponse> GetZoneDetails(SecurityParameters securityParameters);
        ServiceResponse<GetBuildingZonesResponse> GetBuildingZoneDetails(SecurityParameters securityParameters);
        ServiceResponse<DeviceLogResponse> DeviceLog(SecurityParameters securityParameters, DeviceLogRequest deviceLogRequest);
        /// <summary>
        /// The only member whose result is not wrapped in ServiceResponse, and it takes no
        /// arguments.
        /// </summary>
        CountryInfoResponse CountriesInfo();
        ServiceResponse<string> BLERemoteUnlock(SecurityParameters securityParameters, BLERemoteUnlockRequest bLERemoteUnlockRequest);

        #endregion

        /// <summary>
        /// Sits outside the V6 region and takes the request before SecurityParameters, like the
        /// earliest members.
        /// </summary>
        ServiceResponse<ResponseBase> ReportableOfflineAccess(ReportableRequest reportableRequest, SecurityParameters securityParameters);


        /// <summary>
        /// This method call service to get server date,time
        /// </summary>
        ServiceResponse<ServerDateTimeAndFeatureResponse> ServerDateTimeAndFeaturesAPI();
    }
}
