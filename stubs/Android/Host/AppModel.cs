// Stand-in for the phone's package manager and process start-up: what the app declares (its
// [Application], [Activity], [Service] and [BroadcastReceiver] classes with their [IntentFilter]s,
// read from the app assembly as the build would write them into AndroidManifest.xml), the package's
// name, version and meta-data (from quabeRa's Properties/AndroidManifest.xml when there is one), the
// phone's make and version, and the app's process (its Application object and system services).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.StandIn
{
    public static partial class HostState
    {
        private static readonly object processGate = new object();
        private static Application application;
        private static PackageInfo packageInfo;
        private static Android.Content.Res.Resources resources;
        private static Android.Content.Res.AssetManager assets;
        private static readonly PackageManager packageManager = new StandInPackageManager();
        private static readonly ContentResolver contentResolver = new ContentResolver();
        private static readonly Dictionary<string, Java.Lang.Object> serviceInstances = new Dictionary<string, Java.Lang.Object>();

        /// <summary>
        /// The app's assembly (where its activities, services and receivers are declared).
        /// </summary>
        public static Assembly AppAssembly { get; set; }

        /// <summary>
        /// The app's AndroidManifest.xml; read for the package name, version and meta-data when it
        /// exists.
        /// </summary>
        public static string ManifestPath { get; set; }

        /// <summary>The phone's model.</summary>
        public static string DeviceModel { get; set; } = "Stand-in Phone";
        /// <summary>The phone's brand.</summary>
        public static string DeviceBrand { get; set; } = "standin";
        /// <summary>The phone's manufacturer.</summary>
        public static string DeviceManufacturer { get; set; } = "Stand-in";
        /// <summary>The Android API level the phone runs.</summary>
        public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
        /// <summary>The Android version string.</summary>
        public static string SdkRelease { get; set; } = "14";
        /// <summary>Whether battery saver is on.</summary>
        public static bool PowerSaveMode { get; set; }
        /// <summary>The phone's features (PackageManager.HasSystemFeature).</summary>
        public static HashSet<string> SystemFeatures { get; } = new HashSet<string> { PackageManager.FeatureBluetoothLe };
        /// <summary>Other packages installed on the phone, by name, with their version names.</summary>
        public static Dictionary<string, string> InstalledPackages { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Makers of the system services by name (Context.GetSystemService), made once per
        /// process; names not here are asked of GetDeviceService (Bluetooth, location, sensors…).
        /// </summary>
        public static Dictionary<string, Func<Context, Java.Lang.Object>> SystemServices { get; } = new Dictionary<string, Func<Context, Java.Lang.Object>>
        {
            [Context.LayoutInflaterService] = c => Android.Views.LayoutInflater.From(c),
            [Context.InputMethodService] = c => Android.Views.InputMethods.InputMethodManager.Instance,
            [Context.AudioService] = c => new Android.Media.AudioManager(),
            [Context.NotificationService] = c => new NotificationManager(),
            [Context.AlarmService] = c => new AlarmManager(),
            [Context.JobSchedulerService] = c => new Android.App.Job.StandInJobScheduler(),
            [Context.PowerService] = c => new PowerManager(),
            [Context.ActivityService] = c => new ActivityManager(),
            [Context.KeyguardService] = c => new KeyguardManager(),
            [Context.VibratorService] = c => new Vibrator(),
        };

        /// <summary>
        /// Vibrations made, in milliseconds, oldest first.
        /// </summary>
        public static List<long> Vibrations { get; } = new List<long>();

        /// <summary>
        /// The app's Application object, or null before the process started.
        /// </summary>
        public static Application Application => application;

        /// <summary>
        /// The app's package name: the manifest's, else the app assembly's name in lower case.
        /// </summary>
        public static string PackageName => LoadPackageInfo().PackageName;

        /// <summary>
        /// The package manager.
        /// </summary>
        internal static PackageManager PackageManager => packageManager;

        /// <summary>
        /// The content resolver.
        /// </summary>
        internal static ContentResolver ContentResolver => contentResolver;

        /// <summary>
        /// The app's resources (Android.Content.Res.Resources, made once with its parameterless
        /// constructor unless set).
        /// </summary>
        public static Android.Content.Res.Resources Resources
        {
            get => resources ?? (resources = (Android.Content.Res.Resources)Activator.CreateInstance(typeof(Android.Content.Res.Resources), true));
            set => resources = value;
        }

        /// <summary>
        /// The app's assets (Android.Content.Res.AssetManager, made once with its parameterless
        /// constructor unless set).
        /// </summary>
        public static Android.Content.Res.AssetManager Assets
        {
            get => assets ?? (assets = (Android.Content.Res.AssetManager)Activator.CreateInstance(typeof(Android.Content.Res.AssetManager), true));
            set => assets = value;
        }

        /// <summary>
        /// Makes an options menu for an activity (set by the views area; null: no menus).
        /// </summary>
        public static Func<Context, Android.Views.IMenu> MenuFactory { get; set; }

        /// <summary>
        /// Starts the app's process: loads the app assembly's declarations, creates its
        /// [Application] class (or a plain Application) and runs its OnCreate on the UI thread.
        /// </summary>
        public static Application StartApplication(Assembly appAssembly)
        {
            AppAssembly = appAssembly;
            appTypes = null;
            // As on Android, Environment.SpecialFolder.Personal (MyDocuments) is the app's files
            // folder; .NET on Linux takes it from XDG_DOCUMENTS_DIR.
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", AppFolder("files"));
            packageInfo = null;
            lock (processGate)
            {
                var type = ComponentTypes<ApplicationAttribute>().FirstOrDefault() ?? typeof(Application);
                if (application != null && application.GetType() != type)
                {
                    application = null;
                }
            }
            return EnsureApplication();
        }

        /// <summary>
        /// The app's Application, creating it (and running OnCreate on the UI thread) if the
        /// process is not running.
        /// </summary>
        internal static Application EnsureApplication()
        {
            Application app;
            bool created = false;
            lock (processGate)
            {
                if (application == null)
                {
                    var type = ComponentTypes<ApplicationAttribute>().FirstOrDefault() ?? typeof(Application);
                    application = (Application)CreateComponent(type);
                    created = true;
                }
                app = application;
            }
            if (created)
            {
                Run(app.OnCreate);
            }
            return app;
        }

        /// <summary>
        /// Creates a component through its parameterless constructor, or else the
        /// (IntPtr, JniHandleOwnership) one that Xamarin components declare.
        /// </summary>
        internal static object CreateComponent(Type type)
        {
            var plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (plain != null)
            {
                return plain.Invoke(null);
            }
            var jni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
            if (jni != null)
            {
                return jni.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer });
            }
            throw new MissingMethodException(type.FullName + " has no constructor the host can call");
        }

        /// <summary>
        /// The app's classes that carry the attribute.
        /// </summary>
        internal static IEnumerable<Type> ComponentTypes<TAttribute>() where TAttribute : Attribute
        {
            if (AppAssembly == null)
            {
                return Enumerable.Empty<Type>();
            }
            return AppTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(TAttribute), false));
        }

        private static Type[] appTypes;

        private static Type[] AppTypes()
        {
            if (appTypes == null)
            {
                try
                {
                    appTypes = AppAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    appTypes = e.Types.Where(t => t != null).ToArray();
                }
            }
            return appTypes;
        }

        /// <summary>
        /// The name the manifest gives a component: its attribute's Name, else its full .NET name.
        /// </summary>
        internal static string JavaName(Type type)
        {
            string name = type.GetCustomAttribute<ServiceAttribute>()?.Name
                ?? type.GetCustomAttribute<ActivityAttribute>()?.Name
                ?? type.GetCustomAttribute<BroadcastReceiverAttribute>()?.Name;
            return name ?? type.FullName;
        }

        /// <summary>
        /// The app's component type of a class name: a manifest name, a full .NET name, a Java-style
        /// name (lower-case namespace) or a plain class name; null if none.
        /// </summary>
        public static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name) || AppAssembly == null)
            {
                return null;
            }
            var types = AppTypes().Where(t => t.IsClass).ToArray();
            return types.FirstOrDefault(t => JavaName(t) == name)
                ?? types.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                ?? types.FirstOrDefault(t => t.Name == name || name.EndsWith("." + t.Name, StringComparison.Ordinal));
        }

        /// <summary>
        /// The type a component name stands for.
        /// </summary>
        internal static Type TypeOf(ComponentName component)
        {
            if (component == null)
            {
                return null;
            }
            return component.ComponentType ?? FindComponentType(component.ClassName);
        }

        /// <summary>
        /// The actions a component's [IntentFilter]s list.
        /// </summary>
        internal static IEnumerable<string> FilterActions(Type type)
        {
            return type.GetCustomAttributes<IntentFilterAttribute>(false).SelectMany(f => f.Actions ?? new string[0]);
        }

        /// <summary>
        /// Whether two intents are the same for PendingIntent (action, data, type, component,
        /// categories; extras aside).
        /// </summary>
        internal static bool FilterEquals(Intent a, Intent b)
        {
            return a.Action == b.Action
                && Equals(a.Data?.ToString(), b.Data?.ToString())
                && a.Type == b.Type
                && Equals(a.Component?.ClassName, b.Component?.ClassName)
                && a.Categories.OrderBy(c => c).SequenceEqual(b.Categories.OrderBy(c => c));
        }

        /// <summary>
        /// A system service by name, or null if the phone has none of that name.
        /// </summary>
        internal static Java.Lang.Object GetSystemService(Context context, string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (serviceInstances)
            {
                if (serviceInstances.TryGetValue(name, out var made))
                {
                    return made;
                }
                if (SystemServices.TryGetValue(name, out var maker))
                {
                    made = maker(context);
                }
                else
                {
                    made = GetDeviceService(name) as Java.Lang.Object;
                }
                if (made == null)
                {
                    return null;
                }
                serviceInstances[name] = made;
                return made;
            }
        }

        /// <summary>
        /// A folder of the app's data folder, created if needed.
        /// </summary>
        public static string AppFolder(string relative)
        {
            var path = Path.Combine(DataDir, relative);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The package info of the app or of another installed package; null if not installed.
        /// </summary>
        internal static PackageInfo GetPackageInfo(string packageName)
        {
            var own = LoadPackageInfo();
            if (packageName == own.PackageName)
            {
                return own;
            }
            if (packageName != null && InstalledPackages.TryGetValue(packageName, out var version))
            {
                return new PackageInfo
                {
                    PackageName = packageName,
                    VersionName = version,
                    ApplicationInfo = new ApplicationInfo { PackageName = packageName, Name = packageName, MetaData = new Bundle() },
                };
            }
            return null;
        }

        private static PackageInfo LoadPackageInfo()
        {
            if (packageInfo != null)
            {
                return packageInfo;
            }
            var meta = new Bundle();
            string package = AppAssembly?.GetName().Name?.ToLowerInvariant() ?? "app";
            string versionName = AppAssembly?.GetName().Version?.ToString(3) ?? "1.0";
            long versionCode = 1;
            var path = ManifestPath ?? Path.Combine(Path.GetDirectoryName(ResourcesDir.TrimEnd(Path.DirectorySeparatorChar)) ?? ".", "Properties", "AndroidManifest.xml");
            if (File.Exists(path))
            {
                XNamespace android = "http://schemas.android.com/apk/res/android";
                var root = XDocument.Load(path).Root;
                package = (string)root.Attribute("package") ?? package;
                versionName = (string)root.Attribute(android + "versionName") ?? versionName;
                long.TryParse((string)root.Attribute(android + "versionCode"), out versionCode);
                foreach (var m in root.Descendants("meta-data"))
                {
                    var name = (string)m.Attribute(android + "name");
                    if (name != null)
                    {
                        meta.PutString(name, (string)m.Attribute(android + "value"));
                    }
                }
            }
            var installed = Java.Lang.JavaSystem.CurrentTimeMillis();
            packageInfo = new PackageInfo
            {
                PackageName = package,
                VersionName = versionName,
                LongVersionCode = versionCode,
                FirstInstallTime = installed,
                LastUpdateTime = installed,
                ApplicationInfo = new ApplicationInfo { PackageName = package, Name = package, MetaData = meta },
            };
            return packageInfo;
        }

        /// <summary>
        /// Makes a window for an activity or dialog (Android.Views.Window, through a constructor
        /// taking the context or none).
        /// </summary>
        internal static Android.Views.Window CreateWindow(Context context)
        {
            var type = typeof(Android.Views.Window);
            var withContext = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context) }, null);
            if (withContext != null)
            {
                return (Android.Views.Window)withContext.Invoke(new object[] { context });
            }
            return (Android.Views.Window)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Records a vibration.
        /// </summary>
        internal static void RecordVibration(long millis)
        {
            lock (Vibrations)
            {
                Vibrations.Add(millis);
            }
        }

        /// <summary>
        /// Grants the permissions asked for and calls the asker's OnRequestPermissionsResult on the
        /// UI thread (an Activity or an AndroidX Fragment).
        /// </summary>
        internal static void GrantPermissions(object asker, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => Permission.Granted).ToArray();
            Post(() =>
            {
                if (asker is Activity a)
                {
                    a.OnRequestPermissionsResult(requestCode, permissions, results);
                }
                else if (asker is AndroidX.Fragment.App.Fragment f)
                {
                    f.OnRequestPermissionsResult(requestCode, permissions, results);
                }
            });
        }

        /// <summary>
        /// Kills the app's process: its activities, services, receivers and queued UI work go
        /// without callbacks, as on a phone; alarms, jobs and notifications stay with the system.
        /// The process starts again (Application.OnCreate) when something next needs it.
        /// </summary>
        public static void KillProcess()
        {
            lock (processGate)
            {
                lock (Activities)
                {
                    foreach (var a in Activities)
                    {
                        a.State = ActivityState.Destroyed;
                    }
                    Activities.Clear();
                }
                ResetStartedActivities();
                lock (services)
                {
                    services.Clear();
                }
                lock (receivers)
                {
                    receivers.Clear();
                }
                lock (serviceInstances)
                {
                    serviceInstances.Clear();
                }
                Dialogs.Clear();
                Loop.Clear();
                application = null;
                ProcessKilled?.Invoke();
            }
        }

        /// <summary>
        /// Raised when the app kills its own process.
        /// </summary>
        public static event Action ProcessKilled;
    }
}
