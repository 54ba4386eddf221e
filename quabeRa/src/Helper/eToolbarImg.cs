namespace quabeRa.Helper
{
    /// <summary>
    /// Toolbar icon and footer choices of the emergency screens (1 logo, 2 back; footer 2
    /// hides the send bar).
    /// </summary>
    public enum eToolbarImg
    {
        /// <summary>The logo.</summary>
        Emergency = 1,
        /// <summary>The back arrow, no send bar.</summary>
        ImpDocument = 2
    }
}
