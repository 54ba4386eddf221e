namespace quabeRa.Helper
{
    /// <summary>
    /// Values of the stored parker flag (DroidUtilities.ShowEditParkingProfile).
    /// </summary>
    public static class ParkingOption
    {
        /// <summary>
        /// The user has no parking profile.
        /// </summary>
        public const int NoParking = 0;
    }
}
