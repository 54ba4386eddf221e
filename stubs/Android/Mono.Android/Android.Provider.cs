// Stand-in for Mono.Android's Android.Provider: the constants of the system settings screens, the
// camera/media store and the contacts provider that the app names.
namespace Android.Provider
{
    /// <summary>
    /// System settings screens (android.provider.Settings).
    /// </summary>
    public partial class Settings : Java.Lang.Object
    {
        /// <summary>The app's details screen (data: "package:NAME").</summary>
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        /// <summary>The location settings screen.</summary>
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    /// <summary>
    /// The media store (android.provider.MediaStore).
    /// </summary>
    public sealed partial class MediaStore : Java.Lang.Object
    {
        /// <summary>Asks the camera app for a photo.</summary>
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";

        /// <summary>The extra naming where the camera app writes the photo.</summary>
        public const string ExtraOutput = "output";

        /// <summary>
        /// Images.
        /// </summary>
        public sealed partial class Images : Java.Lang.Object
        {
            /// <summary>
            /// The image table.
            /// </summary>
            public sealed partial class Media : Java.Lang.Object
            {
                /// <summary>
                /// The images on shared storage.
                /// </summary>
                public static Android.Net.Uri ExternalContentUri
                {
                    get { return Android.Net.Uri.Parse("content://media/external/images/media"); }
                }

                /// <summary>
                /// The image table's columns.
                /// </summary>
                public static partial class InterfaceConsts
                {
                    /// <summary>The file path column.</summary>
                    public const string Data = "_data";
                }
            }
        }
    }

    /// <summary>
    /// The contacts provider (named by the app only in "using static").
    /// </summary>
    public sealed partial class ContactsContract : Java.Lang.Object
    {
        /// <summary>
        /// Kinds of contact data.
        /// </summary>
        public sealed partial class CommonDataKinds : Java.Lang.Object
        {
        }
    }
}
