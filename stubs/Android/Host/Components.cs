// Stand-in for the phone's broadcast, service and notification managers: broadcasts reach the
// registered receivers and the app's [BroadcastReceiver] classes whose [IntentFilter] matches (on the
// UI thread); services are created once and sent their start commands; pending intents are sent as
// the app would have; notifications are recorded and can be tapped from the host console.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.StandIn
{
    public static partial class HostState
    {
        private sealed class Registration
        {
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
            public Context Context;
        }

        private static readonly List<Registration> receivers = new List<Registration>();
        private static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        private static readonly Dictionary<Service, int> foreground = new Dictionary<Service, int>();
        private static int startId;

        /// <summary>
        /// The pending intents the app holds (PendingIntent.Get* with NoCreate finds these).
        /// </summary>
        internal static List<PendingIntent> PendingIntents { get; } = new List<PendingIntent>();

        /// <summary>
        /// The notification channels created, by id.
        /// </summary>
        public static Dictionary<string, NotificationChannel> NotificationChannels { get; } = new Dictionary<string, NotificationChannel>();

        /// <summary>
        /// The broadcasts sent, oldest first (for the host console and tests).
        /// </summary>
        public static List<Intent> Broadcasts { get; } = new List<Intent>();

        /// <summary>
        /// The app's services that are running.
        /// </summary>
        public static IList<Service> Services
        {
            get
            {
                lock (services)
                {
                    return services.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Sends a broadcast (as the system or another app would): every registered receiver and
        /// every [BroadcastReceiver] of the app whose [IntentFilter] lists the action, or the one
        /// the intent names, gets OnReceive on the UI thread.
        /// </summary>
        public static void SendBroadcast(Intent intent)
        {
            lock (Broadcasts)
            {
                Broadcasts.Add(intent);
            }
            var explicitType = TypeOf(intent.Component);
            List<Registration> registered;
            lock (receivers)
            {
                registered = explicitType != null ? new List<Registration>() : receivers.Where(r => intent.Action != null && r.Filter.HasAction(intent.Action)).ToList();
            }
            IEnumerable<Type> declared = explicitType != null
                ? new[] { explicitType }
                : ComponentTypes<BroadcastReceiverAttribute>().Where(t => intent.Action != null && FilterActions(t).Contains(intent.Action));
            foreach (var r in registered)
            {
                var reg = r;
                Post(() =>
                {
                    bool still;
                    lock (receivers)
                    {
                        still = receivers.Contains(reg);
                    }
                    if (still)
                    {
                        reg.Receiver.OnReceive(reg.Context, new Intent(intent));
                    }
                });
            }
            foreach (var t in declared.ToList())
            {
                var type = t;
                Post(() =>
                {
                    var receiver = (BroadcastReceiver)CreateComponent(type);
                    receiver.OnReceive(EnsureApplication(), new Intent(intent));
                });
            }
        }

        /// <summary>
        /// Registers a receiver.
        /// </summary>
        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add(new Registration { Receiver = receiver, Filter = filter, Context = context });
            }
        }

        /// <summary>
        /// Unregisters a receiver; throws as Android does when it was not registered.
        /// </summary>
        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                {
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>
        /// Starts a service (creating it once) and sends it the intent: OnCreate and OnStartCommand
        /// run on the UI thread. Returns the service's component, or null if the app has no such
        /// service.
        /// </summary>
        internal static ComponentName StartService(Intent intent, bool foregroundService)
        {
            var type = TypeOf(intent.Component);
            if (type == null && intent.Action != null)
            {
                type = ComponentTypes<ServiceAttribute>().FirstOrDefault(t => FilterActions(t).Contains(intent.Action));
            }
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                return null;
            }
            var copy = new Intent(intent);
            Post(() =>
            {
                var service = EnsureService(type);
                service.OnStartCommand(copy, 0, ++startId);
            });
            return new ComponentName(PackageName, JavaName(type));
        }

        /// <summary>
        /// The app's service whose [IntentFilter] lists the action (e.g. the messaging service for
        /// "com.google.firebase.MESSAGING_EVENT"), created and OnCreate'd on the UI thread if it is
        /// not running; null if the app declares none.
        /// </summary>
        public static Service ServiceFor(string action)
        {
            var type = ComponentTypes<ServiceAttribute>().FirstOrDefault(t => FilterActions(t).Contains(action));
            return type == null ? null : Invoke(() => EnsureService(type));
        }

        private static Service EnsureService(Type type)
        {
            Service service;
            lock (services)
            {
                if (services.TryGetValue(type, out service))
                {
                    return service;
                }
                service = (Service)CreateComponent(type);
                service.Attach(EnsureApplication());
                service.Running = true;
                services[type] = service;
            }
            service.OnCreate();
            return service;
        }

        /// <summary>
        /// Stops the service an intent names.
        /// </summary>
        internal static bool StopService(Intent intent)
        {
            var type = TypeOf(intent.Component);
            Service service;
            lock (services)
            {
                if (type == null || !services.TryGetValue(type, out service))
                {
                    return false;
                }
            }
            StopService(service);
            return true;
        }

        /// <summary>
        /// Stops a running service: OnDestroy on the UI thread; its foreground notification goes.
        /// </summary>
        internal static void StopService(Service service)
        {
            lock (services)
            {
                if (!service.Running)
                {
                    return;
                }
                service.Running = false;
                services.Remove(service.GetType());
            }
            Post(() =>
            {
                StopForeground(service, true);
                service.OnDestroy();
            });
        }

        /// <summary>
        /// The running services for ActivityManager.GetRunningServices.
        /// </summary>
        internal static IList<ActivityManager.RunningServiceInfo> RunningServices(int max)
        {
            lock (services)
            {
                return services.Keys.Take(max).Select(t => new ActivityManager.RunningServiceInfo { Service = new ComponentName(PackageName, JavaName(t)) }).ToList();
            }
        }

        /// <summary>
        /// Makes a service a foreground service; its notification is shown.
        /// </summary>
        internal static void StartForeground(Service service, int id, Notification notification)
        {
            lock (foreground)
            {
                foreground[service] = id;
            }
            notification.Flags |= NotificationFlags.ForegroundService;
            Notify(id, notification);
        }

        /// <summary>
        /// Ends a service's foreground state, removing its notification if asked.
        /// </summary>
        internal static void StopForeground(Service service, bool remove)
        {
            int id;
            lock (foreground)
            {
                if (!foreground.TryGetValue(service, out id))
                {
                    return;
                }
                foreground.Remove(service);
            }
            if (remove)
            {
                CancelNotification(id);
            }
        }

        /// <summary>
        /// Sends a pending intent: starts its activity (new task), sends its broadcast or starts its
        /// service.
        /// </summary>
        internal static void SendPendingIntent(PendingIntent pi, Intent fillIn)
        {
            var intent = new Intent(pi.Intent);
            if (fillIn != null && !pi.Immutable)
            {
                intent.Action = intent.Action ?? fillIn.Action;
                intent.Data = intent.Data ?? fillIn.Data;
                intent.Type = intent.Type ?? fillIn.Type;
                intent.PutExtras(fillIn);
            }
            switch (pi.Kind)
            {
                case PendingKind.Activity:
                    if ((intent.Flags & ActivityFlags.NewTask) == 0)
                    {
                        intent.AddFlags(ActivityFlags.NewTask);
                    }
                    StartActivity(EnsureApplication(), intent, -1, null);
                    break;
                case PendingKind.Broadcast:
                    SendBroadcast(intent);
                    break;
                case PendingKind.Service:
                    StartService(intent, false);
                    break;
                case PendingKind.ForegroundService:
                    StartService(intent, true);
                    break;
            }
        }

        /// <summary>
        /// Posts a notification under an id, replacing the one there.
        /// </summary>
        internal static void Notify(int id, Notification notification)
        {
            lock (Notifications)
            {
                Notifications[id] = notification;
            }
        }

        /// <summary>
        /// Removes a notification.
        /// </summary>
        internal static void CancelNotification(int id)
        {
            lock (Notifications)
            {
                Notifications.Remove(id);
            }
        }

        /// <summary>
        /// Removes all notifications.
        /// </summary>
        internal static void CancelAllNotifications()
        {
            lock (Notifications)
            {
                Notifications.Clear();
            }
        }

        /// <summary>
        /// Taps a notification (action -1) or one of its action buttons: sends its pending intent;
        /// an auto-cancel notification tapped goes away. False if there is no such notification or
        /// action.
        /// </summary>
        public static bool TapNotification(int id, int action = -1)
        {
            Notification n;
            lock (Notifications)
            {
                if (!Notifications.TryGetValue(id, out n))
                {
                    return false;
                }
            }
            PendingIntent pi;
            if (action < 0)
            {
                pi = n.ContentIntent;
                if ((n.Flags & NotificationFlags.AutoCancel) != 0)
                {
                    CancelNotification(id);
                }
            }
            else
            {
                if (action >= n.Actions.Length)
                {
                    return false;
                }
                pi = n.Actions[action].ActionIntent;
            }
            pi?.Send();
            return pi != null;
        }
    }
}
