namespace quabeRa.Helper
{
    /// <summary>
    /// Preference ids and values shared with the server's preference list.
    /// </summary>
    public static class ApplicationConstants
    {
        /// <summary>
        /// Ids (UserPreferences.ID) of list preferences. The favourite and recent doors are 14 and
        /// 15, which the general preference list leaves out; the unfavourite zone is 17, as the
        /// Glimpse screen sends it. ForegroundMode is added by the app only (plain value).
        /// </summary>
        public enum SettingUserPreferences
        {
            /// <summary>The foreground scanning mode.</summary>
            ForegroundMode = 11,
            /// <summary>A favourite door (the value is its reader id).</summary>
            Favourites = 14,
            /// <summary>A recently used door (the value is its reader id).</summary>
            MostRecentlyUsed = 15,
            /// <summary>A zone taken off the favourites (the value is its zone id).</summary>
            UnfavoriteFloor = 17
        }

        /// <summary>
        /// Values of the foreground mode preference; 0 would turn it off.
        /// </summary>
        public enum SettingPreferencesMode
        {
            /// <summary>Notify in the foreground.</summary>
            Notify = 1
        }
    }
}
