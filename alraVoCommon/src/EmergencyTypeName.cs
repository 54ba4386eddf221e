/*
 * Holds fixed emergency texts. The first group gives the title of each emergency type, and the
 * second gives the prompt that starts that type, plus a drill banner. As const strings, these
 * values are compiled into each caller, so a caller must be rebuilt to pick up a change.
 */
namespace alraVo.Common
{
    public static class EmergencyTypeName
    {
        public const string ActiveShooter = "Active Shooter";
        public const string Fire = "Fire Alert";
        /// <summary>
        /// RejectAlert has no matching Initiate prompt in the group below.
        /// </summary>
        public const string RejectAlert = "Reject Alert";
        public const string PowerOutage = "Power Outage";
        public const string Weather = "Weather Alert";
        public const string SuspiciousActivity = "Suspicious Activity";
        public const string SuspiciousPackage = "Suspicious Package";
        public const string FacilityIssue = "Facility Issue";
        public const string Network_EmailOutage = "Network Outage";
        /// <summary>
        /// Other is the general title for an emergency with no specific type; OtherMessage is its
        /// prompt.
        /// </summary>
        public const string Other = "Emergency";

        //texts
        public const string ActiveShooterMessage = "Initiate Active Shooter Emergency";
        public const string FireMessage = "Initiate Fire Emergency";
        public const string PowerOutageMessage = "Initiate Power Outage Emergency";
        public const string WeatherMessage = "Initiate Weather Emergency";
        public const string SuspiciousActivityMessagge = "Initiate Suspicious Activity Emergency";
        public const string SuspiciousPackageMessage = "Initiate Suspicious Package Emergency";
        public const string FacilityIssueMessage = "Initiate Facility Issue Emergency";
        public const string Network_EmailOutage_Message = "Initiate Network Outage Emergency";
        public const string OtherMessage = "Initiate Emergency";
        /// <summary>
        /// DrillMessage is a status banner, not an Initiate prompt, and has no matching type title.
        /// </summary>
        public const string DrillMessage = "DRILL in Progress";
    }
}
