// Stand-in for Xamarin.AndroidX.RecyclerView (AndroidX.RecyclerView.Widget): a RecyclerView that
// creates and binds a view holder for every item when its adapter is set or notified (holders are
// reused by position when their view type is unchanged) and keeps the item views as its children;
// layout managers as plain values; ItemTouchHelper with a swipe the host can perform.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// A list showing a view for each item of its adapter.
    /// </summary>
    public partial class RecyclerView : ViewGroup
    {
        /// <summary>
        /// The position of a holder that isn't bound.
        /// </summary>
        public const int NoPosition = -1;

        private Adapter adapter;
        private LayoutManager layoutManager;
        private readonly List<ViewHolder> holders = new List<ViewHolder>();

        /// <summary>
        /// Creates a recycler view in the context.
        /// </summary>
        public RecyclerView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a recycler view in the context with XML attributes (ignored).
        /// </summary>
        public RecyclerView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Whether the adapter's changes can't change the view's size.
        /// </summary>
        public bool HasFixedSize { get; set; }

        /// <summary>
        /// The bound view holders, in position order (for the stand-in host).
        /// </summary>
        public IReadOnlyList<ViewHolder> Holders => holders;

        /// <summary>
        /// The item-touch helper attached, if any.
        /// </summary>
        internal ItemTouchHelper TouchHelper { get; set; }

        /// <summary>
        /// Sets the adapter and binds a holder for every item.
        /// </summary>
        public virtual void SetAdapter(Adapter adapter)
        {
            this.adapter?.Views.Remove(this);
            this.adapter = adapter;
            adapter?.Views.Add(this);
            holders.Clear();
            Rebind();
        }

        /// <summary>
        /// The adapter.
        /// </summary>
        public Adapter GetAdapter()
        {
            return adapter;
        }

        /// <summary>
        /// Sets how items are laid out.
        /// </summary>
        public virtual void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
        }

        /// <summary>
        /// How items are laid out.
        /// </summary>
        public LayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        /// <summary>
        /// Sets whether the adapter's changes can't change the view's size.
        /// </summary>
        public void SetHasFixedSize(bool hasFixedSize)
        {
            HasFixedSize = hasFixedSize;
        }

        /// <summary>
        /// Adds a decoration (dividers…).
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor)
        {
        }

        /// <summary>
        /// The adapter position of the item view, or NoPosition.
        /// </summary>
        public int GetChildAdapterPosition(View child)
        {
            return holders.FindIndex(h => h.ItemView == child);
        }

        /// <summary>
        /// The layout position of the item view, or NoPosition.
        /// </summary>
        public int GetChildLayoutPosition(View child)
        {
            return GetChildAdapterPosition(child);
        }

        /// <summary>
        /// The holder of the item view, or null.
        /// </summary>
        public ViewHolder GetChildViewHolder(View child)
        {
            return holders.FirstOrDefault(h => h.ItemView == child);
        }

        /// <summary>
        /// The holder bound at the position, or null.
        /// </summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            return position >= 0 && position < holders.Count ? holders[position] : null;
        }

        /// <summary>
        /// Scrolls so the position shows.
        /// </summary>
        public void ScrollToPosition(int position)
        {
        }

        /// <summary>
        /// Scrolls smoothly so the position shows.
        /// </summary>
        public void SmoothScrollToPosition(int position)
        {
        }

        /// <summary>
        /// Swipes the row at the position in the direction (ItemTouchHelper.Start…), as a finger
        /// would: the attached ItemTouchHelper's callback hears of it if the row may be swiped that way.
        /// </summary>
        public bool SwipeRow(int position, int direction)
        {
            ViewHolder holder = FindViewHolderForAdapterPosition(position);
            ItemTouchHelper.Callback callback = TouchHelper?.TheCallback;
            if (holder == null || callback == null)
            {
                return false;
            }
            int swipeFlags = (callback.GetMovementFlags(this, holder) >> 8) & 0xFF;
            if ((swipeFlags & direction) == 0)
            {
                return false;
            }
            callback.OnSwiped(holder, direction);
            return true;
        }

        /// <summary>
        /// Binds a holder for every item, reusing the holder at the same position when its view type
        /// is unchanged, and makes their item views the children.
        /// </summary>
        internal void Rebind()
        {
            var old = holders.ToList();
            holders.Clear();
            if (adapter != null)
            {
                int count = adapter.ItemCount;
                for (int i = 0; i < count; i++)
                {
                    int type = adapter.GetItemViewType(i);
                    ViewHolder holder = i < old.Count && old[i].ItemViewType == type ? old[i] : null;
                    if (holder == null)
                    {
                        holder = adapter.OnCreateViewHolder(this, type);
                        holder.ItemViewType = type;
                    }
                    holders.Add(holder);
                }
            }
            foreach (ViewHolder gone in old.Except(holders))
            {
                gone.Position = NoPosition;
            }
            RemoveAllViews();
            for (int i = 0; i < holders.Count; i++)
            {
                ViewHolder holder = holders[i];
                holder.Position = i;
                holder.Owner = this;
                if (holder.ItemView.Parent is ViewGroup p)
                {
                    p.RemoveView(holder.ItemView);
                }
                AddView(holder.ItemView);
            }
            for (int i = 0; i < holders.Count && adapter != null; i++)
            {
                adapter.OnBindViewHolder(holders[i], i);
            }
        }

        /// <summary>
        /// Creates and binds holders for items inserted at the position.
        /// </summary>
        internal void Insert(int positionStart, int itemCount)
        {
            if (adapter == null || positionStart < 0 || positionStart > holders.Count)
            {
                Rebind();
                return;
            }
            for (int i = positionStart; i < positionStart + itemCount; i++)
            {
                int type = adapter.GetItemViewType(i);
                ViewHolder holder = adapter.OnCreateViewHolder(this, type);
                holder.ItemViewType = type;
                holder.Owner = this;
                holders.Insert(i, holder);
                AddView(holder.ItemView, i);
            }
            Renumber();
            for (int i = positionStart; i < positionStart + itemCount; i++)
            {
                adapter.OnBindViewHolder(holders[i], i);
            }
        }

        /// <summary>
        /// Drops the holders of items removed at the position.
        /// </summary>
        internal void Remove(int positionStart, int itemCount)
        {
            if (positionStart < 0 || positionStart + itemCount > holders.Count)
            {
                Rebind();
                return;
            }
            for (int i = 0; i < itemCount; i++)
            {
                ViewHolder gone = holders[positionStart];
                holders.RemoveAt(positionStart);
                RemoveView(gone.ItemView);
                gone.Position = NoPosition;
            }
            Renumber();
        }

        private void Renumber()
        {
            for (int i = 0; i < holders.Count; i++)
            {
                holders[i].Position = i;
            }
        }

        /// <summary>
        /// Binds the holder at the position again.
        /// </summary>
        internal void RebindAt(int position)
        {
            if (adapter != null && position >= 0 && position < holders.Count && holders[position].ItemViewType == adapter.GetItemViewType(position))
            {
                adapter.OnBindViewHolder(holders[position], position);
            }
            else
            {
                Rebind();
            }
        }

        /// <summary>
        /// Supplies the view holders of a recycler view.
        /// </summary>
        public abstract partial class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            /// <summary>
            /// Creates the adapter.
            /// </summary>
            protected Adapter()
            {
            }

            /// <summary>
            /// The number of items.
            /// </summary>
            public abstract int ItemCount { get; }

            /// <summary>
            /// Creates a holder for an item of the view type.
            /// </summary>
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            /// <summary>
            /// Shows the item at the position in the holder.
            /// </summary>
            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            /// <summary>
            /// The view type of the item at the position.
            /// </summary>
            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            /// <summary>
            /// The id of the item at the position (NoId: -1).
            /// </summary>
            public virtual long GetItemId(int position)
            {
                return -1;
            }

            /// <summary>
            /// Whether item ids stay the same when the data changes.
            /// </summary>
            public bool HasStableIds { get; set; }

            /// <summary>
            /// Rebinds every item in the views showing the adapter.
            /// </summary>
            public void NotifyDataSetChanged()
            {
                foreach (RecyclerView v in Views.ToList())
                {
                    v.Rebind();
                }
            }

            /// <summary>
            /// Rebinds the item at the position.
            /// </summary>
            public void NotifyItemChanged(int position)
            {
                foreach (RecyclerView v in Views.ToList())
                {
                    v.RebindAt(position);
                }
            }

            /// <summary>
            /// Rebinds the items in the range.
            /// </summary>
            public void NotifyItemRangeChanged(int positionStart, int itemCount)
            {
                for (int i = positionStart; i < positionStart + itemCount; i++)
                {
                    NotifyItemChanged(i);
                }
            }

            /// <summary>
            /// An item was inserted at the position: a holder is created and bound for it; the
            /// items after it move down without being rebound.
            /// </summary>
            public void NotifyItemInserted(int position)
            {
                NotifyItemRangeInserted(position, 1);
            }

            /// <summary>
            /// Items were inserted: holders are created and bound for them.
            /// </summary>
            public void NotifyItemRangeInserted(int positionStart, int itemCount)
            {
                foreach (RecyclerView v in Views.ToList())
                {
                    v.Insert(positionStart, itemCount);
                }
            }

            /// <summary>
            /// The item at the position was removed: its holder goes; the items after it move up
            /// without being rebound.
            /// </summary>
            public void NotifyItemRemoved(int position)
            {
                NotifyItemRangeRemoved(position, 1);
            }

            /// <summary>
            /// Items were removed: their holders go.
            /// </summary>
            public void NotifyItemRangeRemoved(int positionStart, int itemCount)
            {
                foreach (RecyclerView v in Views.ToList())
                {
                    v.Remove(positionStart, itemCount);
                }
            }

            /// <summary>
            /// An item moved: the items are rebound.
            /// </summary>
            public void NotifyItemMoved(int fromPosition, int toPosition)
            {
                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Holds the view of one item.
        /// </summary>
        public abstract partial class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// Creates the holder of the item view.
            /// </summary>
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            /// <summary>
            /// The item's view.
            /// </summary>
            public View ItemView { get; }

            /// <summary>
            /// The view type the holder was created for.
            /// </summary>
            public int ItemViewType { get; internal set; }

            internal int Position { get; set; } = NoPosition;

            internal RecyclerView Owner { get; set; }

            /// <summary>
            /// The item's position in the adapter, or NoPosition.
            /// </summary>
            public int AdapterPosition => Position;

            /// <summary>
            /// The item's position in the adapter that bound it, or NoPosition.
            /// </summary>
            public int BindingAdapterPosition => Position;

            /// <summary>
            /// The item's position among all the adapter's items, or NoPosition.
            /// </summary>
            public int AbsoluteAdapterPosition => Position;

            /// <summary>
            /// The item's position in the layout, or NoPosition.
            /// </summary>
            public int LayoutPosition => Position;

            /// <summary>
            /// The item's id.
            /// </summary>
            public long ItemId => Owner?.GetAdapter() != null && Position >= 0 ? Owner.GetAdapter().GetItemId(Position) : -1;
        }

        /// <summary>
        /// Lays out a recycler view's items.
        /// </summary>
        public abstract partial class LayoutManager : Java.Lang.Object
        {
            /// <summary>
            /// Creates the layout manager.
            /// </summary>
            protected LayoutManager()
            {
            }

            /// <summary>
            /// Scrolls so the position shows.
            /// </summary>
            public virtual void ScrollToPosition(int position)
            {
            }
        }

        /// <summary>
        /// Draws decorations around items.
        /// </summary>
        public abstract partial class ItemDecoration : Java.Lang.Object
        {
        }
    }

    /// <summary>
    /// Lays items out in a list.
    /// </summary>
    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>Horizontal lists.</summary>
        public const int Horizontal = 0;

        /// <summary>Vertical lists.</summary>
        public const int Vertical = 1;

        /// <summary>
        /// Creates a vertical layout.
        /// </summary>
        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        /// <summary>
        /// Creates a layout of the orientation.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        /// <summary>
        /// Horizontal or Vertical.
        /// </summary>
        public int Orientation { get; set; }

        /// <summary>
        /// Whether items are laid out from the end.
        /// </summary>
        public bool ReverseLayout { get; set; }

        /// <summary>
        /// Whether the list starts at its end.
        /// </summary>
        public bool StackFromEnd { get; set; }

        /// <summary>
        /// Scrolls so the position shows at the offset.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset)
        {
        }
    }

    /// <summary>
    /// Lays items out in a grid.
    /// </summary>
    public partial class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// Creates a vertical grid of the number of columns.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        /// <summary>
        /// The number of columns.
        /// </summary>
        public int SpanCount { get; set; }

        /// <summary>
        /// How many columns each item takes.
        /// </summary>
        public SpanSizeLookup SpanSizeLookupValue { get; private set; }

        /// <summary>
        /// Sets how many columns each item takes.
        /// </summary>
        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup)
        {
            SpanSizeLookupValue = spanSizeLookup;
        }

        /// <summary>
        /// Tells how many columns an item takes.
        /// </summary>
        public abstract partial class SpanSizeLookup : Java.Lang.Object
        {
            /// <summary>
            /// Creates the lookup.
            /// </summary>
            protected SpanSizeLookup()
            {
            }

            /// <summary>
            /// How many columns the item at the position takes.
            /// </summary>
            public abstract int GetSpanSize(int position);
        }
    }

    /// <summary>
    /// Adds swipe and drag to a recycler view.
    /// </summary>
    public partial class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        /// <summary>Up.</summary>
        public const int Up = 1;

        /// <summary>Down.</summary>
        public const int Down = 2;

        /// <summary>Left.</summary>
        public const int Left = 4;

        /// <summary>Right.</summary>
        public const int Right = 8;

        /// <summary>Towards the start (left in left-to-right).</summary>
        public const int Start = 16;

        /// <summary>Towards the end (right in left-to-right).</summary>
        public const int End = 32;

        /// <summary>
        /// Creates the helper with the callback.
        /// </summary>
        public ItemTouchHelper(Callback callback)
        {
            TheCallback = callback;
        }

        internal Callback TheCallback { get; }

        /// <summary>
        /// Attaches the helper to the recycler view.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            if (recyclerView != null)
            {
                recyclerView.TouchHelper = this;
            }
        }

        /// <summary>
        /// Decides which moves are allowed and hears of them.
        /// </summary>
        public abstract partial class Callback : Java.Lang.Object
        {
            /// <summary>
            /// Creates the callback.
            /// </summary>
            protected Callback()
            {
            }

            /// <summary>
            /// The drag and swipe directions allowed for the holder (MakeMovementFlags).
            /// </summary>
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            /// <summary>
            /// The holder was dragged over the target; returns whether it moved.
            /// </summary>
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            /// <summary>
            /// The holder was swiped away in the direction.
            /// </summary>
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            /// <summary>
            /// Draws the holder while it moves.
            /// </summary>
            public virtual void OnChildDraw(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            /// <summary>
            /// Packs drag and swipe directions into movement flags.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags)
            {
                return (swipeFlags | dragFlags) | (swipeFlags << 8) | (dragFlags << 16);
            }
        }
    }
}
