namespace quabeRa.Helper
{
    /// <summary>
    /// Stored emergency states, as numbers of Galdarix.Ble.DataContracts.EmergencyStatus
    /// (Initiated 0, Approved 2, Restored 16).
    /// </summary>
    public enum EmergencyResolveStatus
    {
        /// <summary>No action taken yet.</summary>
        Ignored = 0,
        /// <summary>Approved; the emergency is live.</summary>
        Accepted = 2,
        /// <summary>Resolved.</summary>
        Resolved = 16
    }
}
