using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Java.IO;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Activities
{
    [Activity(Label = "BleLogActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class BleLogActivity : BaseActionBarActivity
    {
        TextView _toolbarTitle;
        private static StringBuilder logMessage;
        private List<BleLog> logsList;
        public static TextView _txtViewLogs;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.ble_logs);

                SimpleStorage.SetContext(Android.App.Application.Context);

                var toolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.bleLogsToolbar);
                SetSupportActionBar(toolBar);
                SupportActionBar.Title = null;
                _toolbarTitle = toolBar.FindViewById<TextView>(Resource.Id.ab_back_toolbar_title);
                _txtViewLogs = FindViewById<TextView>(Resource.Id.textView_Logs);
                _txtViewLogs.MovementMethod = new ScrollingMovementMethod();
                logMessage = new StringBuilder();
                Button btnShowLogs = FindViewById<Button>(Resource.Id.buttonShowLogs);

                if (btnShowLogs.HasOnClickListeners == false)
                {
                    btnShowLogs.Click += (object sender, EventArgs e) =>
                    {
                        ShowBleLogs();
                    };
                }

                Button btnClearLogs = FindViewById<Button>(Resource.Id.buttonClearLogs);

                if (btnClearLogs.HasOnClickListeners == false)
                {
                    btnClearLogs.Click += (object sender, EventArgs e) =>
                    {
                        try
                        {
                            logMessage.Clear();
                            logMessage = new StringBuilder();
                            _txtViewLogs.Text = "";
                            LogWriter.BleLogList = new List<BleLog>();
                        }
                        catch (System.Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(OnCreate), ex.Message, LogType.Exception);
                        }

                    };
                }

                Button btnEmailLogs = FindViewById<Button>(Resource.Id.buttonEmailLogs);
                btnEmailLogs.Visibility = ViewStates.Gone;
                if (btnEmailLogs.HasOnClickListeners == false)
                {
                    btnEmailLogs.Click += (object sender, EventArgs e) =>
                    {
                        // Get path ..
                        try
                        {
                            var path = Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath;
                            path = System.IO.Path.Combine(path, "BleScanLogs" + System.DateTime.Now.ToShortTimeString() + ".txt");

                            CreateCSVFile(logsList, path);

                            Java.IO.File file = new Java.IO.File(path);
                            var uri = Android.Net.Uri.FromFile(file);
                            file.SetReadable(true, false);

                            var email = new Intent(Intent.ActionSend);
                            email.SetType("message/rfc822");
                            email.PutExtra(Intent.ExtraEmail, new[] { "dev.logs@support.example", "ble.logs@support.example" });
                            email.PutExtra(Intent.ExtraSubject, "Galdarix Device Logs: " + DateTime.Now.ToString());
                            email.PutExtra(Intent.ExtraText, string.Format("Device: {0}{1}OS: {2}{3}App Version: {4}",
                                Android.OS.Build.Brand + " - " + Android.OS.Build.Model,
                                System.Environment.NewLine, Android.OS.Build.VERSION.Release, System.Environment.NewLine,
                                Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName));
                            email.PutExtra(Intent.ExtraStream, uri);

                            this.StartActivity(Android.Content.Intent.CreateChooser(email, "Send Logs"));
                        }
                        catch (Android.Content.ActivityNotFoundException ex)
                        {
                            Android.Widget.Toast.MakeText(this, "There is no email client installed.", Android.Widget.ToastLength.Short).Show();
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(BleLogActivity), ex.Message, LogType.Exception);
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(BleLogActivity), ex.Message, LogType.Exception);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }

        public void ShowBleLogs()
        {
            try
            {
                if (_txtViewLogs != null)
                {
                    int scrollAmount = _txtViewLogs.Layout.GetLineTop(_txtViewLogs.LineCount) - _txtViewLogs.Height;
                    _txtViewLogs.ScrollTo(0, scrollAmount > 0 ? scrollAmount : 0);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(BleLogActivity), ex.Message, LogType.Exception);
            }
        }

        public void CreateCSVFile<T>(IEnumerable<T> items, string path)
        {
        }
    }
}
