/*
 * Implements IEmergencyManager by answering every call locally. Most methods return a successful
 * ServiceResponse built in code, while GetEmergencyTypes and Emergency read theirs through
 * JsonHelper.JsonReader under a key. Two pieces of state tie the calls together. Emergency stores
 * the request's AdditionalInfo in the static BotMessage, which GetEmergencyReportInfo returns as
 * its default text message. PostVirtualRoom creates the roll-call reply and keeps it in
 * serviceResponsePostSafetyStatus; GetSafetyStatus then moves the caller between that reply's safe
 * and need-help lists, so GetSafetyStatus changes nothing until PostVirtualRoom has run once.
 */
using System.Collections.Generic;
using System.Net.Http;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using alraVo.Common.Common;
using alraVo.Common.Interfaces;

namespace alraVo.Common.Mock
{
    public class MockEmergencyManager : IEmergencyManager
    {
        /// <summary>
        /// The roll-call reply shared by PostVirtualRoom and GetSafetyStatus. It is null until
        /// PostVirtualRoom first runs, and because it is a public field a caller can also set or
        /// inspect it directly.
        /// </summary>
        public ServiceResponse<VirtualRoomResponse> serviceResponsePostSafetyStatus;
        /// <summary>
        /// Static, so text kept by Emergency is seen by every instance. It starts empty, so
        /// GetEmergencyReportInfo returns an empty message if no Emergency call has run.
        /// </summary>
        private static string BotMessage = string.Empty;
        /// <summary>
        /// Ignores both arguments and reports success, as VerifyOTP does, so any code entered
        /// passes verification.
        /// </summary>
        public ServiceResponse<string> SendOTP(SendOTPRequest sendOTPRequest, SecurityParameters securityParameters)
        {
            var response = new ServiceResponse<string>
            {
                IsSuccess = true,
                Message = "Success"
            };

            return response;
        }

        public ServiceResponse<string> VerifyOTP(VerifyOTPRequest verifyOTPRequest, SecurityParameters securityParameters)
        {
            var response = new ServiceResponse<string>
            {
                IsSuccess = true,
                Message = "Success"
            };

            return response;
        }

        /// <summary>
        /// Returns the same fixed mobile number whichever user is asked for; no other field of
        /// UserDetailsResponse is set here.
        /// </summary>
        public ServiceResponse<UserDetailsResponse> GetUserDetails(UserDetailsRequest userDetailsRequest, SecurityParameters securityParameters)
        {
            var response = new ServiceResponse<UserDetailsResponse>();
            response.IsSuccess = true;
            response.Data = new UserDetailsResponse() { MobileNumber = "1234567890" };

            return response;
        }

        /// <summary>
        /// The whole reply, including IsSuccess and the type list, comes from the JSON read under
        /// the key EmergencyType; nothing is filled in here.
        /// </summary>
        public ServiceResponse<EmergencyTypeResponse> GetEmergencyTypes(EmergencyTypeRequest emergencyTypeRequest, SecurityParameters securityParameters)
        {
            return JsonHelper.JsonReader<ServiceResponse<Galdarix.Ble.DataContracts.Response.EmergencyTypeResponse>>("EmergencyType");
        }

        /// <summary>
        /// Starts from the JSON reply under the key Emergency, copies the request's emergency type
        /// into it, and puts a new GUID in EcGuid on every call, so each report gets a fresh id.
        /// </summary>
        public ServiceResponse<EmergencyResponse> Emergency(EmergencyRequest emergencyRequest, SecurityParameters securityParameters)
        {
            // Stored before anything else, so GetEmergencyReportInfo echoes the text of the last
            // report of any type.
            BotMessage = emergencyRequest.AdditionalInfo;
            var response = JsonHelper.JsonReader<ServiceResponse<Galdarix.Ble.DataContracts.EmergencyResponse>>("Emergency");
            response.Data.EmergencyType = emergencyRequest.EmergencyType;
            response.Data.EcGuid = System.Guid.NewGuid().ToString();
            // A bot report skips approval. Its status is set to ReadyTomPresent here and stays
            // that way unless the request's status is BotReport.
            if(emergencyRequest.EmergencyType == EmergencyType.Bot)
            {
                response.Data.IsIcApprovalRequired = false;
                response.Data.Status = EmergencyStatus.ReadyTomPresent;
            }

            // A request status of BotReport overrides every other rule. Otherwise a non-bot report
            // gets ReadyTomPresent when CardholderDetails.IsIc is true; for example, a non-bot
            // report with IsIc false ends as WaitingForApproval.
            if (emergencyRequest.EmergencyStatus == EmergencyStatus.BotReport)
            {
                response.Data.Status = EmergencyStatus.BotReport;
            }
            else {
                if(emergencyRequest.EmergencyType != EmergencyType.Bot)
                {
                    // CardholderDetails is read only on this path, so bot reports and BotReport
                    // requests do not depend on it.
                    if(emergencyRequest.CardholderDetails.IsIc)
                    {
                        response.Data.Status = EmergencyStatus.ReadyTomPresent;
                    }
                    else
                    {
                        response.Data.Status = EmergencyStatus.WaitingForApproval;
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Builds three documents that differ in name, description, type text and TypeId (1 to 3);
        /// the request is not read.
        /// </summary>
        public ServiceResponse<EmergencyDocsResponse> EmergencyDocs(EmergencyDocsRequest emergencyDocsRequest, SecurityParameters securityParameters)
        {
            var EmergencyDocs = new List<EmergencyDoc>()
            {
                new EmergencyDoc()
                {
                    Name = "GaldarixPresence Quick Reference User Guide-3.pdf",
                    Desc = "Quick Reference Guid",
                    EmergencyDocType = "Quick Reference Guide",
                    Url = "https://docs.example/EmergencyDocuments/300000001/300001546/EMC_All_Screens_Compiled+(1).pdf?Policy=POLICY_PLACEHOLDER&Signature=SIGNATURE_PLACEHOLDER&Key-Pair-Id=KEY_PAIR_ID_PLACEHOLDER",
                    Id = "0ba38128-3468-49e8-a48f-eb7c3dd92185",
                    TypeId = "1"
                },
                new EmergencyDoc()
                {
                    Name = "GaldarixEvacuation.pdf",
                    Desc = "Galdarix Evacuation",
                    EmergencyDocType = "Galdarix Evacuation",
                    Url = "https://docs.example/EmergencyDocuments/300000001/300001546/EMC_All_Screens_Compiled+(1).pdf?Policy=POLICY_PLACEHOLDER&Signature=SIGNATURE_PLACEHOLDER&Key-Pair-Id=KEY_PAIR_ID_PLACEHOLDER",
                    Id = "0ba38128-3468-49e8-a48f-eb7c3dd92185",
                    TypeId = "2"
                },
                new EmergencyDoc()
                {
                    Name = "GaldarixAlert.pdf",
                    Desc = "Galdarix Alert",
                    EmergencyDocType = "Galdarix Alert",
                    Url = "https://docs.example/EmergencyDocuments/300000001/300001546/EMC_All_Screens_Compiled+(1).pdf?Policy=POLICY_PLACEHOLDER&Signature=SIGNATURE_PLACEHOLDER&Key-Pair-Id=KEY_PAIR_ID_PLACEHOLDER",
                    Id = "0ba38128-3468-49e8-a48f-eb7c3dd92185",
                    TypeId = "3"
                }
            };
            // TokenStatus is set to Valid here and in PostEmergencyReportInfo; the other replies
            // built in code leave it unset.
            var response = new ServiceResponse<EmergencyDocsResponse>
            {
                IsSuccess = true,
                Message = "Success",
                Data = new EmergencyDocsResponse
                {
                    EmergencyDocs = EmergencyDocs
                },
                TokenStatus = TokenStatus.Valid
            };
            return response;
        }

        /// <summary>
        /// Ignores its query string. Status is always ReadyTomPresent, and the default text is
        /// whatever Emergency last stored in BotMessage.
        /// </summary>
        public ServiceResponse<GetEmergencyInfoResponse> GetEmergencyReportInfo(SecurityParameters securityParameters, string queryString)
        {
            var response = new ServiceResponse<GetEmergencyInfoResponse>
            {
                IsSuccess = true,
                Data = new GetEmergencyInfoResponse
                {
                    EmergencyStatus = EmergencyStatus.ReadyTomPresent,
                    DefaultEmergencyTextMessage = BotMessage,
                    EnableLiveUpdatesForCardHolder = 6
                }
            };
            return response;
        }

        public ServiceResponse<EmergencyReportInfoResponse> PostEmergencyReportInfo(SecurityParameters securityParameters, MultipartFormDataContent formData)
        {
            var response = new ServiceResponse<EmergencyReportInfoResponse>
            {
                IsSuccess = true,
                Message = "Success",
                TokenStatus = TokenStatus.Valid
            };

            return response;
        }

        /// <summary>
        /// This method and the lockdown-status and report-approval methods after it return only
        /// IsSuccess true; no Data is set here.
        /// </summary>
        public ServiceResponse<BuildingLockdownResponse> PostBuildingLockdown(SecurityParameters securityParameters, BuildingLockdownRequest buildingLockdownRequest)
        {
            var response = new ServiceResponse<BuildingLockdownResponse>
            {
                IsSuccess = true
            };
            return response;
        }

        public ServiceResponse<BuildingLockStatusResponse> GetBuildingLockdownStatus(SecurityParameters securityParameters, string buildingNumber)
        {
            var response = new ServiceResponse<BuildingLockStatusResponse>
            {
                IsSuccess = true
            };
            return response;
        }

        public ServiceResponse<EmergencyReportApprovalResponse> GetEmergencyReportApproval(SecurityParameters securityParameters, EmergencyReportApprovalRequest reportApprovalRequest)
        {
            var response = new ServiceResponse<EmergencyReportApprovalResponse>
            {
                IsSuccess = true
            };
            return response;
        }

        /// <summary>
        /// Changes the kept roll call only when PostVirtualRoom has created it and the target count
        /// is not already 2. Going Safe removes userName from the need-help list if it is found
        /// there (setting need-help to 1), then sets the safe count to 2 and adds a safe entry;
        /// NeedHelp does the mirror image. Counts are set to 1 or 2 rather than recomputed from
        /// list lengths. Trace from PostVirtualRoom's start, with one holder in each list and both
        /// counts 1: Safe for "Me" gives safe 2 and need-help 1, then NeedHelp gives safe 1 and
        /// need-help 2, with "Me" moved across.
        /// </summary>
        public ServiceResponse<string> GetSafetyStatus(SecurityParameters securityParameters, SafetyStatusRequest safetyStatusRequest, string userName = "Me")
        {
            var response = new ServiceResponse<string>();
            response.IsSuccess = true;
            // The SafeCount check turns a repeated Safe into a no-op. It also skips a different
            // user while the count is 2, because that user's entry is never added.
            if (safetyStatusRequest.SafetyStatus == SafetyStatus.Safe && serviceResponsePostSafetyStatus != null && serviceResponsePostSafetyStatus.Data.SafeCount != 2)
            {
                var NeedHelpUser = serviceResponsePostSafetyStatus.Data.NeedHelpCardHolders.Find(x => x.CardHolderName == userName);
                if (NeedHelpUser != null)
                {
                    serviceResponsePostSafetyStatus.Data.NeedHelpCount = 1;
                    serviceResponsePostSafetyStatus.Data.NeedHelpCardHolders.Remove(NeedHelpUser);
                }

                serviceResponsePostSafetyStatus.Data.SafeCount = 2;
                serviceResponsePostSafetyStatus.Data.SafeCardHolders.Add(new CardHolderLocationDetails()
                {
                    CardHolderName = userName,
                    CardholderCurrentLocationDescription = "5th Floor perimeter Door",
                    CardHolderPhoneNumber = "5550100145"
                });

                return response;
            }
            else if (safetyStatusRequest.SafetyStatus == SafetyStatus.NeedHelp && serviceResponsePostSafetyStatus != null && serviceResponsePostSafetyStatus.Data.NeedHelpCount != 2)
            {
                // Only an entry whose CardHolderName exactly matches userName is moved; with no
                // match, the safe list and its count stay as they were.
                var SafeUser = serviceResponsePostSafetyStatus.Data.SafeCardHolders.Find(x => x.CardHolderName == userName);
                if (SafeUser != null)
                {
                    serviceResponsePostSafetyStatus.Data.SafeCount = 1;
                    serviceResponsePostSafetyStatus.Data.SafeCardHolders.Remove(SafeUser);
                }
                serviceResponsePostSafetyStatus.Data.NeedHelpCount = 2;
                serviceResponsePostSafetyStatus.Data.NeedHelpCardHolders.Add(new CardHolderLocationDetails()
                {
                    CardHolderName = userName,
                    CardholderCurrentLocationDescription = "5th Floor"
                });
            }
            // Both branches and the unchanged case return the same plain success reply; the
            // updated roll call is read back through PostVirtualRoom.
            return response;
        }
        public ServiceResponse<string> PostEmergencyImage(SecurityParameters securityParameters, MultipartFormDataContent formData)
        {
            var response = new ServiceResponse<string>
            {
                IsSuccess = true
            };
            return response;
        }

        /// <summary>
        /// Builds one EmergencyTypeMessage for each entry and casts EmergencyTypeId to the
        /// EmergencyType enum without a range check, so an unknown id becomes an unnamed enum
        /// value. An empty list gives an empty message list, and a null list throws when foreach
        /// starts.
        /// </summary>
        public ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(SecurityParameters securityParameters,
            EmergencyMessageRequest messageRequest, List<EmergencyTypes> emergencyTypes)
        {
            List<EmergencyTypeMessage> emergencyTypeMessages = new List<EmergencyTypeMessage>();
            foreach (var emergencyType in emergencyTypes)
            {
                emergencyTypeMessages.Add(new EmergencyTypeMessage()
                {
                    Body = emergencyType.EmergencyTypeMessage,
                    EmergencyType = (EmergencyType)emergencyType.EmergencyTypeId
                });
            }
            var response = new ServiceResponse<EmergencyMessageResponse>
            {
                IsSuccess = true,
                Data = new EmergencyMessageResponse
                {
                    EmergencyMessage = emergencyTypeMessages
                }
            };
            return response;
        }

        /// <summary>
        /// Every field is fixed except EmergencyInitiatTime, which is the local time at the call
        /// formatted by the current culture. CardHolderId is parsed from text on each call.
        /// </summary>
        public ServiceResponse<EmergencyInitiatorDetailsResponse> PostEmergencyInitiatorDetails(SecurityParameters securityParameters, EmergencyInitiatorDetailsRequest initiatorRequest)
        {
            var response = new ServiceResponse<EmergencyInitiatorDetailsResponse>
            {
                IsSuccess = true,
                Data = new EmergencyInitiatorDetailsResponse()
                {
                    AdditionalInfo = "Emergency",
                    Address = "New York",
                    MobileNumber = "124567890",
                    CardHolderId = System.Convert.ToInt32("502479938"),
                    EmailId = "ic2@mail.example",
                    EmergencyImage = string.Empty,
                    EmergencyInitiatTime = System.DateTime.Now.ToString(),
                    EmergencyType = EmergencyType.Emergency,
                    Image = string.Empty,
                    Name = "Sample Initiator"
                }
            };
            return response;
        }

        public ServiceResponse<string> PostSafetyStatusNotifyUsers(SecurityParameters securityParameters, SafetyStatusNotifyUsersRequest safetyStatusNotifyUsersRequest)
        {
            var response = new ServiceResponse<string>
            {
                IsSuccess = true
            };
            return response;
        }

        /// <summary>
        /// The first call creates the roll call and keeps it. Each later call resets
        /// CardHoldersNotResponded to one entry and returns the same kept object, so changes made
        /// by GetSafetyStatus appear in it. The virtual room request is never read.
        /// </summary>
        public ServiceResponse<VirtualRoomResponse> PostVirtualRoom(SecurityParameters securityParameters, VirtualRoomRequest virtualRoomRequest)
        {
            if (serviceResponsePostSafetyStatus != null)
            {
                serviceResponsePostSafetyStatus.Data.CardHoldersNotResponded = new List<int>() { 1 };
                return serviceResponsePostSafetyStatus;
            }
            else
            {
                // Starting state: one holder in each of the safe and need-help lists, both counts
                // 1, one holder not responded, and four check-ins in total.
                serviceResponsePostSafetyStatus = new ServiceResponse<VirtualRoomResponse>
                {
                    IsSuccess = true,
                    Data = new VirtualRoomResponse
                    {
                        CardHoldersNotResponded = new List<int>() { 1 },
                        NeedHelpCardHolders = new List<CardHolderLocationDetails>
                    {
                        new CardHolderLocationDetails(){CardHolderName="Mark",CardholderCurrentLocationDescription=" 4th Floor perimeter Door",CardHolderPhoneNumber="5550100787",CardHolderEmailId="mark.sample@tenant.example"}
                    },
                        NeedHelpCount = 1,
                        NotRespondedCardHoldersCount = 1,
                        SafeCardHolders = new List<CardHolderLocationDetails>
                    {
                        new CardHolderLocationDetails(){CardHolderName="Ellen",CardholderCurrentLocationDescription="5th Floor perimeter Door",CardHolderPhoneNumber="5550100499",CardHolderEmailId="ellen.sample@tenant.example"}
                    },
                        SafeCount = 1,
                        TotalCheckins = 4
                    }
                };
                return serviceResponsePostSafetyStatus;
            }
        }

        public ServiceResponse<GetEmergencyResponse> GetEmergencies(SecurityParameters securityParameters, GetEmergencyRequest getEmergencyRequst)
        {
            return null;
        }

        /// <summary>
        /// Separate from GetBuildingLockdownStatus above; this one takes a request object instead
        /// of a building number, and both return only IsSuccess true.
        /// </summary>
        public ServiceResponse<GetBuildingLockdownStatusResponse> GetBuildingLockDownStatus(SecurityParameters securityParameters, GetBuildingLockdownStatusRequest getBuildingLockdownStatusRequest)
        {
            var response = new ServiceResponse<GetBuildingLockdownStatusResponse>
            {
                IsSuccess = true
            };
            return response;
        }

        /// <summary>
        /// Reports both IsSuccess and Data as true, whatever test-group operation is asked for.
        /// </summary>
        public ServiceResponse<bool> PostTestGroupResponse(SecurityParameters securityParameters, TestUserGroupOperationsRequest testUserGroupOperationsRequest)
        {
            var response = new ServiceResponse<bool>
            {
                IsSuccess = true,
                Data = true
            };
            return response;
        }
    }
}
