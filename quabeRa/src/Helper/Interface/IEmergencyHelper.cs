/*
 * Contract for emergency operations: posting an EmergencyMessageRequest returns a ServiceResponse
 * of EmergencyMessageResponse, and an integer setting maps to a bool permission.
 */
using Galdarix.Ble.DataContracts;

namespace quabeRa.Helper.Interface
{
    public interface IEmergencyHelper
    {
        ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(EmergencyMessageRequest emergencyMessageRequest);
        void ApproveEmergencyForCH();
        void ResolveEmergencyForCH();
        bool EmergencyLiveUpdatesPermission(int emergencyEnableForCardHolder);
    }
}
