// Stand-in for Mono.Android's Android.Views.ViewGroup: a view that holds child views in order, and
// its LayoutParams / MarginLayoutParams.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public abstract partial class ViewGroup : IViewParent
    {
        private readonly List<View> children = new List<View>();

        /// <summary>
        /// Creates a view group in the given context.
        /// </summary>
        protected ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a view group in the given context with XML attributes (ignored).
        /// </summary>
        protected ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context)
        {
        }

        /// <summary>
        /// Creates a view group in the given context with XML attributes and a default style (ignored).
        /// </summary>
        protected ViewGroup(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        /// <summary>
        /// The children, in order (for the stand-in host).
        /// </summary>
        public IReadOnlyList<View> Children => children;

        /// <summary>
        /// The number of children.
        /// </summary>
        public int ChildCount => children.Count;

        /// <summary>
        /// Whether this view or one of its descendants has the focus.
        /// </summary>
        public override bool HasFocus
        {
            get
            {
                if (IsFocused)
                {
                    return true;
                }
                foreach (View child in children)
                {
                    if (child.HasFocus)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The child at the index, or null.
        /// </summary>
        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        /// <summary>
        /// The index of the child, or -1.
        /// </summary>
        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        /// <summary>
        /// Adds a child at the end.
        /// </summary>
        public virtual void AddView(View child)
        {
            AddView(child, -1, child.LayoutParameters);
        }

        /// <summary>
        /// Adds a child at the index (-1: at the end).
        /// </summary>
        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters);
        }

        /// <summary>
        /// Adds a child at the end with the given layout parameters.
        /// </summary>
        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        /// <summary>
        /// Adds a child at the end with the given size.
        /// </summary>
        public void AddView(View child, int width, int height)
        {
            AddView(child, -1, new LayoutParams(width, height));
        }

        /// <summary>
        /// Adds a child at the index (-1: at the end) with the given layout parameters.
        /// </summary>
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new System.InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            LayoutParams p = @params ?? child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            child.LayoutParameters = CheckLayoutParams(p) ? p : GenerateLayoutParams(p);
            child.Parent = this;
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        /// <summary>
        /// Removes the child at the index.
        /// </summary>
        public virtual void RemoveViewAt(int index)
        {
            RemoveView(GetChildAt(index));
        }

        /// <summary>
        /// Removes every child.
        /// </summary>
        public virtual void RemoveAllViews()
        {
            foreach (View child in children)
            {
                child.Parent = null;
            }
            children.Clear();
        }

        /// <summary>
        /// Whether the parameters are of this group's kind.
        /// </summary>
        internal virtual bool CheckLayoutParams(LayoutParams p)
        {
            return p != null;
        }

        /// <summary>
        /// Parameters of this group's kind made from other parameters.
        /// </summary>
        internal virtual LayoutParams GenerateLayoutParams(LayoutParams p)
        {
            return p;
        }

        /// <summary>
        /// Whether the child is hidden from the screen by this group (a closed drawer).
        /// </summary>
        internal virtual bool HidesChild(View child)
        {
            return false;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// How a child wants to be sized by its parent.
        /// </summary>
        public partial class LayoutParams : Java.Lang.Object
        {
            /// <summary>
            /// As big as the parent.
            /// </summary>
            public const int MatchParent = -1;

            /// <summary>
            /// As big as the parent (old name).
            /// </summary>
            public const int FillParent = -1;

            /// <summary>
            /// As big as the content.
            /// </summary>
            public const int WrapContent = -2;

            /// <summary>
            /// Creates parameters of the given size.
            /// </summary>
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            /// <summary>
            /// Creates a copy of the given parameters.
            /// </summary>
            public LayoutParams(LayoutParams source)
            {
                Width = source.Width;
                Height = source.Height;
            }

            /// <summary>
            /// The width in pixels, or MatchParent / WrapContent.
            /// </summary>
            public int Width { get; set; }

            /// <summary>
            /// The height in pixels, or MatchParent / WrapContent.
            /// </summary>
            public int Height { get; set; }
        }

        /// <summary>
        /// Layout parameters with margins.
        /// </summary>
        public partial class MarginLayoutParams : LayoutParams
        {
            /// <summary>
            /// Creates parameters of the given size.
            /// </summary>
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Creates a copy of the given parameters.
            /// </summary>
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m)
                {
                    SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
                }
            }

            /// <summary>
            /// The left margin in pixels.
            /// </summary>
            public int LeftMargin { get; set; }

            /// <summary>
            /// The top margin in pixels.
            /// </summary>
            public int TopMargin { get; set; }

            /// <summary>
            /// The right margin in pixels.
            /// </summary>
            public int RightMargin { get; set; }

            /// <summary>
            /// The bottom margin in pixels.
            /// </summary>
            public int BottomMargin { get; set; }

            /// <summary>
            /// Sets the four margins in pixels.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
