namespace alraVo.Common
{
    /// <summary>
    /// Numbers are explicit and not in order; they identify stored preferences, so new members need
    /// an unused number rather than the next in sequence.
    /// </summary>
    public enum GlobalPreferences
    {
        None = 0,
        Sound = 1,
        Notification = 2,
        Vibrate = 3,
        GlobalSensitivity = 4,
        OfficeStartHour = 5,
        OfficeEndHour = 6,
        OfficeWorkDays = 7,
        BackgroundRefreshOn = 8,
        LowPowerMode = 11,
        ForegroundMode = 13,
        FavoriteDoor = 14,
        UnfavoriteZone = 17,
        RecentDoor = 15,
        MorningNotification = 12,
        /// <summary>
        /// The reader sensitivity the user set; another name for GlobalSensitivity.
        /// </summary>
        ReaderSettings = GlobalSensitivity,
    }
}
