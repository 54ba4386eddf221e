namespace quabeRa.Helper
{
    /// <summary>
    /// Emergency notices and the screen each opens; the same numbers as the push badges
    /// (Constants.NoticationBadge) that open the same screens.
    /// </summary>
    public enum EMCReponseCode
    {
        /// <summary>A live emergency; opens the emergency hub.</summary>
        ActiveShooterFound = (int)Constants.NoticationBadge.EmergencyReported,
        /// <summary>A plain emergency notice; opens the main screen.</summary>
        EmergencyFound = (int)Constants.NoticationBadge.EmergencyResolved,
        /// <summary>A report waiting for IC approval.</summary>
        EmergencyReportReceived = (int)Constants.NoticationBadge.EmergencyReportApproved,
        /// <summary>The report was rejected.</summary>
        EmergencyReportRejected = (int)Constants.NoticationBadge.EmergencyRejected,
        /// <summary>Asks for the user's safety status.</summary>
        UserResponseNeeded = (int)Constants.NoticationBadge.RespondingToEmergency,
        /// <summary>An incident video.</summary>
        IncidentURL = (int)Constants.NoticationBadge.RespondingToEmergencyWithVideo
    }
}
