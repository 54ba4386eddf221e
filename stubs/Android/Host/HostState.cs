// Stand-in for the phone itself: the state of the stand-in Android host that the host console
// (stubs/Host) and the tests read and drive (data folder, resources folder, the UI thread, what is
// on screen).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.StandIn
{
    /// <summary>
    /// What the stand-in host knows about the phone: where the app's data and resources live, and
    /// what it has shown (toasts, dialogs, notifications) for the console to print.
    /// </summary>
    public static partial class HostState
    {
        private static readonly UiLoop loop = new UiLoop();
        private static int busy;

        /// <summary>
        /// The app's private data folder (SharedPreferences, SimpleStorage, files, keys).
        /// </summary>
        public static string DataDir { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "appdata");

        /// <summary>
        /// The app's Resources folder (layout/, values/, menu/, raw/…).
        /// </summary>
        public static string ResourcesDir { get; set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Texts of the toasts shown, oldest first.
        /// </summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>
        /// The dialogs being shown, the last on top.
        /// </summary>
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>
        /// The notifications posted and not cancelled, by id.
        /// </summary>
        public static Dictionary<int, Android.App.Notification> Notifications { get; } = new Dictionary<int, Android.App.Notification>();

        /// <summary>
        /// Exceptions that escaped work on the UI thread (on a phone the app would crash), oldest first.
        /// </summary>
        public static List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>
        /// Called with each exception that escapes work on the UI thread; by default it is written to
        /// standard error.
        /// </summary>
        public static Action<Exception> OnCrash { get; set; } = e => Console.Error.WriteLine("UI thread: " + e);

        /// <summary>
        /// The UI (main) thread.
        /// </summary>
        public static Thread UiThread => loop.Thread;

        /// <summary>
        /// Whether the caller runs on the UI thread.
        /// </summary>
        public static bool IsUiThread => Thread.CurrentThread == loop.Thread;

        /// <summary>
        /// Milliseconds since the UI thread started (Android's uptime clock).
        /// </summary>
        public static long UptimeMillis => loop.Now;

        internal static UiLoop Loop => loop;

        /// <summary>
        /// Queues work on the UI thread and returns at once.
        /// </summary>
        public static void Post(Action work)
        {
            loop.Post(work);
        }

        /// <summary>
        /// Queues work on the UI thread to run after delayMillis.
        /// </summary>
        public static void PostDelayed(Action work, long delayMillis)
        {
            loop.Post(work, delayMillis);
        }

        /// <summary>
        /// Runs work on the UI thread and waits for it; an exception it throws is thrown here.
        /// </summary>
        public static void Run(Action work)
        {
            Invoke<object>(() =>
            {
                work();
                return null;
            });
        }

        /// <summary>
        /// Runs work on the UI thread, waits for it and returns its result; an exception it throws
        /// is thrown here.
        /// </summary>
        public static T Invoke<T>(Func<T> work)
        {
            if (IsUiThread)
            {
                return work();
            }
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                loop.Post(() =>
                {
                    try
                    {
                        result = work();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        /// <summary>
        /// Marks outside work (a request in flight, say) that WaitIdle should wait for; pair with
        /// ExitBusy.
        /// </summary>
        public static void EnterBusy()
        {
            Interlocked.Increment(ref busy);
        }

        /// <summary>
        /// Ends outside work begun with EnterBusy.
        /// </summary>
        public static void ExitBusy()
        {
            Interlocked.Decrement(ref busy);
        }

        /// <summary>
        /// Waits until the phone is quiet: the UI thread runs nothing, nothing is queued on it or
        /// due within horizonMillis, the thread pool has no queued work and no EnterBusy is open, for
        /// settleMillis in a row. Returns false if that did not happen within timeout.
        /// </summary>
        public static bool WaitIdle(TimeSpan timeout, long horizonMillis = 200, long settleMillis = 50)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            long quietSince = -1;
            while (watch.Elapsed < timeout)
            {
                bool quiet = loop.IsQuiet(horizonMillis) && Volatile.Read(ref busy) == 0 && ThreadPool.PendingWorkItemCount == 0;
                if (quiet)
                {
                    if (quietSince < 0)
                    {
                        quietSince = watch.ElapsedMilliseconds;
                    }
                    if (watch.ElapsedMilliseconds - quietSince >= settleMillis)
                    {
                        return true;
                    }
                }
                else
                {
                    quietSince = -1;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// Waits until condition (checked on the UI thread) holds; false if it did not within timeout.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                if (Invoke(condition))
                {
                    return true;
                }
                if (watch.Elapsed >= timeout)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Records an exception that escaped work on the UI thread.
        /// </summary>
        internal static void ReportCrash(Exception e)
        {
            lock (Crashes)
            {
                Crashes.Add(e);
            }
            OnCrash?.Invoke(e);
        }
    }
}
