/*
 * Lets the user postpone a reminder by one hour, one day or one week. Tapping a row or its label
 * stores the chosen time under "ReminderPopup", sets ApplicationStartup.IsShowPopUp, opens
 * MainActivity and switches its toolbar icon. Cancel and back also return to MainActivity, without
 * storing anything. The one-day choice also sets the static IsFromVerifyPhoneReminder flag.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using quabeRa.Helper;
using quabeRa.Model;
using System;
using static Android.Widget.TextView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace quabeRa.Activities
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]

    public class VerifyPhoneReminderActivity : Base.BaseActionBarActivity
    {
        /// <summary>
        /// Static, so each new instance's OnCreate replaces the toolbar reference shared by all
        /// instances.
        /// </summary>
        private static Toolbar _toolbar;
        TextView _txtRemindYouAgain, _txtInoneHour, _txtTomorrow, _txtNextWeek;
        RelativeLayout _RelInoneHour, _RelTomorrow,_RelNextWeek;
        Button _btnCancel;
        public TextView _txtToolBarReminder;
        /// <summary>
        /// Set to true only by the one-day choice; nothing here clears it.
        /// </summary>
        public static bool IsFromVerifyPhoneReminder { get; set; }

        public override void OnBackPressed()
        {
            // MainActivity is started before the default back handling finishes this screen.
            DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
            base.OnBackPressed();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.verify_phone_reminder);
                _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                _txtRemindYouAgain = FindViewById<TextView>(Resource.Id.txt_remind_you_again);
                _txtInoneHour = FindViewById<TextView>(Resource.Id.txt_in_one_hour);
                _txtTomorrow = FindViewById<TextView>(Resource.Id.txt_tomorrow);
                _txtNextWeek = FindViewById<TextView>(Resource.Id.txt_next_week);
                _btnCancel = FindViewById<Button>(Resource.Id.btn_cancel);
                _RelInoneHour = FindViewById<RelativeLayout>(Resource.Id.rel_in_one_hour);
                _RelTomorrow= FindViewById<RelativeLayout>(Resource.Id.rel_tomorrow);
                _RelNextWeek = FindViewById<RelativeLayout>(Resource.Id.rel_next_week);
                _txtToolBarReminder = FindViewById<TextView>(Resource.Id.txt_toolbarReminder);

                //fbgrey listview background
                _RelInoneHour.SetBackgroundResource(Resource.Drawable.rect_listview_bgfill);
                _RelTomorrow.SetBackgroundResource(Resource.Drawable.rect_listview_bgfill);
                _RelNextWeek.SetBackgroundResource(Resource.Drawable.rect_listview_bgfill);
                // InitializeEvent and SetViewTypeFace need the views looked up above. A missing
                // view throws and is logged by the catch.
                InitializeEvent();
                SetViewTypeFace();
                SetToolbarIcon(3);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("VerifyPhoneReminderActivity", ex.Message, Model.LogType.Exception); 
            }
        }

        private void InitializeEvent()
        {
            
            // The choices are 1, 24 and 168 hours (7 × 24). Each row and its label share the same
            // action, so a tap on either one works.
            _RelInoneHour.Click += delegate
            {
                remindlater(1);
            };
            _RelTomorrow.Click += delegate
            {
                remindlater(24);
            };
            _RelNextWeek.Click += delegate
            {
                remindlater(168);
            };


            _txtInoneHour.Click += delegate
           {
               remindlater(1);
           };
            _txtTomorrow.Click += delegate
            {
                remindlater(24);
            };
            _txtNextWeek.Click += delegate
            {
                remindlater(168);
                
            };


            // The guard stops a repeated InitializeEvent call from attaching a second Cancel
            // handler.
            if (!_btnCancel.HasOnClickListeners)
            {
                _btnCancel.Click += delegate
                {
                    DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
                };
            }
        }

        /// <summary>
        /// Saves DateTime.Now plus the given hours as the reminder time; for example, 24 chosen at
        /// 10:00 stores 10:00 the next day.
        /// </summary>
        public void remindlater(int hours)
        {
            if (hours == 24)
            {
                IsFromVerifyPhoneReminder = true;
            }
            DateTime remindertime = DateTime.Now.AddHours(hours);
            // Storage needs a context before the write.
            PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
            PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("ReminderPopup", remindertime);
            ApplicationStartup.IsShowPopUp = true;
            DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
            // Called through MainActivity's static method with icon mode 1, after the request to
            // start MainActivity.
            MainActivity.SetIconToolbar(1);
        }

        private void SetViewTypeFace()
        {
            //changing font for the view 
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _toolbar);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtRemindYouAgain);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtInoneHour);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtTomorrow);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtNextWeek);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _btnCancel);
        }

        public void SetToolbarIcon(int i)
        {
            ///1 -- Drawer icon
            ///2 -- Cancel icon
            ///3 -- Transparent icon

            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(_toolbar, Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    _toolbar.SetNavigationIcon(Resource.Drawable.cancel);
                    break;
                case 3:
                     // Passes the transparent color resource id as the navigation icon, so the
                     // icon is drawn transparent.
                     _toolbar.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                // Any other value only writes a debug log and leaves the icon unchanged.
                default:
                    Android.Util.Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }
    }
}
