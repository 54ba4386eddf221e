// Stand-in for Mono.Android's Android.App (besides Activity, Dialog and notifications, which have
// their own files): Application, Service, IntentService, PendingIntent, AlarmManager,
// ActivityManager, KeyguardManager and the manifest attributes ([Application], [Activity],
// [Service], [IntentFilter]) that the stand-in host reads instead of AndroidManifest.xml.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Android.App
{
    public partial class Application
    {
        /// <summary>
        /// Creates the application object.
        /// </summary>
        public Application()
        {
        }

        /// <summary>
        /// Wraps a Java-side application (the stand-in has none).
        /// </summary>
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The application's context.
        /// </summary>
        public static Context Context => HostState.EnsureApplication();

        /// <summary>
        /// Called when the app's process starts, before any activity, service or receiver.
        /// </summary>
        public virtual void OnCreate()
        {
        }
    }

    /// <summary>
    /// What the system does with a started service when its process is killed.
    /// </summary>
    public enum StartCommandResult
    {
        /// <summary>Don't restart.</summary>
        NotSticky = 2,
        /// <summary>Restart with a null intent.</summary>
        Sticky = 1,
        /// <summary>Restart with the last intent.</summary>
        RedeliverIntent = 3,
    }

    /// <summary>
    /// How a start command is delivered.
    /// </summary>
    [Flags]
    public enum StartCommandFlags
    {
        /// <summary>The intent is delivered again.</summary>
        Redelivery = 1,
        /// <summary>The service is retried.</summary>
        Retry = 2,
    }

    public abstract partial class Service
    {
        /// <summary>
        /// Creates the service; the host attaches it to the application.
        /// </summary>
        protected Service()
        {
        }

        /// <summary>
        /// Whether the host has created and not yet destroyed the service.
        /// </summary>
        internal bool Running { get; set; }

        /// <summary>
        /// Called when the service is created.
        /// </summary>
        public virtual void OnCreate()
        {
        }

        /// <summary>
        /// Called for each StartService.
        /// </summary>
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Called when a client binds; null: the service can't be bound.
        /// </summary>
        public virtual IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Called when the service goes away.
        /// </summary>
        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Makes the service a foreground service with its notification shown.
        /// </summary>
        public void StartForeground(int id, Notification notification)
        {
            HostState.StartForeground(this, id, notification);
        }

        /// <summary>
        /// Makes the service a foreground service with its notification shown (with a type).
        /// </summary>
        public void StartForeground(int id, Notification notification, Android.Content.PM.ForegroundService foregroundServiceType)
        {
            StartForeground(id, notification);
        }

        /// <summary>
        /// Ends the foreground state; removes the notification if asked.
        /// </summary>
        public void StopForeground(bool removeNotification)
        {
            HostState.StopForeground(this, removeNotification);
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopSelf()
        {
            HostState.StopService(this);
        }
    }

    /// <summary>
    /// A service that handles each intent on a worker thread, one at a time, and stops when done.
    /// </summary>
    public abstract partial class IntentService : Service
    {
        private readonly object gate = new object();
        private readonly Queue<Intent> pending = new Queue<Intent>();
        private bool working;

        /// <summary>
        /// Creates the service.
        /// </summary>
        protected IntentService()
        {
        }

        /// <summary>
        /// Creates the service with a worker name.
        /// </summary>
        protected IntentService(string name)
        {
        }

        /// <summary>
        /// Handles one intent on the worker thread.
        /// </summary>
        protected abstract void OnHandleIntent(Intent intent);

        /// <summary>
        /// Queues the intent for the worker.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            lock (gate)
            {
                pending.Enqueue(intent);
                if (!working)
                {
                    working = true;
                    new Thread(Work) { IsBackground = true, Name = "IntentService" }.Start();
                }
            }
            return StartCommandResult.NotSticky;
        }

        private void Work()
        {
            while (true)
            {
                Intent intent;
                lock (gate)
                {
                    if (pending.Count == 0)
                    {
                        working = false;
                        break;
                    }
                    intent = pending.Dequeue();
                }
                try
                {
                    OnHandleIntent(intent);
                }
                catch (Exception e)
                {
                    HostState.ReportCrash(e);
                }
            }
            StopSelf();
        }
    }

    /// <summary>
    /// Flags of a PendingIntent.
    /// </summary>
    [Flags]
    public enum PendingIntentFlags
    {
        /// <summary>Only once.</summary>
        OneShot = 0x40000000,
        /// <summary>Return null if it doesn't exist yet.</summary>
        NoCreate = 0x20000000,
        /// <summary>Cancel an existing one first.</summary>
        CancelCurrent = 0x10000000,
        /// <summary>Keep an existing one but replace its extras.</summary>
        UpdateCurrent = 0x8000000,
        /// <summary>The intent can't be changed by the sender.</summary>
        Immutable = 0x4000000,
        /// <summary>The intent can be changed by the sender.</summary>
        Mutable = 0x2000000,
    }

    /// <summary>
    /// An intent handed to the system (alarms, notifications…) to be sent later on the app's behalf.
    /// Two pending intents are the same when their kind, request code and intent (action, data,
    /// type, component, categories; not extras) match.
    /// </summary>
    public sealed partial class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(PendingKind kind, int requestCode, Intent intent, bool immutable)
        {
            Kind = kind;
            RequestCode = requestCode;
            Intent = intent;
            Immutable = immutable;
        }

        internal PendingKind Kind { get; }

        internal int RequestCode { get; }

        internal Intent Intent { get; private set; }

        internal bool Cancelled { get; private set; }

        /// <summary>Whether a sender's fill-in intent is ignored (Immutable).</summary>
        internal bool Immutable { get; }

        /// <summary>
        /// A pending intent that starts an activity.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingKind.Activity, requestCode, intent, flags);

        /// <summary>
        /// A pending intent that sends a broadcast.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingKind.Broadcast, requestCode, intent, flags);

        /// <summary>
        /// A pending intent that starts a service.
        /// </summary>
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingKind.Service, requestCode, intent, flags);

        /// <summary>
        /// A pending intent that starts a foreground service.
        /// </summary>
        public static PendingIntent GetForegroundService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(PendingKind.ForegroundService, requestCode, intent, flags);

        private static PendingIntent Get(PendingKind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (HostState.PendingIntents)
            {
                var existing = HostState.PendingIntents.Find(p => p.Kind == kind && p.RequestCode == requestCode && HostState.FilterEquals(p.Intent, intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancel();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        existing.Intent = new Intent(intent);
                    }
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                var created = new PendingIntent(kind, requestCode, new Intent(intent), (flags & PendingIntentFlags.Immutable) != 0);
                HostState.PendingIntents.Add(created);
                return created;
            }
        }

        /// <summary>
        /// Cancels the pending intent: it is forgotten and can no longer be sent.
        /// </summary>
        public void Cancel()
        {
            lock (HostState.PendingIntents)
            {
                Cancelled = true;
                HostState.PendingIntents.Remove(this);
            }
        }

        /// <summary>
        /// Sends the intent as the app would have (a cancelled one sends nothing).
        /// </summary>
        public void Send()
        {
            if (!Cancelled)
            {
                HostState.SendPendingIntent(this, null);
            }
        }

        /// <summary>
        /// Sends the intent with the extras (and unset fields) of fillInIntent merged in, as the
        /// system does for results it delivers through a pending intent; an immutable one is sent
        /// as it is.
        /// </summary>
        public void Send(Context context, int code, Intent fillInIntent)
        {
            if (!Cancelled)
            {
                HostState.SendPendingIntent(this, fillInIntent);
            }
        }
    }

    /// <summary>
    /// What a pending intent does when sent.
    /// </summary>
    internal enum PendingKind
    {
        Activity,
        Broadcast,
        Service,
        ForegroundService,
    }

    /// <summary>
    /// Kinds of alarm clock.
    /// </summary>
    public enum AlarmType
    {
        /// <summary>Wall clock time, wakes the phone.</summary>
        RtcWakeup = 0,
        /// <summary>Wall clock time.</summary>
        Rtc = 1,
        /// <summary>Time since boot, wakes the phone.</summary>
        ElapsedRealtimeWakeup = 2,
        /// <summary>Time since boot.</summary>
        ElapsedRealtime = 3,
    }

    /// <summary>
    /// Sends pending intents at set times; alarms live outside the app's process.
    /// </summary>
    public partial class AlarmManager : Java.Lang.Object
    {
        /// <summary>A day in milliseconds.</summary>
        public const long IntervalDay = 86400000L;

        internal AlarmManager()
        {
        }

        /// <summary>Sets an exact alarm.</summary>
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => HostState.SetAlarm(type, triggerAtMillis, 0, operation);
        /// <summary>Sets an exact alarm that also fires while the phone idles.</summary>
        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) => HostState.SetAlarm(type, triggerAtMillis, 0, operation);
        /// <summary>Sets a repeating alarm.</summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => HostState.SetAlarm(type, triggerAtMillis, intervalMillis, operation);
        /// <summary>Sets a repeating alarm whose time may drift.</summary>
        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => HostState.SetAlarm(type, triggerAtMillis, intervalMillis, operation);
        /// <summary>Cancels the alarms of this pending intent.</summary>
        public void Cancel(PendingIntent operation) => HostState.CancelAlarm(operation);
    }

    /// <summary>
    /// Information about the app's running components.
    /// </summary>
    public partial class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        /// <summary>
        /// A running service.
        /// </summary>
        public partial class RunningServiceInfo : Java.Lang.Object
        {
            /// <summary>
            /// The service's component.
            /// </summary>
            public ComponentName Service { get; set; }
        }

        /// <summary>
        /// The services running now (the app's own; the stand-in runs no others).
        /// </summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) => HostState.RunningServices(maxNum);
    }

    /// <summary>
    /// The lock screen.
    /// </summary>
    public partial class KeyguardManager : Java.Lang.Object
    {
        internal KeyguardManager()
        {
        }
    }

    /// <summary>
    /// Declares the app's Application class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute
    {
    }

    /// <summary>
    /// Declares an activity (the manifest entry).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        /// <summary>The title.</summary>
        public string Label { get; set; }
        /// <summary>The Java class name.</summary>
        public string Name { get; set; }
        /// <summary>Whether other apps may start it.</summary>
        public bool Exported { get; set; }
        /// <summary>Whether it is the launcher's entry.</summary>
        public bool MainLauncher { get; set; }
        /// <summary>Whether it leaves no trace in the history.</summary>
        public bool NoHistory { get; set; }
        /// <summary>The theme.</summary>
        public string Theme { get; set; }
        /// <summary>The screen orientation.</summary>
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        /// <summary>The configuration changes it handles itself.</summary>
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        /// <summary>How the soft keyboard affects it.</summary>
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    /// <summary>
    /// Declares a service (the manifest entry).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
        /// <summary>The Java class name.</summary>
        public string Name { get; set; }
        /// <summary>Whether other apps may start it.</summary>
        public bool Exported { get; set; }
        /// <summary>The permission a caller needs.</summary>
        public string Permission { get; set; }
        /// <summary>The foreground service type.</summary>
        public Android.Content.PM.ForegroundService ForegroundServiceType { get; set; }
    }

    /// <summary>
    /// Declares the actions a component answers to (the manifest's intent-filter).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// Creates a filter for the actions.
        /// </summary>
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        /// <summary>The actions.</summary>
        public string[] Actions { get; }
        /// <summary>The categories.</summary>
        public string[] Categories { get; set; }
    }
}
