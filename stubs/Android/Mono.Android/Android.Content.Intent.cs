// Stand-in for Mono.Android's Android.Content.Intent, IntentFilter, ComponentName and ActivityFlags:
// an intent is a plain record of action, component, data, type, flags, categories and extras.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// A description of something to do: which component or action, with what data and extras.
    /// </summary>
    public partial class Intent : Java.Lang.Object, IParcelable
    {
        /// <summary>Action: show the data to the user.</summary>
        public const string ActionView = "android.intent.action.VIEW";
        /// <summary>Action: send data to someone else.</summary>
        public const string ActionSend = "android.intent.action.SEND";
        /// <summary>Action: dial the number in the data.</summary>
        public const string ActionDial = "android.intent.action.DIAL";
        /// <summary>Action: pick a piece of content.</summary>
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        /// <summary>Action: let the user choose an activity.</summary>
        public const string ActionChooser = "android.intent.action.CHOOSER";
        /// <summary>Broadcast: the screen went on.</summary>
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        /// <summary>Broadcast: the screen went off.</summary>
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        /// <summary>Broadcast: the time zone changed.</summary>
        public const string ActionTimezoneChanged = "android.intent.action.TIMEZONE_CHANGED";
        /// <summary>Broadcast: the time was set.</summary>
        public const string ActionTimeSet = "android.intent.action.TIME_SET";
        /// <summary>Broadcast: a new version of this app was installed.</summary>
        public const string ActionMyPackageReplaced = "android.intent.action.MY_PACKAGE_REPLACED";
        /// <summary>Broadcast: the phone finished booting.</summary>
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        /// <summary>Broadcast: ask the media scanner to add a file.</summary>
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        /// <summary>The default category.</summary>
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        /// <summary>Extra: e-mail addresses to send to.</summary>
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        /// <summary>Extra: e-mail addresses to copy.</summary>
        public const string ExtraCc = "android.intent.extra.CC";
        /// <summary>Extra: the subject line.</summary>
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        /// <summary>Extra: the text to send.</summary>
        public const string ExtraText = "android.intent.extra.TEXT";
        /// <summary>Extra: a URI of the content to send.</summary>
        public const string ExtraStream = "android.intent.extra.STREAM";
        /// <summary>Extra: the intent a chooser offers.</summary>
        public const string ExtraIntent = "android.intent.extra.INTENT";
        /// <summary>Extra: a chooser's title.</summary>
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly List<string> categories = new List<string>();

        /// <summary>
        /// Creates an empty intent.
        /// </summary>
        public Intent()
        {
        }

        /// <summary>
        /// Creates an intent for an action.
        /// </summary>
        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// Creates an intent for an action on some data.
        /// </summary>
        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// Creates an explicit intent for the given component class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        /// <summary>
        /// Copies another intent.
        /// </summary>
        public Intent(Intent o)
        {
            Action = o.Action;
            Component = o.Component;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            categories.AddRange(o.categories);
            if (o.Extras != null)
            {
                Extras = new Bundle(o.Extras);
            }
        }

        /// <summary>
        /// The action, e.g. ActionView.
        /// </summary>
        public virtual string Action { get; set; }

        /// <summary>
        /// The component the intent names explicitly, or null.
        /// </summary>
        public virtual ComponentName Component { get; set; }

        /// <summary>
        /// The data URI.
        /// </summary>
        public virtual Android.Net.Uri Data { get; set; }

        /// <summary>
        /// The MIME type.
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// The flags.
        /// </summary>
        public virtual ActivityFlags Flags { get; set; }

        /// <summary>
        /// The categories.
        /// </summary>
        public virtual ICollection<string> Categories => categories;

        /// <summary>
        /// The extras, or null if none were put.
        /// </summary>
        public virtual Bundle Extras { get; private set; }

        private Bundle Ensure()
        {
            if (Extras == null)
            {
                Extras = new Bundle();
            }
            return Extras;
        }

        private Intent Put(string name, object value)
        {
            Ensure().Set(name, value);
            return this;
        }

        /// <summary>Adds a string extra.</summary>
        public virtual Intent PutExtra(string name, string value) => Put(name, value);
        /// <summary>Adds a string array extra.</summary>
        public virtual Intent PutExtra(string name, string[] value) => Put(name, value);
        /// <summary>Adds a boolean extra.</summary>
        public virtual Intent PutExtra(string name, bool value) => Put(name, value);
        /// <summary>Adds an int extra.</summary>
        public virtual Intent PutExtra(string name, int value) => Put(name, value);
        /// <summary>Adds a long extra.</summary>
        public virtual Intent PutExtra(string name, long value) => Put(name, value);
        /// <summary>Adds a double extra.</summary>
        public virtual Intent PutExtra(string name, double value) => Put(name, value);
        /// <summary>Adds a parcelable extra (a URI, another intent…).</summary>
        public virtual Intent PutExtra(string name, IParcelable value) => Put(name, value);
        /// <summary>Adds a bundle extra.</summary>
        public virtual Intent PutExtra(string name, Bundle value) => Put(name, value);

        /// <summary>
        /// Adds a list of parcelables (e.g. scan results).
        /// </summary>
        public virtual Intent PutParcelableArrayListExtra(string name, System.Collections.IList value) => Put(name, value);

        /// <summary>
        /// Adds all extras of a bundle.
        /// </summary>
        public virtual Intent PutExtras(Bundle extras)
        {
            if (extras != null)
            {
                Ensure().PutAll(extras);
            }
            return this;
        }

        /// <summary>
        /// Adds all extras of another intent.
        /// </summary>
        public virtual Intent PutExtras(Intent src)
        {
            return PutExtras(src?.Extras);
        }

        /// <summary>A string extra, or null.</summary>
        public virtual string GetStringExtra(string name) => Extras?.GetString(name);
        /// <summary>A boolean extra, or the default.</summary>
        public virtual bool GetBooleanExtra(string name, bool defaultValue) => Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue);
        /// <summary>An int extra, or the default.</summary>
        public virtual int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);
        /// <summary>A list of parcelables, or null.</summary>
        public virtual System.Collections.IList GetParcelableArrayListExtra(string name) => Extras?.Get(name) as System.Collections.IList;

        /// <summary>
        /// Sets the action.
        /// </summary>
        public virtual Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// Sets the data URI (and clears the type).
        /// </summary>
        public virtual Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        /// <summary>
        /// Sets the MIME type (and clears the data).
        /// </summary>
        public virtual Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        /// <summary>
        /// Sets the data URI and the MIME type.
        /// </summary>
        public virtual Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        /// <summary>
        /// Replaces the flags.
        /// </summary>
        public virtual Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        /// <summary>
        /// Adds flags.
        /// </summary>
        public virtual Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>
        /// Adds a category.
        /// </summary>
        public virtual Intent AddCategory(string category)
        {
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
            return this;
        }

        /// <summary>
        /// The activity that would handle this intent: one of the app's own, or for actions the
        /// phone itself handles (viewing, sending, dialling…) a component of the phone; null if none.
        /// </summary>
        public virtual ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            var type = Android.StandIn.HostState.ResolveActivityType(this);
            if (type != null)
            {
                return new ComponentName(Android.StandIn.HostState.PackageName, type);
            }
            return Android.StandIn.HostState.HandlesExternally(this) ? new ComponentName("android", Action ?? "") : null;
        }

        /// <summary>
        /// Wraps an intent in a chooser that lets the user pick the activity.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>
        /// A short description for logs and the host console.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (Type != null)
            {
                parts.Add("typ=" + Type);
            }
            if (Component != null)
            {
                parts.Add("cmp=" + Component.ClassName);
            }
            if (Extras != null && Extras.Size() > 0)
            {
                parts.Add("extras=" + Extras);
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>
    /// Which broadcast actions a receiver wants.
    /// </summary>
    public partial class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        /// <summary>
        /// Creates an empty filter.
        /// </summary>
        public IntentFilter()
        {
        }

        /// <summary>
        /// Creates a filter for one action.
        /// </summary>
        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// Adds an action.
        /// </summary>
        public void AddAction(string action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// Whether the filter lists the action.
        /// </summary>
        public bool HasAction(string action)
        {
            return actions.Contains(action);
        }
    }

    /// <summary>
    /// Names a component (activity, service, receiver) of a package.
    /// </summary>
    public partial class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// Names a component by package and class name.
        /// </summary>
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        /// <summary>
        /// Names a component of this app by class name.
        /// </summary>
        public ComponentName(Context pkg, string cls) : this(Android.StandIn.HostState.PackageName, cls)
        {
        }

        /// <summary>
        /// Names a component of this app by its .NET type.
        /// </summary>
        public ComponentName(Context pkg, Type cls) : this(Android.StandIn.HostState.PackageName, cls.FullName)
        {
            ComponentType = cls;
        }

        /// <summary>
        /// Names a component of this app by its Java class.
        /// </summary>
        public ComponentName(Context pkg, Java.Lang.Class cls) : this(Android.StandIn.HostState.PackageName, cls.Name)
        {
        }

        internal ComponentName(string pkg, Type cls) : this(pkg, cls.FullName)
        {
            ComponentType = cls;
        }

        /// <summary>
        /// The package.
        /// </summary>
        public string PackageName { get; }

        /// <summary>
        /// The class name.
        /// </summary>
        public string ClassName { get; }

        /// <summary>
        /// The .NET type of the component when known.
        /// </summary>
        internal Type ComponentType { get; }
    }

    /// <summary>
    /// Flags of an intent that starts an activity.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        /// <summary>Grant read access to the data URI.</summary>
        GrantReadUriPermission = 0x1,
        /// <summary>Grant write access to the data URI.</summary>
        GrantWriteUriPermission = 0x2,
        /// <summary>No animation.</summary>
        NoAnimation = 0x10000,
        /// <summary>Clear the task before starting (with NewTask).</summary>
        ClearTask = 0x8000,
        /// <summary>Start in a new task.</summary>
        NewTask = 0x10000000,
        /// <summary>Don't keep the activity in the history.</summary>
        NoHistory = 0x40000000,
        /// <summary>Don't start the activity if it is already on top.</summary>
        SingleTop = 0x20000000,
        /// <summary>Close the activities above an existing instance.</summary>
        ClearTop = 0x4000000,
    }

    /// <summary>
    /// Thrown when no activity handles an intent.
    /// </summary>
    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// A URI can go into an intent as a parcelable extra (e.g. Intent.ExtraStream).
    /// </summary>
    public partial class Uri : IParcelable
    {
    }
}
