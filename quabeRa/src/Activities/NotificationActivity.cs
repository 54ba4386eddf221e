/*
 * Lists stored notifications in a RecyclerView and marks all of them read. On creation it clears
 * the status bar with CancelAll, points SimpleStorage at the application context, then loads
 * "NotificationList" from the "MkMobileStorage" group, sets IsRead on every item, saves the list
 * back and hands it to NotificationsAdapter. A notification receiver is registered in OnResume and
 * unregistered in OnPause, OnStop and OnDestroy. Leaving by the back arrow or back key restarts
 * MainActivity as a new task.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using alraVo.Common;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Activities
{
    [Activity(Label = "Notification", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class NotificationActivity : BaseActionBarActivity, View.IOnClickListener
    {
        public RecyclerView _recyclerView { get; set; }
        public static NotificationsAdapter _adapter { get; set; }
        /// <summary>
        /// Public static flag that is true from OnCreate until OnDestroy, so other code can check
        /// whether this screen exists.
        /// </summary>
        public static bool IsNotificationList { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.notification_activity);
                IsNotificationList = true;
                var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                notificationManager?.CancelAll();
                // This has to run before Initialize, which both reads and writes SimpleStorage.
                SimpleStorage.SetContext(Application.Context);
                Initialize();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(NotificationActivity), ex.Message, LogType.Exception);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            DroidUtilities.RegisterNotificationReciever(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            DroidUtilities.UnRegisterNotificationReciever(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
            DroidUtilities.UnRegisterNotificationReciever(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            IsNotificationList = false;
            DroidUtilities.UnRegisterNotificationReciever(this);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OnBack();
        }

        void Initialize()
        {
            AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar_notification_top);
            SetSupportActionBar(toolbar);

            SupportActionBar.Title = null;

            TextView _titleTV = toolbar.FindViewById<TextView>(Resource.Id.action_bar_title_tv);
            // Unlike HowToActivity, no text is assigned to the title view here, only its font.
            DroidUtilities.OverrideFonts(this, FontNameEnum.Medium, _titleTV);
            toolbar.SetNavigationIcon(Resource.Drawable.back_icon);

            _recyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view);
            LinearLayoutManager _layoutManager = new LinearLayoutManager(this);
            _recyclerView.SetLayoutManager(_layoutManager);

            // When no list is stored, the default empty list is used, so the screen shows no rows
            // instead of failing.
            List<NotificationData> serveyDataDev = SimpleStorage.EditGroup("MkMobileStorage").Get<List<NotificationData>>("NotificationList", new List<NotificationData>());
            // ConvertAll is called only for the side effect of the assignment inside the lambda,
            // and the resulting list of booleans is discarded.
            serveyDataDev.ConvertAll(x => x.IsRead = true);
            // Writing the list back keeps the read state, so these items are still read when the
            // list is next loaded.
            SimpleStorage.EditGroup("MkMobileStorage").Put("NotificationList", serveyDataDev);

            _adapter = new NotificationsAdapter(this, serveyDataDev);
            _recyclerView.SetAdapter(_adapter);
            toolbar.SetNavigationOnClickListener(this);

            EnterpriseHelper.SetBackgroundResource(FindViewById<FrameLayout>(Resource.Id.ll_notification), this, EnterpriseHelper.LightBGDict);

        }

        void OnBack()
        {
            // NewTask together with ClearTask drops the current task and starts MainActivity
            // fresh, and the "Isnotification" extra marks the launch as coming from this screen.
            Intent intent = new Intent(this, typeof(MainActivity)).SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra("Isnotification", true);
            StartActivity(intent);
            Finish();
        }

        public void OnClick(View v)
        {
            OnBack();
        }
    }
}
