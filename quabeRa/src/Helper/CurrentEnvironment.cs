namespace quabeRa.Helper
{
    /// <summary>
    /// The environment the app was built for.
    /// </summary>
    public static class CurrentEnvironment
    {
        /// <summary>
        /// Dev for a debug build, Production otherwise.
        /// </summary>
        public static EnvironmentType GetCurrentEnvironment()
        {
#if DEBUG
            return EnvironmentType.Dev;
#else
            return EnvironmentType.Production;
#endif
        }
    }
}
