// Stand-in for Mono.Android's adapters and adapter views in Android.Widget: BaseAdapter(+<T>),
// BaseExpandableListAdapter and their interfaces; AdapterView, AbsListView, ListView,
// ExpandableListView, AbsSpinner and Spinner. An adapter view creates and binds a row view for
// every item when its adapter is set or notified, and keeps the rows as its children (after any
// header views), so the screen shows them and a row can be tapped.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Supplies the views of a list's items.
    /// </summary>
    public partial interface IAdapter : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The number of items.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The item at the position.
        /// </summary>
        Java.Lang.Object GetItem(int position);

        /// <summary>
        /// The id of the item at the position.
        /// </summary>
        long GetItemId(int position);

        /// <summary>
        /// The view type of the item at the position.
        /// </summary>
        int GetItemViewType(int position);

        /// <summary>
        /// The view showing the item at the position (convertView: an old row to reuse, or null).
        /// </summary>
        View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// Whether item ids stay the same when the data changes.
        /// </summary>
        bool HasStableIds { get; }

        /// <summary>
        /// Whether there are no items.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// The number of view types.
        /// </summary>
        int ViewTypeCount { get; }
    }

    /// <summary>
    /// An adapter for a list view.
    /// </summary>
    public partial interface IListAdapter : IAdapter
    {
        /// <summary>
        /// Whether every item can be clicked.
        /// </summary>
        bool AreAllItemsEnabled();

        /// <summary>
        /// Whether the item at the position can be clicked.
        /// </summary>
        bool IsEnabled(int position);
    }

    /// <summary>
    /// An adapter for a spinner.
    /// </summary>
    public partial interface ISpinnerAdapter : IAdapter
    {
        /// <summary>
        /// The view of the item at the position in the drop-down.
        /// </summary>
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>
    /// The common base of list and spinner adapters; NotifyDataSetChanged rebinds the views showing it.
    /// </summary>
    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action DataSetChanged;

        /// <summary>
        /// Creates the adapter.
        /// </summary>
        protected BaseAdapter()
        {
        }

        /// <inheritdoc/>
        public abstract int Count { get; }

        /// <inheritdoc/>
        public abstract Java.Lang.Object GetItem(int position);

        /// <inheritdoc/>
        public abstract long GetItemId(int position);

        /// <inheritdoc/>
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <inheritdoc/>
        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        /// <inheritdoc/>
        public virtual int ViewTypeCount => 1;

        /// <inheritdoc/>
        public virtual bool HasStableIds => false;

        /// <inheritdoc/>
        public virtual bool IsEmpty => Count == 0;

        /// <inheritdoc/>
        public virtual bool AreAllItemsEnabled()
        {
            return true;
        }

        /// <inheritdoc/>
        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        /// <inheritdoc/>
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        /// <summary>
        /// Tells the views showing this adapter that the data changed: they rebind their rows.
        /// </summary>
        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke();
        }

        /// <summary>
        /// Tells the views showing this adapter that the data is no longer valid.
        /// </summary>
        public virtual void NotifyDataSetInvalidated()
        {
            DataSetChanged?.Invoke();
        }
    }

    /// <summary>
    /// A base adapter with typed items.
    /// </summary>
    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        /// <summary>
        /// Creates the adapter.
        /// </summary>
        protected BaseAdapter()
        {
        }

        /// <summary>
        /// The item at the position.
        /// </summary>
        public abstract T this[int position] { get; }

        /// <summary>
        /// The item at the position as a Java object (strings wrapped).
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            object item = this[position];
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : null);
        }
    }

    /// <summary>
    /// Supplies the views of a two-level list (groups and their children).
    /// </summary>
    public partial interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The number of groups.
        /// </summary>
        int GroupCount { get; }

        /// <summary>
        /// The number of children of the group.
        /// </summary>
        int GetChildrenCount(int groupPosition);

        /// <summary>
        /// The group at the position.
        /// </summary>
        Java.Lang.Object GetGroup(int groupPosition);

        /// <summary>
        /// The child at the positions.
        /// </summary>
        Java.Lang.Object GetChild(int groupPosition, int childPosition);

        /// <summary>
        /// The id of the group.
        /// </summary>
        long GetGroupId(int groupPosition);

        /// <summary>
        /// The id of the child.
        /// </summary>
        long GetChildId(int groupPosition, int childPosition);

        /// <summary>
        /// Whether ids stay the same when the data changes.
        /// </summary>
        bool HasStableIds { get; }

        /// <summary>
        /// The view of the group.
        /// </summary>
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        /// <summary>
        /// The view of the child.
        /// </summary>
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        /// <summary>
        /// Whether the child can be chosen.
        /// </summary>
        bool IsChildSelectable(int groupPosition, int childPosition);

        /// <summary>
        /// Told that the group was expanded.
        /// </summary>
        void OnGroupExpanded(int groupPosition);

        /// <summary>
        /// Told that the group was collapsed.
        /// </summary>
        void OnGroupCollapsed(int groupPosition);
    }

    /// <summary>
    /// An expandable adapter with several kinds of group and child views.
    /// </summary>
    public partial interface IHeterogeneousExpandableList : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The view type of the group.
        /// </summary>
        int GetGroupType(int groupPosition);

        /// <summary>
        /// The view type of the child.
        /// </summary>
        int GetChildType(int groupPosition, int childPosition);
    }

    /// <summary>
    /// The base of expandable list adapters; NotifyDataSetChanged rebinds the views showing it.
    /// </summary>
    public abstract partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter, IHeterogeneousExpandableList
    {
        internal event Action DataSetChanged;

        /// <summary>
        /// Creates the adapter.
        /// </summary>
        protected BaseExpandableListAdapter()
        {
        }

        /// <inheritdoc/>
        public abstract int GroupCount { get; }

        /// <inheritdoc/>
        public abstract int GetChildrenCount(int groupPosition);

        /// <inheritdoc/>
        public abstract Java.Lang.Object GetGroup(int groupPosition);

        /// <inheritdoc/>
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

        /// <inheritdoc/>
        public abstract long GetGroupId(int groupPosition);

        /// <inheritdoc/>
        public abstract long GetChildId(int groupPosition, int childPosition);

        /// <inheritdoc/>
        public abstract bool HasStableIds { get; }

        /// <inheritdoc/>
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        /// <inheritdoc/>
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        /// <inheritdoc/>
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        /// <inheritdoc/>
        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        /// <inheritdoc/>
        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        /// <inheritdoc/>
        public virtual int GetGroupType(int groupPosition)
        {
            return 0;
        }

        /// <inheritdoc/>
        public virtual int GetChildType(int groupPosition, int childPosition)
        {
            return 0;
        }

        /// <summary>
        /// Tells the views showing this adapter that the data changed: they rebind their rows.
        /// </summary>
        public virtual void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke();
        }

        /// <summary>
        /// Tells the views showing this adapter that the data is no longer valid.
        /// </summary>
        public virtual void NotifyDataSetInvalidated()
        {
            DataSetChanged?.Invoke();
        }
    }

    /// <summary>
    /// Binds adapter rows for the adapter views (stand-in plumbing).
    /// </summary>
    internal static class AdapterBinding
    {
        public static void Watch(object adapter, Action changed)
        {
            if (adapter is BaseAdapter b)
            {
                b.DataSetChanged += changed;
            }
            else if (adapter is BaseExpandableListAdapter e)
            {
                e.DataSetChanged += changed;
            }
        }

        public static void Unwatch(object adapter, Action changed)
        {
            if (adapter is BaseAdapter b)
            {
                b.DataSetChanged -= changed;
            }
            else if (adapter is BaseExpandableListAdapter e)
            {
                e.DataSetChanged -= changed;
            }
        }

        /// <summary>
        /// Asks the adapter for a view of every item (handing back the old row at the same place
        /// as convertView when its view type is unchanged) and puts them in rows.
        /// </summary>
        public static void BindRows(IAdapter adapter, List<View> rows, ViewGroup parent)
        {
            var old = rows.ToList();
            var oldTypes = old.Select(r => r.Tag).ToList();
            rows.Clear();
            if (adapter == null)
            {
                return;
            }
            int count = adapter.Count;
            for (int i = 0; i < count; i++)
            {
                View convert = i < old.Count && old[i].RowViewType == adapter.GetItemViewType(i) ? old[i] : null;
                Detach(convert);
                View row = adapter.GetView(i, convert, parent);
                if (row != null)
                {
                    Detach(row);
                    row.RowViewType = adapter.GetItemViewType(i);
                    rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Takes the view out of its parent, if it has one.
        /// </summary>
        public static void Detach(View v)
        {
            if (v?.Parent is ViewGroup g)
            {
                g.RemoveView(v);
            }
        }
    }

    /// <summary>
    /// A view whose children come from an adapter.
    /// </summary>
    public abstract partial class AdapterView : ViewGroup
    {
        /// <summary>
        /// The position meaning "no item".
        /// </summary>
        public const int InvalidPosition = -1;

        private IOnItemClickListener itemClickListener;
        private IOnItemSelectedListener itemSelectedListener;
        private IOnItemLongClickListener itemLongClickListener;

        /// <summary>
        /// The header views, shown before the rows.
        /// </summary>
        internal readonly List<View> Headers = new List<View>();

        /// <summary>
        /// The bound rows, one per item (for the stand-in host).
        /// </summary>
        public List<View> Rows { get; } = new List<View>();

        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        protected AdapterView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The position of the selected item, or InvalidPosition.
        /// </summary>
        public int SelectedItemPosition { get; protected set; } = InvalidPosition;

        /// <summary>
        /// The selected item, or null.
        /// </summary>
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? GetItemAtPosition(SelectedItemPosition) : null;

        /// <summary>
        /// The number of items (headers included).
        /// </summary>
        public int Count => Headers.Count + (RawAdapter?.Count ?? 0);

        /// <summary>
        /// The listener told when an item is clicked.
        /// </summary>
        public IOnItemClickListener OnItemClickListener
        {
            get => itemClickListener;
            set => itemClickListener = value;
        }

        /// <summary>
        /// The listener told when an item is selected.
        /// </summary>
        public IOnItemSelectedListener OnItemSelectedListener
        {
            get => itemSelectedListener;
            set => itemSelectedListener = value;
        }

        /// <summary>
        /// Raised when an item is clicked (through the one item-click listener, as in Xamarin).
        /// </summary>
        public event EventHandler<ItemClickEventArgs> ItemClick
        {
            add => Slot<ItemClickImplementor, IOnItemClickListener>(ref itemClickListener).Handler += value;
            remove => Unslot<ItemClickImplementor, IOnItemClickListener>(ref itemClickListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised when an item is long-clicked.
        /// </summary>
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick
        {
            add => Slot<ItemLongClickImplementor, IOnItemLongClickListener>(ref itemLongClickListener).Handler += value;
            remove => Unslot<ItemLongClickImplementor, IOnItemLongClickListener>(ref itemLongClickListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised when an item is selected.
        /// </summary>
        public event EventHandler<ItemSelectedEventArgs> ItemSelected
        {
            add => Slot<ItemSelectedImplementor, IOnItemSelectedListener>(ref itemSelectedListener).Selected += value;
            remove => Unslot<ItemSelectedImplementor, IOnItemSelectedListener>(ref itemSelectedListener, c => c.Selected -= value, c => c.Selected == null && c.Nothing == null);
        }

        /// <summary>
        /// Raised when the selection disappears.
        /// </summary>
        public event EventHandler<NothingSelectedEventArgs> NothingSelected
        {
            add => Slot<ItemSelectedImplementor, IOnItemSelectedListener>(ref itemSelectedListener).Nothing += value;
            remove => Unslot<ItemSelectedImplementor, IOnItemSelectedListener>(ref itemSelectedListener, c => c.Nothing -= value, c => c.Selected == null && c.Nothing == null);
        }

        /// <summary>
        /// Sets the listener told when an item is clicked.
        /// </summary>
        public void SetOnItemClickListener(IOnItemClickListener listener)
        {
            itemClickListener = listener;
        }

        /// <summary>
        /// Sets the listener told when an item is selected.
        /// </summary>
        public void SetOnItemSelectedListener(IOnItemSelectedListener listener)
        {
            itemSelectedListener = listener;
        }

        /// <summary>
        /// The adapter, untyped.
        /// </summary>
        internal abstract IAdapter RawAdapter { get; }

        /// <summary>
        /// The item at the position (headers count), or null.
        /// </summary>
        public Java.Lang.Object GetItemAtPosition(int position)
        {
            int i = position - Headers.Count;
            return RawAdapter != null && i >= 0 && i < RawAdapter.Count ? RawAdapter.GetItem(i) : null;
        }

        /// <summary>
        /// The id of the item at the position (headers count), or -1.
        /// </summary>
        public long GetItemIdAtPosition(int position)
        {
            int i = position - Headers.Count;
            return RawAdapter != null && i >= 0 && i < RawAdapter.Count ? RawAdapter.GetItemId(i) : -1;
        }

        /// <summary>
        /// Clicks the item at the position: tells the item-click listener (and raises ItemClick).
        /// Returns whether anyone heard.
        /// </summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            IOnItemClickListener l = itemClickListener;
            l?.OnItemClick(this, view, position, id);
            return l != null;
        }

        /// <summary>
        /// Clicks the row at the index among the children (headers first), as a tap would.
        /// </summary>
        public virtual void TapRow(int index)
        {
            View row = GetChildAt(index);
            int i = index - Headers.Count;
            if (RawAdapter is IListAdapter list && i >= 0 && i < list.Count && !list.IsEnabled(i))
            {
                return;
            }
            PerformItemClick(row, index, GetItemIdAtPosition(index));
        }

        /// <summary>
        /// Long-clicks the row at the index (headers first).
        /// </summary>
        public bool PerformItemLongClick(View view, int position, long id)
        {
            return itemLongClickListener != null && itemLongClickListener.OnItemLongClick(this, view, position, id);
        }

        /// <summary>
        /// Selects the item at the position and tells the item-selected listener.
        /// </summary>
        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
            if (position >= 0)
            {
                itemSelectedListener?.OnItemSelected(this, GetChildAt(position), position, GetItemIdAtPosition(position));
            }
            else
            {
                itemSelectedListener?.OnNothingSelected(this);
            }
        }

        /// <summary>
        /// Rebinds the rows from the adapter and puts headers and rows in as the children.
        /// </summary>
        internal virtual void Rebind()
        {
            AdapterBinding.BindRows(RawAdapter, Rows, this);
            ShowRows(Rows);
        }

        /// <summary>
        /// Makes the headers and the given rows the children.
        /// </summary>
        internal void ShowRows(IEnumerable<View> rows)
        {
            RemoveAllViews();
            foreach (View v in Headers.Concat(rows))
            {
                AdapterBinding.Detach(v);
                AddView(v);
            }
        }

        private static T Slot<T, TListener>(ref TListener slot) where T : class, TListener, new() where TListener : class
        {
            if (slot is T existing)
            {
                return existing;
            }
            var created = new T();
            slot = created;
            return created;
        }

        private static void Unslot<T, TListener>(ref TListener slot, Action<T> remove, Func<T, bool> empty) where T : class, TListener where TListener : class
        {
            if (slot is T existing)
            {
                remove(existing);
                if (empty(existing))
                {
                    slot = null;
                }
            }
        }

        private sealed class ItemClickImplementor : Java.Lang.Object, IOnItemClickListener
        {
            public EventHandler<ItemClickEventArgs> Handler;

            public void OnItemClick(AdapterView parent, View view, int position, long id)
            {
                Handler?.Invoke(parent, new ItemClickEventArgs(parent, view, position, id));
            }
        }

        private sealed class ItemLongClickImplementor : Java.Lang.Object, IOnItemLongClickListener
        {
            public EventHandler<ItemLongClickEventArgs> Handler;

            public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
            {
                var e = new ItemLongClickEventArgs(true, parent, view, position, id);
                Handler?.Invoke(parent, e);
                return e.Handled;
            }
        }

        private sealed class ItemSelectedImplementor : Java.Lang.Object, IOnItemSelectedListener
        {
            public EventHandler<ItemSelectedEventArgs> Selected;
            public EventHandler<NothingSelectedEventArgs> Nothing;

            public void OnItemSelected(AdapterView parent, View view, int position, long id)
            {
                Selected?.Invoke(parent, new ItemSelectedEventArgs(parent, view, position, id));
            }

            public void OnNothingSelected(AdapterView parent)
            {
                Nothing?.Invoke(parent, new NothingSelectedEventArgs(parent));
            }
        }

        /// <summary>
        /// Told when an item is clicked.
        /// </summary>
        public partial interface IOnItemClickListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The item at the position was clicked.
            /// </summary>
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        /// <summary>
        /// Told when an item is long-clicked.
        /// </summary>
        public partial interface IOnItemLongClickListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The item at the position was long-clicked; returns whether it was handled.
            /// </summary>
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        /// <summary>
        /// Told when an item is selected.
        /// </summary>
        public partial interface IOnItemSelectedListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The item at the position was selected.
            /// </summary>
            void OnItemSelected(AdapterView parent, View view, int position, long id);

            /// <summary>
            /// The selection disappeared.
            /// </summary>
            void OnNothingSelected(AdapterView parent);
        }

        /// <summary>
        /// Arguments of ItemClick.
        /// </summary>
        public partial class ItemClickEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            /// <summary>
            /// The adapter view.
            /// </summary>
            public AdapterView Parent { get; }

            /// <summary>
            /// The row clicked.
            /// </summary>
            public View View { get; }

            /// <summary>
            /// The row's position.
            /// </summary>
            public int Position { get; }

            /// <summary>
            /// The row's item id.
            /// </summary>
            public long Id { get; }
        }

        /// <summary>
        /// Arguments of ItemLongClick.
        /// </summary>
        public partial class ItemLongClickEventArgs : ItemClickEventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            /// <summary>
            /// Whether the handler consumed the long click.
            /// </summary>
            public bool Handled { get; set; }
        }

        /// <summary>
        /// Arguments of ItemSelected.
        /// </summary>
        public partial class ItemSelectedEventArgs : ItemClickEventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        /// <summary>
        /// Arguments of NothingSelected.
        /// </summary>
        public partial class NothingSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            /// <summary>
            /// The adapter view.
            /// </summary>
            public AdapterView Parent { get; }
        }
    }

    /// <summary>
    /// An adapter view with a typed adapter.
    /// </summary>
    public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        private T adapter;

        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        protected AdapterView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The adapter; setting it binds a row for every item.
        /// </summary>
        public virtual T Adapter
        {
            get => adapter;
            set
            {
                AdapterBinding.Unwatch(adapter, Rebind);
                adapter = value;
                AdapterBinding.Watch(adapter, Rebind);
                Rows.Clear();
                Rebind();
            }
        }

        internal override IAdapter RawAdapter => adapter;
    }

    /// <summary>
    /// The base of scrolling lists.
    /// </summary>
    public abstract partial class AbsListView : AdapterView<IListAdapter>
    {
        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        protected AbsListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Whether typing filters the list.
        /// </summary>
        public bool TextFilterEnabled { get; set; }

        /// <summary>
        /// Whether the scroll bar moves smoothly.
        /// </summary>
        public bool SmoothScrollbarEnabled { get; set; } = true;

        /// <summary>
        /// Marks the item at the position as checked.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (value)
            {
                CheckedItemPosition = position;
            }
            else if (CheckedItemPosition == position)
            {
                CheckedItemPosition = InvalidPosition;
            }
        }

        /// <summary>
        /// The position of the checked item, or InvalidPosition.
        /// </summary>
        public int CheckedItemPosition { get; private set; } = InvalidPosition;

        /// <summary>
        /// Scrolls so that the position is shown.
        /// </summary>
        public void SmoothScrollToPosition(int position)
        {
        }

        /// <summary>
        /// Scrolls to the position (in touch mode a list has no selection to tell of).
        /// </summary>
        public override void SetSelection(int position)
        {
        }
    }

    /// <summary>
    /// A vertical list of rows.
    /// </summary>
    public partial class ListView : AbsListView
    {
        /// <summary>
        /// Creates a list in the context.
        /// </summary>
        public ListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a list in the context with XML attributes (ignored).
        /// </summary>
        public ListView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The divider between rows.
        /// </summary>
        public Drawable Divider { get; set; }

        /// <summary>
        /// The divider's height in pixels.
        /// </summary>
        public int DividerHeight { get; set; }

        /// <summary>
        /// The number of header views.
        /// </summary>
        public int HeaderViewsCount => Headers.Count;

        /// <summary>
        /// Adds a view shown before the rows.
        /// </summary>
        public void AddHeaderView(View v)
        {
            Headers.Add(v);
            ShowRows(Rows);
        }

        /// <summary>
        /// Removes a header view.
        /// </summary>
        public bool RemoveHeaderView(View v)
        {
            bool removed = Headers.Remove(v);
            ShowRows(Rows);
            return removed;
        }

        /// <summary>
        /// Draws dividers after headers, or not.
        /// </summary>
        public void SetHeaderDividersEnabled(bool headerDividersEnabled)
        {
        }

        /// <summary>
        /// Draws dividers before footers, or not.
        /// </summary>
        public void SetFooterDividersEnabled(bool footerDividersEnabled)
        {
        }
    }

    /// <summary>
    /// A two-level list: groups, and under each expanded group its children. Tapping a group
    /// expands or collapses it unless the GroupClick handler handles it; tapping a child raises ChildClick.
    /// </summary>
    public partial class ExpandableListView : ListView
    {
        private IExpandableListAdapter expandableAdapter;
        private readonly HashSet<int> expanded = new HashSet<int>();
        private readonly List<(View Row, int Group, int Child)> flatRows = new List<(View, int, int)>();

        /// <summary>
        /// Creates the list in the context.
        /// </summary>
        public ExpandableListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates the list in the context with XML attributes (ignored).
        /// </summary>
        public ExpandableListView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The two-level adapter.
        /// </summary>
        public IExpandableListAdapter ExpandableListAdapter => expandableAdapter;

        /// <summary>
        /// Raised when a group is tapped; unless handled, the group expands or collapses.
        /// </summary>
        public event EventHandler<GroupClickEventArgs> GroupClick;

        /// <summary>
        /// Raised when a child is tapped.
        /// </summary>
        public event EventHandler<ChildClickEventArgs> ChildClick;

        /// <summary>
        /// Raised when a group expands.
        /// </summary>
        public event EventHandler<GroupExpandEventArgs> GroupExpand;

        /// <summary>
        /// Raised when a group collapses.
        /// </summary>
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        /// <summary>
        /// Sets the two-level adapter and binds its rows.
        /// </summary>
        public void SetAdapter(IExpandableListAdapter adapter)
        {
            AdapterBinding.Unwatch(expandableAdapter, Rebind);
            expandableAdapter = adapter;
            AdapterBinding.Watch(expandableAdapter, Rebind);
            expanded.Clear();
            flatRows.Clear();
            Rebind();
        }

        /// <summary>
        /// Sets the group indicator drawable.
        /// </summary>
        public void SetGroupIndicator(Drawable groupIndicator)
        {
        }

        /// <summary>
        /// Sets the child divider drawable.
        /// </summary>
        public void SetChildDivider(Drawable childDivider)
        {
        }

        /// <summary>
        /// Whether the group is expanded.
        /// </summary>
        public bool IsGroupExpanded(int groupPosition)
        {
            return expanded.Contains(groupPosition);
        }

        /// <summary>
        /// Expands the group (raising GroupExpand); returns false if it already was.
        /// </summary>
        public bool ExpandGroup(int groupPosition)
        {
            if (!expanded.Add(groupPosition))
            {
                return false;
            }
            Rebind();
            expandableAdapter?.OnGroupExpanded(groupPosition);
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }

        /// <summary>
        /// Collapses the group (raising GroupCollapse); returns false if it already was.
        /// </summary>
        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition))
            {
                return false;
            }
            Rebind();
            expandableAdapter?.OnGroupCollapsed(groupPosition);
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }

        /// <summary>
        /// Taps the row at the index among the children: a header goes to the item-click
        /// listener, a group to GroupClick (then expand/collapse), a child to ChildClick.
        /// </summary>
        public override void TapRow(int index)
        {
            View row = GetChildAt(index);
            int i = index - Headers.Count;
            if (i < 0 || i >= flatRows.Count)
            {
                PerformItemClick(row, index, -1);
                return;
            }
            var (_, group, child) = flatRows[i];
            if (child < 0)
            {
                var e = new GroupClickEventArgs(true, this, row, group, expandableAdapter.GetGroupId(group));
                if (GroupClick != null)
                {
                    GroupClick(this, e);
                    if (e.Handled)
                    {
                        return;
                    }
                }
                if (IsGroupExpanded(group))
                {
                    CollapseGroup(group);
                }
                else
                {
                    ExpandGroup(group);
                }
            }
            else if (expandableAdapter.IsChildSelectable(group, child))
            {
                ChildClick?.Invoke(this, new ChildClickEventArgs(true, this, row, group, child, expandableAdapter.GetChildId(group, child)));
            }
        }

        internal override void Rebind()
        {
            if (expandableAdapter == null)
            {
                base.Rebind();
                return;
            }
            var old = flatRows.ToList();
            flatRows.Clear();
            var hetero = expandableAdapter as IHeterogeneousExpandableList;
            for (int g = 0; g < expandableAdapter.GroupCount; g++)
            {
                bool isExpanded = expanded.Contains(g);
                View convert = old.FirstOrDefault(r => r.Group == g && r.Child < 0).Row;
                if (convert != null && hetero != null && convert.RowViewType != hetero.GetGroupType(g))
                {
                    convert = null;
                }
                AdapterBinding.Detach(convert);
                View groupView = expandableAdapter.GetGroupView(g, isExpanded, convert, this);
                AdapterBinding.Detach(groupView);
                groupView.RowViewType = hetero?.GetGroupType(g) ?? 0;
                flatRows.Add((groupView, g, -1));
                if (!isExpanded)
                {
                    continue;
                }
                int children = expandableAdapter.GetChildrenCount(g);
                for (int c = 0; c < children; c++)
                {
                    View oldChild = old.FirstOrDefault(r => r.Group == g && r.Child == c).Row;
                    if (oldChild != null && hetero != null && oldChild.RowViewType != hetero.GetChildType(g, c))
                    {
                        oldChild = null;
                    }
                    AdapterBinding.Detach(oldChild);
                    View childView = expandableAdapter.GetChildView(g, c, c == children - 1, oldChild, this);
                    AdapterBinding.Detach(childView);
                    childView.RowViewType = hetero?.GetChildType(g, c) ?? 0;
                    flatRows.Add((childView, g, c));
                }
            }
            Rows.Clear();
            Rows.AddRange(flatRows.Select(r => r.Row));
            ShowRows(Rows);
        }

        /// <summary>
        /// Arguments of GroupClick.
        /// </summary>
        public partial class GroupClickEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                Id = id;
            }

            /// <summary>
            /// Whether the handler handled the click (no expand/collapse then).
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The list.
            /// </summary>
            public ExpandableListView Parent { get; }

            /// <summary>
            /// The group's row.
            /// </summary>
            public View ClickedView { get; }

            /// <summary>
            /// The group's position.
            /// </summary>
            public int GroupPosition { get; }

            /// <summary>
            /// The group's id.
            /// </summary>
            public long Id { get; }
        }

        /// <summary>
        /// Arguments of ChildClick.
        /// </summary>
        public partial class ChildClickEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            /// <summary>
            /// Whether the handler handled the click.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The list.
            /// </summary>
            public ExpandableListView Parent { get; }

            /// <summary>
            /// The child's row.
            /// </summary>
            public View ClickedView { get; }

            /// <summary>
            /// The group's position.
            /// </summary>
            public int GroupPosition { get; }

            /// <summary>
            /// The child's position in its group.
            /// </summary>
            public int ChildPosition { get; }

            /// <summary>
            /// The child's id.
            /// </summary>
            public long Id { get; }
        }

        /// <summary>
        /// Arguments of GroupExpand.
        /// </summary>
        public partial class GroupExpandEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public GroupExpandEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            /// <summary>
            /// The group's position.
            /// </summary>
            public int GroupPosition { get; }
        }

        /// <summary>
        /// Arguments of GroupCollapse.
        /// </summary>
        public partial class GroupCollapseEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public GroupCollapseEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            /// <summary>
            /// The group's position.
            /// </summary>
            public int GroupPosition { get; }
        }
    }

    /// <summary>
    /// The base of spinners.
    /// </summary>
    public abstract partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        protected AbsSpinner(Context context) : base(context)
        {
        }

        /// <summary>
        /// The adapter; setting it binds a row for every item and selects the first item (the
        /// item-selected listener hears of it on the UI thread, as after a layout pass).
        /// </summary>
        public override ISpinnerAdapter Adapter
        {
            get => base.Adapter;
            set
            {
                base.Adapter = value;
                SelectedItemPosition = InvalidPosition;
                if (value != null && value.Count > 0)
                {
                    Post(() =>
                    {
                        if (SelectedItemPosition == InvalidPosition && Adapter == value && value.Count > 0)
                        {
                            SetSelection(0);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Tapping a row of a spinner selects it.
        /// </summary>
        public override void TapRow(int index)
        {
            SetSelection(index);
        }
    }

    /// <summary>
    /// A drop-down list showing the selected item.
    /// </summary>
    public partial class Spinner : AbsSpinner
    {
        /// <summary>
        /// Creates a spinner in the context.
        /// </summary>
        public Spinner(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a spinner in the context with XML attributes (ignored).
        /// </summary>
        public Spinner(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }
}
