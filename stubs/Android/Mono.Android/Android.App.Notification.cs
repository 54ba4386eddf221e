// Stand-in for Mono.Android's notifications: Android.App.Notification, NotificationChannel,
// NotificationManager and their enums. A notification keeps its title, text, channel, content
// intent and actions; Notify records it in HostState.Notifications, where the host console shows it
// and can tap it or one of its actions (HostState.TapNotification).
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.App
{
    public partial class Notification
    {
        /// <summary>Extras key of the title.</summary>
        public const string ExtraTitle = "android.title";
        /// <summary>Extras key of the text.</summary>
        public const string ExtraText = "android.text";
        /// <summary>Extras key of the big text.</summary>
        public const string ExtraBigText = "android.bigText";

        /// <summary>
        /// Creates an empty notification (the builders fill it).
        /// </summary>
        public Notification()
        {
        }

        /// <summary>The channel it is posted on.</summary>
        public string ChannelId { get; internal set; }
        /// <summary>Title, text and big text.</summary>
        public Android.OS.Bundle Extras { get; } = new Android.OS.Bundle();
        /// <summary>What a tap on the notification sends.</summary>
        public PendingIntent ContentIntent { get; set; }
        /// <summary>The action buttons.</summary>
        public Action[] Actions { get; internal set; } = new Action[0];
        /// <summary>The flags (ongoing, auto-cancel…).</summary>
        public NotificationFlags Flags { get; set; }
        /// <summary>When it happened, in milliseconds since 1970.</summary>
        public long When { get; set; }
        /// <summary>The small icon's resource id.</summary>
        public int Icon { get; set; }

        /// <summary>
        /// An action button of a notification.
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
        }

        /// <summary>
        /// The title, text and actions for the host console.
        /// </summary>
        public override string ToString()
        {
            var text = Extras.GetString(ExtraTitle) + ": " + (Extras.GetString(ExtraBigText) ?? Extras.GetString(ExtraText));
            foreach (var a in Actions)
            {
                text += " [" + a.Title + "]";
            }
            return text;
        }
    }

    /// <summary>
    /// Flags of a notification.
    /// </summary>
    [Flags]
    public enum NotificationFlags
    {
        /// <summary>No flags.</summary>
        None = 0,
        /// <summary>An ongoing event (not dismissible).</summary>
        OngoingEvent = 0x2,
        /// <summary>Cancelled when tapped.</summary>
        AutoCancel = 0x10,
        /// <summary>Of a foreground service.</summary>
        ForegroundService = 0x40,
    }

    /// <summary>
    /// Which default sound, vibration and lights a notification uses.
    /// </summary>
    [Flags]
    public enum NotificationDefaults
    {
        /// <summary>The default sound.</summary>
        Sound = 1,
        /// <summary>The default vibration.</summary>
        Vibrate = 2,
        /// <summary>The default lights.</summary>
        Lights = 4,
        /// <summary>All defaults.</summary>
        All = -1,
    }

    /// <summary>
    /// How much a channel interrupts.
    /// </summary>
    public enum NotificationImportance
    {
        /// <summary>None.</summary>
        None = 0,
        /// <summary>Minimal.</summary>
        Min = 1,
        /// <summary>Low: no sound.</summary>
        Low = 2,
        /// <summary>Default: sound.</summary>
        Default = 3,
        /// <summary>High: sound and pop-up.</summary>
        High = 4,
        /// <summary>Maximal.</summary>
        Max = 5,
    }

    /// <summary>
    /// How much of a notification shows on the lock screen.
    /// </summary>
    public enum NotificationVisibility
    {
        /// <summary>Nothing.</summary>
        Secret = -1,
        /// <summary>A redacted form.</summary>
        Private = 0,
        /// <summary>Everything.</summary>
        Public = 1,
    }

    /// <summary>
    /// A category of notifications the user can tune.
    /// </summary>
    public partial class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// Creates a channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        /// <summary>The id.</summary>
        public string Id { get; }
        /// <summary>The user-visible name.</summary>
        public string Name { get; }
        /// <summary>The importance.</summary>
        public NotificationImportance Importance { get; set; }
        /// <summary>The lock screen visibility.</summary>
        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    /// <summary>
    /// Posts and cancels the app's notifications.
    /// </summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        /// <summary>
        /// Creates (or updates) a channel.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (HostState.NotificationChannels)
            {
                HostState.NotificationChannels[channel.Id] = channel;
            }
        }

        /// <summary>
        /// Posts a notification, replacing the one with the same id.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            HostState.Notify(id, notification);
        }

        /// <summary>
        /// Removes a notification.
        /// </summary>
        public void Cancel(int id)
        {
            HostState.CancelNotification(id);
        }

        /// <summary>
        /// Removes all the app's notifications.
        /// </summary>
        public void CancelAll()
        {
            HostState.CancelAllNotifications();
        }
    }
}
