namespace quabeRa.Helper
{
    /// <summary>
    /// Ids (AppPreferences.Id) of the working schedule; the same as AppPreferencesEnum.
    /// </summary>
    public enum PreferenceIds
    {
        /// <summary>Working hours start.</summary>
        StartTime = (int)AppPreferencesEnum.IntimeSetting,
        /// <summary>Working hours end.</summary>
        EndTime = (int)AppPreferencesEnum.OutTimeSetting,
        /// <summary>Working-day bits.</summary>
        Schedule = (int)AppPreferencesEnum.WorkDaysSetting
    }
}
