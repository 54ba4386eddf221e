/*
 * Gathers the settings for one Android notification, such as icons, id, texts, sound, defaults,
 * tap intent, action buttons and lock-screen visibility, into a single object.
 * LockscreenVisibility starts as Public. Every other property keeps its type's default until set,
 * so Actions is null rather than empty.
 */
using Android.App;
using Android.Graphics;
using AndroidX.Core.App;
using System.Collections.Generic;

namespace quabeRa
{
    public class NotificationEntity
    {
        public int SmallIcon { get; set; }
        public Bitmap LargeIcon { get; set; }
        public int Id { get; set; }
        public bool IsOnGoing { get; set; }
        public string BigText { get; set; }
        public string ContentTitle { get; set; }
        public bool IsAutoCancel { get; set; }
        public string ContentText { get; set; }
        public NotificationDefaults NotificationDefaults { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string Sound { get; set; }
        public List<NotificationCompat.Action> Actions { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; } = NotificationVisibility.Public;

        public string TickerText { get; set; }
    }
}
