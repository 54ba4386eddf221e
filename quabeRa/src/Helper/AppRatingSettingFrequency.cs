namespace quabeRa.Helper
{
    /// <summary>
    /// The review-prompt frequency from the server; other values are day or session counts.
    /// </summary>
    public enum AppRatingSettingFrequency
    {
        /// <summary>Never prompt.</summary>
        None = 0
    }
}
