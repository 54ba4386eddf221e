// Stand-in for Mono.Android's Android.Widget namespace (besides the text widgets and the adapter
// views): images, layouts with their LayoutParams, scroll views, progress bars and pickers, the
// video view, and Toast (recorded in HostState.Toasts).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// The placement rules of a relative layout's children.
    /// </summary>
    public enum LayoutRules
    {
        /// <summary>Left of the anchor.</summary>
        LeftOf = 0,
        /// <summary>Right of the anchor.</summary>
        RightOf = 1,
        /// <summary>Above the anchor.</summary>
        Above = 2,
        /// <summary>Below the anchor.</summary>
        Below = 3,
        /// <summary>Aligned with the parent's left.</summary>
        AlignParentLeft = 9,
        /// <summary>Aligned with the parent's top.</summary>
        AlignParentTop = 10,
        /// <summary>Aligned with the parent's right.</summary>
        AlignParentRight = 11,
        /// <summary>Aligned with the parent's bottom.</summary>
        AlignParentBottom = 12,
        /// <summary>Centred in the parent.</summary>
        CenterInParent = 13,
        /// <summary>Centred horizontally in the parent.</summary>
        CenterHorizontal = 14,
        /// <summary>Centred vertically in the parent.</summary>
        CenterVertical = 15,
    }

    /// <summary>
    /// How long a toast shows.
    /// </summary>
    public enum ToastLength
    {
        /// <summary>About two seconds.</summary>
        Short = 0,
        /// <summary>About three and a half seconds.</summary>
        Long = 1,
    }

    /// <summary>
    /// A view that shows an image (kept as its resource id or bitmap).
    /// </summary>
    public partial class ImageView : View
    {
        /// <summary>
        /// Creates an image view in the context.
        /// </summary>
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates an image view in the context with XML attributes (ignored).
        /// </summary>
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The image shown.
        /// </summary>
        public Drawable Drawable { get; private set; }

        /// <summary>
        /// The drawable resource shown (0: none or not from a resource).
        /// </summary>
        public int ImageResourceId { get; private set; }

        /// <summary>
        /// The bitmap shown, if set from a bitmap.
        /// </summary>
        public Bitmap ImageBitmap { get; private set; }

        /// <summary>
        /// Shows the drawable resource.
        /// </summary>
        public void SetImageResource(int resId)
        {
            ImageResourceId = resId;
            ImageBitmap = null;
            Drawable = Drawable.FromResourceId(resId);
        }

        /// <summary>
        /// Shows the bitmap.
        /// </summary>
        public void SetImageBitmap(Bitmap bm)
        {
            ImageResourceId = 0;
            ImageBitmap = bm;
            Drawable = bm == null ? null : new BitmapDrawable(bm);
        }

        /// <summary>
        /// Shows the drawable.
        /// </summary>
        public void SetImageDrawable(Drawable drawable)
        {
            ImageResourceId = drawable?.ResourceId ?? 0;
            ImageBitmap = (drawable as BitmapDrawable)?.Bitmap;
            Drawable = drawable;
        }

        /// <summary>
        /// Tints the image with a colour.
        /// </summary>
        public void SetColorFilter(Color color)
        {
        }
    }

    /// <summary>
    /// A button showing an image.
    /// </summary>
    public partial class ImageButton : ImageView
    {
        /// <summary>
        /// Creates an image button in the context.
        /// </summary>
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        /// <summary>
        /// Creates an image button in the context with XML attributes (ignored).
        /// </summary>
        public ImageButton(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// A layout that stacks its children on top of each other.
    /// </summary>
    public partial class FrameLayout : ViewGroup
    {
        /// <summary>
        /// Creates a frame layout in the context.
        /// </summary>
        public FrameLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a frame layout in the context with XML attributes (ignored).
        /// </summary>
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p)
        {
            return p is LayoutParams;
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            return new LayoutParams(p);
        }

        /// <summary>
        /// Layout parameters of a frame layout's children.
        /// </summary>
        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            /// <summary>
            /// Creates parameters of the given size.
            /// </summary>
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Creates a copy of the given parameters.
            /// </summary>
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            /// <summary>
            /// Where the child sits in the frame.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>
    /// A layout that lines its children up in one row or column.
    /// </summary>
    public partial class LinearLayout : ViewGroup
    {
        /// <summary>
        /// Creates a linear layout in the context.
        /// </summary>
        public LinearLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a linear layout in the context with XML attributes (ignored).
        /// </summary>
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Where the children sit in the layout.
        /// </summary>
        public void SetGravity(GravityFlags gravity)
        {
        }

        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p)
        {
            return p is LayoutParams;
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            return new LayoutParams(p);
        }

        /// <summary>
        /// Layout parameters of a linear layout's children.
        /// </summary>
        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            /// <summary>
            /// Creates parameters of the given size.
            /// </summary>
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Creates parameters of the given size and weight.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            /// <summary>
            /// Creates a copy of the given parameters.
            /// </summary>
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            /// <summary>
            /// How extra space is shared out.
            /// </summary>
            public float Weight { get; set; }

            /// <summary>
            /// Where the child sits in its space.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>
    /// A layout that places its children relative to each other.
    /// </summary>
    public partial class RelativeLayout : ViewGroup
    {
        /// <summary>
        /// Creates a relative layout in the context.
        /// </summary>
        public RelativeLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a relative layout in the context with XML attributes (ignored).
        /// </summary>
        public RelativeLayout(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Where the children sit in the layout.
        /// </summary>
        public void SetGravity(GravityFlags gravity)
        {
        }

        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p)
        {
            return p is LayoutParams;
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            return new LayoutParams(p);
        }

        /// <summary>
        /// Layout parameters of a relative layout's children: size, margins and placement rules.
        /// </summary>
        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            /// <summary>
            /// Creates parameters of the given size.
            /// </summary>
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Creates a copy of the given parameters.
            /// </summary>
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            /// <summary>
            /// Adds a rule about the parent.
            /// </summary>
            public void AddRule(LayoutRules verb)
            {
                rules[verb] = -1;
            }

            /// <summary>
            /// Adds a rule about another view (by id).
            /// </summary>
            public void AddRule(LayoutRules verb, int subject)
            {
                rules[verb] = subject;
            }

            /// <summary>
            /// Removes a rule.
            /// </summary>
            public void RemoveRule(LayoutRules verb)
            {
                rules.Remove(verb);
            }

            /// <summary>
            /// The rules, each with its anchor id (-1: the parent).
            /// </summary>
            public IReadOnlyDictionary<LayoutRules, int> Rules => rules;
        }
    }

    /// <summary>
    /// A row of a table.
    /// </summary>
    public partial class TableRow : LinearLayout
    {
        /// <summary>
        /// Creates a table row in the context.
        /// </summary>
        public TableRow(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a table row in the context with XML attributes (ignored).
        /// </summary>
        public TableRow(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// A frame that scrolls its one child vertically.
    /// </summary>
    public partial class ScrollView : FrameLayout
    {
        /// <summary>
        /// Creates a scroll view in the context.
        /// </summary>
        public ScrollView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a scroll view in the context with XML attributes (ignored).
        /// </summary>
        public ScrollView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Scrolls to the position.
        /// </summary>
        public void SmoothScrollTo(int x, int y)
        {
            ScrollTo(x, y);
        }
    }

    /// <summary>
    /// A bar showing progress, or a spinning wheel when indeterminate.
    /// </summary>
    public partial class ProgressBar : View
    {
        private int progress;

        /// <summary>
        /// Creates a progress bar in the context.
        /// </summary>
        public ProgressBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a progress bar in the context with XML attributes (ignored).
        /// </summary>
        public ProgressBar(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The largest progress value.
        /// </summary>
        public int Max { get; set; } = 100;

        /// <summary>
        /// Whether the bar spins instead of showing progress.
        /// </summary>
        public bool Indeterminate { get; set; }

        /// <summary>
        /// The progress, 0 to Max.
        /// </summary>
        public virtual int Progress
        {
            get => progress;
            set
            {
                int clamped = Math.Max(0, Math.Min(Max, value));
                if (clamped == progress)
                {
                    return;
                }
                progress = clamped;
                OnProgressChanged(clamped, false);
            }
        }

        internal virtual void OnProgressChanged(int value, bool fromUser)
        {
        }
    }

    /// <summary>
    /// A progress bar the user can drag.
    /// </summary>
    public partial class SeekBar : ProgressBar
    {
        /// <summary>
        /// Creates a seek bar in the context.
        /// </summary>
        public SeekBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a seek bar in the context with XML attributes (ignored).
        /// </summary>
        public SeekBar(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Raised when the progress changes.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Drags the bar to the value, as the user would.
        /// </summary>
        public void DragTo(int value)
        {
            int clamped = Math.Max(0, Math.Min(Max, value));
            if (clamped != Progress)
            {
                fromUser = true;
                try
                {
                    Progress = clamped;
                }
                finally
                {
                    fromUser = false;
                }
            }
        }

        private bool fromUser;

        internal override void OnProgressChanged(int value, bool ignored)
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));
        }

        /// <summary>
        /// Arguments of ProgressChanged.
        /// </summary>
        public partial class ProgressChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            /// <summary>
            /// The seek bar.
            /// </summary>
            public SeekBar SeekBar { get; }

            /// <summary>
            /// The new progress.
            /// </summary>
            public int Progress { get; }

            /// <summary>
            /// Whether the user dragged it.
            /// </summary>
            public bool FromUser { get; }
        }
    }

    /// <summary>
    /// A wheel for picking a number (or one of the displayed values).
    /// </summary>
    public partial class NumberPicker : LinearLayout
    {
        private int value;

        /// <summary>
        /// Creates a number picker in the context.
        /// </summary>
        public NumberPicker(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a number picker in the context with XML attributes (ignored).
        /// </summary>
        public NumberPicker(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The smallest value.
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// The largest value.
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// The height of the selection dividers in pixels.
        /// </summary>
        public int SelectionDividerHeight { get; set; }

        /// <summary>
        /// Whether the wheel wraps from the last value to the first.
        /// </summary>
        public bool WrapSelectorWheel { get; set; }

        /// <summary>
        /// The texts shown for the values, or null.
        /// </summary>
        public string[] DisplayedValues { get; private set; }

        /// <summary>
        /// The picked value.
        /// </summary>
        public int Value
        {
            get => value;
            set => this.value = Math.Max(MinValue, Math.Min(MaxValue, value));
        }

        /// <summary>
        /// Raised when the user picks another value.
        /// </summary>
        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        /// <summary>
        /// Sets the texts shown for the values.
        /// </summary>
        public void SetDisplayedValues(string[] displayedValues)
        {
            DisplayedValues = displayedValues;
        }

        /// <summary>
        /// Picks the value as the user would, raising ValueChanged.
        /// </summary>
        public void Pick(int newValue)
        {
            int old = Value;
            Value = newValue;
            if (old != Value)
            {
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, Value));
            }
        }

        /// <summary>
        /// Arguments of ValueChanged.
        /// </summary>
        public partial class ValueChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            /// <summary>
            /// The picker.
            /// </summary>
            public NumberPicker Picker { get; }

            /// <summary>
            /// The old value.
            /// </summary>
            public int OldVal { get; }

            /// <summary>
            /// The new value.
            /// </summary>
            public int NewVal { get; }
        }
    }

    /// <summary>
    /// A picker of a time of day.
    /// </summary>
    public partial class TimePicker : FrameLayout
    {
        /// <summary>
        /// Creates a time picker in the context.
        /// </summary>
        public TimePicker(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a time picker in the context with XML attributes (ignored).
        /// </summary>
        public TimePicker(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The hour, 0 to 23.
        /// </summary>
        public int Hour { get; set; }

        /// <summary>
        /// The minute, 0 to 59.
        /// </summary>
        public int Minute { get; set; }
    }

    /// <summary>
    /// A view that plays a video on its surface.
    /// </summary>
    public partial class VideoView : SurfaceView
    {
        /// <summary>
        /// Creates a video view in the context.
        /// </summary>
        public VideoView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a video view in the context with XML attributes (ignored).
        /// </summary>
        public VideoView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// A short message shown over the screen; shown toasts are recorded in HostState.Toasts.
    /// </summary>
    public partial class Toast : Java.Lang.Object
    {
        /// <summary>
        /// Creates a toast in the context.
        /// </summary>
        public Toast(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The context.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The toast's text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// How long the toast shows.
        /// </summary>
        public ToastLength Duration { get; set; }

        /// <summary>
        /// A custom view shown instead of the text.
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// Makes a toast with the text.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        /// <summary>
        /// Makes a toast with the text.
        /// </summary>
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration)
        {
            return MakeText(context, text?.ToString(), duration);
        }

        /// <summary>
        /// Makes a toast with the string resource's text.
        /// </summary>
        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, Android.StandIn.AppResources.GetString(resId), duration);
        }

        /// <summary>
        /// Sets the toast's text.
        /// </summary>
        public void SetText(string s)
        {
            Text = s;
        }

        /// <summary>
        /// Where the toast shows on the screen.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        /// <summary>
        /// Shows the toast: its text (or its view's texts) goes into HostState.Toasts.
        /// </summary>
        public void Show()
        {
            string text = Text;
            if (text == null && View != null)
            {
                text = Android.StandIn.ScreenDump.Texts(View);
            }
            lock (Android.StandIn.HostState.Toasts)
            {
                Android.StandIn.HostState.Toasts.Add(text ?? "");
            }
        }

        /// <summary>
        /// Hides the toast.
        /// </summary>
        public void Cancel()
        {
        }
    }
}
