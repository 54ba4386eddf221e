/*
 * Shows the locally stored notifications and refreshes them from the service. On view creation it
 * sets up the main activity's toolbar, clears the app's posted system notifications, marks every
 * stored entry as read, saves the list back and binds it to a RecyclerView. A background task then
 * asks the service for missing notifications when the network is up. On success it re-reads the
 * stored list on the UI thread and binds a new adapter; for a suspended or deactivated account it
 * shows an alert instead. The static flags IsShowing and IsNotificationList are set and cleared by
 * the lifecycle callbacks so other code can check what is on screen.
 */
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using AndroidX.RecyclerView.Widget;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Fragments
{
    public class NotificationFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Static, so it is shared by every instance; it is true only between OnResume and the next
        /// OnPause, OnStop or OnDestroy.
        /// </summary>
        public static bool IsShowing = false;
        public RecyclerView _recyclerView;
        /// <summary>
        /// Set to true when the view is created and cleared only in OnDestroy, so it stays true
        /// while the fragment is paused or stopped.
        /// </summary>
        public static bool IsNotificationList { get; set; }
        /// <summary>
        /// Static and replaced on every bind, including the background refresh, so it always holds
        /// the adapter bound most recently.
        /// </summary>
        public static NotificationsAdapter _adapter { get; set; }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Notification_Fragment, container, false);

            // An exception during setup is logged to analytics and the inflated view is still
            // returned, possibly with the toolbar or list only partly set up.
            try
            {
                MainActivity.SetLightBg(true);
                MainActivity.SetIconToolbar(2);
                MainActivity.Footervisibility(false);
                // The cast assumes the host is MainActivity; any other host throws
                // InvalidCastException, which the catch below logs.
                var mainactivity = (Activities.MainActivity)Activity;
               
                mainactivity._textview.Text = "Notifications";
                MainActivity.Toolbarcolor(false);
                HasOptionsMenu = true;
                NotificationFragment.IsNotificationList = true;
                _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview_notification);

                // The notifications are on screen now, so the app's posted system notifications
                // are cancelled.
                NotificationManager notificationManager =
                     (Android.App.NotificationManager)Context.GetSystemService(Context.NotificationService);
                if (notificationManager != null)
                {
                    notificationManager.CancelAll();
                }

                // This must run before DisplayNotifications, which reads and writes the
                // "MkMobileStorage" group.
                SimpleStorage.SetContext(Android.App.Application.Context);

                DisplayNotifications();
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, mainactivity._textview);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OncreateView", ex.Message, Model.LogType.Exception);
            }
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            IsShowing = true;
            // The receiver is registered on each resume and unregistered in OnPause, OnStop and
            // OnDestroy, so it listens only while the fragment is in the foreground.
            DroidUtilities.RegisterNotificationReciever(Activity);
        }

        public override void OnPause()
        {
            base.OnPause();
            IsShowing = false;
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        public override void OnStop()
        {
            base.OnStop();
            IsShowing = false;
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            IsShowing = false;
            NotificationFragment.IsNotificationList = false;
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }

        private void DisplayNotifications()
        {
            try
            {
                RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(Context);
                _recyclerView.SetLayoutManager(layoutManager);

                // A missing key yields an empty list, so empty storage shows an empty screen and
                // writes an empty list back.
                var notificationList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<NotificationData>>("NotificationList", new List<NotificationData>());
                //mark all reads to notification identity data
                notificationList.ConvertAll(x => x.IsRead = true);

                // Writing the marked list back makes the read state persist, so these entries stay
                // read on the next visit.
                SimpleStorage.EditGroup("MkMobileStorage").Put("NotificationList", notificationList);

                _adapter = new NotificationsAdapter(Activity, notificationList);

                _recyclerView.SetAdapter(_adapter);

                // The service call runs off the UI thread, and the list already bound stays
                // visible until the task rebinds it.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                        {
                            var response = ServiceHelper.GetMissingNotification(Android.App.Application.Context, false);

                            // With a null response the task ends quietly and the local list
                            // remains.
                            if (response == null)
                            {
                                return;
                            }

                            // A suspended or deactivated account gets an alert on the UI thread
                            // and no refresh; an empty server message is replaced by the fixed
                            // default text.
                            if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    var title = EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.strEnterpriseUserSuspendedorDeactiveTitle);
                                    var message = string.IsNullOrEmpty(response.Message) ? "Your account is no longer active, please contact your authorizer for more information." : response.Message;
                                    DroidUtilities.ShowAlertBox(this.Activity, title, message);
                                });
                                return;
                            }
                            // On success the list is re-read from storage rather than taken from
                            // the response, then marked read and saved exactly as in the first
                            // pass.
                            if (response.IsSuccess)
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        var storedList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<NotificationData>>("NotificationList", new List<NotificationData>());

                                        //mark all reads to notification identity data
                                        storedList.ConvertAll(x => x.IsRead = true);

                                        SimpleStorage.EditGroup("MkMobileStorage").Put("NotificationList", storedList);

                                        // The new adapter replaces both the static field and the
                                        // RecyclerView's binding.
                                        _adapter = new NotificationsAdapter(Activity, storedList);
                                        _recyclerView.SetAdapter(_adapter);
                                    }
                                    catch (Exception ex)
                                    {
                                        DroidUtilities.LogAnalytics("DisplayNotifications", ex.Message, Model.LogType.Exception);
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions inside the task are caught here and logged.
                        DroidUtilities.LogAnalytics("DisplayNotifications:start new task", ex.Message, Model.LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DisplayNotifications", ex.Message, Model.LogType.Exception);
            }
        }
    }
}
