// Stand-in for Xamarin.AndroidX.AppCompat's AndroidX.AppCompat.Widget namespace: Toolbar (title,
// navigation icon and its click listener), SearchView (built with AppCompat's inner views:
// search_bar > search_edit_frame > search_plate > search_src_text, so the app's child walks and id
// look-ups find them; typing in the text field tells the query listener) and SwitchCompat.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    /// <summary>
    /// An app bar: navigation button, title, menu.
    /// </summary>
    public partial class Toolbar : ViewGroup
    {
        private View.IOnClickListener navigationListener;

        /// <summary>
        /// Creates a toolbar in the context.
        /// </summary>
        public Toolbar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a toolbar in the context with XML attributes (ignored).
        /// </summary>
        public Toolbar(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The subtitle.
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// The navigation button's icon, or null when there is no navigation button.
        /// </summary>
        public Drawable NavigationIcon { get; set; }

        /// <summary>
        /// Whether a navigation listener is set (the navigation button can be tapped).
        /// </summary>
        public bool HasNavigationListener => navigationListener != null;

        /// <summary>
        /// Sets the title.
        /// </summary>
        public void SetTitle(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Sets the title from a string resource.
        /// </summary>
        public void SetTitle(int resId)
        {
            Title = AppResources.GetString(resId);
        }

        /// <summary>
        /// Sets the title colour.
        /// </summary>
        public void SetTitleTextColor(int color)
        {
        }

        /// <summary>
        /// Sets the navigation icon from a drawable resource (0: none).
        /// </summary>
        public void SetNavigationIcon(int resId)
        {
            NavigationIcon = Drawable.FromResourceId(resId);
        }

        /// <summary>
        /// Sets the navigation icon.
        /// </summary>
        public void SetNavigationIcon(Drawable icon)
        {
            NavigationIcon = icon;
        }

        /// <summary>
        /// Sets the listener told when the navigation button is tapped.
        /// </summary>
        public void SetNavigationOnClickListener(View.IOnClickListener listener)
        {
            navigationListener = listener;
        }

        /// <summary>
        /// Taps the navigation button, as the user would.
        /// </summary>
        public bool PerformNavigationClick()
        {
            View.IOnClickListener l = navigationListener;
            l?.OnClick(this);
            return l != null;
        }
    }

    /// <summary>
    /// A search field with AppCompat's inner views.
    /// </summary>
    public partial class SearchView : LinearLayout
    {
        private readonly SearchAutoComplete text;
        private IOnQueryTextListener queryListener;
        private bool settingQuery;

        /// <summary>
        /// Creates a search view in the context.
        /// </summary>
        public SearchView(Context context) : base(context)
        {
            LinearLayout Frame(string idName)
            {
                return new LinearLayout(context) { Id = AppResources.GetId("id", idName) };
            }

            ImageView Image(string idName)
            {
                return new ImageView(context) { Id = AppResources.GetId("id", idName) };
            }

            LinearLayout bar = Frame("search_bar");
            bar.AddView(new TextView(context) { Id = AppResources.GetId("id", "search_badge"), Visibility = ViewStates.Gone });
            bar.AddView(Image("search_button"));
            LinearLayout editFrame = Frame("search_edit_frame");
            editFrame.AddView(Image("search_mag_icon"));
            LinearLayout plate = Frame("search_plate");
            text = new SearchAutoComplete(context) { Id = AppResources.GetId("id", "search_src_text") };
            plate.AddView(text);
            plate.AddView(Image("search_close_btn"));
            editFrame.AddView(plate);
            LinearLayout submitArea = Frame("submit_area");
            submitArea.AddView(Image("search_go_btn"));
            submitArea.AddView(Image("search_voice_btn"));
            editFrame.AddView(submitArea);
            bar.AddView(editFrame);
            AddView(bar);
            text.TextChanged += (sender, e) =>
            {
                if (!settingQuery)
                {
                    OnQueryChanged();
                }
            };
            text.EditorAction += (sender, e) =>
            {
                Submit();
                e.Handled = true;
            };
        }

        /// <summary>
        /// Creates a search view in the context with XML attributes (ignored).
        /// </summary>
        public SearchView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The text typed.
        /// </summary>
        public string Query => text.Text;

        /// <summary>
        /// The hint shown while empty.
        /// </summary>
        public string QueryHint
        {
            get => text.Hint;
            set => text.Hint = value;
        }

        /// <summary>
        /// Whether the submit button shows.
        /// </summary>
        public bool SubmitButtonEnabled { get; set; }

        /// <summary>
        /// Whether the view is collapsed to its icon.
        /// </summary>
        public bool Iconified { get; set; } = true;

        /// <summary>
        /// Raised when the query text changes.
        /// </summary>
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        /// <summary>
        /// Raised when the query is submitted.
        /// </summary>
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        /// <summary>
        /// Sets whether the view starts collapsed to its icon.
        /// </summary>
        public void SetIconifiedByDefault(bool iconified)
        {
            Iconified = iconified;
        }

        /// <summary>
        /// Sets the listener told of query changes and submits.
        /// </summary>
        public void SetOnQueryTextListener(IOnQueryTextListener listener)
        {
            queryListener = listener;
        }

        /// <summary>
        /// Sets the query text (telling the listener), and submits it when submit.
        /// </summary>
        public void SetQuery(string query, bool submit)
        {
            settingQuery = true;
            try
            {
                text.Text = query ?? "";
            }
            finally
            {
                settingQuery = false;
            }
            OnQueryChanged();
            if (submit)
            {
                Submit();
            }
        }

        private void OnQueryChanged()
        {
            string q = text.Text;
            bool handled = queryListener != null && queryListener.OnQueryTextChange(q);
            if (!handled)
            {
                QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, q));
            }
        }

        private void Submit()
        {
            string q = text.Text;
            bool handled = queryListener != null && queryListener.OnQueryTextSubmit(q);
            if (!handled)
            {
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(true, q));
            }
        }

        /// <summary>
        /// Told of query changes and submits.
        /// </summary>
        public partial interface IOnQueryTextListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The query changed; returns whether it was handled.
            /// </summary>
            bool OnQueryTextChange(string newText);

            /// <summary>
            /// The query was submitted; returns whether it was handled.
            /// </summary>
            bool OnQueryTextSubmit(string query);
        }

        /// <summary>
        /// Arguments of QueryTextChange.
        /// </summary>
        public partial class QueryTextChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            /// <summary>
            /// Whether the handler handled it.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The new query.
            /// </summary>
            public string NewText { get; }
        }

        /// <summary>
        /// Arguments of QueryTextSubmit.
        /// </summary>
        public partial class QueryTextSubmitEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            /// <summary>
            /// Whether the handler handled it.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The query submitted.
            /// </summary>
            public string Query { get; }
        }

        /// <summary>
        /// The search view's text field.
        /// </summary>
        public partial class SearchAutoComplete : AutoCompleteTextView
        {
            /// <summary>
            /// Creates the text field in the context.
            /// </summary>
            public SearchAutoComplete(Context context) : base(context)
            {
            }
        }
    }

    /// <summary>
    /// An on/off switch (AppCompat).
    /// </summary>
    public partial class SwitchCompat : CompoundButton
    {
        /// <summary>
        /// Creates a switch in the context.
        /// </summary>
        public SwitchCompat(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a switch in the context with XML attributes (ignored).
        /// </summary>
        public SwitchCompat(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }
}
