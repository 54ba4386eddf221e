namespace quabeRa.Helper.Concrete
{
    using Android.App;
    using Android.Bluetooth;
    using Android.Content;
    using Android.Runtime;
    using Android.Util;
    using Java.Util;
    using quabeRa.BleHelper;
    using alraVo.Common;
    using quabeRa.Activities;
    using quabeRa.Base;
    using quabeRa.Fragments;
    using quabeRa.Helper.Interface;
    using PerpetualEngine.Storage;
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;


    /// <summary>
    /// Starts the background Bluetooth service when conditions allow. StartBLEService hands the
    /// work to the thread pool. The worker then checks, under a static lock, that Bluetooth is
    /// enabled, that stored flags show the user validated, registered and not exited, and that the
    /// service is not already running. IsBleServiceRunning finds a running service by class name
    /// through the activity manager. The lock serialises overlapping starts, so two workers cannot
    /// both pass the running check at once.
    /// </summary>
    public class BLEHelper : IBLEHelper
    {
        public bool IsBleServiceRunning(Context appContext)
        {
            try
            {
                var manager = (ActivityManager)appContext.GetSystemService(Context.ActivityService);
                // Matches the running-service list by class name, ignoring case. A null manager or
                // list gives false, and any exception is logged and also gives false, so a failed
                // query reads as not running.
                return manager?.GetRunningServices(int.MaxValue)?.FirstOrDefault(service => service.Service.ClassName.Equals("com.galdarix.BleService", StringComparison.OrdinalIgnoreCase)) != null;
            }
            catch (Exception ex)
            {
                Log.Debug("BLEHelper", "---IsBleServiceRunning---" + ex.Message);
                return false;
            }
        }

        public void StartBLEService()
        {
            // Returns at once. The start checks run on a thread-pool thread, and their errors are
            // only logged.
            Task.Run(StartBLEServiceM);
        }

        private static readonly object _lockObject = new object();
        private void StartBLEServiceM()
        {
            Task.Delay(200);
            try
            {
                lock (_lockObject)
                {
                    if (DroidBluetoothManager.Instance?.BluetoothAdapter?.IsEnabled == true)
                    {

                        // The storage context is set before the reads so the stored flags resolve
                        // against the application context.
                        SimpleStorage.SetContext(Application.Context);
                        var isValidated = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                        var IsRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);

                        // Both flags must be true, and a missing value reads as false. On fresh
                        // storage with neither flag set, the method returns here.
                        if (!isValidated || !IsRegistered)
                        {
                            return;
                        }


                        if (SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsExitedApp", false))
                        {
                            return;
                        }

                        // When foreground mode is enabled, a plain StartService is used, and only
                        // while the app is in the foreground; otherwise nothing starts. When
                        // foreground mode is disabled, the compat foreground-start helper is used
                        // instead.
                        if (!IsBleServiceRunning(Application.Context))
                        {
                            if (DroidUtilities.IsForgroundEnabled(Application.Context))
                            {
                                if (ApplicationState.IsAppInForground)
                                {
                                    Application.Context.StartService(new Intent(Application.Context, typeof(DroidBleService)));
                                }
                            }
                            else
                            {
                                DroidUtilities.StartForegroundServiceComapt<DroidBleService>(Application.Context);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StartBLEService", ex.Message, Model.LogType.Exception);
            }
        }
    }
}
