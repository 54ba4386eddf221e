// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.App: ComponentActivity (the lifecycle-owning
// activity), ActivityCompat (permissions are granted), NotificationCompat and its builder,
// NotificationManagerCompat, and JobIntentService (work run on a worker thread).
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.StandIn;
using AndroidX.Lifecycle;

namespace AndroidX.Core.App
{
    /// <summary>
    /// An activity with a lifecycle.
    /// </summary>
    public partial class ComponentActivity : global::Android.App.Activity, ILifecycleOwner
    {
        private readonly StandInLifecycle lifecycle = new StandInLifecycle();

        /// <summary>
        /// Creates the activity.
        /// </summary>
        public ComponentActivity()
        {
        }

        /// <summary>
        /// The activity's lifecycle.
        /// </summary>
        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle;

        internal override void DispatchFragments(ActivityState state)
        {
            lifecycle.MoveTo(state == ActivityState.Destroyed ? 0 : (int)state);
        }
    }

    /// <summary>
    /// Activity helpers that work on every Android version.
    /// </summary>
    public partial class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>
        /// Asks for permissions: all are granted and OnRequestPermissionsResult is called on the UI
        /// thread.
        /// </summary>
        public static void RequestPermissions(global::Android.App.Activity activity, string[] permissions, int requestCode)
        {
            HostState.GrantPermissions(activity, permissions, requestCode);
        }

        /// <summary>
        /// Whether to explain a permission: never, as all are granted.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(global::Android.App.Activity activity, string permission)
        {
            return false;
        }
    }

    /// <summary>
    /// Notification helpers that work on every Android version.
    /// </summary>
    public partial class NotificationCompat : Java.Lang.Object
    {
        /// <summary>Visibility: everything shows on the lock screen.</summary>
        public const int VisibilityPublic = 1;
        /// <summary>Priority: highest.</summary>
        public const int PriorityMax = 2;

        /// <summary>
        /// A notification style.
        /// </summary>
        public abstract partial class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification n);
        }

        /// <summary>
        /// A style with a long text.
        /// </summary>
        public partial class BigTextStyle : Style
        {
            private string text;

            /// <summary>
            /// Sets the long text.
            /// </summary>
            public BigTextStyle BigText(string cs)
            {
                text = cs;
                return this;
            }

            internal override void Apply(Notification n)
            {
                n.Extras.PutString(Notification.ExtraBigText, text);
            }
        }

        /// <summary>
        /// An action button.
        /// </summary>
        public partial class Action : Java.Lang.Object
        {
            /// <summary>
            /// Creates an action.
            /// </summary>
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            /// <summary>The icon's resource id.</summary>
            public int Icon { get; }
            /// <summary>The button's text.</summary>
            public string Title { get; }
            /// <summary>What the button sends.</summary>
            public PendingIntent ActionIntent { get; }

            /// <summary>
            /// Builds an action.
            /// </summary>
            public partial class Builder : Java.Lang.Object
            {
                private readonly int icon;
                private readonly string title;
                private readonly PendingIntent intent;

                /// <summary>
                /// Starts an action.
                /// </summary>
                public Builder(int icon, string title, PendingIntent intent)
                {
                    this.icon = icon;
                    this.title = title;
                    this.intent = intent;
                }

                /// <summary>
                /// Builds the action.
                /// </summary>
                public Action Build() => new Action(icon, title, intent);
            }
        }

        /// <summary>
        /// Builds a notification.
        /// </summary>
        public partial class Builder : Java.Lang.Object
        {
            private readonly List<Action> actions = new List<Action>();
            private string channelId;
            private string title;
            private string text;
            private int icon;
            private bool autoCancel;
            private bool ongoing;
            private long when;
            private PendingIntent contentIntent;
            private Style style;

            /// <summary>
            /// Starts a notification on a channel.
            /// </summary>
            public Builder(Context context, string channelId)
            {
                this.channelId = channelId;
                when = Java.Lang.JavaSystem.CurrentTimeMillis();
            }

            /// <summary>Sets the title.</summary>
            public Builder SetContentTitle(string title)
            {
                this.title = title;
                return this;
            }

            /// <summary>Sets the text.</summary>
            public Builder SetContentText(string text)
            {
                this.text = text;
                return this;
            }

            /// <summary>Sets the small icon.</summary>
            public Builder SetSmallIcon(int icon)
            {
                this.icon = icon;
                return this;
            }

            /// <summary>Sets the large icon.</summary>
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => this;

            /// <summary>Sets the accent colour.</summary>
            public Builder SetColor(int argb) => this;

            /// <summary>Sets the style.</summary>
            public Builder SetStyle(Style style)
            {
                this.style = style;
                return this;
            }

            /// <summary>Adds an action button.</summary>
            public Builder AddAction(Action action)
            {
                actions.Add(action);
                return this;
            }

            /// <summary>Sets the channel.</summary>
            public Builder SetChannelId(string channelId)
            {
                this.channelId = channelId;
                return this;
            }

            /// <summary>Sets whether a tap removes it.</summary>
            public Builder SetAutoCancel(bool autoCancel)
            {
                this.autoCancel = autoCancel;
                return this;
            }

            /// <summary>Sets whether it is ongoing.</summary>
            public Builder SetOngoing(bool ongoing)
            {
                this.ongoing = ongoing;
                return this;
            }

            /// <summary>Sets the priority (older Android versions).</summary>
            public Builder SetPriority(int pri) => this;

            /// <summary>Sets the default sound, vibration and lights.</summary>
            public Builder SetDefaults(int defaults) => this;

            /// <summary>Sets the lock screen visibility.</summary>
            public Builder SetVisibility(int visibility) => this;

            /// <summary>Sets the ticker text.</summary>
            public Builder SetTicker(string tickerText) => this;

            /// <summary>Sets when it happened.</summary>
            public Builder SetWhen(long when)
            {
                this.when = when;
                return this;
            }

            /// <summary>Sets what a tap sends.</summary>
            public Builder SetContentIntent(PendingIntent intent)
            {
                contentIntent = intent;
                return this;
            }

            /// <summary>
            /// Builds the notification.
            /// </summary>
            public Notification Build()
            {
                var n = new Notification
                {
                    ChannelId = channelId,
                    ContentIntent = contentIntent,
                    Icon = icon,
                    When = when,
                    Flags = (autoCancel ? NotificationFlags.AutoCancel : 0) | (ongoing ? NotificationFlags.OngoingEvent : 0),
                };
                n.Extras.PutString(Notification.ExtraTitle, title);
                n.Extras.PutString(Notification.ExtraText, text);
                style?.Apply(n);
                n.Actions = actions.ConvertAll(a => new Notification.Action(a.Icon, a.Title, a.ActionIntent)).ToArray();
                return n;
            }
        }
    }

    /// <summary>
    /// Posts and cancels notifications on every Android version.
    /// </summary>
    public sealed partial class NotificationManagerCompat : Java.Lang.Object
    {
        private NotificationManagerCompat()
        {
        }

        /// <summary>
        /// The manager for a context.
        /// </summary>
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>Posts a notification.</summary>
        public void Notify(int id, Notification notification) => HostState.Notify(id, notification);

        /// <summary>Removes a notification.</summary>
        public void Cancel(int id) => HostState.CancelNotification(id);

        /// <summary>Removes all the app's notifications.</summary>
        public void CancelAll() => HostState.CancelAllNotifications();
    }

    /// <summary>
    /// A service whose queued work runs on a worker thread, one item at a time.
    /// </summary>
    public abstract partial class JobIntentService : Service
    {
        private static readonly Dictionary<Type, JobIntentService> Running = new Dictionary<Type, JobIntentService>();
        private readonly Queue<Intent> work = new Queue<Intent>();
        private bool busy;

        /// <summary>
        /// Creates the service.
        /// </summary>
        protected JobIntentService()
        {
        }

        /// <summary>
        /// Handles one piece of work on the worker thread.
        /// </summary>
        protected abstract void OnHandleWork(Intent work);

        /// <summary>
        /// Queues work for the service of the given class.
        /// </summary>
        public static void EnqueueWork(Context context, Java.Lang.Class cls, int jobId, Intent work)
        {
            var type = HostState.FindComponentType(cls.Name) ?? throw new ArgumentException("Unknown service " + cls.Name);
            EnqueueWork(context, type, jobId, work);
        }

        /// <summary>
        /// Queues work for the service of the given type.
        /// </summary>
        public static void EnqueueWork(Context context, Type cls, int jobId, Intent work)
        {
            HostState.Post(() =>
            {
                JobIntentService service;
                lock (Running)
                {
                    if (!Running.TryGetValue(cls, out service))
                    {
                        service = (JobIntentService)HostState.CreateComponent(cls);
                        service.Attach(HostState.EnsureApplication());
                        service.OnCreate();
                        Running[cls] = service;
                    }
                }
                service.Enqueue(work);
            });
        }

        private void Enqueue(Intent intent)
        {
            lock (work)
            {
                work.Enqueue(intent);
                if (busy)
                {
                    return;
                }
                busy = true;
            }
            new Thread(Work) { IsBackground = true, Name = "JobIntentService" }.Start();
        }

        private void Work()
        {
            while (true)
            {
                Intent next;
                lock (work)
                {
                    if (work.Count == 0)
                    {
                        busy = false;
                        break;
                    }
                    next = work.Dequeue();
                }
                try
                {
                    OnHandleWork(next);
                }
                catch (Exception e)
                {
                    HostState.ReportCrash(e);
                }
            }
            HostState.Post(() =>
            {
                lock (work)
                {
                    if (busy || work.Count > 0)
                    {
                        return;
                    }
                }
                lock (Running)
                {
                    Running.Remove(GetType());
                }
                OnDestroy();
            });
        }
    }
}
