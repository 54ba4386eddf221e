namespace quabeRa.Helper
{
    /// <summary>
    /// Toolbar buttons of MainActivity.SetIconToolbar.
    /// </summary>
    public enum HeaderButtons
    {
        /// <summary>The back arrow.</summary>
        Back = 2
    }
}
