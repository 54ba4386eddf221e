// Stand-in for Xamarin.AndroidX.SwipeRefreshLayout (AndroidX.SwipeRefreshLayout.Widget): a frame
// whose pull-to-refresh gesture the host can perform (PullToRefresh raises Refresh).
using System;
using Android.Content;
using Android.Views;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>
    /// A layout that refreshes its content when pulled down.
    /// </summary>
    public partial class SwipeRefreshLayout : ViewGroup
    {
        /// <summary>
        /// Creates the layout in the context.
        /// </summary>
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates the layout in the context with XML attributes (ignored).
        /// </summary>
        public SwipeRefreshLayout(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Whether the refresh indicator shows.
        /// </summary>
        public bool Refreshing { get; set; }

        /// <summary>
        /// Raised when the user pulls to refresh.
        /// </summary>
        public event EventHandler Refresh;

        /// <summary>
        /// Pulls the content down as the user would: the indicator shows and Refresh is raised.
        /// </summary>
        public void PullToRefresh()
        {
            if (!Enabled || Refreshing)
            {
                return;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
