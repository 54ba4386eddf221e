// Stand-in for Google Play services Base/Basement (Android.Gms.Common, Android.Gms.Common.Apis):
// the availability check (the stand-in phone has Play services) and the API exception.

namespace Android.Gms.Common
{
    /// <summary>
    /// Result codes of connecting to Play services.
    /// </summary>
    public partial class ConnectionResult : Java.Lang.Object
    {
        /// <summary>
        /// Play services are available.
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// Play services are missing.
        /// </summary>
        public const int ServiceMissing = 1;
    }

    /// <summary>
    /// Checks whether Play services are usable.
    /// </summary>
    public partial class GoogleApiAvailabilityLight : Java.Lang.Object
    {
        /// <summary>
        /// ConnectionResult.Success: the stand-in phone has Play services.
        /// </summary>
        public virtual int IsGooglePlayServicesAvailable(Android.Content.Context context)
        {
            return ConnectionResult.Success;
        }

        /// <summary>
        /// Whether the user can fix the error (install or update Play services).
        /// </summary>
        public virtual bool IsUserResolvableError(int errorCode)
        {
            return errorCode == ConnectionResult.ServiceMissing;
        }

        /// <summary>
        /// The name of the error code.
        /// </summary>
        public virtual string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success:
                    return "SUCCESS";
                case ConnectionResult.ServiceMissing:
                    return "SERVICE_MISSING";
                default:
                    return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }

    /// <summary>
    /// Checks whether Play services are usable (with dialogs to fix them).
    /// </summary>
    public partial class GoogleApiAvailability : GoogleApiAvailabilityLight
    {
        private static readonly GoogleApiAvailability instance = new GoogleApiAvailability();

        /// <summary>
        /// The shared instance.
        /// </summary>
        public static GoogleApiAvailability Instance
        {
            get { return instance; }
        }
    }
}

namespace Android.Gms.Common.Apis
{
    /// <summary>
    /// A Play services call failed with a status code.
    /// </summary>
    public partial class ApiException : Java.Lang.Exception
    {
        /// <summary>
        /// Creates the exception for the status code.
        /// </summary>
        public ApiException(int statusCode, string message)
            : base(statusCode + ": " + message)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// The status code.
        /// </summary>
        public int StatusCode { get; }
    }
}
