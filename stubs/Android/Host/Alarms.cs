// Stand-in for the phone's AlarmManager and JobScheduler services: each alarm and job waits on a
// thread-pool timer; when due, an alarm sends its pending intent and a job gets its JobService
// created and OnStartJob called on the UI thread, as on a phone. Both outlive the app's process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.App.Job;

namespace Android.StandIn
{
    /// <summary>
    /// An alarm set with AlarmManager.
    /// </summary>
    public sealed class Alarm
    {
        internal Timer Timer;

        /// <summary>When it fires next (wall clock, UTC).</summary>
        public DateTime Due { get; internal set; }
        /// <summary>The repeat interval in milliseconds (0: once).</summary>
        public long IntervalMillis { get; internal set; }
        /// <summary>What it sends.</summary>
        public PendingIntent Operation { get; internal set; }

        /// <summary>
        /// When and what, for the host console.
        /// </summary>
        public override string ToString()
        {
            return Due.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + (IntervalMillis > 0 ? " every " + TimeSpan.FromMilliseconds(IntervalMillis) : "") + " " + Operation.Kind + " " + Operation.Intent;
        }
    }

    /// <summary>
    /// A job scheduled with JobScheduler.
    /// </summary>
    public sealed class ScheduledJob
    {
        internal Timer Timer;
        internal JobService Service;

        /// <summary>The job.</summary>
        public JobInfo Info { get; internal set; }
        /// <summary>When it runs next (wall clock, UTC).</summary>
        public DateTime Due { get; internal set; }
        /// <summary>Whether its JobService is running it now.</summary>
        public bool Running { get; internal set; }

        /// <summary>
        /// When and what, for the host console.
        /// </summary>
        public override string ToString()
        {
            return "job " + Info.Id + " " + Info.Service?.ClassName + (Running ? " running" : " at " + Due.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    public static partial class HostState
    {
        /// <summary>
        /// The alarms set, in no order.
        /// </summary>
        public static List<Alarm> Alarms { get; } = new List<Alarm>();

        /// <summary>
        /// The jobs scheduled, in no order.
        /// </summary>
        public static List<ScheduledJob> Jobs { get; } = new List<ScheduledJob>();

        /// <summary>
        /// Milliseconds since boot (SystemClock.ElapsedRealtime): the stand-in's uptime.
        /// </summary>
        public static long ElapsedRealtime => UptimeMillis;

        /// <summary>
        /// Sets an alarm, replacing the alarms of the same pending intent.
        /// </summary>
        internal static void SetAlarm(AlarmType type, long triggerAt, long interval, PendingIntent operation)
        {
            CancelAlarm(operation);
            long delay = type == AlarmType.Rtc || type == AlarmType.RtcWakeup
                ? triggerAt - Java.Lang.JavaSystem.CurrentTimeMillis()
                : triggerAt - ElapsedRealtime;
            delay = Math.Max(0, delay);
            var alarm = new Alarm { Due = DateTime.UtcNow.AddMilliseconds(delay), IntervalMillis = interval, Operation = operation };
            alarm.Timer = new Timer(_ => FireAlarm(alarm), null, Clamp(delay), Timeout.Infinite);
            lock (Alarms)
            {
                Alarms.Add(alarm);
            }
        }

        private static void FireAlarm(Alarm alarm)
        {
            lock (Alarms)
            {
                if (!Alarms.Contains(alarm))
                {
                    return;
                }
                if (alarm.IntervalMillis > 0)
                {
                    alarm.Due = DateTime.UtcNow.AddMilliseconds(alarm.IntervalMillis);
                    alarm.Timer.Change(Clamp(alarm.IntervalMillis), Timeout.Infinite);
                }
                else
                {
                    Alarms.Remove(alarm);
                    alarm.Timer.Dispose();
                }
            }
            alarm.Operation.Send();
        }

        /// <summary>
        /// Cancels the alarms of a pending intent.
        /// </summary>
        internal static void CancelAlarm(PendingIntent operation)
        {
            lock (Alarms)
            {
                foreach (var a in Alarms.Where(a => a.Operation == operation).ToList())
                {
                    a.Timer.Dispose();
                    Alarms.Remove(a);
                }
            }
        }

        /// <summary>
        /// Schedules a job, replacing a job with the same id (a running one is stopped).
        /// </summary>
        internal static int ScheduleJob(JobInfo info)
        {
            CancelJob(info.Id);
            long delay = info.MinLatencyMillis;
            var job = new ScheduledJob { Info = info, Due = DateTime.UtcNow.AddMilliseconds(delay) };
            job.Timer = new Timer(_ => Post(() => RunJob(job)), null, Clamp(delay), Timeout.Infinite);
            lock (Jobs)
            {
                Jobs.Add(job);
            }
            return JobScheduler.ResultSuccess;
        }

        private static void RunJob(ScheduledJob job)
        {
            lock (Jobs)
            {
                if (!Jobs.Contains(job))
                {
                    return;
                }
                job.Running = true;
            }
            var type = TypeOf(job.Info.Service);
            if (type == null)
            {
                FinishJob(job, false);
                return;
            }
            var service = (JobService)CreateComponent(type);
            service.Attach(EnsureApplication());
            job.Service = service;
            service.OnCreate();
            bool more = service.OnStartJob(new JobParameters(job.Info.Id));
            if (!more)
            {
                FinishJob(job, false);
            }
        }

        /// <summary>
        /// A JobService says its job is done.
        /// </summary>
        internal static void JobFinished(JobService service, JobParameters parameters, bool reschedule)
        {
            ScheduledJob job;
            lock (Jobs)
            {
                job = Jobs.FirstOrDefault(j => j.Service == service && j.Info.Id == parameters.JobId);
            }
            if (job != null)
            {
                Post(() => FinishJob(job, reschedule));
            }
        }

        private static void FinishJob(ScheduledJob job, bool reschedule)
        {
            JobService service;
            lock (Jobs)
            {
                if (!job.Running)
                {
                    return;
                }
                job.Running = false;
                service = job.Service;
                job.Service = null;
                if (reschedule)
                {
                    long delay = 30000;
                    job.Due = DateTime.UtcNow.AddMilliseconds(delay);
                    job.Timer.Change(Clamp(delay), Timeout.Infinite);
                }
                else
                {
                    Jobs.Remove(job);
                    job.Timer.Dispose();
                }
            }
            service?.OnDestroy();
        }

        /// <summary>
        /// The pending job with that id, or null.
        /// </summary>
        internal static JobInfo PendingJob(int id)
        {
            lock (Jobs)
            {
                return Jobs.FirstOrDefault(j => j.Info.Id == id)?.Info;
            }
        }

        /// <summary>
        /// Cancels a job; a running one is told OnStopJob.
        /// </summary>
        internal static void CancelJob(int id)
        {
            List<ScheduledJob> gone;
            lock (Jobs)
            {
                gone = Jobs.Where(j => j.Info.Id == id).ToList();
                foreach (var j in gone)
                {
                    Jobs.Remove(j);
                    j.Timer.Dispose();
                }
            }
            foreach (var j in gone.Where(j => j.Running && j.Service != null))
            {
                var job = j;
                Post(() =>
                {
                    job.Service.OnStopJob(new JobParameters(job.Info.Id));
                    job.Service.OnDestroy();
                });
            }
        }

        /// <summary>
        /// Cancels all jobs.
        /// </summary>
        internal static void CancelAllJobs()
        {
            List<int> ids;
            lock (Jobs)
            {
                ids = Jobs.Select(j => j.Info.Id).Distinct().ToList();
            }
            foreach (var id in ids)
            {
                CancelJob(id);
            }
        }

        private static long Clamp(long millis)
        {
            return Math.Min(Math.Max(0, millis), uint.MaxValue - 2L);
        }
    }
}
