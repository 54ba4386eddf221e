// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: the app's environment.
// Every context of the stand-in shares the one app (package, resources, data folder, system
// services); starting activities and services, broadcasts and permissions go to the stand-in host.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public abstract partial class Context
    {
        /// <summary>Name of the activity manager service.</summary>
        public const string ActivityService = "activity";
        /// <summary>Name of the alarm service.</summary>
        public const string AlarmService = "alarm";
        /// <summary>Name of the audio service.</summary>
        public const string AudioService = "audio";
        /// <summary>Name of the Bluetooth service.</summary>
        public const string BluetoothService = "bluetooth";
        /// <summary>Name of the connectivity service.</summary>
        public const string ConnectivityService = "connectivity";
        /// <summary>Name of the input method service.</summary>
        public const string InputMethodService = "input_method";
        /// <summary>Name of the job scheduler service.</summary>
        public const string JobSchedulerService = "jobscheduler";
        /// <summary>Name of the keyguard service.</summary>
        public const string KeyguardService = "keyguard";
        /// <summary>Name of the layout inflater service.</summary>
        public const string LayoutInflaterService = "layout_inflater";
        /// <summary>Name of the location service.</summary>
        public const string LocationService = "location";
        /// <summary>Name of the notification service.</summary>
        public const string NotificationService = "notification";
        /// <summary>Name of the power service.</summary>
        public const string PowerService = "power";
        /// <summary>Name of the sensor service.</summary>
        public const string SensorService = "sensor";
        /// <summary>Name of the telephony service.</summary>
        public const string TelephonyService = "phone";
        /// <summary>Name of the vibrator service.</summary>
        public const string VibratorService = "vibrator";

        /// <summary>
        /// Creates a context.
        /// </summary>
        protected Context()
        {
        }

        /// <summary>
        /// Wraps a Java-side context (the stand-in has none).
        /// </summary>
        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The application's context.
        /// </summary>
        public virtual Context ApplicationContext => HostState.EnsureApplication();

        /// <summary>
        /// The app's package name.
        /// </summary>
        public virtual string PackageName => HostState.PackageName;

        /// <summary>
        /// The package manager.
        /// </summary>
        public virtual PackageManager PackageManager => HostState.PackageManager;

        /// <summary>
        /// The app's resources.
        /// </summary>
        public virtual Android.Content.Res.Resources Resources => HostState.Resources;

        /// <summary>
        /// The app's assets.
        /// </summary>
        public virtual Android.Content.Res.AssetManager Assets => HostState.Assets;

        /// <summary>
        /// The content resolver.
        /// </summary>
        public virtual ContentResolver ContentResolver => HostState.ContentResolver;

        /// <summary>
        /// The app's private files folder.
        /// </summary>
        public virtual Java.IO.File FilesDir => new Java.IO.File(HostState.AppFolder("files"));

        /// <summary>
        /// The app's cache folder.
        /// </summary>
        public virtual Java.IO.File CacheDir => new Java.IO.File(HostState.AppFolder("cache"));

        /// <summary>
        /// The app's folder on external storage, or a sub-folder of it.
        /// </summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(type == null ? HostState.AppFolder("external") : HostState.AppFolder(System.IO.Path.Combine("external", type)));
        }

        /// <summary>
        /// A string resource.
        /// </summary>
        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// A text resource.
        /// </summary>
        public string GetText(int resId) => Resources.GetText(resId);

        /// <summary>
        /// A system service by name (NotificationService, AlarmService…), or null.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => HostState.GetSystemService(this, name);

        /// <summary>
        /// Whether the app holds a permission: always granted in the stand-in.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        /// <summary>
        /// Starts an activity.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            HostState.StartActivity(this, intent, -1, null);
        }

        /// <summary>
        /// Starts the activity of the given type.
        /// </summary>
        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// Starts (or sends a command to) a service.
        /// </summary>
        public virtual ComponentName StartService(Intent service) => HostState.StartService(service, false);

        /// <summary>
        /// Starts a service that will run in the foreground.
        /// </summary>
        public virtual ComponentName StartForegroundService(Intent service) => HostState.StartService(service, true);

        /// <summary>
        /// Stops a service.
        /// </summary>
        public virtual bool StopService(Intent service) => HostState.StopService(service);

        /// <summary>
        /// Sends a broadcast to registered receivers and the app's receivers whose filter matches.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            HostState.SendBroadcast(intent);
        }

        /// <summary>
        /// Registers a receiver for the broadcasts the filter matches.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            HostState.RegisterReceiver(this, receiver, filter);
            return null;
        }

        /// <summary>
        /// Unregisters a receiver; throws if it was not registered, as Android does.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            HostState.UnregisterReceiver(receiver);
        }
    }

    public partial class ContextWrapper
    {
        private Context baseContext;

        /// <summary>
        /// Creates a wrapper with no base yet.
        /// </summary>
        public ContextWrapper()
        {
        }

        /// <summary>
        /// Creates a wrapper around a context.
        /// </summary>
        public ContextWrapper(Context @base)
        {
            baseContext = @base;
        }

        /// <summary>
        /// Wraps a Java-side context (the stand-in has none).
        /// </summary>
        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The wrapped context.
        /// </summary>
        public Context BaseContext => baseContext;

        /// <summary>
        /// Sets the wrapped context once.
        /// </summary>
        protected virtual void AttachBaseContext(Context @base)
        {
            baseContext = @base;
        }

        internal void Attach(Context @base)
        {
            AttachBaseContext(@base);
        }
    }

    /// <summary>
    /// Access to content providers: the stand-in answers the phone's media store (images the host
    /// added with HostState.AddMediaImage) and nothing else.
    /// </summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        /// <summary>
        /// Queries a content URI: a media document URI gives its document_id; the images table
        /// gives _id and _data (the file path) of the rows whose _id is the selection argument.
        /// Null for other URIs.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return HostState.QueryMedia(uri?.ToString(), selection, selectionArgs);
        }

        /// <summary>
        /// Opens the content of a file URI, a FileProvider URI or a media store URI; null if it
        /// names no file.
        /// </summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            var path = HostState.FilePathOf(uri?.ToString());
            return path != null && System.IO.File.Exists(path) ? System.IO.File.OpenRead(path) : null;
        }
    }
}
