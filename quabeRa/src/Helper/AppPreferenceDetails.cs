namespace quabeRa.Helper
{
    /// <summary>
    /// Ids (AppPreferences.Id) of the scanning-mode preferences; a missing entry reads as on.
    /// </summary>
    public enum AppPreferenceDetails
    {
        /// <summary>The low power switch of the advanced settings.</summary>
        BatterySaverMode = (int)AppPreferencesEnum.MultipleWindowHandsfreeSetting,
        /// <summary>Background scanning (plain value; no screen sets it).</summary>
        Background = 2,
        /// <summary>The foreground mode the app adds to the server's preferences.</summary>
        Forground = (int)ApplicationConstants.SettingUserPreferences.ForegroundMode
    }
}
