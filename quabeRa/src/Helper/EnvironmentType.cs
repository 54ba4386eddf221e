namespace quabeRa.Helper
{
    /// <summary>
    /// The build environment.
    /// </summary>
    public enum EnvironmentType
    {
        /// <summary>A debug build.</summary>
        Dev = 0,
        /// <summary>A release build.</summary>
        Production = 1
    }
}
