// Stand-in for Mono.Android's Android.App.Job: JobInfo(+Builder), JobScheduler, JobService and
// JobParameters. The stand-in scheduler (Host/Alarms.cs) runs a job when its minimum latency (or
// deadline) has passed, creating the job's service and calling OnStartJob on the UI thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Android.App.Job
{
    /// <summary>
    /// A job to run: which JobService, when, and whether it repeats.
    /// </summary>
    public partial class JobInfo : Java.Lang.Object
    {
        private JobInfo()
        {
        }

        /// <summary>The job's id.</summary>
        public int Id { get; private set; }
        /// <summary>The JobService that runs it.</summary>
        public ComponentName Service { get; private set; }
        /// <summary>The least delay before it runs, in milliseconds.</summary>
        public long MinLatencyMillis { get; private set; }
        /// <summary>The latest delay before it runs, in milliseconds (0: none).</summary>
        public long MaxExecutionDelayMillis { get; private set; }
        /// <summary>Whether the job survives a reboot.</summary>
        public bool IsPersisted { get; private set; }

        /// <summary>
        /// Builds a JobInfo.
        /// </summary>
        public partial class Builder : Java.Lang.Object
        {
            private readonly JobInfo info = new JobInfo();

            /// <summary>
            /// Starts a job with an id run by a JobService.
            /// </summary>
            public Builder(int jobId, ComponentName jobService)
            {
                info.Id = jobId;
                info.Service = jobService;
            }

            /// <summary>Sets the least delay before the job runs.</summary>
            public Builder SetMinimumLatency(long minLatencyMillis)
            {
                info.MinLatencyMillis = minLatencyMillis;
                return this;
            }

            /// <summary>Sets the latest delay before the job runs.</summary>
            public Builder SetOverrideDeadline(long maxExecutionDelayMillis)
            {
                info.MaxExecutionDelayMillis = maxExecutionDelayMillis;
                return this;
            }

            /// <summary>Keeps the job across reboots.</summary>
            public Builder SetPersisted(bool isPersisted)
            {
                info.IsPersisted = isPersisted;
                return this;
            }

            /// <summary>Builds the job.</summary>
            public JobInfo Build()
            {
                var copy = (JobInfo)info.MemberwiseClone();
                return copy;
            }
        }
    }

    /// <summary>
    /// What a running job is told.
    /// </summary>
    public partial class JobParameters : Java.Lang.Object
    {
        internal JobParameters(int jobId)
        {
            JobId = jobId;
        }

        /// <summary>The job's id.</summary>
        public int JobId { get; }
    }

    /// <summary>
    /// Schedules the app's jobs.
    /// </summary>
    public abstract partial class JobScheduler : Java.Lang.Object
    {
        /// <summary>Schedule returned success.</summary>
        public const int ResultSuccess = 1;
        /// <summary>Schedule failed.</summary>
        public const int ResultFailure = 0;

        internal JobScheduler()
        {
        }

        /// <summary>Schedules a job, replacing a pending one with the same id.</summary>
        public virtual int Schedule(JobInfo job) => HostState.ScheduleJob(job);
        /// <summary>The pending job with that id, or null.</summary>
        public virtual JobInfo GetPendingJob(int jobId) => HostState.PendingJob(jobId);
        /// <summary>Cancels a job.</summary>
        public virtual void Cancel(int jobId) => HostState.CancelJob(jobId);
        /// <summary>Cancels all the app's jobs.</summary>
        public virtual void CancelAll() => HostState.CancelAllJobs();
    }

    /// <summary>
    /// The stand-in's scheduler.
    /// </summary>
    internal sealed class StandInJobScheduler : JobScheduler
    {
    }

    /// <summary>
    /// A service that runs scheduled jobs.
    /// </summary>
    public abstract partial class JobService : Service
    {
        /// <summary>
        /// Creates the service.
        /// </summary>
        protected JobService()
        {
        }

        /// <summary>
        /// Starts a job on the UI thread; true if work goes on after returning (then call
        /// JobFinished).
        /// </summary>
        public abstract bool OnStartJob(JobParameters @params);

        /// <summary>
        /// The job was stopped before it finished; true to run it again.
        /// </summary>
        public abstract bool OnStopJob(JobParameters @params);

        /// <summary>
        /// Tells the scheduler the job is done.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule)
        {
            HostState.JobFinished(this, @params, wantsReschedule);
        }
    }
}
