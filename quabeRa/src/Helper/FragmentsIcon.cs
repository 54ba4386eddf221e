namespace quabeRa.Helper
{
    /// <summary>
    /// Toolbar icons of MainActivity.SetIconToolbar per screen.
    /// </summary>
    public enum FragmentsIcon
    {
        /// <summary>The back arrow.</summary>
        Settings = 2
    }
}
