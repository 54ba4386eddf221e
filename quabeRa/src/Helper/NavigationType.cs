namespace quabeRa.Helper
{
    /// <summary>
    /// Toolbar icons of UpdatePhoneActivity.SetToolbarIcon (1 logo, 2 back, 3 none).
    /// </summary>
    public enum NavigationType
    {
        /// <summary>Leave the screen: the back icon.</summary>
        CrossIcon = 2
    }
}
