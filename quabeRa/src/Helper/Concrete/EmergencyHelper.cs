namespace quabeRa.Helper.Concrete
{
    using Android.App;
    using Android.Widget;
    using global::alraVo.Common;
    using Galdarix.Ble.DataContracts;
    using quabeRa.Fragments;
    using quabeRa.Helper.Interface;
    using static alraVo.Common.Utilities;

    /// <summary>
    /// Emergency Platform specific helper class.
    /// </summary>
    /// <seealso cref="quabeRa.Helper.Interface.IEmergencyHelper" />
    public class EmergencyHelper: IEmergencyHelper
    {
        /// <summary>
        /// Posts the emergency message.
        /// </summary>
        /// <param name="emergencyMessageRequest">The emergency message request.</param>
        /// <returns></returns>
        public ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(EmergencyMessageRequest emergencyMessageRequest)
        {
            // Uses the application context, so the call does not depend on any fragment still
            // being attached.
            return ServiceHelper.PostEmergencyMessage(Application.Context, emergencyMessageRequest);
        }


        /// <summary>
        /// Approves the emergency for card holder.
        /// </summary>
        public void ApproveEmergencyForCH()
        {
        }

        /// <summary>
        /// Resolves the emergency for CH.
        /// </summary>
        public void ResolveEmergencyForCH()
        {
        }

        public bool EmergencyLiveUpdatesPermission(int emergencyEnableForCardHolder)
        {

            // Checks only the Receive permission for the given setting value.
            return Utilities.EmergencyLiveUpdatesPermission(emergencyEnableForCardHolder, EmergencyLiveUpdatePermission.Receive);
        }
    }
}
