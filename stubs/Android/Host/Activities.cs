// Stand-in for the phone's activity manager: the activity stack (one task), starting activities from
// intents (with the NewTask/ClearTask/ClearTop/SingleTop/NoHistory rules), finishing them with
// results, Back, options menus, and activities of other apps (browser, dialer, camera, share…),
// which show as an ExternalActivity the host console answers or leaves with Back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.StandIn
{
    /// <summary>
    /// Another app's activity the app started (a browser, the dialer, the camera, a chooser…). It
    /// stays on top until the host answers it (HostState.AnswerExternal) or presses Back.
    /// </summary>
    public sealed class ExternalActivity : Activity
    {
        /// <summary>
        /// The intent as the other app received it.
        /// </summary>
        public override string ToString()
        {
            return "External " + Intent;
        }
    }

    public static partial class HostState
    {
        private static int startedActivities;

        /// <summary>
        /// The activity stack, the top (current) one last.
        /// </summary>
        public static List<Activity> Activities { get; } = new List<Activity>();

        /// <summary>
        /// The activity on top, or null.
        /// </summary>
        public static Activity CurrentActivity
        {
            get
            {
                lock (Activities)
                {
                    return Activities.Count == 0 ? null : Activities[Activities.Count - 1];
                }
            }
        }

        /// <summary>
        /// Answers for other apps' activities by action: given the intent, the result code and data
        /// to hand back, or null to leave the activity waiting for the host.
        /// </summary>
        public static Dictionary<string, Func<Intent, Tuple<Result, Intent>>> ExternalHandlers { get; } = new Dictionary<string, Func<Intent, Tuple<Result, Intent>>>();

        /// <summary>
        /// The app's activity type an intent starts (by component, else by an [IntentFilter]
        /// action), or null.
        /// </summary>
        internal static Type ResolveActivityType(Intent intent)
        {
            if (intent.Component != null)
            {
                var t = TypeOf(intent.Component);
                return t != null && typeof(Activity).IsAssignableFrom(t) ? t : null;
            }
            if (intent.Action == null)
            {
                return null;
            }
            return ComponentTypes<ActivityAttribute>().FirstOrDefault(t => FilterActions(t).Contains(intent.Action));
        }

        /// <summary>
        /// Whether the phone (another app) handles an implicit intent: any android.* action.
        /// </summary>
        internal static bool HandlesExternally(Intent intent)
        {
            return intent.Component == null && intent.Action != null && intent.Action.StartsWith("android.", StringComparison.Ordinal);
        }

        /// <summary>
        /// Starts the app's launcher activity ([Activity(MainLauncher = true)]).
        /// </summary>
        public static void StartMainActivity()
        {
            var type = ComponentTypes<ActivityAttribute>().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher)
                ?? throw new InvalidOperationException("The app declares no MainLauncher activity");
            var intent = new Intent(EnsureApplication(), type).SetAction("android.intent.action.MAIN").AddCategory("android.intent.category.LAUNCHER").SetFlags(ActivityFlags.NewTask);
            StartActivity(EnsureApplication(), intent, -1, null);
        }

        /// <summary>
        /// Whether the app is in the background: its activities are kept, none is started (Home).
        /// </summary>
        public static bool InBackground => Invoke(() => CurrentActivity != null && CurrentActivity.State < ActivityState.Started);

        /// <summary>
        /// Presses Home: the activity on top pauses and stops; the app's activities are kept.
        /// </summary>
        public static void PressHome()
        {
            Run(() =>
            {
                var top = CurrentActivity;
                if (top?.State == ActivityState.Resumed)
                {
                    top.PerformPause();
                }
                if (top?.State == ActivityState.Started)
                {
                    top.PerformStop();
                }
            });
        }

        /// <summary>
        /// Starts one of the app's activities by class name, as the system would (new task); the
        /// launcher activity of an app in the background brings its activity on top back instead.
        /// </summary>
        public static void StartActivity(string className, Bundle extras = null)
        {
            var type = FindComponentType(className);
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                throw new ArgumentException("No activity " + className);
            }
            if (InBackground && type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
            {
                Run(() => BringUp(CurrentActivity));
                return;
            }
            var intent = new Intent(EnsureApplication(), type).SetFlags(ActivityFlags.NewTask);
            if (extras != null)
            {
                intent.PutExtras(extras);
            }
            StartActivity(EnsureApplication(), intent, -1, null);
        }

        /// <summary>
        /// Starts an activity for an intent (queued on the UI thread, as on a phone); throws
        /// ActivityNotFoundException when nothing handles it.
        /// </summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode, AndroidX.Fragment.App.Fragment fragment)
        {
            var type = ResolveActivityType(intent);
            if (type == null)
            {
                if (!HandlesExternally(intent))
                {
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                }
                type = typeof(ExternalActivity);
            }
            var caller = from as Activity;
            intent = new Intent(intent);
            Post(() => Launch(type, intent, caller, requestCode, fragment));
        }

        private static void Launch(Type type, Intent intent, Activity caller, int requestCode, AndroidX.Fragment.App.Fragment fragment)
        {
            var flags = intent.Flags;
            var top = CurrentActivity;
            if (type != typeof(ExternalActivity))
            {
                if ((flags & ActivityFlags.SingleTop) != 0 && (flags & ActivityFlags.ClearTop) == 0 && top != null && top.GetType() == type && !top.IsFinishing)
                {
                    DeliverNewIntent(top, intent);
                    return;
                }
                if ((flags & ActivityFlags.ClearTop) != 0 && (flags & ActivityFlags.ClearTask) == 0)
                {
                    Activity existing;
                    lock (Activities)
                    {
                        existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                    }
                    if (existing != null)
                    {
                        List<Activity> above;
                        lock (Activities)
                        {
                            above = Activities.Skip(Activities.IndexOf(existing) + 1).ToList();
                        }
                        if ((flags & ActivityFlags.SingleTop) != 0)
                        {
                            for (int i = above.Count - 1; i >= 0; i--)
                            {
                                Teardown(above[i], false);
                            }
                            DeliverNewIntent(existing, intent);
                            return;
                        }
                        above.Insert(0, existing);
                        for (int i = above.Count - 1; i >= 0; i--)
                        {
                            Teardown(above[i], false);
                        }
                        top = CurrentActivity;
                    }
                }
            }
            List<Activity> cleared = null;
            // Another app's activity opens in that app's own task, so ClearTask leaves this app's
            // activities alone.
            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0 && type != typeof(ExternalActivity))
            {
                lock (Activities)
                {
                    cleared = Activities.ToList();
                }
            }
            var activity = (Activity)CreateComponent(type);
            activity.Attach(EnsureApplication());
            activity.Intent = intent;
            activity.NoHistory = (flags & ActivityFlags.NoHistory) != 0 || (type.GetCustomAttribute<ActivityAttribute>()?.NoHistory ?? false);
            if (requestCode >= 0 && caller != null)
            {
                activity.ResultTo = caller;
                activity.RequestCode = requestCode;
                activity.ResultFragment = fragment;
            }
            if (top != null && top.State == ActivityState.Resumed)
            {
                top.PerformPause();
            }
            lock (Activities)
            {
                Activities.Add(activity);
            }
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformPostCreate(null);
                activity.PerformResume();
            }
            if (top != null && top.State == ActivityState.Started)
            {
                top.PerformStop();
                if (top.NoHistory && !top.IsFinishing)
                {
                    top.IsFinishing = true;
                    Teardown(top, false);
                }
            }
            if (cleared != null)
            {
                foreach (var old in Enumerable.Reverse(cleared))
                {
                    Teardown(old, false);
                }
            }
            if (activity is ExternalActivity && intent.Action != null && ExternalHandlers.TryGetValue(intent.Action, out var handler))
            {
                var answer = handler(intent);
                if (answer != null)
                {
                    activity.SetResult(answer.Item1, answer.Item2);
                    activity.Finish();
                }
            }
        }

        private static void DeliverNewIntent(Activity activity, Intent intent)
        {
            bool wasResumed = activity.State == ActivityState.Resumed;
            if (wasResumed)
            {
                activity.PerformPause();
            }
            BringUp(activity);
        }

        /// <summary>
        /// Brings an activity back to resumed (restarting it if stopped).
        /// </summary>
        private static void BringUp(Activity activity)
        {
            if (activity.State == ActivityState.Created)
            {
                activity.PerformStart();
            }
            if (activity.State == ActivityState.Started)
            {
                activity.PerformResume();
            }
        }

        /// <summary>
        /// Finishes an activity soon (queued on the UI thread).
        /// </summary>
        internal static void FinishActivity(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }
            activity.IsFinishing = true;
            Post(() => Teardown(activity, true));
        }

        /// <summary>
        /// Takes an activity off the stack: pauses it, hands its result back and resumes the one
        /// below (when resumeBelow), then stops and destroys it.
        /// </summary>
        private static void Teardown(Activity activity, bool resumeBelow)
        {
            bool wasTop;
            lock (Activities)
            {
                int i = Activities.IndexOf(activity);
                if (i < 0)
                {
                    return;
                }
                wasTop = i == Activities.Count - 1;
                Activities.RemoveAt(i);
            }
            activity.IsFinishing = true;
            if (activity.State == ActivityState.Resumed)
            {
                activity.PerformPause();
            }
            var below = CurrentActivity;
            var target = activity.ResultTo;
            if (target != null && activity.RequestCode >= 0 && target.State != ActivityState.Destroyed)
            {
                if (wasTop && resumeBelow && below == target && target.State == ActivityState.Created)
                {
                    target.PerformStart();
                }
                DeliverResult(activity);
            }
            if (wasTop && resumeBelow && below != null)
            {
                BringUp(below);
            }
            if (activity.State == ActivityState.Started)
            {
                activity.PerformStop();
            }
            if (activity.State != ActivityState.Destroyed)
            {
                activity.PerformDestroy();
            }
            // The window manager removes a destroyed activity's windows, its dialogs with them.
            Dialogs.RemoveAll(d => d.Context == activity);
        }

        private static void DeliverResult(Activity activity)
        {
            var target = activity.ResultTo;
            activity.ResultTo = null;
            if (activity.ResultFragment != null)
            {
                activity.ResultFragment.OnActivityResult(activity.RequestCode, (int)activity.ResultCode, activity.ResultData);
            }
            else
            {
                target.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
        }

        /// <summary>
        /// Answers the other app's activity on top (e.g. the camera or a picker) with a result and
        /// returns to the app.
        /// </summary>
        public static void AnswerExternal(Result resultCode, Intent data)
        {
            Run(() =>
            {
                if (CurrentActivity is ExternalActivity external)
                {
                    external.SetResult(resultCode, data);
                    external.Finish();
                }
                else
                {
                    throw new InvalidOperationException("No other app's activity is on top");
                }
            });
        }

        /// <summary>
        /// The dialogs on screen, the last on top: a dialog of an activity that another activity
        /// covers stays hidden under it until its activity is on top again.
        /// </summary>
        public static List<Dialog> ShownDialogs()
        {
            return Dialogs.Where(d => !(d.Context is Activity owner) || owner == CurrentActivity).ToList();
        }

        /// <summary>
        /// Presses Back: cancels a cancelable dialog on top, else goes to the current activity.
        /// </summary>
        public static void PressBack()
        {
            Run(() =>
            {
                var dialog = ShownDialogs().LastOrDefault();
                if (dialog != null)
                {
                    if (dialog.Cancelable)
                    {
                        dialog.Cancel();
                    }
                    return;
                }
                CurrentActivity?.DispatchBackPressed();
            });
        }

        /// <summary>
        /// Presses a button ("positive", "negative", "neutral") of the dialog on top; false if it
        /// has none such.
        /// </summary>
        public static bool PressDialogButton(string which)
        {
            return Invoke(() =>
            {
                var dialog = ShownDialogs().LastOrDefault();
                return dialog != null && dialog.Press(which);
            });
        }

        /// <summary>
        /// What a dialog shows: its content view (null for a built-in dialog) and a description.
        /// </summary>
        public static Tuple<View, string> DescribeDialog(Dialog dialog)
        {
            return Tuple.Create(dialog.Content, dialog.Describe());
        }

        /// <summary>
        /// The current activity's content view, or null.
        /// </summary>
        public static View ContentViewOf(Activity activity)
        {
            return activity?.ContentView;
        }

        /// <summary>
        /// The current activity's options menu as last built, or null.
        /// </summary>
        public static IMenu OptionsMenuOf(Activity activity)
        {
            return activity?.OptionsMenu;
        }

        /// <summary>
        /// Chooses an options menu item of the current activity (the activity, then its fragments).
        /// </summary>
        public static bool SelectMenuItem(IMenuItem item)
        {
            return Invoke(() => CurrentActivity != null && CurrentActivity.DispatchOptionsItemSelected(item));
        }

        /// <summary>
        /// Builds an activity's options menu (with its fragments' items), or null without a
        /// MenuFactory or when the activity shows none.
        /// </summary>
        internal static IMenu BuildOptionsMenu(Activity activity)
        {
            if (MenuFactory == null)
            {
                return null;
            }
            var menu = MenuFactory(activity);
            if (!activity.OnCreateOptionsMenu(menu))
            {
                return null;
            }
            if (activity is AndroidX.Fragment.App.FragmentActivity fa)
            {
                foreach (var f in fa.SupportFragmentManager.Fragments)
                {
                    if (f.HasOptionsMenu && !f.IsHidden)
                    {
                        f.OnCreateOptionsMenu(menu, activity.MenuInflater);
                    }
                }
            }
            return menu;
        }

        /// <summary>
        /// Forgets the started activities (the process was killed).
        /// </summary>
        internal static void ResetStartedActivities()
        {
            startedActivities = 0;
        }

        /// <summary>
        /// An activity started: the process lifecycle starts with the first.
        /// </summary>
        internal static void ActivityStarted(Activity activity)
        {
            if (activity is ExternalActivity)
            {
                return;
            }
            startedActivities++;
            if (startedActivities == 1)
            {
                AndroidX.Lifecycle.ProcessLifecycleOwner.Registry.MoveTo(2);
            }
        }

        /// <summary>
        /// An activity stopped: the process lifecycle stops 700 ms after the last, as AndroidX does.
        /// </summary>
        internal static void ActivityStopped(Activity activity)
        {
            if (activity is ExternalActivity)
            {
                return;
            }
            startedActivities--;
            if (startedActivities == 0)
            {
                PostDelayed(() =>
                {
                    if (startedActivities == 0)
                    {
                        AndroidX.Lifecycle.ProcessLifecycleOwner.Registry.MoveTo(1);
                    }
                }, 700);
            }
        }
    }
}
