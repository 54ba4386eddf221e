/*
 * Keeps the app's BLE presence reporting running on a daily schedule and reports which beacons the
 * device is near. Shared state lives in the SimpleStorage group "MkMobileStorage": validation
 * flags, security token, card and cardholder fields, user in/out time preferences, and the saved
 * list of scheduled jobs. EMCPresence checks the network, turns the last few seconds of beacon
 * sightings into a presence report, and falls back to a geofence entry/exit check when nothing
 * usable is left. The schedule builders run in the background under dailAlarmLocker. They turn the
 * stored in/out times into AlarmManager broadcasts to ScheduleDailyReceiver, or into JobScheduler
 * jobs for StartBleServiceJob and StopBleServiceJob, using the minute and epoch helpers.
 * SimpleStorage.SetContext is called before storage is read on paths that may start cold.
 */
using Android;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Telephony;
using Android.Util;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        /// <summary>
        /// Loads the cardholder's ExternalNumber and CardID from the service once and caches them
        /// in storage. It does nothing unless the user is both validated and registered, a security
        /// token is stored, and Wi-Fi or cellular is available.
        /// </summary>
        public static void GetCardholder(Context _context)
        {
            // Storage reads below depend on a context being set, so this runs first.
            SimpleStorage.SetContext(_context);
            var isValidated = SimpleStorage.EditGroup("MkMobileStorage").Get("IsValidated", false);
            var isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get("IsRegistered", false);
            // Both flags default to false, so a missing entry counts the same as not validated or
            // not registered.
            if (isValidated == false || isRegistered == false)
            {
                return;
            }

            // The token is read on the calling thread and captured by the task below, so a later
            // change to the stored token does not affect a request already started.
            var SecurityToken = SimpleStorage.EditGroup("MkMobileStorage").Get("SecurityToken", string.Empty);

            if (!String.IsNullOrEmpty(SecurityToken) && CheckConnectivity(_context))
            {
                // Fire-and-forget: the method returns before the request finishes, and the task is
                // never awaited.
                Task.Factory.StartNew(() =>
                {
                    var ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
                    var CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
                    // The service is called only when both cached values are empty, so after one
                    // successful fetch later calls skip the network. If just one value is stored,
                    // nothing is refreshed.
                    if (String.IsNullOrEmpty(ExternalNumber) && String.IsNullOrEmpty(CardID))
                    {
                        var response = ServiceHelper.GetCardholder(_context, SecurityToken);
                        // On a failed or empty response nothing is written, so the next call will
                        // try again.
                        if (response != null && response.Data != null && response.IsSuccess)
                        {
                            SimpleStorage.EditGroup("MkMobileStorage").Put("ExternalNumber", response.Data.ExternalNumber);
                            SimpleStorage.EditGroup("MkMobileStorage").Put("CardID", response.Data.CardID);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns the "AppCentreId" string from the application's manifest meta-data.
        /// GetApplicationInfo needs the MetaData flag for the bundle to be filled in.
        /// </summary>
        public static string GetSettingFromManifestFile(Context context)
        {
            ApplicationInfo app;

            // Reading meta-data requires PackageInfoFlags.MetaData; without it the MetaData bundle
            // is not populated.
            app = context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData);

            return app.MetaData.GetString("AppCentreId");
        }

        /// <summary>
        /// Returns the name of the registered network operator as reported by TelephonyManager.
        /// </summary>
        public static string GetMobileCarrierName(Context context)
        {
            TelephonyManager manager = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
            return manager.NetworkOperatorName;
        }

        /// <summary>
        /// True only when the active network reports a Wi-Fi transport. A cellular-only connection
        /// returns false.
        /// </summary>
        public static bool GetWiFiConnectivity(Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            Network network = connectivityManager.ActiveNetwork;
            var capabilities = connectivityManager.GetNetworkCapabilities(network);
            // The capabilities for the active network can be null, for example when no network is
            // connected, and that case returns false.
            if (capabilities != null && capabilities.HasTransport(TransportType.Wifi))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the active network has a Wi-Fi or cellular transport. Any other transport, or
        /// no active network, returns false.
        /// </summary>
        public static bool CheckConnectivity(Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            Network network = connectivityManager.ActiveNetwork;
            var capabilities = connectivityManager.GetNetworkCapabilities(network);

            if (capabilities != null)
            {
                // Only these two transports count as connected, so a network offering some other
                // transport alone is reported as offline.
                if (capabilities.HasTransport(TransportType.Wifi) || capabilities.HasTransport(TransportType.Cellular))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds and sends one presence report from the beacons seen in the last 15 seconds. It
        /// makes blocking service calls, so it is meant to run off the UI thread. Without Wi-Fi or
        /// cellular it does nothing at all. Whenever no usable beacon remains, it calls
        /// GeofenceTransitionsIntentService.EMCBuildingEntryExit instead. Every exception is caught
        /// and only its message is logged.
        /// </summary>
        public static void EMCPresence(Context context)
        {
            try
            {
                var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                Network network = connectivityManager.ActiveNetwork;
                var capabilities = connectivityManager.GetNetworkCapabilities(network);

                // The connectivity test repeats CheckConnectivity inline, and no network means a
                // silent return with no geofence fallback.
                if (capabilities != null)
                {
                    if (capabilities.HasTransport(TransportType.Wifi) || capabilities.HasTransport(TransportType.Cellular))
                    {
                        Log.Debug("DroidUtilities EMCPresence", "--Connectivity--" + DateTime.Now.ToString());
                        // Values missing from storage become empty strings, or 0 for InstId;
                        // nothing here checks that they are filled.
                        CardholderDetails cardholderDetails = new CardholderDetails
                        {
                            BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingNumber", string.Empty),
                            CardholderInstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0),
                            FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty),
                            LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty)
                        };

                        CardDetails cardDetails = new CardDetails
                        {
                            CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty),
                            ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty),
                            VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", string.Empty)
                        };

                        // A null sighting list from the BLE service is treated the same as no
                        // recent sightings.
                        if (DroidBleService.EMCBeaconDetails == null)
                        {
                            Log.Debug("DroidUtilities EMCPresence  EMCBeaconDetails is null ", "**BuildingEntryExit**" + DateTime.Now.ToString());
                            GeofenceTransitionsIntentService.EMCBuildingEntryExit();
                            return;
                        }
                        // Keeps sightings at most 15 seconds old, newest first, capped at three.
                        // For example, with sightings 2 s, 5 s, 9 s, 12 s and 20 s old, the 20 s
                        // one is dropped and the 2 s, 5 s and 9 s ones are kept.
                        var recordsToPublish = DroidBleService.EMCBeaconDetails.Where(x => (DateTime.Now - x.DateTime).TotalSeconds <= 15).ToList()?.OrderByDescending(x => x.DateTime)?.Take(3)?.ToList();

                        List<BeaconDetail> beaconDetails = new List<BeaconDetail>();
                        if (recordsToPublish == null || recordsToPublish.Count == 0)
                        {
                            Log.Debug("DroidUtilities EMCPresence ** records is null", "**BuildingEntryExit**" + DateTime.Now.ToString());
                            GeofenceTransitionsIntentService.EMCBuildingEntryExit();
                            return;
                        }

                        Log.Debug("DroidUtilities EMCPresence", "--records count--" + recordsToPublish.Count.ToString() + "-----" + DateTime.Now.ToString());

                        // The kept sightings are processed strongest signal first. RSSI is
                        // negative dBm, so -55 comes before -80, and the report lists beacons in
                        // that order.
                        foreach (var recordToPublish in recordsToPublish?.OrderByDescending(x => x.RSSIValue))
                        {
                            Beacon beacon = null;

                            // A sighting without a description gives a null Beacon here, which the
                            // lookup below may fill in.
                            if (recordToPublish.BeaconDescription != null)
                            {
                                beacon = new Beacon
                                {
                                    BuildingNumber = recordToPublish.BeaconDescription.BuildingNumber,
                                    Description = recordToPublish.BeaconDescription.Description,
                                    FloorDescription = recordToPublish.BeaconDescription.FloorDescription,
                                    FloorNumber = recordToPublish.BeaconDescription.FloorNumber,
                                    HotSpotId = recordToPublish.BeaconDescription.HotSpotId,
                                    InstID = recordToPublish.BeaconDescription.InstID,
                                    VObjectID = recordToPublish.BeaconDescription.VObjectID
                                };
                            }

                            BeaconDetail beaconDetail = new BeaconDetail()
                            {
                                Beacon = beacon,
                                Major = recordToPublish.Major,
                                Minor = recordToPublish.Minor,
                                RSSIValue = recordToPublish.RSSIValue
                            };
                            // A beacon that is unknown or has no description is looked up on the
                            // service, one request per such beacon. Only the first beacon in the
                            // reply is used.
                            if (beaconDetail.Beacon == null || string.IsNullOrEmpty(beaconDetail.Beacon.Description))
                            {
                                var response = ServiceHelper.PostBeaconDescription(context, beaconDetail);
                                if (response.IsSuccess)
                                {
                                    // If the lookup fails or returns no beacons, Beacon stays
                                    // null, and the filter below drops this entry.
                                    if (response.Data != null && response.Data.Beacons.Count > 0)
                                    {
                                        beaconDetail.Beacon = response.Data.Beacons[0];
                                    }
                                }
                            }
                            beaconDetails.Add(beaconDetail);
                        }

                        // Drops entries whose beacon could not be resolved, so only described
                        // beacons reach the presence report.
                        if (beaconDetails != null && beaconDetails.Count > 0)
                        {
                            beaconDetails = beaconDetails.Where(x => x.Beacon != null).ToList();
                        }

                        // Both detail objects were just constructed, so in practice the beacon
                        // count alone decides between sending presence and the geofence fallback.
                        if (beaconDetails != null && beaconDetails.Count > 0 && cardholderDetails != null && cardDetails != null)
                        {
                            Log.Debug("DroidUtilities EMCPresence", " Writing  presence" + DateTime.Now.ToString());
                            // The report is sent with the application context rather than the
                            // context passed in. A failed response is not retried and is not
                            // logged as a failure.
                            var response = ServiceHelper.BLEPresence(Application.Context, beaconDetails, cardDetails, cardholderDetails);
                            if (response != null && response.IsSuccess)
                            {
                                Log.Debug("DroidUtilities EMCPresence", "hurry presence has been written" + DateTime.Now.ToString());
                            }
                        }
                        else
                        {
                            Log.Debug("DroidUtilities EMCPresence", "**BuildingEntryExit**" + DateTime.Now.ToString());
                            GeofenceTransitionsIntentService.EMCBuildingEntryExit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is lost.
                Log.Error("DroidUtilities EMCPresence Error: ", ex.Message);
            }
        }

        /// <summary>
        /// Returns the "EmailID" string from the application's manifest meta-data.
        /// </summary>
        public static string GetEmailIdFromManifest(Context context)
        {
            ApplicationInfo app;
            app = context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData);
            var enterprise = EnterpriseHelper.GetCurrentEnterprise(context);
            return app.MetaData.GetString("EmailID");
        }

        #region Alarm

        /// <summary>
        /// Turns a minute offset from today's local midnight into Unix epoch milliseconds, suitable
        /// for an RTC alarm. For example, 540 means 09:00 local today; at UTC+2 that is 07:00 UTC.
        /// Offsets of 1440 or more roll into later days, so 1950 means 08:30 tomorrow.
        /// </summary>
        public static long ConvertToEpochMilliseconds(int minutes)
        {
            DateTime localTime = DateTime.Now;
            // A DateTime built from year, month and day has Unspecified kind, and ToUniversalTime
            // treats that as local time, so the local offset for the target instant is applied.
            DateTime today = new DateTime(localTime.Year, localTime.Month, localTime.Day);
            var resultutc = today.AddMinutes(minutes);
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The epoch is explicitly UTC, so subtracting it gives true milliseconds since
            // 1970-01-01T00:00Z.
            var timeSpanSinceEpoch = resultutc.ToUniversalTime() - epoch;
            var milliSecondsSinceEpoch = (long)timeSpanSinceEpoch.TotalMilliseconds;
            return Convert.ToInt64(milliSecondsSinceEpoch);
        }

        /// <summary>
        /// Returns fractional minutes from today's local midnight to the given time. A time on a
        /// later day gives more than 1440, for example 08:30 tomorrow gives 1950, and an earlier
        /// day gives a negative value.
        /// </summary>
        public static double ConvertToMinutes(DateTime currentDateTime)
        {
            var totalMin = (currentDateTime - DateTime.Today).TotalMinutes; return totalMin;
        }

        /// <summary>
        /// Same as ConvertToEpochMilliseconds, except the minute offset counts from tomorrow's
        /// local midnight, so 540 means 09:00 tomorrow.
        /// </summary>
        public static long ConvertToEpochMillisecondsNextDay(int minutes)
        {
            DateTime localTime = DateTime.Now.AddDays(1);
            DateTime today = new DateTime(localTime.Year, localTime.Month, localTime.Day);
            var resultutc = today.AddMinutes(minutes);
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var timeSpanSinceEpoch = resultutc.ToUniversalTime() - epoch;
            var milliSecondsSinceEpoch = (long)timeSpanSinceEpoch.TotalMilliseconds;
            return Convert.ToInt64(milliSecondsSinceEpoch);
        }

        /// <summary>
        /// Cancels every JobScheduler job registered by this app, not only the BLE start and stop
        /// jobs.
        /// </summary>
        private static void CancelScheduledJob()
        {
            try
            {
                using (JobScheduler scheduler = (JobScheduler)Android.App.Application.Context.GetSystemService(Context.JobSchedulerService))
                {
                    scheduler.CancelAll();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the Info type rather than Exception.
                LogAnalytics(nameof(CancelScheduledJob), ex.Message, Model.LogType.Info);
            }
        }

        /// <summary>
        /// Entry point for rebuilding the daily start and end alarms, skipped entirely when
        /// foreground mode is enabled. The work is handed to CreateSchedulesNew on a background
        /// task.
        /// </summary>
        public static void ScheduleDailyAlarmManager_Idle(Context appContext, string action)
        {
            try
            {
                if (IsForgroundEnabled(Android.App.Application.Context))
                {
                    return;
                }
                // CreateSchedulesNew returns as soon as its task is queued, so the "End" log line
                // below is written before the alarms are actually set.
                CreateSchedulesNew();
                LogAnalytics(nameof(ScheduleDailyAlarmManager), "ScheduleDailyAlarmManager-End", Model.LogType.Info);
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(ScheduleDailyAlarmManager_Idle), ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Queues a background refresh of the reader list through UpdateReaderListService, but only
        /// when it is not already marked as updated.
        /// </summary>
        public static void UpdateReaderWhiteList()
        {
            try
            {
                if (!IsReaderListUpdated(Android.App.Application.Context))
                {
                    Intent intent = new Intent(Android.App.Application.Context, typeof(UpdateReaderListService));
                    UpdateReaderListService.EnqueueWork(Android.App.Application.Context, intent);
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(UpdateReaderWhiteList), ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Extension on Context that returns a JobInfo builder targeting the JobService type T
        /// under the given job id. The caller sets timing and builds the job.
        /// </summary>
        public static JobInfo.Builder CreateJobBuilderUsingJobId<T>(
        this Context context, int jobId) where T : JobService
        {
            // JobInfo needs a Java ComponentName, so the .NET type is mapped to its Java class
            // first.
            var javaClass = Java.Lang.Class.FromType(typeof(T));
            var jobService = new ComponentName(context, javaClass);
            return new JobInfo.Builder(jobId, jobService);
        }

        /// <summary>
        /// Schedules a persisted StartBleServiceJob to run timeToExecute seconds from now and
        /// records it in firebaseScheduledJob. The job may start from that delay up to 60 s later;
        /// for example, 3600 gives a latency of 3,600,000 ms and a deadline of 3,660,000 ms. The
        /// products are computed in int, so timeToExecute must stay below 2,147,483 seconds.
        /// </summary>
        public static void SchdeuleJobSchedulerStartJob(int timeToExecute, int jobId, ref List<Model.ScheduledJob> firebaseScheduledJob, DateTime scheduleJobTime)
        {
            try
            {
                using (JobInfo.Builder builder = CreateJobBuilderUsingJobId<StartBleServiceJob>(Android.App.Application.Context, jobId))
                {
                    // SetPersisted keeps the job across reboots, which the platform only allows
                    // when the app holds the boot-completed permission.
                    builder.SetMinimumLatency(timeToExecute * 1000)
                       .SetOverrideDeadline((timeToExecute * 1000) + 60000)
                       .SetPersisted(true);
                    JobInfo myJob = builder.Build();
                    using (JobScheduler jobScheduler = (JobScheduler)Android.App.Application.Context.GetSystemService(Context.JobSchedulerService))
                    {
                        // Job ids are derived from the date, so calling again for the same day
                        // finds the pending job and leaves it untouched instead of rescheduling
                        // it.
                        if (jobScheduler.GetPendingJob(jobId) == null)
                        {
                            int result = jobScheduler.Schedule(myJob);
                            if (JobScheduler.ResultSuccess == result)
                            {
                                // Index is the list count before the add, so records are numbered
                                // 0, 1, 2 in the order they were scheduled.
                                firebaseScheduledJob.Add(new Model.ScheduledJob
                                {
                                    Index = firebaseScheduledJob.Count(),
                                    JObId = jobId.ToString(),
                                    JObName = string.Format("ServiceStartJob{0}", jobId.ToString()),
                                    ScheduledTime = scheduleJobTime
                                });
                            }
                        }
                        else
                        {
                            // An already pending job is still recorded, so the saved list reflects
                            // every job the caller asked for, not just new ones.
                            firebaseScheduledJob.Add(new Model.ScheduledJob
                            {
                                Index = firebaseScheduledJob.Count(),
                                JObId = jobId.ToString(),
                                JObName = string.Format("ServiceStartJob{0}", jobId.ToString()),
                                ScheduledTime = scheduleJobTime
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogAnalytics("SchdeuleFirebaseStartJob", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Schedules a persisted StopBleServiceJob like the start variant, and also shifts the
        /// delay by one hour when the daylight-saving state at the target time differs from now. A
        /// pending job with the same id is kept, except for the short slide-margin stop job, which
        /// is always cancelled and rescheduled.
        /// </summary>
        public static void SchdeuleJobschedulerStopJob(int timeToExecute, int jobId, ref List<Model.ScheduledJob> firebaseScheduledJob, DateTime scheduleJobTime)
        {
            try
            {
                using (JobInfo.Builder builder = CreateJobBuilderUsingJobId<StopBleServiceJob>(Android.App.Application.Context, jobId))
                {
                    var tzi = TimeZoneInfo.Local;
                    // Example: if it is not DST now and the target is in DST, a delay of 36000 s
                    // becomes 32400 s and the recorded time moves one hour earlier.
                    if (!tzi.IsDaylightSavingTime(DateTime.Now) && tzi.IsDaylightSavingTime(scheduleJobTime))
                    {
                        //currently daylight saving time not applied, but next execution time falls in daylight saving.
                        //so we need decrease hour by 1
                        scheduleJobTime = scheduleJobTime.AddHours(-1);
                        timeToExecute -= 3600; //last executed time minus 1 hour in seconds. i.e. 3600 seconds
                    }

                    // This second check uses the time already adjusted above, so both shifts
                    // cannot apply in a single call unless the adjusted time crosses the DST
                    // boundary again.
                    if (tzi.IsDaylightSavingTime(DateTime.Now) && !tzi.IsDaylightSavingTime(scheduleJobTime))
                    {
                        //currently daylight saving time applied, but next execution time doesn't falls in daylight saving.
                        //so we need increase hour by 1
                        scheduleJobTime = scheduleJobTime.AddHours(1); //last executed time plus 1 hour in seconds
                        timeToExecute += 3600;
                    }

                    builder.SetMinimumLatency(timeToExecute * 1000)
                        .SetOverrideDeadline((timeToExecute * 1000) + 60000)
                        .SetPersisted(true);
                    JobInfo myJob = builder.Build();
                    using (JobScheduler jobScheduler = (JobScheduler)Android.App.Application.Context.GetSystemService(Context.JobSchedulerService))
                    {
                        var job = jobScheduler.GetPendingJob(jobId);
                        // A delay equal to the slide margin marks the immediate stop job. Its
                        // pending copy is cancelled so each call restarts that countdown from now.
                        if (job != null && timeToExecute * 1000 == Constants.SlideTimeMarginInMillis)
                        {
                            jobScheduler.Cancel(jobId);
                            job = null;
                        }
                        // Only a missing or just-cancelled job is scheduled. A result other than
                        // success leaves the record list unchanged.
                        if (job == null)
                        {
                            int result = jobScheduler.Schedule(myJob);
                            if (JobScheduler.ResultSuccess == result)
                            {
                                firebaseScheduledJob.Add(new Model.ScheduledJob
                                {
                                    Index = firebaseScheduledJob.Count(),
                                    JObId = jobId.ToString(),
                                    JObName = string.Format("ServiceStopJob{0}", jobId.ToString()),
                                    ScheduledTime = scheduleJobTime
                                });
                            }
                        }
                        else
                        {
                            firebaseScheduledJob.Add(new Model.ScheduledJob
                            {
                                Index = firebaseScheduledJob.Count(),
                                JObId = jobId.ToString(),
                                JObName = string.Format("ServiceStopJob{0}", jobId.ToString()),
                                ScheduledTime = scheduleJobTime
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogAnalytics("SchdeuleFirebaseStopJob", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// JobScheduler version of the daily schedule. For the next three days it queues one start
        /// job and one end job per day, plus an immediate stop job when today's end time has
        /// already passed. It runs on a background task under dailAlarmLocker, so overlapping calls
        /// take turns.
        /// </summary>
        private static void CreateSchedules()
        {
            Task.Factory.StartNew(() =>
            {
                // The lock serializes this method and CreateSchedulesNew, so two rebuilds never
                // interleave their storage reads and writes.
                lock (dailAlarmLocker)
                {
                    List<Model.ScheduledJob> ScheduledJob = new List<Model.ScheduledJob>();
                    try
                    {
                        SimpleStorage.SetContext(Android.App.Application.Context);
                        List<AppPreferences> UserPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("UserPreferences", new List<AppPreferences>());
                        // Times are minutes from midnight: the start is the user's in-time minus
                        // StartTimeMargin, and the end is the out-time plus EndTimeMargin.
                        var startTime = UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.IntimeSetting).Value - Constants.StartTimeMargin;
                        var endTime = UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting).Value + Constants.EndTimeMargin;
                        var currentDateTime = DateTime.Now;
                        var addstarttoday = 0;
                        var addendtoday = 0;
                        // Iteration i covers the i-th upcoming day for each trigger, counted
                        // separately for start and end.
                        for (int i = 0; i < 3; i++)
                        {
                            // Once today's start time has passed, the first start moves to
                            // tomorrow. For example, with the start at 510 (08:30) and now 10:00,
                            // iterations give days +1, +2 and +3.
                            if (currentDateTime > DateTime.Today.AddMinutes(startTime))
                            {
                                addstarttoday = i + 1;
                            }
                            else
                                addstarttoday = i;

                            // The same one-day shift is applied to the end time on its own, so
                            // start and end can fall on different days.
                            if (currentDateTime > DateTime.Today.AddMinutes(endTime))
                            {
                                // The immediate stop job is added only once, on the first
                                // iteration.
                                if (i == 0)
                                {
                                    // Job ids are a one-digit prefix followed by the date in
                                    // Constants.yyyyMMdd format. Prefix 1 marks the slide stop
                                    // job, 2 a start job and 3 an end job, so the three never
                                    // share an id on the same date.
                                    var jobId = Convert.ToInt32(1.ToString() + DateTime.Today.ToString(Constants.yyyyMMdd));
                                    var scheduleStopJb = Constants.SlideTimeMarginInMillis / 1000;
                                    SchdeuleJobschedulerStopJob(scheduleStopJb, jobId, ref ScheduledJob, DateTime.Now.AddMilliseconds(Constants.SlideTimeMarginInMillis));
                                }

                                addendtoday = i + 1;
                            }
                            else
                                addendtoday = i;


                            var startScheduleTime = DateTime.Today.AddDays(addstarttoday).AddMinutes(startTime);

                            var uniqueJobIdStart = Convert.ToInt32(2.ToString() + startScheduleTime.ToString(Constants.yyyyMMdd));
                            // The delay in seconds is target minus now. For example, 08:30
                            // tomorrow seen from 10:00 today gives 81000.
                            SchdeuleJobSchedulerStartJob((int)(startScheduleTime - currentDateTime).TotalSeconds, uniqueJobIdStart, ref ScheduledJob, startScheduleTime);
                            var endScheduleTime = DateTime.Today.AddDays(addendtoday).AddMinutes(endTime);


                            var uniqueJobIdEnd = Convert.ToInt32(3.ToString() + endScheduleTime.ToString(Constants.yyyyMMdd));
                            SchdeuleJobschedulerStopJob((int)(endScheduleTime - currentDateTime).TotalSeconds, uniqueJobIdEnd, ref ScheduledJob, endScheduleTime);
                        }
                        // The return still runs the finally block, so the collected records are
                        // saved on success as well as on failure.
                        return;
                    }
                    catch (Exception ex)
                    {
                        LogAnalytics(nameof(CreateSchedules), ex.Message, Model.LogType.Exception);
                    }
                    finally
                    {
                        try
                        {
                            // When more than six records were gathered, the list is filtered to
                            // ids containing "next" and then trimmed from the front before saving.
                            // An exception here is caught below and skips the save.
                            if (ScheduledJob != null && ScheduledJob.Count > 6)
                            {
                                ScheduledJob = ScheduledJob.FindAll(x => x.JObId.Contains("next"));
                                ScheduledJob.RemoveRange(0, ScheduledJob.Count - 6);
                            }
                            // Saving happens in finally, so any jobs scheduled before an exception
                            // are still recorded.
                            SimpleStorage.EditGroup("MkMobileStorage").Put("ScheduledJob", ScheduledJob);
                        }
                        catch (Exception ex)
                        {
                            LogAnalytics(nameof(CreateSchedules), ex.Message, Model.LogType.Exception);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// AlarmManager version of the daily schedule. It sets one start alarm and one end alarm
        /// for the next occurrence of each time. The only JobScheduler work it adds is the
        /// immediate stop job, queued when today's end time has already passed. It shares
        /// dailAlarmLocker and the save-in-finally handling with CreateSchedules.
        /// </summary>
        private static void CreateSchedulesNew()
        {
            Task.Factory.StartNew(() =>
            {
                lock (dailAlarmLocker)
                {
                    List<Model.ScheduledJob> ScheduledJob = new List<Model.ScheduledJob>();
                    try
                    {
                        SimpleStorage.SetContext(Android.App.Application.Context);
                        List<AppPreferences> UserPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("UserPreferences", new List<AppPreferences>());
                        var startTime = UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.IntimeSetting).Value - Constants.StartTimeMargin;
                        var endTime = UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting).Value + Constants.EndTimeMargin;
                        var currentDateTime = DateTime.Now;
                        var addstarttoday = 0;
                        var addendtoday = 0;

                        // A start time already passed today moves to tomorrow; otherwise it stays
                        // today.
                        if (currentDateTime > DateTime.Today.AddMinutes(startTime))
                        {
                            addstarttoday = 1;
                        }
                        else
                            addstarttoday = 0;

                        if (currentDateTime > DateTime.Today.AddMinutes(endTime))
                        {
                            int slideTimeMargin = Constants.SlideTimeMarginInMillis / 1000;
                            // The end time has already passed today, so a stop job is queued to run
                            // SlideTimeMarginInMillis/1000 seconds from now. It uses its own job id,
                            // so the end alarm set below does not replace it.
                            var jobId = Convert.ToInt32(1.ToString() + DateTime.Today.ToString(Constants.yyyyMMdd));
                            SchdeuleJobschedulerStopJob(slideTimeMargin, jobId, ref ScheduledJob, DateTime.Now.AddMilliseconds(Constants.SlideTimeMarginInMillis));
                            addendtoday = 1;
                        }
                        else
                            addendtoday = 0;

                        // The target is turned back into minutes from today's midnight, so
                        // tomorrow's 08:30 becomes 1950. ConvertToEpochMilliseconds then adds
                        // those minutes back to today's midnight.
                        var startScheduleTime = DateTime.Today.AddDays(addstarttoday).AddMinutes(startTime);
                        var totalMin = ConvertToMinutes(startScheduleTime);
                        // The fractional minutes are truncated by the short cast. Values up to
                        // twice 1440 fit comfortably in a short.
                        ScheduleStartAlarm(Android.App.Application.Context, (short)totalMin);

                        var endScheduleTime = DateTime.Today.AddDays(addendtoday).AddMinutes(endTime);
                        var totalMin1 = ConvertToMinutes(endScheduleTime);
                        ScheduleEndAlarm(Android.App.Application.Context, (short)totalMin1);

                        return;
                    }
                    catch (Exception ex)
                    {
                        LogAnalytics(nameof(CreateSchedules), ex.Message, Model.LogType.Exception);
                    }
                    finally
                    {
                        try
                        {
                            if (ScheduledJob != null && ScheduledJob.Count > 6)
                            {
                                ScheduledJob = ScheduledJob.FindAll(x => x.JObId.Contains("next"));
                                ScheduledJob.RemoveRange(0, ScheduledJob.Count - 6);
                            }
                            // Here the list holds at most the one slide stop job record, and it is
                            // saved even if setting the alarms threw.
                            SimpleStorage.EditGroup("MkMobileStorage").Put("ScheduledJob", ScheduledJob);
                        }
                        catch (Exception ex)
                        {
                            LogAnalytics(nameof(CreateSchedules), ex.Message, Model.LogType.Exception);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Cancels the daily alarms by passing an empty action to CancelDailyAlarm.
        /// </summary>
        public static void CancelDailySchedule(Context context)
        {
            CancelDailyAlarm(context, string.Empty);
        }

        /// <summary>
        /// Re-arms the daily alarms after first cancelling them, unless foreground mode is enabled.
        /// The action picks what to re-arm: an empty string re-arms both, and each case string
        /// equals the action set on the intent in ScheduleEndAlarm or ScheduleStartAlarm, so
        /// passing a fired alarm's action re-arms only that alarm.
        /// </summary>
        private static void ScheduleDailyAlarmManager(Context appContext, string action)
        {
            // Cancelling happens before the foreground check, so in foreground mode the alarms end
            // up cancelled and not re-armed.
            CancelDailyAlarm(appContext, action);
            SimpleStorage.SetContext(Android.App.Application.Context);

            if (IsForgroundEnabled(Android.App.Application.Context))
            {
                return;
            }

            List<AppPreferences> UserPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("UserPreferences", new List<AppPreferences>());
            // Minutes are always counted from today's midnight with no next-day shift, unlike
            // CreateSchedulesNew.
            var startTime = (short)(UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.IntimeSetting).Value - Constants.StartTimeMargin);
            var endTime = (short)(UserPreferences.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting).Value + Constants.EndTimeMargin);
            switch (action)
            {
                case "":
                    ScheduleStartAlarm(appContext, startTime);
                    ScheduleEndAlarm(appContext, endTime);
                    break;

                case "com.galdarix.ScheduleDailyEndReceiver":
                    ScheduleEndAlarm(appContext, endTime);
                    break;

                case "com.galdarix.ScheduleDailyReceiver":
                    ScheduleStartAlarm(appContext, startTime);
                    break;

                // Any other action re-arms nothing, leaving the alarms as cancelled above.
                default:
                    break;
            }
        }

        /// <summary>
        /// Arms the end-of-day broadcast to ScheduleDailyReceiver at the given minutes from today's
        /// midnight. Unlike ScheduleStartAlarm, it applies no daylight-saving shift.
        /// </summary>
        private static void ScheduleEndAlarm(Context appContext, short EndTimeInMinutes)
        {
            using (var intent = new Intent(appContext, typeof(ScheduleDailyReceiver)))
            {
                intent.SetAction("com.galdarix.ScheduleDailyEndReceiver");
                // Below API 21 a repeating daily alarm is set. Otherwise a one-shot exact alarm is
                // set, which has to be armed again after it fires.
                if ((int)Build.VERSION.SdkInt < 21)
                {
                    // Request code 300876 differs from the start alarm's 300875, so the two
                    // PendingIntents stay separate. Setting an alarm with an equal PendingIntent
                    // replaces the earlier one.
                    using (var pendingIntent = PendingIntent.GetBroadcast(appContext, 300876, intent, PendingIntentFlags.UpdateCurrent))
                    {
                        using (var alarmManager = (AlarmManager)Android.App.Application.Context.GetSystemService(Android.App.Application.AlarmService))
                        {
                            alarmManager.SetRepeating(AlarmType.RtcWakeup, ConvertToEpochMilliseconds(EndTimeInMinutes),
                                AlarmManager.IntervalDay, pendingIntent);
                        }
                    }
                }
                else
                {
                    using (var pendingIntent = PendingIntent.GetBroadcast(appContext, 300876, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent))
                    {
                        using (var alarmManager = (AlarmManager)Android.App.Application.Context.GetSystemService(Android.App.Application.AlarmService))
                        {
                            alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup,
                                ConvertToEpochMilliseconds(EndTimeInMinutes), pendingIntent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Arms the start-of-day broadcast to ScheduleDailyReceiver at the given minutes from
        /// today's midnight. The time is shifted by an hour when the daylight-saving state at that
        /// time differs from now.
        /// </summary>
        private static void ScheduleStartAlarm(Context appContext, short StartTimeInMinutes)
        {
            using (var intent = new Intent(appContext, typeof(ScheduleDailyReceiver)))
            {
                intent.SetAction("com.galdarix.ScheduleDailyReceiver");
                // This alarm always uses the Immutable flag, while the end alarm leaves it out
                // below API 21.
                using (var pendingIntent = PendingIntent.GetBroadcast(appContext, 300875, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent))
                {
                    var tzi = TimeZoneInfo.Local;
                    // Example: if it is not DST now and 540 falls in DST, the value becomes 480.
                    if (!tzi.IsDaylightSavingTime(DateTime.Now) && tzi.IsDaylightSavingTime(DateTime.Today.AddMinutes(StartTimeInMinutes)))
                    {
                        //currently daylight saving time not applied, but startTime falls in daylight saving.
                        //so we need decrease hour by 1
                        StartTimeInMinutes -= 60;
                    }
                    // This check sees the value already shifted above, so for a target near the
                    // DST boundary both checks can fire and cancel each other out.
                    if (tzi.IsDaylightSavingTime(DateTime.Now) && !tzi.IsDaylightSavingTime(DateTime.Today.AddMinutes(StartTimeInMinutes)))
                    {
                        //currently daylight saving time applied, but startTime doesn't falls in daylight saving.
                        //so we need increment hour by 1
                        StartTimeInMinutes += 60;
                    }
                    using (var alarmManager = (AlarmManager)appContext.GetSystemService(Android.App.Application.AlarmService))
                    {
                        // The branch order is the reverse of ScheduleEndAlarm, with the same
                        // outcome: exact one-shot from API 21, daily repeating below it.
                        if ((int)Build.VERSION.SdkInt >= 21)
                        {
                            alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup,
                            ConvertToEpochMilliseconds(StartTimeInMinutes), pendingIntent);
                        }
                        else
                        {
                            alarmManager.SetRepeating(AlarmType.RtcWakeup, ConvertToEpochMilliseconds(StartTimeInMinutes),
                                   AlarmManager.IntervalDay, pendingIntent);
                        }
                    }
                }
            }
        }

        #endregion Alarm
    }
}
