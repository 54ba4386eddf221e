/*
 * Declares the emergency service contract. It covers OTP sign-in, user details, emergency types,
 * raising and reporting emergencies, building lockdown, safety status, messages and virtual rooms.
 * Every method takes SecurityParameters and returns a ServiceResponse around a typed result. The
 * calls are synchronous, so the caller blocks until a response arrives.
 */
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using System.Collections.Generic;
using System.Net.Http;
using alraVo.Common.Common;

namespace alraVo.Common.Interfaces
{
    public interface IEmergencyManager
    {
        /// <summary>
        /// SendOTP and VerifyOTP form a pair; VerifyOTP checks the code that SendOTP sent out. Both
        /// return a plain string result.
        /// </summary>
        ServiceResponse<string> SendOTP(SendOTPRequest sendOTPRequest, SecurityParameters securityParameters);

        ServiceResponse<string> VerifyOTP(VerifyOTPRequest verifyOTPRequest, SecurityParameters securityParameters);

        ServiceResponse<UserDetailsResponse> GetUserDetails(UserDetailsRequest userDetailsRequest, SecurityParameters securityParameters);

        ServiceResponse<EmergencyTypeResponse> GetEmergencyTypes(EmergencyTypeRequest emergencyTypeRequest, SecurityParameters securityParameters);

        ServiceResponse<EmergencyResponse> Emergency(EmergencyRequest emergencyRequest, SecurityParameters securityParameters);

        ServiceResponse<EmergencyDocsResponse> EmergencyDocs(EmergencyDocsRequest emergencyDocsRequest, SecurityParameters securityParameters);

        /// <summary>
        /// This read takes a raw query string rather than a request object, so the caller builds
        /// the query text itself.
        /// </summary>
        ServiceResponse<GetEmergencyInfoResponse> GetEmergencyReportInfo(SecurityParameters securityParameters, string queryString);

        /// <summary>
        /// Report info and images are sent as multipart form data, so the caller builds the form
        /// content with the files attached.
        /// </summary>
        ServiceResponse<EmergencyReportInfoResponse> PostEmergencyReportInfo(SecurityParameters securityParameters, MultipartFormDataContent formData);

        ServiceResponse<BuildingLockdownResponse> PostBuildingLockdown(SecurityParameters securityParameters, BuildingLockdownRequest buildingLockdownRequest);

        /// <summary>
        /// This differs from GetBuildingLockDownStatus below only in the case of one letter and in
        /// taking a building number string instead of a request object; an implementer must supply
        /// both.
        /// </summary>
        ServiceResponse<BuildingLockStatusResponse> GetBuildingLockdownStatus(SecurityParameters securityParameters, string buildingNumber);

        ServiceResponse<EmergencyReportApprovalResponse> GetEmergencyReportApproval(SecurityParameters securityParameters, EmergencyReportApprovalRequest reportApprovalRequest);

        /// <summary>
        /// userName defaults to "Me" when the caller asks about its own status.
        /// </summary>
        ServiceResponse<string> GetSafetyStatus(SecurityParameters securityParameters, SafetyStatusRequest safetyStatusRequest, string userName = "Me");

        ServiceResponse<string> PostEmergencyImage(SecurityParameters securityParameters, MultipartFormDataContent formData);

        /// <summary>
        /// emergencyTypes is optional and defaults to null.
        /// </summary>
        ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(SecurityParameters securityParameters, EmergencyMessageRequest messageRequest, List<EmergencyTypes> emergencyTypes = null);

        ServiceResponse<EmergencyInitiatorDetailsResponse> PostEmergencyInitiatorDetails(SecurityParameters securityParameters, EmergencyInitiatorDetailsRequest initiatorRequest);

        ServiceResponse<string> PostSafetyStatusNotifyUsers(SecurityParameters securityParameters, SafetyStatusNotifyUsersRequest safetyStatusNotifyUsersRequest);

        ServiceResponse<VirtualRoomResponse> PostVirtualRoom(SecurityParameters securityParameters, VirtualRoomRequest virtualRoomRequest);

        /// <summary>
        /// Function to get the emergencies.
        /// </summary>
        /// <param name="securityParameters">For security parameters</param>
        /// <param name="getEmergencyRequst">For get emergency request</param>
        /// <returns>The Service Response</returns>
        ServiceResponse<GetEmergencyResponse> GetEmergencies(SecurityParameters securityParameters, GetEmergencyRequest getEmergencyRequst);

        /// <summary>
        /// Function to get the lock down status.
        /// </summary>
        /// <param name="securityParameters">For security parameters</param>
        /// <param name="getBuildingLockdownStatusRequest">For get lockdown status request</param>
        /// <returns>The Service Response</returns>
        ServiceResponse<GetBuildingLockdownStatusResponse> GetBuildingLockDownStatus(SecurityParameters securityParameters, GetBuildingLockdownStatusRequest getBuildingLockdownStatusRequest);

        /// <summary>
        /// This is the only method whose result is a bool rather than a string or a response
        /// object.
        /// </summary>
        ServiceResponse<bool> PostTestGroupResponse(SecurityParameters securityParameters, TestUserGroupOperationsRequest testUserGroupOperationsRequest);
    }
}
