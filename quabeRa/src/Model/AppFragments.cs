/*
 * Identifies the app's alert and emergency screens, with NoFragment first so that it is the
 * default zero value. Members are numbered in declaration order, so inserting one renumbers every
 * member after it.
 */
namespace quabeRa.Model
{
    public enum AppFragments
    {
        NoFragment,
        ASAlertFragment,
        FireAlertFragment,
        PowerOutageFragment,
        OthersFragment,
        ASAlertInitiatedFragment,
        FireAlertSentFragment,
        PowerOutageSentFragment,
        EmergencyFragment,
        EmergencyInitiatedAlertDetailsFragment,
        RejectAlertFragment,
        ApproveAlertFragment,
        EmergencyConfirmedFragment,
        BuildingSelection,
        EmergencyRejectedFragment,
        EmergencyInitiateFragment,
    }
}
