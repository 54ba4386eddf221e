using alraVo.Common;

namespace quabeRa.Helper
{
    /// <summary>
    /// Storage names and the phone-number separator used by the profile screen.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// The storage group of the user's profile data.
        /// </summary>
        public const string MkMobileStorage = StorageConstants.MkMobileStorage;

        /// <summary>
        /// Storage key of the country dialling code.
        /// </summary>
        public const string CountryDialCode = StorageConstants.CountryDialCode;

        /// <summary>
        /// Separator put between the groups of a phone number, e.g. 555-123-4567.
        /// </summary>
        public const string HYPEN = "-";
    }
}
