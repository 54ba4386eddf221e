// Stand-in for Xamarin.AndroidX.ViewPager2 (AndroidX.ViewPager2.Widget and .Adapter): a pager that
// shows the current page's view holder as its child (creating and binding it when the adapter or
// the current item is set) and tells its page-change callbacks; FragmentStateAdapter puts the
// page's fragment into the page through the fragment manager it was given.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace AndroidX.ViewPager2.Widget
{
    /// <summary>
    /// Pages through the items of an adapter, one at a time.
    /// </summary>
    public sealed partial class ViewPager2 : ViewGroup
    {
        private RecyclerView.Widget.RecyclerView.Adapter adapter;
        private readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
        private readonly Dictionary<int, RecyclerView.Widget.RecyclerView.ViewHolder> pages = new Dictionary<int, RecyclerView.Widget.RecyclerView.ViewHolder>();
        private int currentItem;

        /// <summary>
        /// Creates a pager in the context.
        /// </summary>
        public ViewPager2(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a pager in the context with XML attributes (ignored).
        /// </summary>
        public ViewPager2(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// How many pages on each side are kept alive.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = -1;

        /// <summary>
        /// Whether the user can swipe between pages.
        /// </summary>
        public bool UserInputEnabled { get; set; } = true;

        /// <summary>
        /// Horizontal (0) or vertical (1) paging.
        /// </summary>
        public int Orientation { get; set; }

        /// <summary>
        /// The pages' adapter; setting it shows the current page.
        /// </summary>
        public RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                pages.Clear();
                currentItem = 0;
                ShowPage();
                if (value != null && value.ItemCount > 0)
                {
                    Post(() =>
                    {
                        if (adapter == value)
                        {
                            foreach (OnPageChangeCallback c in callbacks.ToList())
                            {
                                c.OnPageSelected(currentItem);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The page shown; setting it shows that page and tells the callbacks.
        /// </summary>
        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// Shows the page (smoothly or not) and tells the callbacks if it changed.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.ItemCount == 0)
            {
                return;
            }
            item = System.Math.Max(0, System.Math.Min(adapter.ItemCount - 1, item));
            if (item == currentItem && ChildCount > 0)
            {
                return;
            }
            currentItem = item;
            ShowPage();
            foreach (OnPageChangeCallback c in callbacks.ToList())
            {
                c.OnPageSelected(item);
            }
        }

        /// <summary>
        /// Adds a callback told of page changes.
        /// </summary>
        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback)
        {
            callbacks.Add(callback);
        }

        /// <summary>
        /// Removes a callback told of page changes.
        /// </summary>
        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback)
        {
            callbacks.Remove(callback);
        }

        private void ShowPage()
        {
            RemoveAllViews();
            if (adapter == null || adapter.ItemCount == 0)
            {
                return;
            }
            int type = adapter.GetItemViewType(currentItem);
            if (!pages.TryGetValue(currentItem, out var holder) || holder.ItemViewType != type)
            {
                holder = adapter.OnCreateViewHolder(this, type);
                holder.ItemViewType = type;
                pages[currentItem] = holder;
            }
            if (holder.ItemView.Parent is ViewGroup p)
            {
                p.RemoveView(holder.ItemView);
            }
            AddView(holder.ItemView);
            adapter.OnBindViewHolder(holder, currentItem);
        }

        /// <summary>
        /// Told when the page changes.
        /// </summary>
        public abstract partial class OnPageChangeCallback : Java.Lang.Object
        {
            /// <summary>
            /// Creates the callback.
            /// </summary>
            protected OnPageChangeCallback()
            {
            }

            /// <summary>
            /// The page is scrolling.
            /// </summary>
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            /// <summary>
            /// A new page was selected.
            /// </summary>
            public virtual void OnPageSelected(int position)
            {
            }

            /// <summary>
            /// The scroll state changed (idle, dragging, settling).
            /// </summary>
            public virtual void OnPageScrollStateChanged(int state)
            {
            }
        }
    }
}

namespace AndroidX.ViewPager2.Adapter
{
    /// <summary>
    /// An adapter whose pages are fragments: each page is a frame the page's fragment is put into
    /// with the fragment manager (the fragment of a position is created once, by CreateFragment).
    /// </summary>
    public abstract partial class FragmentStateAdapter : RecyclerView.Widget.RecyclerView.Adapter
    {
        private readonly AndroidX.Fragment.App.FragmentManager fragmentManager;
        private readonly Dictionary<int, AndroidX.Fragment.App.Fragment> fragments = new Dictionary<int, AndroidX.Fragment.App.Fragment>();

        /// <summary>
        /// Creates the adapter for the activity's fragments.
        /// </summary>
        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentActivity fragmentActivity)
            : this(fragmentActivity.SupportFragmentManager, null)
        {
        }

        /// <summary>
        /// Creates the adapter for the fragment's child fragments.
        /// </summary>
        protected FragmentStateAdapter(AndroidX.Fragment.App.Fragment fragment)
            : this(fragment.ChildFragmentManager, null)
        {
        }

        /// <summary>
        /// Creates the adapter putting fragments in with the fragment manager.
        /// </summary>
        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle)
        {
            this.fragmentManager = fragmentManager;
        }

        /// <summary>
        /// Creates the fragment of the page at the position.
        /// </summary>
        public abstract AndroidX.Fragment.App.Fragment CreateFragment(int position);

        /// <summary>
        /// A frame (with a fresh id) holding the page's fragment.
        /// </summary>
        public override RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var frame = new Android.Widget.FrameLayout(parent.Context) { Id = View.GenerateViewId() };
            frame.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            return new FragmentViewHolder(frame);
        }

        /// <summary>
        /// Puts the page's fragment into the frame.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            if (!fragments.TryGetValue(position, out var fragment))
            {
                fragment = CreateFragment(position);
                fragments[position] = fragment;
            }
            fragmentManager.BeginTransaction().Replace(holder.ItemView.Id, fragment).CommitNow();
        }

        private sealed class FragmentViewHolder : RecyclerView.Widget.RecyclerView.ViewHolder
        {
            public FragmentViewHolder(View itemView) : base(itemView)
            {
            }
        }
    }
}
