/*
 * Builds and posts Android notifications from a NotificationEntity on two channels, a
 * high-importance one for app alerts and a low-importance one for service notifications. The
 * public methods check the context, call one of two private builders that fill a
 * NotificationCompat.Builder from the entity and, on API 26 and up, register the matching channel.
 * They then either return the built notification or post it through the NotificationManager handed
 * back by the builder. Any exception is caught, sent to DroidUtilities.LogAnalytics and turned
 * into a null result or a silent return. The same file holds a password transformation that shows
 * every character as one fixed mask character.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.Core.App;
using Java.Lang;
using quabeRa.Model;

namespace quabeRa.Helper
{
	/// <summary>
	/// Holds only the context given at construction. Every build, show and cancel goes through it,
	/// so a null context makes the create and show methods return early.
	/// </summary>
	public class NotificationHelper
	{
		// ---------------------------------------
		// Fields
		// ---------------------------------------
		private Context context;

		/// <summary>
		/// On API 26 and up, notifications are tied to these channel ids. Android keeps a channel's
		/// importance once it exists, so changing the importance in the channel factories below
		/// does not affect devices that already have the channel.
		/// </summary>
		private const string CHANNEL_ID = "com.galdarix.Presence.AppNotification";
		private const string CHANNEL_NAME = "App Notifications";

		private const string CHANNEL_ID_NOSOUND = "com.galdarix.Presence.kpSvcNotification";
		private const string CHANNEL_NAME_NOSOUND = "KP Service Notifications";

		/// <summary>
		/// A new Random is made on each read. Next(8999) gives 0 to 8998, so the id falls between
		/// 1000 and 9998, for example 0 gives 1000. Two reads can return the same id.
		/// </summary>
		private int NotificationId
		{
			get
			{
				var random = new System.Random();
				return random.Next(8999) + 1000;
			}
		}

		// ---------------------------------------
		// Private Methods
		// ---------------------------------------
		private int getNotificationIcon(NotificationCompat.Builder builder)
		{
			// Has a side effect: on API 21 and up it sets the accent colour on the builder it is
			// given, so it must be passed the builder being filled.
			if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
			{
				int notificationColor = 0xbb1a20;

				builder.SetColor(notificationColor);

				return Resource.Drawable.notification_template_icon_galdarix;
			}
			else
			{
				return Resource.Drawable.notification_template_icon;
			}
		}

		/// <summary>
		/// Creates the notification channel.
		/// </summary>
		/// <returns>The notification channel.</returns>
		/// <param name="notificationEntity">Notification entity.</param>
		private NotificationChannel createNotificationChannel(NotificationEntity notificationEntity)
		{
			// High importance lets the app channel make sound and pop up. Private lockscreen
			// visibility hides the content on a secure lock screen.
			NotificationImportance channelImportance = NotificationImportance.High;
			var notificationChannel = new NotificationChannel(CHANNEL_ID, CHANNEL_NAME, channelImportance);
			notificationChannel.LockscreenVisibility = NotificationVisibility.Private;

			return notificationChannel;
		}

		/// <summary>
		/// Low importance keeps service notifications silent, which is what separates this channel
		/// from the app channel.
		/// </summary>
		private NotificationChannel createServiceNotificationChannel(NotificationEntity notificationEntity)
		{
			NotificationImportance channelImportance = NotificationImportance.Low;
			var notificationChannel = new NotificationChannel(CHANNEL_ID_NOSOUND, CHANNEL_NAME_NOSOUND, channelImportance);
			notificationChannel.LockscreenVisibility = NotificationVisibility.Private;

			return notificationChannel;
		}

		// ---------------------------------------
		// Public Methods
		// ---------------------------------------
		public NotificationHelper(Context context)
		{
			this.context = context;
		}

		/// <summary>
		/// Creates the notification.
		/// </summary>
		/// <returns>The notification.</returns>
		/// <param name="notificationEntity">Notification entity.</param>
		public Android.App.Notification CreateNotification(NotificationEntity notificationEntity)
		{
			try
			{
				// No check is made on notificationEntity. A null entity throws inside
				// createNotification, and the catch returns null.
				if (context == null)
				{
					return null;
				}

				NotificationManager notificationManager = null;
				Android.App.Notification notification = null;

				// The manager output is discarded here. The caller gets a notification that has
				// not been posted.
				createNotification(notificationEntity, out notificationManager, out notification);

				return notification;
			}
			catch (System.Exception ex)
			{
				DroidUtilities.LogAnalytics("NotifictionHelper:ShowNotification", ex.Message, LogType.Exception);
				return null;
			}
		}

		public Android.App.Notification CreateServiceNotification(NotificationEntity notificationEntity)
		{
			try
			{
				if (context == null)
				{
					return null;
				}

				NotificationManager notificationManager = null;
				Android.App.Notification notification = null;

				createServiceNotification(notificationEntity, out notificationManager, out notification);

				return notification;
			}
			catch (System.Exception ex)
			{
				DroidUtilities.LogAnalytics("NotifictionHelper:ShowNotification", ex.Message, LogType.Exception);
				return null;
			}
		}

		/// <summary>
		/// Shows the notification.
		/// </summary>
		/// <param name="notificationEntity">Notification entity.</param>
		public void ShowNotification(NotificationEntity notificationEntity)
		{
			try
			{
				// ShowNotification checks the entity as well as the context, unlike the create
				// methods.
				if (context == null || notificationEntity == null)
				{
					return;
				}

				NotificationManager notificationManager = null;
				Android.App.Notification notification = null;

				createNotification(notificationEntity, out notificationManager, out notification);

				// An entity Id of 0 means a random id is used, for example 4321, and it is not
				// returned. Such a notification can't later be found by CancelNotification. Any
				// other Id, such as 42, replaces an earlier notification posted with that Id.
				notificationManager.Notify(notificationEntity.Id == 0 ? NotificationId : notificationEntity.Id, notification);
			}
			catch (System.Exception ex)
			{
				DroidUtilities.LogAnalytics("NotifictionHelper:ShowNotification", ex.Message, LogType.Exception);
			}
		}

		/// <summary>
		/// Same steps as createNotification, except that it uses the silent channel id and
		/// createServiceNotificationChannel. Both out values are set only if no step throws.
		/// </summary>
		private void createServiceNotification(NotificationEntity notificationEntity,
											 out NotificationManager notificationManager,
											 out Android.App.Notification notification)
		{

			NotificationCompat.Builder notificationBuilder = null;

			if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
			{

				notificationBuilder = new NotificationCompat.Builder(context, CHANNEL_ID_NOSOUND);
			}
			else
			{
				// Before API 26, the channel id is passed but has no effect. Priority, defaults
				// and visibility below decide how the notification is shown.
				notificationBuilder = new NotificationCompat.Builder(context, "miscellaneous");
			}

			// The entity's flags are cast to the int bitmask that SetDefaults takes, for sound,
			// vibration or lights.
			notificationBuilder.SetDefaults((int)notificationEntity.NotificationDefaults);

			if (!string.IsNullOrWhiteSpace(notificationEntity.BigText))
			{
				var bigTextStyle = new NotificationCompat.BigTextStyle();
				bigTextStyle.BigText(notificationEntity.BigText);
				notificationBuilder.SetStyle(bigTextStyle);
			}

			notificationBuilder.SetVisibility(NotificationCompat.VisibilityPublic);
			// Priority matters only below API 26. From API 26 on, the channel importance decides
			// it.
			notificationBuilder.SetPriority(NotificationCompat.PriorityMax);
			notificationBuilder.SetSmallIcon(getNotificationIcon(notificationBuilder));

			notificationBuilder.SetOngoing(notificationEntity.IsOnGoing);
			notificationBuilder.SetAutoCancel(notificationEntity.IsAutoCancel);

			notificationBuilder.SetContentTitle(notificationEntity.ContentTitle);
			notificationBuilder.SetContentText(notificationEntity.ContentText);

			if (!string.IsNullOrWhiteSpace(notificationEntity.TickerText))
			{
				notificationBuilder.SetTicker(notificationEntity.TickerText);
			}

			// The shown time is set to the moment of building, not to when the notification is
			// posted.
			notificationBuilder.SetWhen(JavaSystem.CurrentTimeMillis());
			notificationBuilder.SetContentIntent(notificationEntity.ContentIntent);

			if (notificationEntity.LargeIcon != null)
			{
				notificationBuilder.SetLargeIcon(notificationEntity.LargeIcon);
			}

			if (notificationEntity.Actions != null)
			{
				foreach (var action in notificationEntity.Actions)
				{
					notificationBuilder.AddAction(action);
				}
			}

			// need this for Android O
			notificationManager = (context.GetSystemService(Context.NotificationService) as NotificationManager);

			// The channel must be registered before the notification is posted on API 26 and up,
			// or the system won't show it. Registering an existing id again is allowed, so this
			// runs on every build.
			if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
			{
				var notificationChannel = createServiceNotificationChannel(notificationEntity);
				notificationManager.CreateNotificationChannel(notificationChannel);
				notificationBuilder.SetChannelId(CHANNEL_ID_NOSOUND);
			}

			notification = notificationBuilder.Build();
		}

		/// <summary>
		/// The builder for app notifications. It fills title, text, optional big text, ticker,
		/// large icon and actions from the entity, then binds the notification to CHANNEL_ID.
		/// </summary>
		private void createNotification(NotificationEntity notificationEntity,
		                                out NotificationManager notificationManager,
		                                out Android.App.Notification notification)
		{

			NotificationCompat.Builder notificationBuilder = null;

		    if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
		    {

				notificationBuilder = new NotificationCompat.Builder(context, CHANNEL_ID);
		    }
		    else 
		    {
				notificationBuilder = new NotificationCompat.Builder(context, "miscellaneous");
		    }

		    notificationBuilder.SetDefaults((int)notificationEntity.NotificationDefaults);

		    if (!string.IsNullOrWhiteSpace(notificationEntity.BigText))
		    {
				var bigTextStyle = new NotificationCompat.BigTextStyle();
				bigTextStyle.BigText(notificationEntity.BigText);
				notificationBuilder.SetStyle(bigTextStyle);
		    }

			notificationBuilder.SetVisibility(NotificationCompat.VisibilityPublic);
			notificationBuilder.SetPriority(NotificationCompat.PriorityMax);
			notificationBuilder.SetSmallIcon(getNotificationIcon(notificationBuilder));

		    notificationBuilder.SetOngoing(notificationEntity.IsOnGoing);
		    notificationBuilder.SetAutoCancel(notificationEntity.IsAutoCancel);

			notificationBuilder.SetContentTitle(notificationEntity.ContentTitle);
			notificationBuilder.SetContentText(notificationEntity.ContentText);

			if (!string.IsNullOrWhiteSpace(notificationEntity.TickerText))
			{
				notificationBuilder.SetTicker(notificationEntity.TickerText);
			}

			notificationBuilder.SetWhen(JavaSystem.CurrentTimeMillis());
			notificationBuilder.SetContentIntent(notificationEntity.ContentIntent);

		    if (notificationEntity.LargeIcon != null)
		    {
				notificationBuilder.SetLargeIcon(notificationEntity.LargeIcon);
		    }

		    if (notificationEntity.Actions != null)
		    {
		        foreach(var action in notificationEntity.Actions)
		        {
					notificationBuilder.AddAction(action);
		        }
		    }

			// need this for Android O
			notificationManager = (context.GetSystemService(Context.NotificationService) as NotificationManager);

		    // The channel is registered and the channel id set again on every call, for the reason
		    // given at the service builder.
		    if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
			{ 
                var notificationChannel = createNotificationChannel(notificationEntity);
			    notificationManager.CreateNotificationChannel(notificationChannel);
			    notificationBuilder.SetChannelId(CHANNEL_ID);
			}

			notification = notificationBuilder.Build();
		}

		/// <summary>
		/// No context check is made here. A null context throws, and the exception is logged rather
		/// than passed on. The id must be the one used in Notify.
		/// </summary>
		public void CancelNotification(int notificationId)
		{
			try
			{
				var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
				notificationManager.Cancel(notificationId);
			}
			catch (System.Exception ex)
			{
				DroidUtilities.LogAnalytics("CancelNotifocation", ex.Message, LogType.Exception);
			}
		}
	}

	/// <summary>
	/// For password fields: it replaces the display text with a PasswordCharSequence over the same
	/// source.
	/// </summary>
	public class PasswordTransformationManager : Android.Text.Method.PasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted(ICharSequence source, View view)
		{
			return new PasswordCharSequence(source);
		}
	}

	/// <summary>
	/// Wraps a char sequence so that reading by index gives the mask character. Length and
	/// subsequences come from the wrapped source.
	/// </summary>
	public class PasswordCharSequence : Java.Lang.Object, ICharSequence
	{
		/// <summary>
		/// The source sequence, held by reference. Its length drives how many mask characters are
		/// drawn.
		/// </summary>
		private ICharSequence mSource;

		public PasswordCharSequence(ICharSequence source)
		{
			mSource = source;
		}

		public char CharAt(int index)
		{
			// Every index, including one out of range, gives this same character, so the source
			// text is never read here.
			const char password_char = '\u2B24';
			return password_char;
		}

		public System.Collections.Generic.IEnumerator<char> GetEnumerator()
		{
			// The enumeration goes over the wrapped source, so it gives the source's characters,
			// not the mask.
			return ((System.Collections.Generic.IEnumerable<char>)mSource).GetEnumerator();
		}

		public int Length()
		{
			// Passing the length through keeps the masked text exactly as long as the input, so
			// the cursor and selection stay in line.
			return mSource.Length();
		}

		public ICharSequence SubSequenceFormatted(int start, int end)
		{
			// Returns the source's own subsequence, not a masked one.
			return mSource.SubSequenceFormatted(start, end);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
