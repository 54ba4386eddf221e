// Stand-in for Mono.Android's Android.App.Activity: one screen. The stand-in host (Host/Activities.cs)
// creates it from an intent, drives its lifecycle on the UI thread and keeps the activity stack.
using System;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// The result an activity hands back to the one that started it.
    /// </summary>
    public enum Result
    {
        /// <summary>The user cancelled.</summary>
        Canceled = 0,
        /// <summary>The activity succeeded.</summary>
        Ok = -1,
        /// <summary>First user-defined result.</summary>
        FirstUser = 1,
    }

    public partial class Activity
    {
        private View contentView;
        private Window window;
        private IMenu optionsMenu;

        /// <summary>
        /// Creates an activity; the host attaches it to the application.
        /// </summary>
        public Activity()
        {
        }

        /// <summary>
        /// Where the activity is in its lifecycle.
        /// </summary>
        internal ActivityState State { get; set; }

        /// <summary>
        /// The activity that asked for this one's result, with its request code (-1: none).
        /// </summary>
        internal Activity ResultTo { get; set; }

        /// <summary>
        /// The fragment that asked for this one's result, if any.
        /// </summary>
        internal AndroidX.Fragment.App.Fragment ResultFragment { get; set; }

        /// <summary>
        /// The request code of StartActivityForResult (-1: no result wanted).
        /// </summary>
        internal int RequestCode { get; set; } = -1;

        /// <summary>
        /// The result set with SetResult.
        /// </summary>
        internal Result ResultCode { get; set; } = Result.Canceled;

        /// <summary>
        /// The data set with SetResult.
        /// </summary>
        internal Intent ResultData { get; set; }

        /// <summary>
        /// Whether the activity goes away once another one covers it.
        /// </summary>
        internal bool NoHistory { get; set; }

        /// <summary>
        /// The view set with SetContentView.
        /// </summary>
        internal View ContentView => contentView;

        /// <summary>
        /// The options menu as last built, or null.
        /// </summary>
        internal IMenu OptionsMenu => optionsMenu;

        /// <summary>
        /// The intent that started the activity.
        /// </summary>
        public virtual Intent Intent { get; set; }

        /// <summary>
        /// The application that owns the activity.
        /// </summary>
        public Application Application => HostState.EnsureApplication();

        /// <summary>
        /// Whether Finish was called.
        /// </summary>
        public bool IsFinishing { get; internal set; }

        /// <summary>
        /// Whether OnDestroy has run.
        /// </summary>
        public bool IsDestroyed => State == ActivityState.Destroyed;

        /// <summary>
        /// The activity's window.
        /// </summary>
        public virtual Window Window => window ?? (window = HostState.CreateWindow(this));

        /// <summary>
        /// The view that has the focus: the stand-in keeps none, so this is the content view.
        /// </summary>
        public virtual View CurrentFocus => contentView;

        /// <summary>
        /// An inflater for this activity.
        /// </summary>
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        /// <summary>
        /// An inflater for options menus.
        /// </summary>
        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        /// <summary>
        /// Called when the activity is created.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Called after OnCreate and OnStart.
        /// </summary>
        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Called when the activity becomes visible.
        /// </summary>
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Called when the activity is in front.
        /// </summary>
        protected virtual void OnResume()
        {
        }

        /// <summary>
        /// Called when the activity leaves the front.
        /// </summary>
        protected virtual void OnPause()
        {
        }

        /// <summary>
        /// Called when the activity is no longer visible.
        /// </summary>
        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// Called when the activity goes away.
        /// </summary>
        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Called with the result of an activity started with StartActivityForResult.
        /// </summary>
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Called when the window gains or loses focus.
        /// </summary>
        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        /// <summary>
        /// Called when the configuration (orientation…) changes.
        /// </summary>
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        /// <summary>
        /// Called when the phone runs low on memory.
        /// </summary>
        public virtual void OnLowMemory()
        {
        }

        /// <summary>
        /// Called when the user presses Back: finishes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Builds the options menu; true to show it.
        /// </summary>
        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        /// <summary>
        /// Called when an options menu item is chosen; true if handled.
        /// </summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// Called with the answer to RequestPermissions.
        /// </summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>
        /// Inflates a layout and shows it as the activity's content.
        /// </summary>
        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));
        }

        /// <summary>
        /// Shows a view as the activity's content.
        /// </summary>
        public virtual void SetContentView(View view)
        {
            contentView = view;
        }

        /// <summary>
        /// Finds a view of the content by id, or null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            return contentView?.FindViewById<T>(id);
        }

        /// <summary>
        /// Finds a view of the content by id, or null.
        /// </summary>
        public View FindViewById(int id)
        {
            return contentView?.FindViewById<View>(id);
        }

        /// <summary>
        /// Runs the action on the UI thread: at once if already on it, else queued.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            if (HostState.IsUiThread)
            {
                action();
            }
            else
            {
                HostState.Post(action);
            }
        }

        /// <summary>
        /// Closes the activity.
        /// </summary>
        public virtual void Finish()
        {
            HostState.FinishActivity(this);
        }

        /// <summary>
        /// Sets the result handed back to the starting activity.
        /// </summary>
        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        /// <summary>
        /// Sets the result and its data handed back to the starting activity.
        /// </summary>
        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>
        /// Starts an activity whose result comes back to OnActivityResult.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            HostState.StartActivity(this, intent, requestCode, null);
        }

        /// <summary>
        /// Asks for permissions; the stand-in grants all and answers on the UI thread.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            HostState.GrantPermissions(this, permissions, requestCode);
        }

        /// <summary>
        /// Whether to explain why a permission is needed: never, as all are granted.
        /// </summary>
        public virtual bool ShouldShowRequestPermissionRationale(string permission)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the options menu.
        /// </summary>
        public virtual void InvalidateOptionsMenu()
        {
            HostState.Post(() => optionsMenu = HostState.BuildOptionsMenu(this));
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            State = ActivityState.Created;
            OnCreate(savedInstanceState);
        }

        internal void PerformStart()
        {
            OnStart();
            State = ActivityState.Started;
            DispatchFragments(ActivityState.Started);
            HostState.ActivityStarted(this);
        }

        internal void PerformPostCreate(Bundle savedInstanceState)
        {
            OnPostCreate(savedInstanceState);
        }

        internal void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
            DispatchFragments(ActivityState.Resumed);
            optionsMenu = HostState.BuildOptionsMenu(this);
        }

        internal void PerformPause()
        {
            DispatchFragments(ActivityState.Started);
            OnPause();
            State = ActivityState.Started;
        }

        internal void PerformStop()
        {
            DispatchFragments(ActivityState.Created);
            OnStop();
            State = ActivityState.Created;
            HostState.ActivityStopped(this);
        }

        internal void PerformDestroy()
        {
            DispatchFragments(ActivityState.Destroyed);
            OnDestroy();
            State = ActivityState.Destroyed;
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Moves the activity's fragments to the given state (FragmentActivity has some).
        /// </summary>
        internal virtual void DispatchFragments(ActivityState state)
        {
        }

        /// <summary>
        /// Gives the options menu item to the activity, then its fragments.
        /// </summary>
        internal virtual bool DispatchOptionsItemSelected(IMenuItem item)
        {
            return OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Handles Back: first a fragment back stack (FragmentActivity), else OnBackPressed.
        /// </summary>
        internal virtual void DispatchBackPressed()
        {
            OnBackPressed();
        }
    }

    /// <summary>
    /// Where an activity or fragment is in its lifecycle.
    /// </summary>
    internal enum ActivityState
    {
        Destroyed = -1,
        Initial = 0,
        Created = 1,
        Started = 2,
        Resumed = 3,
    }
}
