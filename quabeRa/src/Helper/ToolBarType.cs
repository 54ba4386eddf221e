namespace quabeRa.Helper
{
    /// <summary>
    /// Footer choices of ActiveShooterActivity.SetFooter, which takes an int (1 shows the send
    /// bar, 2 hides it).
    /// </summary>
    public static class ToolBarType
    {
        /// <summary>
        /// Read-only: the send bar is hidden.
        /// </summary>
        public const int EmergencyReadOnlyFooter = 2;
    }
}
