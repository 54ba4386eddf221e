// Stand-in for Xamarin.AndroidX.DrawerLayout (AndroidX.DrawerLayout.Widget): the first child is
// the content and the other children are drawers, hidden on screen until opened; opening and
// closing tell the drawer listeners.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>
    /// A layout with drawers that slide in from its edges.
    /// </summary>
    public partial class DrawerLayout : ViewGroup
    {
        private readonly HashSet<View> open = new HashSet<View>();
        private readonly List<IDrawerListener> listeners = new List<IDrawerListener>();

        /// <summary>
        /// Creates a drawer layout in the context.
        /// </summary>
        public DrawerLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a drawer layout in the context with XML attributes (ignored).
        /// </summary>
        public DrawerLayout(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Whether the child is a drawer (a child after the first).
        /// </summary>
        public bool IsDrawerView(View child)
        {
            return IndexOfChild(child) > 0;
        }

        /// <summary>
        /// A closed drawer is hidden from the screen.
        /// </summary>
        internal override bool HidesChild(View child)
        {
            return IsDrawerView(child) && !open.Contains(child);
        }

        /// <summary>
        /// Adds a listener told of drawer moves.
        /// </summary>
        public void AddDrawerListener(IDrawerListener listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// Removes a listener told of drawer moves.
        /// </summary>
        public void RemoveDrawerListener(IDrawerListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Opens the drawer at the edge (GravityCompat.Start/End).
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            View drawer = DrawerAt(gravity);
            if (drawer != null)
            {
                OpenDrawer(drawer);
            }
        }

        /// <summary>
        /// Opens the drawer.
        /// </summary>
        public void OpenDrawer(View drawerView)
        {
            drawerView = DrawerOf(drawerView);
            if (drawerView != null && open.Add(drawerView))
            {
                foreach (IDrawerListener l in listeners.ToList())
                {
                    l.OnDrawerSlide(drawerView, 1f);
                    l.OnDrawerOpened(drawerView);
                }
            }
        }

        /// <summary>
        /// Closes the drawer at the edge.
        /// </summary>
        public void CloseDrawer(int gravity)
        {
            View drawer = DrawerAt(gravity);
            if (drawer != null)
            {
                CloseDrawer(drawer);
            }
        }

        /// <summary>
        /// Closes the drawer.
        /// </summary>
        public void CloseDrawer(View drawerView)
        {
            drawerView = DrawerOf(drawerView);
            if (drawerView != null && open.Remove(drawerView))
            {
                foreach (IDrawerListener l in listeners.ToList())
                {
                    l.OnDrawerSlide(drawerView, 0f);
                    l.OnDrawerClosed(drawerView);
                }
            }
        }

        /// <summary>
        /// Closes every drawer.
        /// </summary>
        public void CloseDrawers()
        {
            foreach (View drawer in open.ToList())
            {
                CloseDrawer(drawer);
            }
        }

        /// <summary>
        /// Whether the drawer at the edge is open.
        /// </summary>
        public bool IsDrawerOpen(int gravity)
        {
            View drawer = DrawerAt(gravity);
            return drawer != null && open.Contains(drawer);
        }

        /// <summary>
        /// Whether the drawer is open.
        /// </summary>
        public bool IsDrawerOpen(View drawer)
        {
            return open.Contains(DrawerOf(drawer));
        }

        private View DrawerOf(View v)
        {
            while (v != null && v.Parent != this)
            {
                v = v.Parent as View;
            }
            return v != null && IsDrawerView(v) ? v : null;
        }

        /// <summary>
        /// Sets the colour that shades the content while a drawer is open.
        /// </summary>
        public void SetScrimColor(int color)
        {
        }

        /// <summary>
        /// Locks drawers open or closed, or unlocks them.
        /// </summary>
        public void SetDrawerLockMode(int lockMode)
        {
        }

        private View DrawerAt(int gravity)
        {
            var drawers = Children.Skip(1).ToList();
            if (drawers.Count == 0)
            {
                return null;
            }
            bool end = gravity == AndroidX.Core.View.GravityCompat.End || gravity == (int)GravityFlags.Right;
            return end ? drawers.Last() : drawers.First();
        }

        /// <summary>
        /// Told of drawer moves.
        /// </summary>
        public partial interface IDrawerListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// A drawer closed.
            /// </summary>
            void OnDrawerClosed(View drawerView);

            /// <summary>
            /// A drawer opened.
            /// </summary>
            void OnDrawerOpened(View drawerView);

            /// <summary>
            /// A drawer moved (0 closed, 1 open).
            /// </summary>
            void OnDrawerSlide(View drawerView, float slideOffset);

            /// <summary>
            /// The drawers' motion state changed.
            /// </summary>
            void OnDrawerStateChanged(int newState);
        }
    }
}
