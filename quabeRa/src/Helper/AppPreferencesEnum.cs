namespace quabeRa.Helper
{
    /// <summary>
    /// Ids (AppPreferences.Id) of the preferences the advanced settings screen saves. The
    /// working hours and days are 5, 6 and 7, as the schedule code reads them; 8 and 9 are plain
    /// values the other settings don't use (1 sound, 3 vibrate, 4 door sensitivity, 12 morning).
    /// </summary>
    public enum AppPreferencesEnum
    {
        /// <summary>Working hours start, minutes after midnight.</summary>
        IntimeSetting = 5,
        /// <summary>Working hours end, minutes after midnight.</summary>
        OutTimeSetting = 6,
        /// <summary>Working-day bits (WorkingDay).</summary>
        WorkDaysSetting = 7,
        /// <summary>Low power hands-free mode; 0 off.</summary>
        MultipleWindowHandsfreeSetting = 8,
        /// <summary>Scan only while the phone is in use; 0 off.</summary>
        ActivateWhenUsingThisProductSetting = 9
    }
}
