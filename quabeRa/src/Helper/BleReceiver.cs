#if __ANDROID__
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Util;
using AndroidX.Core.Content;
using alraVo.Common;
using quabeRa.Fragments;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using String = System.String;
using Timer = System.Timers.Timer;

namespace quabeRa.Helper
{

    /// <summary>
    /// Update bluetooth
    /// </summary>
    [BroadcastReceiver(Exported = false)]
    public class ServiceDataReceiver : BroadcastReceiver
    {
        private readonly Boolean IsFromHomePage;
        private EmergencyFragment emergencyFragment;

        public ServiceDataReceiver ()
        {

        }
        public ServiceDataReceiver (Boolean _isFromHomePage = true , EmergencyFragment _emergencyFragment = null)
        {
            IsFromHomePage = _isFromHomePage;
            emergencyFragment = _emergencyFragment;
        }
        public override void OnReceive (Context context , Intent intent)
        {
            DroidUtilities.LogAnalytics ( "ServiceDataReceiver: OnReceive" , "entered" , LogType.Info );
            new Handler ().Post ( ( ) => {
                try {
                    SimpleStorage.SetContext ( context );
                    var isfront = ApplicationStartup.IsHomeScreenInFront || ApplicationStartup.IsEmergnecyScreenInFront;
                    var readerList = new List<BleReaderDetails> ();
                    var carddata = intent.Extras.GetString ( "ReaderDetails" );
                    if (carddata != null) {
                        readerList = JsonConvert.DeserializeObject<List<BleReaderDetails>> ( carddata );
                    }
                    if (isfront && IsFromHomePage) {
                        HomeFragment.UpdateReaderData ( readerList );
                    }
                    if (isfront && !IsFromHomePage) {
                        emergencyFragment.UpdateItem (
                            ( ( BluetoothAdapter.DefaultAdapter?.IsEnabled ?? false ) && readerList?.Count > 0 )
                                                     );
                    }
                } catch (Exception ex) {
                    Log.Debug ( "ServiceDataReceiver: OnReceive" , ex.Message );
                    DroidUtilities.LogAnalytics ( "ServiceDataReceiver: OnReceive" , ex.Message , LogType.Exception );
                }
            } );
        }
    }

    [Service ( Name = "com.galdarix.galdarixPresence.StartBleServiceJob" , Permission = "android.permission.BIND_JOB_SERVICE" , Exported = true )]
    public class StartBleServiceJob : Android.App.Job.JobService
    {
        public static readonly string TAG = "X:StartBleServiceJob";

        public override bool OnStartJob(Android.App.Job.JobParameters @params)
        {
            Task.Run ( ( ) => {
                try {
                    DroidUtilities.ShowLocalNotification (
                    $"Now your office start time");
                    if (DroidUtilities.IsForgroundEnabled ( Application.Context )) {
                        return;
                    }

                    DroidUtilities.LogAnalytics (
                    $"ScheduleDailyReceiveStartJob:OnReceive" , $"Start" ,
                    LogType.Info );

                    SimpleStorage.SetContext ( Application.Context );
                    var editor = SimpleStorage.EditGroup ( "MkMobileStorage" );
                    var isValidated = editor.Get ( "IsValidated" , false );
                    var isRegistered = editor.Get ( "IsRegistered" , false );
                    if (!isValidated || !isRegistered) {
                        return;
                    }
                    DroidUtilities.UpdateReaderWhiteList ();

                    if (editor.Get ( "IsExitedApp" , false )) {
                        return;
                    }

                    DroidUtilities.LogAnalytics (
                    $"ScheduleDailyReceiveStartJob-OnReceive" , $"Res-Reschedule" ,
                    LogType.Info );
                    if (DroidUtilities.DailyScheduleAction ( editor.Get<List<AppPreferences>> ( "UserPreferences" , new List<AppPreferences> () )
                    .FirstOrDefault ( x => x.Id == (int)AppPreferencesEnum.WorkDaysSetting ).Value )
                    )
                    {
                        DroidUtilities.LogAnalytics (
                        $"ScheduleDailyReceiveStartJob-OnReceive" , $"Action-Start" ,
                        LogType.Info );

                        if (!DroidUtilities.IsBleServiceRunning ( Application.Context )) {
                            DroidUtilities.StartBLEService ();
                        }
                        else {
                            if (DroidBleService.ScanTimer != null) {
                                DroidBleService.SetScanTimer ( 100 , -1 );
                            }

                            if (DroidBleService.DoorProcessTimer != null) {
                                DroidBleService.SetDoorTimer ( DroidBleService.DoorProcessInterval , -1 );
                            }
                        }
                    }
                } catch (Exception ex) {
                    DroidUtilities.LogAnalytics ( $"ScheduleDailyReceiveStartJob:OnStartJob" , ex.Message , LogType.Exception );
                } finally {
                    JobFinished ( @params , false );
                }
            } );
            return true;
        }

        public override bool OnStopJob(Android.App.Job.JobParameters @params)
        {
            return false;
        }
    }

    //========================================================================================


    [Service ( Name = "com.galdarix.galdarixPresence.StopBleServiceJob" , Permission = "android.permission.BIND_JOB_SERVICE" , Exported = true )]
    public class StopBleServiceJob : Android.App.Job.JobService
    {
        public static readonly string TAG = "X:StopBleServiceJob";
        public static readonly string TAG_NEXTHOUR = "X:StopBleServiceJob-nexthour";
        public override bool OnStartJob(Android.App.Job.JobParameters @params)
        {
            Task.Run ( ( ) => {
                try {
                    DroidUtilities.ShowLocalNotification (
                    "Now your office stop time");
                    DroidUtilities.LogAnalytics (
                    $"ScheduleDailyReceiveStopJob-OnReceive" , $"Action-End" ,
                    LogType.Info );

                    if (DroidBleService.LastReadTime.AddMinutes ( Constants.SlideTimeMargin ) >= DateTime.Now) {
                        DroidUtilities.ShowLocalNotification (
                            $"Now your office stop time but due to slide margin we would not stop service");
                        DroidUtilities.LogAnalytics (
                        $"ScheduleDailyReceiveStopJob-OnReceive" , $"Got Last read time" ,
                        LogType.Info );

                        var id6 = int.Parse ( 1 + DateTime.Today.ToString ( Constants.yyyyMMdd ),System.Globalization.CultureInfo.InvariantCulture );
                        var jobSeconds7 = Constants.SlideTimeMarginInMillis / 1000;
                        var scheduledJobs1 = new List<ScheduledJob> ();
                        DroidUtilities.SchdeuleJobschedulerStopJob ( jobSeconds7 , id6 , ref scheduledJobs1 , DateTime.Now.AddMilliseconds ( Constants.SlideTimeMarginInMillis ) );
                    }
                    else {

                        DroidUtilities.LogAnalytics (
                        $"ScheduleDailyReceiveStopJob-OnReceive" , $"Stopping BleService" ,
                        LogType.Info );
                        DroidUtilities.StopBleService ();
                    }
                    DroidUtilities.UpdateReaderWhiteList ();

                } catch (Exception ex) {
                    DroidUtilities.LogAnalytics ( $"ScheduleDailyReceiveStopJob:OnStartJob" , ex.Message , LogType.Exception );
                } finally {
                    JobFinished ( @params , false );
                }

            } );
            return true;
        }

        public override bool OnStopJob(Android.App.Job.JobParameters @params)
        {
            return false;
        }
    }
    [BroadcastReceiver(Exported = false)]
    public class IntentDoorReceiver : BroadcastReceiver
    {
        public const string Action = "com.galdarix.IntentDoorReceiver";

        public override void OnReceive(Context context, Intent intent)
        {
            try {
                var readerId = intent.GetIntExtra ( "ReaderId" , 0 );
                var readerDetails = DroidBleService.CustomReaderWhiteList.FirstOrDefault ( x => x.ReaderId == readerId );
                if (readerDetails != null) {
                    if (readerDetails.NCBLEIntentRequired) {
                        if (readerDetails.DoorOpenTime.AddSeconds ( Constants.DoorWaitTime ) < DateTime.Now) {

                            SimpleStorage.SetContext ( context );
                            SimpleStorage.EditGroup ( "MkMobileStorage" ).Put<int> ( "SelectedReaderId" , readerDetails.ReaderId );
                        }
                    }
                }
            } catch (Exception e) {
                Android.Util.Log.Error ( "Error UpdateReaderListReceiver" , e.Message );
                return;
            }
        }

    }

}

#endif
