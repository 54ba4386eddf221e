using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common.Common;
using alraVo.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace alraVo.Common
{
    /// <summary>
    /// The emergency calls of the access-control service. Each method forwards to ProcessRequest
    /// with its endpoint name, a timeout and an HTTP method, as ServiceManager does.
    /// </summary>
    public class EmergencyManager : IEmergencyManager
    {
        public ServiceResponse<string> SendOTP(SendOTPRequest sendOTPRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<SendOTPRequest, string>.Process(sendOTPRequest, securityParameters, "SendOTP", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> VerifyOTP(VerifyOTPRequest verifyOTPRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<VerifyOTPRequest, string>.Process(verifyOTPRequest, securityParameters, "VerifyOTP", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<UserDetailsResponse> GetUserDetails(UserDetailsRequest userDetailsRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<UserDetailsRequest, UserDetailsResponse>.Process(userDetailsRequest, securityParameters, "UserDetails", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<EmergencyTypeResponse> GetEmergencyTypes(EmergencyTypeRequest emergencyTypeRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<EmergencyTypeRequest, EmergencyTypeResponse>.Process(emergencyTypeRequest, securityParameters, "EmergencyType", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<EmergencyResponse> Emergency(EmergencyRequest emergencyRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<EmergencyRequest, EmergencyResponse>.Process(emergencyRequest, securityParameters, "Emergency", 30, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<EmergencyDocsResponse> EmergencyDocs(EmergencyDocsRequest emergencyDocsRequest, SecurityParameters securityParameters)
        {
            return ProcessRequest<EmergencyDocsRequest, EmergencyDocsResponse>.Process(emergencyDocsRequest, securityParameters, "EmergencyDocs", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GetEmergencyInfoResponse> GetEmergencyReportInfo(SecurityParameters securityParameters, string queryString)
        {
            return ProcessRequest<GetEmergencyInfoResponse>.Process(securityParameters, queryString, 15, ClientMethodType.GetAsync);
        }

        public ServiceResponse<EmergencyReportInfoResponse> PostEmergencyReportInfo(SecurityParameters securityParameters, MultipartFormDataContent formData)
        {
            return ProcessRequest<MultipartFormDataContent, EmergencyReportInfoResponse>.Process(formData, securityParameters, "EmergencyReportInfo", 30, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<BuildingLockdownResponse> PostBuildingLockdown(SecurityParameters securityParameters, BuildingLockdownRequest buildingLockdownRequest)
        {
            return ProcessRequest<BuildingLockdownRequest, BuildingLockdownResponse>.Process(buildingLockdownRequest, securityParameters, "BuildingLockdown", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<BuildingLockStatusResponse> GetBuildingLockdownStatus(SecurityParameters securityParameters, string buildingNumber)
        {
            return ProcessRequest<BuildingLockStatusResponse>.Process(securityParameters, "BuildingLockdown?BuildingNumber=" + Uri.EscapeDataString(buildingNumber ?? string.Empty), 15, ClientMethodType.GetAsync);
        }

        public ServiceResponse<EmergencyReportApprovalResponse> GetEmergencyReportApproval(SecurityParameters securityParameters, EmergencyReportApprovalRequest reportApprovalRequest)
        {
            return ProcessRequest<EmergencyReportApprovalRequest, EmergencyReportApprovalResponse>.Process(reportApprovalRequest, securityParameters, "EmergencyReportApproval", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> GetSafetyStatus(SecurityParameters securityParameters, SafetyStatusRequest safetyStatusRequest, string userName = "Me")
        {
            // The service knows the user by the security token; userName only names the user in
            // the mock's lists.
            return ProcessRequest<SafetyStatusRequest, string>.Process(safetyStatusRequest, securityParameters, "SafetyStatus", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> PostEmergencyImage(SecurityParameters securityParameters, MultipartFormDataContent formData)
        {
            return ProcessRequest<MultipartFormDataContent, string>.Process(formData, securityParameters, "EmergencyImage", 30, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(SecurityParameters securityParameters, EmergencyMessageRequest messageRequest, List<EmergencyTypes> emergencyTypes = null)
        {
            // The service sends the messages of every type it has; emergencyTypes only feeds the
            // mock's answer.
            return ProcessRequest<EmergencyMessageRequest, EmergencyMessageResponse>.Process(messageRequest, securityParameters, "EmergencyMessage", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<EmergencyInitiatorDetailsResponse> PostEmergencyInitiatorDetails(SecurityParameters securityParameters, EmergencyInitiatorDetailsRequest initiatorRequest)
        {
            return ProcessRequest<EmergencyInitiatorDetailsRequest, EmergencyInitiatorDetailsResponse>.Process(initiatorRequest, securityParameters, "EmergencyInitiatorDetails", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<string> PostSafetyStatusNotifyUsers(SecurityParameters securityParameters, SafetyStatusNotifyUsersRequest safetyStatusNotifyUsersRequest)
        {
            return ProcessRequest<SafetyStatusNotifyUsersRequest, string>.Process(safetyStatusNotifyUsersRequest, securityParameters, "SafetyStatusNotifyUsers", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<VirtualRoomResponse> PostVirtualRoom(SecurityParameters securityParameters, VirtualRoomRequest virtualRoomRequest)
        {
            return ProcessRequest<VirtualRoomRequest, VirtualRoomResponse>.Process(virtualRoomRequest, securityParameters, "VirtualRoom", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GetEmergencyResponse> GetEmergencies(SecurityParameters securityParameters, GetEmergencyRequest getEmergencyRequst)
        {
            return ProcessRequest<GetEmergencyRequest, GetEmergencyResponse>.Process(getEmergencyRequst, securityParameters, "GetEmergencies", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<GetBuildingLockdownStatusResponse> GetBuildingLockDownStatus(SecurityParameters securityParameters, GetBuildingLockdownStatusRequest getBuildingLockdownStatusRequest)
        {
            return ProcessRequest<GetBuildingLockdownStatusRequest, GetBuildingLockdownStatusResponse>.Process(getBuildingLockdownStatusRequest, securityParameters, "GetBuildingLockdownStatus", 15, ClientMethodType.PostAsJsonAsync);
        }

        public ServiceResponse<bool> PostTestGroupResponse(SecurityParameters securityParameters, TestUserGroupOperationsRequest testUserGroupOperationsRequest)
        {
            return ProcessRequest<TestUserGroupOperationsRequest, bool>.Process(testUserGroupOperationsRequest, securityParameters, "TestGroupResponse", 15, ClientMethodType.PostAsJsonAsync);
        }
    }
}
