// Stand-in for Xamarin.AndroidX.Fragment: Fragment, DialogFragment, FragmentActivity,
// FragmentManager and FragmentTransaction. Transactions (add, replace, remove, hide, show, back
// stack) run on the UI thread and drive each fragment's lifecycle as AndroidX does: OnAttach,
// OnCreate, OnCreateView (the view goes into its container, found by id in the host's view),
// OnViewCreated, OnActivityCreated, OnStart, OnResume, and back down to OnDetach.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;
using AndroidX.Lifecycle;

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// How far a fragment has come up its lifecycle.
    /// </summary>
    internal enum FragmentLevel
    {
        None = 0,
        Created = 1,
        ViewCreated = 2,
        Started = 3,
        Resumed = 4,
    }

    /// <summary>
    /// A piece of an activity's screen with its own lifecycle.
    /// </summary>
    public partial class Fragment : Java.Lang.Object, ILifecycleOwner
    {
        private readonly StandInLifecycle lifecycle = new StandInLifecycle();
        private FragmentManager child;
        private View view;
        private ViewLifecycle viewLifecycle;

        /// <summary>
        /// Creates a fragment.
        /// </summary>
        public Fragment()
        {
        }

        /// <summary>The manager the fragment is added to, or null.</summary>
        internal FragmentManager Manager { get; set; }
        /// <summary>Its lifecycle level.</summary>
        internal FragmentLevel Level { get; set; }
        /// <summary>Whether it is added (and not removed).</summary>
        internal bool Added { get; set; }
        /// <summary>Whether a back stack entry still holds it after removal.</summary>
        internal int BackStackNesting { get; set; }
        /// <summary>The container view's id (0: none).</summary>
        internal int ContainerId { get; set; }
        /// <summary>The container its view was put into.</summary>
        internal ViewGroup Container { get; set; }

        /// <summary>The activity the fragment is in, or null.</summary>
        public FragmentActivity Activity => Manager?.Activity;
        /// <summary>The fragment's context (its activity), or null.</summary>
        public Context Context => Activity;
        /// <summary>The arguments given when it was created.</summary>
        public Bundle Arguments { get; set; }
        /// <summary>The app's resources.</summary>
        public Android.Content.Res.Resources Resources => HostState.Resources;
        /// <summary>The fragment's view, or null.</summary>
        public View View => view;
        /// <summary>The tag it was added with.</summary>
        public string Tag { get; internal set; }
        /// <summary>The container id it was added with.</summary>
        public int Id => ContainerId;
        /// <summary>Whether it is added to an activity.</summary>
        public bool IsAdded => Manager != null && Added;
        /// <summary>Whether it is hidden.</summary>
        public bool IsHidden { get; internal set; }
        /// <summary>Whether it is being removed.</summary>
        internal bool IsRemoving { get; set; }
        /// <summary>Whether it is added, shown and has a view that is on screen.</summary>
        public bool IsVisible => IsAdded && !IsHidden && view != null && Level >= FragmentLevel.Started;
        /// <summary>Whether it adds items to the options menu.</summary>
        public bool HasOptionsMenu { get; set; }
        /// <summary>Whether it is kept across configuration changes (the stand-in has none).</summary>
        public bool RetainInstance { get; set; }
        /// <summary>The manager it is added to; throws if it is not.</summary>
        public FragmentManager ParentFragmentManager => Manager ?? throw new InvalidOperationException("Fragment " + this + " not associated with a fragment manager.");
        /// <summary>The manager it is added to, or null.</summary>
        public FragmentManager FragmentManager => Manager;
        /// <summary>The fragment it is nested in, or null.</summary>
        public Fragment ParentFragment => Manager?.ParentFragment;
        /// <summary>The manager of its child fragments.</summary>
        public FragmentManager ChildFragmentManager => child ?? (child = new FragmentManager(null, this));
        /// <summary>The fragment's lifecycle.</summary>
        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle;
        /// <summary>The lifecycle of the fragment's view; throws when it has none.</summary>
        public ILifecycleOwner ViewLifecycleOwner => viewLifecycle ?? throw new InvalidOperationException("Can't access the Fragment View's LifecycleOwner when getView() is null.");

        /// <summary>The activity; throws if none.</summary>
        public FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");
        /// <summary>A string resource.</summary>
        public string GetString(int resId) => Resources.GetString(resId);
        /// <summary>A text resource.</summary>
        public string GetText(int resId) => Resources.GetText(resId);

        /// <summary>Starts an activity.</summary>
        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        /// <summary>
        /// Starts an activity whose result comes back to this fragment's OnActivityResult.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            HostState.StartActivity(RequireActivity(), intent, requestCode, this);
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
        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            return false;
        }

        /// <summary>Called when attached to its activity.</summary>
        public virtual void OnAttach(Context context)
        {
        }

        /// <summary>Called when created.</summary>
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>Creates the fragment's view (none by default).</summary>
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        /// <summary>Called right after OnCreateView returned a view.</summary>
        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        /// <summary>Called when the activity and the fragment's view are created.</summary>
        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        /// <summary>Called when the fragment becomes visible.</summary>
        public virtual void OnStart()
        {
        }

        /// <summary>Called when the fragment is in front.</summary>
        public virtual void OnResume()
        {
        }

        /// <summary>Called when the fragment leaves the front.</summary>
        public virtual void OnPause()
        {
        }

        /// <summary>Called when the fragment is no longer visible.</summary>
        public virtual void OnStop()
        {
        }

        /// <summary>Called when the fragment's view goes away.</summary>
        public virtual void OnDestroyView()
        {
        }

        /// <summary>Called when the fragment goes away.</summary>
        public virtual void OnDestroy()
        {
        }

        /// <summary>Called when detached from its activity.</summary>
        public virtual void OnDetach()
        {
        }

        /// <summary>Called when hidden or shown.</summary>
        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        /// <summary>Called to save state (the stand-in keeps fragments, so nothing is restored).</summary>
        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        /// <summary>Called with the result of an activity started by this fragment.</summary>
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            OnActivityResult(requestCode, (Result)resultCode, data);
        }

        /// <summary>Called with the result of an activity started by this fragment.</summary>
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>Called with the answer to RequestPermissions.</summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>Adds the fragment's items to the options menu.</summary>
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        /// <summary>Called when an options menu item is chosen; true if handled.</summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// The fragment's class name, for logs and the host console.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + (Tag != null ? " (" + Tag + ")" : "");
        }

        /// <summary>
        /// Creates the view (OnCreateView, OnViewCreated, OnActivityCreated) and puts it in place.
        /// </summary>
        internal virtual void PerformCreateView()
        {
            var host = Manager.HostView;
            ViewGroup container = null;
            if (ContainerId != 0)
            {
                container = host?.FindViewById<ViewGroup>(ContainerId);
                if (container == null)
                {
                    throw new ArgumentException("No view found for id 0x" + ContainerId.ToString("x") + " for fragment " + this);
                }
            }
            Container = container;
            view = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (view != null)
            {
                viewLifecycle = new ViewLifecycle();
                viewLifecycle.Registry.MoveTo(1);
                if (container != null)
                {
                    container.AddView(view);
                }
                if (IsHidden)
                {
                    view.Visibility = ViewStates.Gone;
                }
                OnViewCreated(view, null);
            }
            OnActivityCreated(null);
        }

        /// <summary>
        /// Destroys the view (OnDestroyView) and takes it out of its container.
        /// </summary>
        internal virtual void PerformDestroyView()
        {
            child?.MoveAll(FragmentLevel.Created);
            OnDestroyView();
            viewLifecycle?.Registry.MoveTo(0);
            if (view != null && Container != null)
            {
                Container.RemoveView(view);
            }
            view = null;
            viewLifecycle = null;
            Container = null;
        }

        /// <summary>
        /// Steps the fragment to the level, calling its lifecycle methods on the way.
        /// </summary>
        internal void MoveTo(FragmentLevel target)
        {
            while (Level < target)
            {
                switch (Level)
                {
                    case FragmentLevel.None:
                        OnAttach(Activity);
                        OnCreate(null);
                        Level = FragmentLevel.Created;
                        lifecycle.MoveTo(1);
                        break;
                    case FragmentLevel.Created:
                        PerformCreateView();
                        Level = FragmentLevel.ViewCreated;
                        child?.MoveAll(FragmentLevel.ViewCreated);
                        break;
                    case FragmentLevel.ViewCreated:
                        OnStart();
                        Level = FragmentLevel.Started;
                        lifecycle.MoveTo(2);
                        viewLifecycle?.Registry.MoveTo(2);
                        child?.MoveAll(FragmentLevel.Started);
                        break;
                    case FragmentLevel.Started:
                        OnResume();
                        Level = FragmentLevel.Resumed;
                        lifecycle.MoveTo(3);
                        viewLifecycle?.Registry.MoveTo(3);
                        child?.MoveAll(FragmentLevel.Resumed);
                        break;
                }
            }
            while (Level > target)
            {
                switch (Level)
                {
                    case FragmentLevel.Resumed:
                        child?.MoveAll(FragmentLevel.Started);
                        viewLifecycle?.Registry.MoveTo(2);
                        lifecycle.MoveTo(2);
                        OnPause();
                        Level = FragmentLevel.Started;
                        break;
                    case FragmentLevel.Started:
                        child?.MoveAll(FragmentLevel.ViewCreated);
                        viewLifecycle?.Registry.MoveTo(1);
                        lifecycle.MoveTo(1);
                        OnStop();
                        Level = FragmentLevel.ViewCreated;
                        break;
                    case FragmentLevel.ViewCreated:
                        PerformDestroyView();
                        Level = FragmentLevel.Created;
                        break;
                    case FragmentLevel.Created:
                        child?.MoveAll(FragmentLevel.None);
                        lifecycle.MoveTo(0);
                        OnDestroy();
                        OnDetach();
                        Level = FragmentLevel.None;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the fragment's view (DialogFragment puts it in its dialog).
        /// </summary>
        internal void SetView(View v)
        {
            view = v;
        }

        /// <summary>
        /// The child manager if one was made.
        /// </summary>
        internal FragmentManager ChildManagerOrNull => child;

        /// <summary>
        /// A fragment view's lifecycle owner.
        /// </summary>
        private sealed class ViewLifecycle : Java.Lang.Object, ILifecycleOwner
        {
            public StandInLifecycle Registry { get; } = new StandInLifecycle();

            public global::AndroidX.Lifecycle.Lifecycle Lifecycle => Registry;
        }
    }

    /// <summary>
    /// A fragment shown as a dialog.
    /// </summary>
    public partial class DialogFragment : Fragment
    {
        private bool dismissed;

        /// <summary>
        /// Creates a dialog fragment.
        /// </summary>
        public DialogFragment()
        {
        }

        /// <summary>The dialog, once created.</summary>
        public Dialog Dialog { get; private set; }
        /// <summary>Whether Back cancels it.</summary>
        public bool Cancelable { get; set; } = true;

        /// <summary>
        /// Creates the dialog (a plain Dialog by default).
        /// </summary>
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(RequireActivity());
        }

        /// <summary>
        /// Adds the fragment to the manager under the tag and shows its dialog.
        /// </summary>
        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        /// <summary>
        /// Closes the dialog and removes the fragment.
        /// </summary>
        public virtual void Dismiss()
        {
            DismissInternal();
        }

        internal void DismissInternal()
        {
            if (dismissed)
            {
                return;
            }
            dismissed = true;
            if (Dialog != null)
            {
                Dialog.Owner = null;
                Dialog.Dismiss();
            }
            if (Manager != null && Added)
            {
                Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
        }

        internal override void PerformCreateView()
        {
            Dialog = OnCreateDialog(null);
            Dialog.Owner = this;
            Dialog.SetCancelable(Cancelable);
            var view = OnCreateView(LayoutInflater.From(Activity), null, null);
            SetView(view);
            if (view != null)
            {
                Dialog.SetContentView(view);
                OnViewCreated(view, null);
            }
            OnActivityCreated(null);
            if (!dismissed)
            {
                Dialog.Show();
            }
        }

        internal override void PerformDestroyView()
        {
            OnDestroyView();
            SetView(null);
            if (Dialog != null)
            {
                Dialog.Owner = null;
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }

    /// <summary>
    /// An activity that hosts AndroidX fragments.
    /// </summary>
    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager fragments;

        /// <summary>
        /// Creates the activity.
        /// </summary>
        public FragmentActivity()
        {
        }

        /// <summary>
        /// The manager of the activity's fragments.
        /// </summary>
        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(this, null));

        internal override void DispatchFragments(ActivityState state)
        {
            base.DispatchFragments(state);
            if (fragments == null)
            {
                return;
            }
            switch (state)
            {
                case ActivityState.Created:
                    fragments.MoveAll(FragmentLevel.ViewCreated);
                    break;
                case ActivityState.Started:
                    fragments.MoveAll(FragmentLevel.Started);
                    break;
                case ActivityState.Resumed:
                    fragments.MoveAll(FragmentLevel.Resumed);
                    break;
                default:
                    fragments.DestroyAll();
                    break;
            }
        }

        internal override bool DispatchOptionsItemSelected(IMenuItem item)
        {
            if (base.DispatchOptionsItemSelected(item))
            {
                return true;
            }
            return fragments != null && fragments.DispatchOptionsItemSelected(item);
        }

        /// <summary>
        /// Back pops the fragment back stack first, then finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (fragments != null && fragments.PopBackStackImmediate())
            {
                return;
            }
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// Adds, replaces and removes fragments and keeps their back stack.
    /// </summary>
    public partial class FragmentManager : Java.Lang.Object
    {
        /// <summary>
        /// An entry of the back stack.
        /// </summary>
        public partial interface IBackStackEntry : Android.Runtime.IJavaObject
        {
            /// <summary>The entry's id.</summary>
            int Id { get; }

            /// <summary>The name given to AddToBackStack.</summary>
            string Name { get; }
        }

        private readonly FragmentActivity activity;
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<Fragment> active = new List<Fragment>();
        private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        private readonly List<Action> pending = new List<Action>();
        private bool executing;
        private int nextId;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            ParentFragment = parent;
        }

        /// <summary>The fragment whose children this manager holds, or null.</summary>
        internal Fragment ParentFragment { get; }

        /// <summary>The activity the fragments are in.</summary>
        internal FragmentActivity Activity => activity ?? ParentFragment?.Activity;

        /// <summary>The view in which containers are looked up.</summary>
        internal View HostView => ParentFragment != null ? ParentFragment.View : activity?.ContentView;

        /// <summary>The level the host allows its fragments.</summary>
        internal FragmentLevel HostLevel
        {
            get
            {
                if (ParentFragment != null)
                {
                    return ParentFragment.Level;
                }
                switch (activity.State)
                {
                    case ActivityState.Created:
                        return FragmentLevel.ViewCreated;
                    case ActivityState.Started:
                        return FragmentLevel.Started;
                    case ActivityState.Resumed:
                        return FragmentLevel.Resumed;
                    default:
                        return FragmentLevel.None;
                }
            }
        }

        /// <summary>The added fragments, in order.</summary>
        public IList<Fragment> Fragments => added.ToList();

        /// <summary>The number of back stack entries.</summary>
        public int BackStackEntryCount => backStack.Count;

        /// <summary>A back stack entry, the oldest at 0.</summary>
        public IBackStackEntry GetBackStackEntryAt(int index) => backStack[index];

        /// <summary>Starts a transaction.</summary>
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>The fragment most recently added to that container (or with that id), or null.</summary>
        public Fragment FindFragmentById(int id)
        {
            return added.LastOrDefault(f => f.ContainerId == id) ?? active.LastOrDefault(f => f.ContainerId == id);
        }

        /// <summary>The fragment added with that tag, or null.</summary>
        public Fragment FindFragmentByTag(string tag)
        {
            return added.LastOrDefault(f => f.Tag == tag) ?? active.LastOrDefault(f => f.Tag == tag);
        }

        /// <summary>Pops the top back stack entry (soon, on the UI thread).</summary>
        public void PopBackStack()
        {
            Enqueue(() => PopBackStackImmediate());
        }

        /// <summary>Pops the top back stack entry now (Back); false if there was none.</summary>
        internal bool PopBackStackImmediate()
        {
            ExecPending();
            if (backStack.Count == 0)
            {
                return false;
            }
            var t = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            t.Reverse();
            return true;
        }

        internal int Enqueue(Action run)
        {
            lock (pending)
            {
                pending.Add(run);
                if (pending.Count == 1)
                {
                    HostState.Post(() => ExecPending());
                }
            }
            return nextId;
        }

        internal bool ExecPending()
        {
            if (executing)
            {
                return false;
            }
            bool any = false;
            executing = true;
            try
            {
                while (true)
                {
                    Action[] run;
                    lock (pending)
                    {
                        run = pending.ToArray();
                        pending.Clear();
                    }
                    if (run.Length == 0)
                    {
                        break;
                    }
                    foreach (var r in run)
                    {
                        any = true;
                        if (Activity == null || Activity.State != ActivityState.Destroyed)
                        {
                            r();
                        }
                    }
                }
            }
            finally
            {
                executing = false;
            }
            return any;
        }

        internal int NewBackStackId()
        {
            return nextId++;
        }

        internal void PushBackStack(FragmentTransaction t)
        {
            backStack.Add(t);
        }

        /// <summary>Adds a fragment to the manager and brings it up to the host's level.</summary>
        internal void AddFragment(Fragment f)
        {
            if (!active.Contains(f))
            {
                active.Add(f);
            }
            if (!added.Contains(f))
            {
                added.Add(f);
            }
            f.Manager = this;
            f.Added = true;
            f.IsRemoving = false;
            f.MoveTo(Max(f));
            InvalidateMenu(f);
        }

        /// <summary>Removes a fragment; kept (view destroyed) while a back stack entry holds it.</summary>
        internal void RemoveFragment(Fragment f)
        {
            added.Remove(f);
            f.Added = false;
            f.IsRemoving = true;
            Settle(f);
            InvalidateMenu(f);
        }

        /// <summary>Rebuilds the activity's options menu when the fragment adds items to it.</summary>
        private void InvalidateMenu(Fragment f)
        {
            if (f.HasOptionsMenu)
            {
                Activity?.InvalidateOptionsMenu();
            }
        }

        /// <summary>Brings a fragment to the level it may have now, dropping it if it is gone.</summary>
        internal void Settle(Fragment f)
        {
            f.MoveTo(Max(f));
            if (!f.Added && f.BackStackNesting <= 0 && f.Level == FragmentLevel.None)
            {
                active.Remove(f);
                f.Manager = null;
                f.IsRemoving = false;
            }
        }

        internal void SetHidden(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden)
            {
                return;
            }
            f.IsHidden = hidden;
            if (f.View != null)
            {
                f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            InvalidateMenu(f);
            f.OnHiddenChanged(hidden);
        }

        private FragmentLevel Max(Fragment f)
        {
            FragmentLevel max;
            if (f.Added)
            {
                max = FragmentLevel.Resumed;
            }
            else if (f.BackStackNesting > 0)
            {
                max = FragmentLevel.Created;
            }
            else
            {
                max = FragmentLevel.None;
            }
            var host = HostLevel;
            return host < max ? host : max;
        }

        /// <summary>Brings every fragment to what the host allows.</summary>
        internal void MoveAll(FragmentLevel level)
        {
            ExecPending();
            foreach (var f in active.ToArray())
            {
                var max = Max(f);
                f.MoveTo(level < max ? level : max);
            }
        }

        /// <summary>Destroys every fragment (the host is destroyed).</summary>
        internal void DestroyAll()
        {
            foreach (var f in active.ToArray())
            {
                f.MoveTo(FragmentLevel.None);
            }
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item)
        {
            foreach (var f in added.ToArray())
            {
                if (f.HasOptionsMenu && !f.IsHidden && f.OnOptionsItemSelected(item))
                {
                    return true;
                }
                var c = f.ChildManagerOrNull;
                if (c != null && c.DispatchOptionsItemSelected(item))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A set of fragment operations committed together; also a back stack entry.
    /// </summary>
    public partial class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {
        private sealed class Op
        {
            public string Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public List<Fragment> Replaced = new List<Fragment>();
        }

        private readonly FragmentManager manager;
        private readonly List<Op> ops = new List<Op>();
        private readonly List<Java.Lang.IRunnable> onCommit = new List<Java.Lang.IRunnable>();
        private bool addToBackStack;
        private bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        /// <summary>The back stack entry's id.</summary>
        public int Id { get; private set; } = -1;

        /// <summary>The name given to AddToBackStack.</summary>
        public string Name { get; private set; }

        private FragmentTransaction AddOp(string kind, Fragment f, int containerId, string tag)
        {
            ops.Add(new Op { Kind = kind, Fragment = f, ContainerId = containerId, Tag = tag });
            return this;
        }

        /// <summary>Adds a fragment into a container.</summary>
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => AddOp("add", fragment, containerViewId, null);
        /// <summary>Adds a fragment into a container with a tag.</summary>
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => AddOp("add", fragment, containerViewId, tag);
        /// <summary>Adds a fragment with no view container, under a tag.</summary>
        public FragmentTransaction Add(Fragment fragment, string tag) => AddOp("add", fragment, 0, tag);
        /// <summary>Replaces the fragments of a container.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => AddOp("replace", fragment, containerViewId, null);
        /// <summary>Replaces the fragments of a container, with a tag.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => AddOp("replace", fragment, containerViewId, tag);
        /// <summary>Removes a fragment.</summary>
        public FragmentTransaction Remove(Fragment fragment) => AddOp("remove", fragment, 0, null);
        /// <summary>Hides a fragment's view.</summary>
        public FragmentTransaction Hide(Fragment fragment) => AddOp("hide", fragment, 0, null);
        /// <summary>Shows a hidden fragment's view.</summary>
        public FragmentTransaction Show(Fragment fragment) => AddOp("show", fragment, 0, null);
        public FragmentTransaction Detach(Fragment fragment) => AddOp("detach", fragment, 0, null);
        public FragmentTransaction Attach(Fragment fragment) => AddOp("attach", fragment, 0, null);

        /// <summary>Puts the transaction on the back stack under a name.</summary>
        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            Name = name;
            return this;
        }

        /// <summary>Runs the runnable after the transaction has run.</summary>
        public FragmentTransaction RunOnCommit(Java.Lang.IRunnable runnable)
        {
            onCommit.Add(runnable);
            return this;
        }

        /// <summary>Commits the transaction; it runs soon on the UI thread.</summary>
        public int Commit() => CommitInternal();

        /// <summary>Commits the transaction even after the state was saved.</summary>
        public int CommitAllowingStateLoss() => CommitInternal();

        /// <summary>Commits and runs the transaction now.</summary>
        public void CommitNow()
        {
            CheckCommitted();
            HostState.Run(Execute);
        }

        private void CheckCommitted()
        {
            if (committed)
            {
                throw new InvalidOperationException("commit already called");
            }
            committed = true;
        }

        private int CommitInternal()
        {
            CheckCommitted();
            if (addToBackStack)
            {
                Id = manager.NewBackStackId();
            }
            manager.Enqueue(Execute);
            return Id;
        }

        private void Execute()
        {
            // As on Android, the transaction is on the back stack before its fragments are made.
            if (addToBackStack)
            {
                manager.PushBackStack(this);
            }
            foreach (var op in ops)
            {
                var f = op.Fragment;
                switch (op.Kind)
                {
                    case "add":
                    case "replace":
                        if (op.Kind == "replace")
                        {
                            foreach (var old in manager.Fragments.Where(x => x.ContainerId == op.ContainerId && x != f))
                            {
                                op.Replaced.Add(old);
                                if (addToBackStack)
                                {
                                    old.BackStackNesting++;
                                }
                                manager.RemoveFragment(old);
                            }
                        }
                        f.ContainerId = op.ContainerId;
                        if (op.Tag != null)
                        {
                            f.Tag = op.Tag;
                        }
                        if (addToBackStack)
                        {
                            f.BackStackNesting++;
                        }
                        manager.AddFragment(f);
                        break;
                    case "remove":
                        if (addToBackStack)
                        {
                            f.BackStackNesting++;
                        }
                        manager.RemoveFragment(f);
                        break;
                    case "hide":
                        manager.SetHidden(f, true);
                        break;
                    case "show":
                        manager.SetHidden(f, false);
                        break;
                }
            }
            foreach (var r in onCommit)
            {
                r.Run();
            }
        }

        /// <summary>
        /// Undoes the transaction (it was popped from the back stack).
        /// </summary>
        internal void Reverse()
        {
            for (int i = ops.Count - 1; i >= 0; i--)
            {
                var op = ops[i];
                var f = op.Fragment;
                switch (op.Kind)
                {
                    case "add":
                    case "replace":
                        f.BackStackNesting--;
                        manager.RemoveFragment(f);
                        foreach (var old in op.Replaced)
                        {
                            old.BackStackNesting--;
                            manager.AddFragment(old);
                        }
                        break;
                    case "remove":
                        f.BackStackNesting--;
                        manager.AddFragment(f);
                        break;
                    case "hide":
                        manager.SetHidden(f, false);
                        break;
                    case "show":
                        manager.SetHidden(f, true);
                        break;
                }
            }
        }
    }
}
