/*
 * Tracks the state of one emergency. Both constructors and later updates go through SetData, which
 * overwrites the core fields, maintains SelfInitiatedEcGuid and IsEmergencyInitiatedByMe, and may
 * clear IsSetSafteyStatus. BuildingId, EmergencyType and IsNeedToShowEmergencyDetailPopup are left
 * unchanged by SetData.
 */
using System;

namespace quabeRa.Model
{
    [Serializable]
    public class EmergencyDetails
    {
        public EmergencyDetails(string ecGuid, bool isEmergencyInitiated, bool isIcApprovalRequired, int emergencyStatus, bool fromNotification = false, string title = "", string additionalInfo = "")
        {
            SetData(ecGuid, isEmergencyInitiated, isIcApprovalRequired, emergencyStatus, fromNotification, title, additionalInfo);
        }

        public EmergencyDetails()
        {
            // Because isEmergencyInitiated is false and the guid is blank, this sets
            // IsEmergencyInitiatedByMe to true and clears IsSetSafteyStatus.
            SetData(string.Empty, false, false, (int)Galdarix.Ble.DataContracts.EmergencyStatus.Closed, false);
        }

        public void SetData(string ecGuid, bool isEmergencyInitiated, bool isIcApprovalRequired, int emergencyStatus, bool fromNotification = false, string title = "", string additionalInfo = "")
        {
            EcGuid = ecGuid;
            IsEmergencyInitiated = isEmergencyInitiated;
            IsIcApprovalRequired = isIcApprovalRequired;
            EmergencyStatus = emergencyStatus;
            IsFromNotification = fromNotification;
            // Reset on every call, so drill mode must be set again after each SetData.
            IsDrillMode = false;
            Title = title;
            AdditionalInfo = additionalInfo;

            // EcGuid is assigned first, so the check below compares the stored self guid with the
            // new guid. Example: SetData("A", false, ...) stores A and sets the flag; SetData("A",
            // true, ...) then keeps both; SetData("B", true, ...) clears both.
            if (!isEmergencyInitiated)
            {
                SelfInitiatedEcGuid = ecGuid;
                IsEmergencyInitiatedByMe = true;
            }
            else if (!string.IsNullOrWhiteSpace(SelfInitiatedEcGuid) && SelfInitiatedEcGuid != EcGuid)
            {
                SelfInitiatedEcGuid = string.Empty;
                IsEmergencyInitiatedByMe = false;
            }

            // IsSetSafteyStatus is only ever cleared here, so for any other status with a
            // non-blank guid it keeps its previous value.
            if (string.IsNullOrWhiteSpace(ecGuid) || emergencyStatus == (int)Galdarix.Ble.DataContracts.EmergencyStatus.EmergencyInitiated || emergencyStatus == (int)Galdarix.Ble.DataContracts.EmergencyStatus.Initiation || emergencyStatus == (int)Galdarix.Ble.DataContracts.EmergencyStatus.Closed
                || emergencyStatus == (int)Galdarix.Ble.DataContracts.EmergencyStatus.OpsPurgeInitiated)
            {
                IsSetSafteyStatus = false;
            }
        }

        public bool IsIcApprovalRequired { get; set; }
        public int BuildingId { get; set; }
        public int EmergencyStatus { get; set; }
        public bool IsEmergencyInitiated { get; set; }
        public string EcGuid { get; set; }
        public bool IsEmergencyInitiatedByMe { get; set; }
        public bool IsFromNotification { get; set; }
        public string SelfInitiatedEcGuid { get; set; }
        public bool IsSetSafteyStatus { get;  set; }
        public bool IsDrillMode { get; set; }
        public int EmergencyType { get; set; }
        /// <summary>
        /// SetData never touches this property, so it keeps the true set here unless it is changed
        /// directly.
        /// </summary>
        public bool IsNeedToShowEmergencyDetailPopup { get; set; } = true;
        public string AdditionalInfo { get; set; }
        public string Title { get; set; }
    }
}
