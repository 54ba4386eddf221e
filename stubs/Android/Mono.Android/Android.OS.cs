// Stand-in for Mono.Android's Android.OS: Bundle, Handler/Looper/Message over the stand-in UI
// thread, Build and its version, Process, PowerManager, Vibrator, AsyncTask, Environment, IBinder.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.StandIn;

namespace Android.OS
{
    /// <summary>
    /// An object that can be put into an intent or a bundle.
    /// </summary>
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A map of string keys to values.
    /// </summary>
    public partial class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> map = new Dictionary<string, object>();

        /// <summary>
        /// Creates an empty bundle.
        /// </summary>
        public Bundle()
        {
        }

        /// <summary>
        /// Copies a bundle.
        /// </summary>
        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        internal void Set(string key, object value)
        {
            map[key] = value;
        }

        /// <summary>The value under key, or null.</summary>
        public virtual object Get(string key) => map.TryGetValue(key, out var v) ? v : null;
        /// <summary>Whether the key is present.</summary>
        public virtual bool ContainsKey(string key) => map.ContainsKey(key);
        /// <summary>The number of keys.</summary>
        public virtual int Size() => map.Count;

        /// <summary>
        /// Copies all entries of another bundle.
        /// </summary>
        public virtual void PutAll(Bundle b)
        {
            foreach (var kv in b.map)
            {
                map[kv.Key] = kv.Value;
            }
        }

        /// <summary>Puts a string.</summary>
        public virtual void PutString(string key, string value) => map[key] = value;
        /// <summary>Puts a boolean.</summary>
        public virtual void PutBoolean(string key, bool value) => map[key] = value;
        /// <summary>Puts an int.</summary>
        public virtual void PutInt(string key, int value) => map[key] = value;
        /// <summary>Puts a long.</summary>
        public virtual void PutLong(string key, long value) => map[key] = value;

        /// <summary>A string, or null.</summary>
        public virtual string GetString(string key) => Get(key) as string;
        /// <summary>A string, or the default.</summary>
        public virtual string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
        /// <summary>A boolean, or false.</summary>
        public virtual bool GetBoolean(string key) => GetBoolean(key, false);
        /// <summary>A boolean, or the default.</summary>
        public virtual bool GetBoolean(string key, bool defaultValue) => Get(key) is bool b ? b : defaultValue;
        /// <summary>An int, or 0.</summary>
        public virtual int GetInt(string key) => GetInt(key, 0);
        /// <summary>An int, or the default.</summary>
        public virtual int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
        /// <summary>A long, or 0.</summary>
        public virtual long GetLong(string key) => GetLong(key, 0);
        /// <summary>A long, or the default (an int stored is widened).</summary>
        public virtual long GetLong(string key, long defaultValue) => Get(key) switch { long l => l, int i => i, _ => defaultValue };

        /// <summary>
        /// The entries, for logs and the host console.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var kv in map)
            {
                parts.Add(kv.Key + "=" + (kv.Value is string[] a ? "[" + string.Join(", ", a) + "]" : kv.Value));
            }
            return "Bundle[{" + string.Join(", ", parts) + "}]";
        }
    }

    /// <summary>
    /// A thread's message loop; the stand-in has one, the main (UI) thread's.
    /// </summary>
    public sealed partial class Looper : Java.Lang.Object
    {
        private static readonly Looper main = new Looper();

        private Looper()
        {
        }

        /// <summary>
        /// The UI thread's looper.
        /// </summary>
        public static Looper MainLooper => main;
    }

    /// <summary>
    /// A message sent through a Handler.
    /// </summary>
    public sealed partial class Message : Java.Lang.Object
    {
    }

    /// <summary>
    /// Posts work and messages to the UI thread's queue.
    /// </summary>
    public partial class Handler : Java.Lang.Object
    {
        /// <summary>
        /// Handles messages instead of a Handler subclass.
        /// </summary>
        public partial interface ICallback : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// Handles a message; true if it was handled.
            /// </summary>
            bool HandleMessage(Message msg);
        }

        /// <summary>
        /// A handler on the calling thread's looper (the UI thread's in the stand-in).
        /// </summary>
        public Handler()
        {
        }

        /// <summary>
        /// A handler on the given looper.
        /// </summary>
        public Handler(Looper looper)
        {
        }

        /// <summary>
        /// Runs the action on the UI thread soon.
        /// </summary>
        public bool Post(Action action) => PostDelayed(action, 0);

        /// <summary>
        /// Runs the runnable on the UI thread soon.
        /// </summary>
        public bool Post(Java.Lang.IRunnable r) => PostDelayed(r, 0);

        /// <summary>
        /// Runs the action on the UI thread after delayMillis.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            HostState.Loop.Post(action, delayMillis, this, action);
            return true;
        }

        /// <summary>
        /// Runs the runnable on the UI thread after delayMillis.
        /// </summary>
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
        {
            HostState.Loop.Post(() => r.Run(), delayMillis, this, r);
            return true;
        }

        /// <summary>
        /// Drops the pending posts of this runnable.
        /// </summary>
        public void RemoveCallbacks(Java.Lang.IRunnable r)
        {
            HostState.Loop.Remove(this, (work, token) => ReferenceEquals(token, r));
        }

        /// <summary>
        /// Drops the pending posts of this action.
        /// </summary>
        public void RemoveCallbacks(Action action)
        {
            HostState.Loop.Remove(this, (work, token) => ReferenceEquals(token, action));
        }

        /// <summary>
        /// Drops all pending posts when token is null; posted runnables carry no token, so a
        /// non-null token (which only matches messages) drops nothing.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            if (token == null)
            {
                HostState.Loop.Remove(this, (work, t) => true);
            }
        }
    }

    /// <summary>
    /// Android versions.
    /// </summary>
    public enum BuildVersionCodes
    {
        /// <summary>Android 6.</summary>
        M = 23,
        /// <summary>Android 7.</summary>
        N = 24,
        /// <summary>Android 8.</summary>
        O = 26,
        /// <summary>Android 9.</summary>
        P = 28,
        /// <summary>Android 10.</summary>
        Q = 29,
        /// <summary>Android 11.</summary>
        R = 30,
        /// <summary>Android 12.</summary>
        S = 31,
        /// <summary>Android 13.</summary>
        Tiramisu = 33,
        /// <summary>Android 14.</summary>
        UpsideDownCake = 34,
    }

    /// <summary>
    /// The phone's make and model.
    /// </summary>
    public partial class Build : Java.Lang.Object
    {
        /// <summary>The model name.</summary>
        public static string Model => HostState.DeviceModel;
        /// <summary>The brand.</summary>
        public static string Brand => HostState.DeviceBrand;
        /// <summary>The manufacturer.</summary>
        public static string Manufacturer => HostState.DeviceManufacturer;

        /// <summary>
        /// The Android version the phone runs.
        /// </summary>
        public partial class VERSION : Java.Lang.Object
        {
            /// <summary>The API level.</summary>
            public static BuildVersionCodes SdkInt => HostState.SdkInt;
            /// <summary>The version string, e.g. "14".</summary>
            public static string Release => HostState.SdkRelease;
        }
    }

    /// <summary>
    /// The app's process.
    /// </summary>
    public partial class Process : Java.Lang.Object
    {
        /// <summary>
        /// This process's id.
        /// </summary>
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// Kills the process with that id; for this process the stand-in ends the app's activities,
        /// services and receivers and starts it again only when something needs it.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
            {
                HostState.KillProcess();
            }
        }
    }

    /// <summary>
    /// Storage folders of the phone.
    /// </summary>
    public partial class Environment : Java.Lang.Object
    {
        /// <summary>The pictures folder's name.</summary>
        public static string DirectoryPictures => "Pictures";
    }

    /// <summary>
    /// Power state of the phone.
    /// </summary>
    public sealed partial class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        /// <summary>
        /// Whether battery saver is on (set from the host console).
        /// </summary>
        public bool IsPowerSaveMode => HostState.PowerSaveMode;
    }

    /// <summary>
    /// A vibration pattern.
    /// </summary>
    public partial class VibrationEffect : Java.Lang.Object
    {
        /// <summary>The phone's default strength.</summary>
        public const int DefaultAmplitude = -1;

        private VibrationEffect(long millis)
        {
            Millis = millis;
        }

        /// <summary>How long it lasts.</summary>
        public long Millis { get; }

        /// <summary>
        /// One vibration of the given length.
        /// </summary>
        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect(milliseconds);
    }

    /// <summary>
    /// The vibration motor; vibrations are recorded in HostState.Vibrations.
    /// </summary>
    public partial class Vibrator : Java.Lang.Object
    {
        internal Vibrator()
        {
        }

        /// <summary>
        /// Whether the phone can vibrate.
        /// </summary>
        public bool HasVibrator => true;

        /// <summary>
        /// Vibrates for the given time.
        /// </summary>
        public void Vibrate(long milliseconds)
        {
            HostState.RecordVibration(milliseconds);
        }

        /// <summary>
        /// Vibrates with the given effect.
        /// </summary>
        public void Vibrate(VibrationEffect vibe)
        {
            HostState.RecordVibration(vibe.Millis);
        }
    }

    /// <summary>
    /// A channel a bound service hands to its clients.
    /// </summary>
    public partial interface IBinder : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// Base of a local binder.
    /// </summary>
    public partial class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>
    /// Background work with its result handed back on the UI thread.
    /// </summary>
    public abstract partial class AsyncTask : Java.Lang.Object
    {
        /// <summary>
        /// Whether Cancel was called.
        /// </summary>
        public bool IsCancelled { get; private set; }

        /// <summary>
        /// Cancels the task: OnPostExecute is not called.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning)
        {
            IsCancelled = true;
            return true;
        }
    }

    /// <summary>
    /// Background work with typed parameters, progress and result.
    /// </summary>
    public abstract partial class AsyncTask<TParams, TProgress, TResult> : AsyncTask
    {
        /// <summary>
        /// Runs on the UI thread before the work.
        /// </summary>
        protected virtual void OnPreExecute()
        {
        }

        /// <summary>
        /// The work, on a worker thread.
        /// </summary>
        protected abstract TResult RunInBackground(params TParams[] @params);

        /// <summary>
        /// Runs on the UI thread with the result.
        /// </summary>
        protected virtual void OnPostExecute(TResult result)
        {
        }

        /// <summary>
        /// Starts the task.
        /// </summary>
        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            HostState.Run(OnPreExecute);
            Task.Run(() =>
            {
                TResult result = RunInBackground(@params);
                HostState.Post(() =>
                {
                    if (!IsCancelled)
                    {
                        OnPostExecute(result);
                    }
                });
            });
            return this;
        }
    }
}
