// Stand-in for Mono.Android's Android.Views.View: a view that keeps its state (id, visibility,
// enabled, tag, layout parameters, background) and raises its events (click, long click, touch,
// key, focus, scroll) when the host console or the app drives it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public partial class View
    {
        private Dictionary<int, Java.Lang.Object> keyedTags;
        private IOnClickListener clickListener;
        private IOnLongClickListener longClickListener;
        private IOnTouchListener touchListener;
        private IOnKeyListener keyListener;
        private IOnFocusChangeListener focusChangeListener;
        private bool focused;
        private static int nextGeneratedId = 1;

        /// <summary>
        /// Creates a view in the given context.
        /// </summary>
        public View(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// Creates a view in the given context with XML attributes (ignored).
        /// </summary>
        public View(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Creates a view in the given context with XML attributes and a default style (ignored).
        /// </summary>
        public View(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        /// <summary>
        /// The context the view runs in.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The view's id (a Resource.Id value), or 0 (NO_ID).
        /// </summary>
        public virtual int Id { get; set; }

        /// <summary>
        /// Whether the view is visible, invisible or gone.
        /// </summary>
        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

        /// <summary>
        /// Whether the view accepts input.
        /// </summary>
        public virtual bool Enabled { get; set; } = true;

        /// <summary>
        /// Whether the view reacts to clicks.
        /// </summary>
        public bool Clickable { get; set; }

        /// <summary>
        /// Whether the view reacts to long clicks.
        /// </summary>
        public bool LongClickable { get; set; }

        /// <summary>
        /// Whether the view can take focus.
        /// </summary>
        public bool Focusable { get; set; }

        /// <summary>
        /// Whether the view can take focus in touch mode.
        /// </summary>
        public bool FocusableInTouchMode { get; set; }

        /// <summary>
        /// The view's selected state.
        /// </summary>
        public virtual bool Selected { get; set; }

        /// <summary>
        /// The view's activated state.
        /// </summary>
        public virtual bool Activated { get; set; }

        /// <summary>
        /// The view's opacity, 0 to 1.
        /// </summary>
        public float Alpha { get; set; } = 1f;

        /// <summary>
        /// The horizontal offset of the view from its laid-out place.
        /// </summary>
        public float TranslationX { get; set; }

        /// <summary>
        /// The vertical offset of the view from its laid-out place.
        /// </summary>
        public float TranslationY { get; set; }

        /// <summary>
        /// The object kept with the view.
        /// </summary>
        public Java.Lang.Object Tag { get; set; }

        /// <summary>
        /// The layout parameters the parent lays this view out with.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        /// <summary>
        /// The view's background drawable.
        /// </summary>
        public Drawable Background { get; set; }

        /// <summary>
        /// The drawable resource last set as background (0 if none).
        /// </summary>
        public int BackgroundResourceId { get; private set; }

        /// <summary>
        /// The colour last set as background, if any.
        /// </summary>
        public Android.Graphics.Color? BackgroundColor { get; private set; }

        /// <summary>
        /// How text is aligned in the view.
        /// </summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Whether the vertical scroll bar is drawn.
        /// </summary>
        public bool VerticalScrollBarEnabled { get; set; } = true;

        /// <summary>
        /// The view that holds this one, or null.
        /// </summary>
        public IViewParent Parent { get; internal set; }

        /// <summary>
        /// The top-most view of the tree this view is in.
        /// </summary>
        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p)
                {
                    v = p;
                }
                return v;
            }
        }

        /// <summary>
        /// Whether this view and all its ancestors are visible.
        /// </summary>
        public bool IsShown
        {
            get
            {
                for (View v = this; v != null; v = v.Parent as View)
                {
                    if (v.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// A token for the window the view is attached to.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;

        /// <summary>
        /// The handler of the UI thread the view runs on.
        /// </summary>
        public Android.OS.Handler Handler => new Android.OS.Handler(Android.OS.Looper.MainLooper);

        /// <summary>
        /// The view's width in pixels (from its layout parameters when fixed).
        /// </summary>
        public int Width => LayoutParameters != null && LayoutParameters.Width > 0 ? LayoutParameters.Width : 0;

        /// <summary>
        /// The view's height in pixels (from its layout parameters when fixed).
        /// </summary>
        public int Height => LayoutParameters != null && LayoutParameters.Height > 0 ? LayoutParameters.Height : 0;

        /// <summary>
        /// The measured width (the plain width).
        /// </summary>
        public int MeasuredWidth => Width;

        /// <summary>
        /// The measured height (the plain height).
        /// </summary>
        public int MeasuredHeight => Height;

        /// <summary>
        /// The left edge relative to the parent.
        /// </summary>
        public int Left { get; private set; }

        /// <summary>
        /// The top edge relative to the parent.
        /// </summary>
        public int Top { get; private set; }

        /// <summary>
        /// The right edge relative to the parent.
        /// </summary>
        public int Right => Left + Width;

        /// <summary>
        /// The bottom edge relative to the parent.
        /// </summary>
        public int Bottom => Top + Height;

        /// <summary>
        /// The vertical scroll position.
        /// </summary>
        public int ScrollY { get; private set; }

        /// <summary>
        /// The horizontal scroll position.
        /// </summary>
        public int ScrollX { get; private set; }

        /// <summary>
        /// The left padding.
        /// </summary>
        public int PaddingLeft { get; private set; }

        /// <summary>
        /// The top padding.
        /// </summary>
        public int PaddingTop { get; private set; }

        /// <summary>
        /// The right padding.
        /// </summary>
        public int PaddingRight { get; private set; }

        /// <summary>
        /// The bottom padding.
        /// </summary>
        public int PaddingBottom { get; private set; }

        /// <summary>
        /// Whether this view has the focus.
        /// </summary>
        public bool IsFocused => focused;

        /// <summary>
        /// Whether this view or one of its children has the focus.
        /// </summary>
        public virtual bool HasFocus => focused;

        /// <summary>
        /// The animation running on the view, if any.
        /// </summary>
        public Android.Views.Animations.Animation Animation { get; private set; }

        /// <summary>
        /// Raised when the view is clicked (as in Xamarin, through the view's one click listener:
        /// SetOnClickListener replaces the handlers).
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                Slot<ClickImplementor, IOnClickListener>(ref clickListener).Handler += value;
                Clickable = true;
            }
            remove => Unslot<ClickImplementor, IOnClickListener>(ref clickListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised when the view is long-clicked.
        /// </summary>
        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                Slot<LongClickImplementor, IOnLongClickListener>(ref longClickListener).Handler += value;
                LongClickable = true;
            }
            remove => Unslot<LongClickImplementor, IOnLongClickListener>(ref longClickListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised for touch events on the view.
        /// </summary>
        public event EventHandler<TouchEventArgs> Touch
        {
            add => Slot<TouchImplementor, IOnTouchListener>(ref touchListener).Handler += value;
            remove => Unslot<TouchImplementor, IOnTouchListener>(ref touchListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised for key events sent to the view.
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyPress
        {
            add => Slot<KeyImplementor, IOnKeyListener>(ref keyListener).Handler += value;
            remove => Unslot<KeyImplementor, IOnKeyListener>(ref keyListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised when the view gains or loses focus.
        /// </summary>
        public event EventHandler<FocusChangeEventArgs> FocusChange
        {
            add => Slot<FocusChangeImplementor, IOnFocusChangeListener>(ref focusChangeListener).Handler += value;
            remove => Unslot<FocusChangeImplementor, IOnFocusChangeListener>(ref focusChangeListener, c => c.Handler -= value, c => c.Handler == null);
        }

        /// <summary>
        /// Raised when the view's scroll position changes.
        /// </summary>
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        /// <summary>
        /// The listener told of focus changes.
        /// </summary>
        public IOnFocusChangeListener OnFocusChangeListener
        {
            get => focusChangeListener;
            set => focusChangeListener = value;
        }

        /// <summary>
        /// Whether a touch listener or Touch handler is set.
        /// </summary>
        public bool HasTouchListener => touchListener != null;

        /// <summary>
        /// Whether a click listener or Click handler is set.
        /// </summary>
        public bool HasOnClickListeners => clickListener != null;

        /// <summary>
        /// Sets the listener told of clicks.
        /// </summary>
        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            if (l != null)
            {
                Clickable = true;
            }
        }

        /// <summary>
        /// Sets the listener told of long clicks.
        /// </summary>
        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            longClickListener = l;
            if (l != null)
            {
                LongClickable = true;
            }
        }

        /// <summary>
        /// Sets the listener told of touch events.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        /// <summary>
        /// Sets the listener told of key events.
        /// </summary>
        public void SetOnKeyListener(IOnKeyListener l)
        {
            keyListener = l;
        }

        /// <summary>
        /// Sets the listener told of focus changes.
        /// </summary>
        public void SetOnFocusChangeListener(IOnFocusChangeListener l)
        {
            focusChangeListener = l;
        }

        /// <summary>
        /// Sets the listener asked for a context menu (kept, never asked).
        /// </summary>
        public void SetOnCreateContextMenuListener(IOnCreateContextMenuListener l)
        {
        }

        /// <summary>
        /// Clicks the view: tells the click listener and raises Click. Returns whether anyone heard.
        /// </summary>
        public virtual bool PerformClick()
        {
            IOnClickListener l = clickListener;
            l?.OnClick(this);
            return l != null;
        }

        /// <summary>
        /// Clicks the view as PerformClick does.
        /// </summary>
        public bool CallOnClick()
        {
            return PerformClick();
        }

        /// <summary>
        /// Long-clicks the view: tells the long-click listener and raises LongClick.
        /// </summary>
        public virtual bool PerformLongClick()
        {
            return longClickListener != null && longClickListener.OnLongClick(this);
        }

        /// <summary>
        /// Sends a touch event to the view's touch listener and Touch handlers. Returns whether it was handled.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return touchListener != null && Enabled && touchListener.OnTouch(this, e);
        }

        /// <summary>
        /// Sends a key event to the view's key listener and KeyPress handlers. Returns whether it was handled.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return keyListener != null && Enabled && keyListener.OnKey(this, e.KeyCode, e);
        }

        /// <summary>
        /// Gives the view the focus, taking it from the view of the same tree that had it.
        /// </summary>
        public bool RequestFocus()
        {
            if (focused)
            {
                return true;
            }
            FindFocused(RootView)?.SetFocused(false);
            SetFocused(true);
            return true;
        }

        /// <summary>
        /// Gives the view the focus, as a touch would.
        /// </summary>
        public bool RequestFocusFromTouch()
        {
            return RequestFocus();
        }

        /// <summary>
        /// Takes the focus from the view.
        /// </summary>
        public void ClearFocus()
        {
            if (focused)
            {
                SetFocused(false);
            }
        }

        private void SetFocused(bool value)
        {
            focused = value;
            focusChangeListener?.OnFocusChange(this, value);
        }

        private static View FindFocused(View v)
        {
            if (v.focused)
            {
                return v;
            }
            if (v is ViewGroup g)
            {
                foreach (View child in g.Children)
                {
                    View f = FindFocused(child);
                    if (f != null)
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scrolls the view to the given position and raises ScrollChange.
        /// </summary>
        public virtual void ScrollTo(int x, int y)
        {
            int oldX = ScrollX;
            int oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, oldX, oldY));
        }

        /// <summary>
        /// Keeps an object with the view under a key.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag)
        {
            keyedTags ??= new Dictionary<int, Java.Lang.Object>();
            keyedTags[key] = tag;
        }

        /// <summary>
        /// The object kept with the view under a key, or null.
        /// </summary>
        public Java.Lang.Object GetTag(int key)
        {
            return keyedTags != null && keyedTags.TryGetValue(key, out Java.Lang.Object tag) ? tag : null;
        }

        /// <summary>
        /// Finds the view with the given id in this view's subtree (this view included), or null.
        /// </summary>
        public View FindViewById(int id)
        {
            return id == 0 ? null : FindViewTraversal(id);
        }

        /// <summary>
        /// Finds the view with the given id in this view's subtree, as T.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        /// <summary>
        /// Finds the view whose tag equals the given object in this view's subtree, or null.
        /// </summary>
        public View FindViewWithTag(Java.Lang.Object tag)
        {
            if (Equals(Tag, tag))
            {
                return this;
            }
            if (this is ViewGroup g)
            {
                foreach (View child in g.Children)
                {
                    View found = child.FindViewWithTag(tag);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A fresh id for a view made in code.
        /// </summary>
        public static int GenerateViewId()
        {
            return System.Threading.Interlocked.Increment(ref nextGeneratedId) - 1;
        }

        /// <summary>
        /// The view type the adapter gave this view when it was bound as a row.
        /// </summary>
        internal int RowViewType { get; set; }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>
        /// Sets a drawable resource as background.
        /// </summary>
        public virtual void SetBackgroundResource(int resid)
        {
            BackgroundResourceId = resid;
            Background = Drawable.FromResourceId(resid);
        }

        /// <summary>
        /// Sets a colour as background.
        /// </summary>
        public virtual void SetBackgroundColor(Android.Graphics.Color color)
        {
            BackgroundColor = color;
            Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Sets a drawable as background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        /// <summary>
        /// Sets a drawable as background.
        /// </summary>
        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        /// <summary>
        /// Sets the padding in pixels.
        /// </summary>
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Writes the view's place on the screen into the array (always 0,0 here).
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            location[0] = Left;
            location[1] = Top;
        }

        /// <summary>
        /// Sets whether the view resizes when the keyboard shows (nothing to do here).
        /// </summary>
        public void SetScrollContainer(bool isScrollContainer)
        {
        }

        /// <summary>
        /// Asks for a new layout pass (nothing to do here).
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        /// <summary>
        /// Asks for a redraw (nothing to do here).
        /// </summary>
        public void Invalidate()
        {
        }

        /// <summary>
        /// Moves the view to the front of its parent's children (nothing to do here).
        /// </summary>
        public void BringToFront()
        {
        }

        /// <summary>
        /// Measures the view (its size stays as set).
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        /// <summary>
        /// Starts an animation on the view; it ends at once.
        /// </summary>
        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation?.RunAtOnce();
        }

        /// <summary>
        /// Stops the view's animation.
        /// </summary>
        public void ClearAnimation()
        {
            Animation = null;
        }

        /// <summary>
        /// Runs the action on the UI thread.
        /// </summary>
        public bool Post(Action action)
        {
            return new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
        }

        /// <summary>
        /// Runs the runnable on the UI thread.
        /// </summary>
        public bool Post(Java.Lang.IRunnable action)
        {
            return new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action.Run);
        }

        /// <summary>
        /// Runs the action on the UI thread after the delay.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            return new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(action, delayMillis);
        }

        /// <summary>
        /// Runs the runnable on the UI thread after the delay.
        /// </summary>
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis)
        {
            return new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(action.Run, delayMillis);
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

        private sealed class ClickImplementor : Java.Lang.Object, IOnClickListener
        {
            public EventHandler Handler;

            public void OnClick(View v)
            {
                Handler?.Invoke(v, EventArgs.Empty);
            }
        }

        private sealed class LongClickImplementor : Java.Lang.Object, IOnLongClickListener
        {
            public EventHandler<LongClickEventArgs> Handler;

            public bool OnLongClick(View v)
            {
                var e = new LongClickEventArgs(true);
                Handler?.Invoke(v, e);
                return e.Handled;
            }
        }

        private sealed class TouchImplementor : Java.Lang.Object, IOnTouchListener
        {
            public EventHandler<TouchEventArgs> Handler;

            public bool OnTouch(View v, MotionEvent e)
            {
                var args = new TouchEventArgs(true, e);
                Handler?.Invoke(v, args);
                return args.Handled;
            }
        }

        private sealed class KeyImplementor : Java.Lang.Object, IOnKeyListener
        {
            public EventHandler<KeyEventArgs> Handler;

            public bool OnKey(View v, Keycode keyCode, KeyEvent e)
            {
                var args = new KeyEventArgs(true, keyCode, e);
                Handler?.Invoke(v, args);
                return args.Handled;
            }
        }

        private sealed class FocusChangeImplementor : Java.Lang.Object, IOnFocusChangeListener
        {
            public EventHandler<FocusChangeEventArgs> Handler;

            public void OnFocusChange(View v, bool hasFocus)
            {
                Handler?.Invoke(v, new FocusChangeEventArgs(hasFocus));
            }
        }

        /// <summary>
        /// Told of clicks on a view.
        /// </summary>
        public partial interface IOnClickListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The view was clicked.
            /// </summary>
            void OnClick(View v);
        }

        /// <summary>
        /// Told of long clicks on a view.
        /// </summary>
        public partial interface IOnLongClickListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The view was long-clicked; returns whether it was handled.
            /// </summary>
            bool OnLongClick(View v);
        }

        /// <summary>
        /// Told of touch events on a view.
        /// </summary>
        public partial interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// A touch event reached the view; returns whether it was handled.
            /// </summary>
            bool OnTouch(View v, MotionEvent e);
        }

        /// <summary>
        /// Told of key events sent to a view.
        /// </summary>
        public partial interface IOnKeyListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// A key event reached the view; returns whether it was handled.
            /// </summary>
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        /// <summary>
        /// Told when a view gains or loses focus.
        /// </summary>
        public partial interface IOnFocusChangeListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The view's focus changed.
            /// </summary>
            void OnFocusChange(View v, bool hasFocus);
        }

        /// <summary>
        /// Asked to fill a view's context menu.
        /// </summary>
        public partial interface IOnCreateContextMenuListener : Android.Runtime.IJavaObject
        {
        }

        /// <summary>
        /// Arguments of LongClick.
        /// </summary>
        public partial class LongClickEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            /// <summary>
            /// Whether the handler consumed the long click.
            /// </summary>
            public bool Handled { get; set; }
        }

        /// <summary>
        /// Arguments of Touch.
        /// </summary>
        public partial class TouchEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            /// <summary>
            /// Whether the handler consumed the event.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The touch event.
            /// </summary>
            public MotionEvent Event { get; }
        }

        /// <summary>
        /// Arguments of KeyPress.
        /// </summary>
        public partial class KeyEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            /// <summary>
            /// Whether the handler consumed the event.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The key.
            /// </summary>
            public Keycode KeyCode { get; }

            /// <summary>
            /// The key event.
            /// </summary>
            public KeyEvent Event { get; }
        }

        /// <summary>
        /// Arguments of FocusChange.
        /// </summary>
        public partial class FocusChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            /// <summary>
            /// Whether the view now has the focus.
            /// </summary>
            public bool HasFocus { get; }
        }

        /// <summary>
        /// Arguments of ScrollChange.
        /// </summary>
        public partial class ScrollChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            /// <summary>
            /// The view that scrolled.
            /// </summary>
            public View V { get; }

            /// <summary>
            /// The new horizontal position.
            /// </summary>
            public int ScrollX { get; }

            /// <summary>
            /// The new vertical position.
            /// </summary>
            public int ScrollY { get; }

            /// <summary>
            /// The old horizontal position.
            /// </summary>
            public int OldScrollX { get; }

            /// <summary>
            /// The old vertical position.
            /// </summary>
            public int OldScrollY { get; }
        }
    }

    /// <summary>
    /// Something that holds views (a ViewGroup).
    /// </summary>
    public partial interface IViewParent : Android.Runtime.IJavaObject
    {
    }
}
