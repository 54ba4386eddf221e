namespace quabeRa.Helper
{
    /// <summary>
    /// Module ids of enterprise subscriptions. The server notes know only the questionnaire
    /// ids 74, 75 and 77; these are plain values beside them (smart elevator: 73).
    /// </summary>
    public enum SubscriptionModuleIds
    {
        /// <summary>Occupancy (Glimpse).</summary>
        Glimpse = 71,
        /// <summary>Remote unlock.</summary>
        RemoteUnlock = 72
    }
}
