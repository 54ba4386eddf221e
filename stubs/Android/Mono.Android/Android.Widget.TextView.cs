// Stand-in for Mono.Android's text widgets in Android.Widget: TextView (its text, hint, colour,
// size, typeface and text-changed events), EditText, Button, the compound buttons (CheckBox,
// Switch, RadioButton) with their checked state and CheckedChange event, and AutoCompleteTextView.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// A view that shows text.
    /// </summary>
    public partial class TextView : View
    {
        private string text = "";
        private Java.Lang.ICharSequence textFormatted;
        private IInputFilter[] filters = new IInputFilter[0];
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

        /// <summary>
        /// Creates a text view in the context.
        /// </summary>
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a text view in the context with XML attributes (ignored).
        /// </summary>
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context)
        {
        }

        /// <summary>
        /// Creates a text view in the context with XML attributes and a default style (ignored).
        /// </summary>
        public TextView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        /// <summary>
        /// The text shown. Setting it raises BeforeTextChanged, TextChanged and AfterTextChanged.
        /// </summary>
        public string Text
        {
            get => text;
            set => SetTextCore(value ?? "", null);
        }

        /// <summary>
        /// The text shown, with its spans.
        /// </summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => textFormatted ?? new Java.Lang.String(text);
            set => SetTextCore(value?.ToString() ?? "", value);
        }

        /// <summary>
        /// The hint shown while the text is empty.
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// The text colour.
        /// </summary>
        public Color CurrentTextColor { get; private set; } = Color.Black;

        /// <summary>
        /// The hint colour.
        /// </summary>
        public Color CurrentHintTextColor { get; private set; } = Color.Gray;

        /// <summary>
        /// The text size in pixels.
        /// </summary>
        public float TextSize { get; set; } = 14f;

        /// <summary>
        /// The typeface.
        /// </summary>
        public Typeface Typeface { get; set; }

        /// <summary>
        /// The paint flags (underline, strike-through…).
        /// </summary>
        public PaintFlags PaintFlags { get; set; }

        /// <summary>
        /// The letter spacing in ems.
        /// </summary>
        public float LetterSpacing { get; set; }

        /// <summary>
        /// Where the text sits in the view.
        /// </summary>
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        /// <summary>
        /// The kind of text typed into the view.
        /// </summary>
        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        /// <summary>
        /// How the text reacts to touches and keys (links, scrolling).
        /// </summary>
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        /// <summary>
        /// How the text is shown (e.g. masked as a password).
        /// </summary>
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }

        /// <summary>
        /// The error shown on the view, or null.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// The compound drawables (left, top, right, bottom) last set.
        /// </summary>
        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        /// <summary>
        /// Whether the text can be selected.
        /// </summary>
        public bool TextIsSelectable { get; private set; }

        /// <summary>
        /// The text's layout.
        /// </summary>
        public Layout Layout => new Layout(this);

        /// <summary>
        /// Raised before the text changes.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        /// <summary>
        /// Raised when the text has changed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Raised after the text has changed.
        /// </summary>
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        /// <summary>
        /// Raised when an editor action (Done, Go…) is performed.
        /// </summary>
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// Sets the text.
        /// </summary>
        public void SetText(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Sets the text from a string resource.
        /// </summary>
        public void SetText(int resid)
        {
            Text = Android.StandIn.AppResources.GetString(resid);
        }

        /// <summary>
        /// Sets the text with its spans.
        /// </summary>
        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        /// <summary>
        /// Adds text at the end.
        /// </summary>
        public void Append(string text)
        {
            Text = this.text + text;
        }

        /// <summary>
        /// Adds text (with its spans) at the end.
        /// </summary>
        public void Append(Java.Lang.ICharSequence text)
        {
            Text = this.text + text;
        }

        /// <summary>
        /// The number of lines of text.
        /// </summary>
        public int LineCount => text.Split('\n').Length;

        /// <summary>
        /// Whether the cursor shows.
        /// </summary>
        public bool CursorVisible { get; private set; } = true;

        /// <summary>
        /// Shows or hides the cursor.
        /// </summary>
        public void SetCursorVisible(bool visible)
        {
            CursorVisible = visible;
        }

        /// <summary>
        /// The number of characters.
        /// </summary>
        public int Length()
        {
            return text.Length;
        }

        /// <summary>
        /// Sets the hint from a string resource.
        /// </summary>
        public void SetHint(int resid)
        {
            Hint = Android.StandIn.AppResources.GetString(resid);
        }

        /// <summary>
        /// Sets the text colour.
        /// </summary>
        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        /// <summary>
        /// Sets the text colour from a colour state list.
        /// </summary>
        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            CurrentTextColor = new Color(colors.DefaultColor);
        }

        /// <summary>
        /// Sets the hint colour.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
            CurrentHintTextColor = color;
        }

        /// <summary>
        /// Sets the text size in the unit.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
            TextSize = Android.Util.TypedValue.ApplyDimension(unit, size, Android.Content.Res.Resources.System.DisplayMetrics);
        }

        /// <summary>
        /// Sets the typeface and style.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = Typeface.Create(tf, style);
        }

        /// <summary>
        /// Sets the typeface.
        /// </summary>
        public void SetTypeface(Typeface tf)
        {
            Typeface = tf;
        }

        /// <summary>
        /// Sets the compound drawables from drawable resources (0: none).
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom }.Select(Drawable.FromResourceId).ToArray();
        }

        /// <summary>
        /// Sets the compound drawables.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom };
        }

        /// <summary>
        /// Sets the compound drawables.
        /// </summary>
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom };
        }

        /// <summary>
        /// Sets the filters applied to typed text.
        /// </summary>
        public void SetFilters(IInputFilter[] filters)
        {
            this.filters = filters ?? new IInputFilter[0];
        }

        /// <summary>
        /// The filters applied to typed text.
        /// </summary>
        public IInputFilter[] GetFilters()
        {
            return filters;
        }

        /// <summary>
        /// Sets the input type without changing how the text is shown.
        /// </summary>
        public void SetRawInputType(InputTypes type)
        {
            InputType = type;
        }

        /// <summary>
        /// Sets the extra spacing between lines.
        /// </summary>
        public void SetLineSpacing(float add, float mult)
        {
        }

        /// <summary>
        /// Shows the text in capitals, or not.
        /// </summary>
        public void SetAllCaps(bool allCaps)
        {
        }

        /// <summary>
        /// Lets the text be selected, or not.
        /// </summary>
        public void SetTextIsSelectable(bool selectable)
        {
            TextIsSelectable = selectable;
        }

        /// <summary>
        /// Shows an error on the view.
        /// </summary>
        public void SetError(string error, Drawable icon)
        {
            Error = error;
        }

        /// <summary>
        /// Adds someone told of text changes.
        /// </summary>
        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }

        /// <summary>
        /// Removes someone told of text changes.
        /// </summary>
        public void RemoveTextChangedListener(ITextWatcher watcher)
        {
            watchers.Remove(watcher);
        }

        /// <summary>
        /// Performs an editor action (as the keyboard's Done/Go key would): raises EditorAction.
        /// Returns whether a handler handled it.
        /// </summary>
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            if (EditorAction == null)
            {
                return false;
            }
            var e = new EditorActionEventArgs(true, action, null);
            EditorAction(this, e);
            return e.Handled;
        }

        /// <summary>
        /// Types text as the keyboard would: the filters run on it first, then the text is set.
        /// </summary>
        public void TypeText(string typed)
        {
            string result = typed;
            foreach (IInputFilter filter in filters)
            {
                Java.Lang.ICharSequence filtered = filter.FilterFormatted(new Java.Lang.String(result), 0, result.Length, new SpannableString(""), 0, 0);
                if (filtered != null)
                {
                    result = filtered.ToString();
                }
            }
            Text = result;
        }

        private void SetTextCore(string value, Java.Lang.ICharSequence formatted)
        {
            string old = text;
            var before = new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, value.Length);
            foreach (ITextWatcher w in watchers.ToList())
            {
                w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, value.Length);
            }
            BeforeTextChanged?.Invoke(this, before);
            text = value;
            textFormatted = formatted;
            foreach (ITextWatcher w in watchers.ToList())
            {
                w.OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, old.Length, value.Length));
            var editable = new Editable(this);
            foreach (ITextWatcher w in watchers.ToList())
            {
                w.AfterTextChanged(editable);
            }
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        /// <summary>
        /// How the text is kept (plain, spannable, editable).
        /// </summary>
        public enum BufferType
        {
            /// <summary>Plain text.</summary>
            Normal = 0,
            /// <summary>Text with spans.</summary>
            Spannable = 1,
            /// <summary>Editable text.</summary>
            Editable = 2,
        }

        /// <summary>
        /// Arguments of EditorAction.
        /// </summary>
        public partial class EditorActionEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            /// <summary>
            /// Whether the handler handled the action.
            /// </summary>
            public bool Handled { get; set; }

            /// <summary>
            /// The action.
            /// </summary>
            public Android.Views.InputMethods.ImeAction ActionId { get; }

            /// <summary>
            /// The key event, if a key caused it.
            /// </summary>
            public KeyEvent Event { get; }
        }

        /// <summary>
        /// The text of a text view as an editable sequence (what AfterTextChanged hands out).
        /// </summary>
        private sealed class Editable : Java.Lang.Object, IEditable
        {
            private readonly TextView owner;

            public Editable(TextView owner)
            {
                this.owner = owner;
            }

            public char CharAt(int index)
            {
                return owner.text[index];
            }

            public int Length()
            {
                return owner.text.Length;
            }

            public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end)
            {
                return new Java.Lang.String(owner.text.Substring(start, end - start));
            }

            public void Clear()
            {
                owner.Text = "";
            }

            public IEditable Append(Java.Lang.ICharSequence text)
            {
                owner.Text = owner.text + text;
                return this;
            }

            public IEditable Insert(int where, Java.Lang.ICharSequence text)
            {
                owner.Text = owner.text.Insert(where, text.ToString());
                return this;
            }

            public IEnumerator<char> GetEnumerator()
            {
                return owner.text.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public override string ToString()
            {
                return owner.text;
            }
        }
    }

    /// <summary>
    /// A text view the user types into.
    /// </summary>
    public partial class EditText : TextView
    {
        /// <summary>
        /// Creates an edit text in the context.
        /// </summary>
        public EditText(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
            FocusableInTouchMode = true;
        }

        /// <summary>
        /// Creates an edit text in the context with XML attributes (ignored).
        /// </summary>
        public EditText(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The cursor position (start of the selection).
        /// </summary>
        public int SelectionStart { get; private set; }

        /// <summary>
        /// The end of the selection.
        /// </summary>
        public int SelectionEnd { get; private set; }

        /// <summary>
        /// Puts the cursor at the index.
        /// </summary>
        public void SetSelection(int index)
        {
            SelectionStart = index;
            SelectionEnd = index;
        }

        /// <summary>
        /// Selects the text between the indexes.
        /// </summary>
        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }

        /// <summary>
        /// Selects all the text.
        /// </summary>
        public void SelectAll()
        {
            SetSelection(0, Length());
        }
    }

    /// <summary>
    /// A push button.
    /// </summary>
    public partial class Button : TextView
    {
        /// <summary>
        /// Creates a button in the context.
        /// </summary>
        public Button(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        /// <summary>
        /// Creates a button in the context with XML attributes (ignored).
        /// </summary>
        public Button(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// A button with a checked state.
    /// </summary>
    public abstract partial class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener checkedListener;
        private bool broadcasting;

        /// <summary>
        /// Creates a compound button in the context.
        /// </summary>
        protected CompoundButton(Context context) : base(context)
        {
        }

        /// <summary>
        /// Whether the button is checked. Setting a new value tells the listener and raises CheckedChange.
        /// </summary>
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                if (broadcasting)
                {
                    return;
                }
                broadcasting = true;
                try
                {
                    checkedListener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
                finally
                {
                    broadcasting = false;
                }
            }
        }

        /// <summary>
        /// The drawable resource of the check mark last set (0: default).
        /// </summary>
        public int ButtonDrawableId { get; private set; }

        /// <summary>
        /// Raised when the checked state changes.
        /// </summary>
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Sets the listener told of checked-state changes.
        /// </summary>
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            checkedListener = listener;
        }

        /// <summary>
        /// Flips the checked state.
        /// </summary>
        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>
        /// Clicking a compound button toggles it, then tells the click listeners.
        /// </summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        /// <summary>
        /// Sets the check mark from a drawable resource.
        /// </summary>
        public void SetButtonDrawable(int resId)
        {
            ButtonDrawableId = resId;
        }

        /// <summary>
        /// Sets the check mark drawable.
        /// </summary>
        public void SetButtonDrawable(Drawable drawable)
        {
            ButtonDrawableId = drawable?.ResourceId ?? 0;
        }

        /// <summary>
        /// Told when a compound button's checked state changes.
        /// </summary>
        public partial interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The checked state changed.
            /// </summary>
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        /// <summary>
        /// Arguments of CheckedChange.
        /// </summary>
        public partial class CheckedChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            /// <summary>
            /// The new checked state.
            /// </summary>
            public bool IsChecked { get; }
        }
    }

    /// <summary>
    /// A check box.
    /// </summary>
    public partial class CheckBox : CompoundButton
    {
        /// <summary>
        /// Creates a check box in the context.
        /// </summary>
        public CheckBox(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a check box in the context with XML attributes (ignored).
        /// </summary>
        public CheckBox(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// An on/off switch.
    /// </summary>
    public partial class Switch : CompoundButton
    {
        /// <summary>
        /// Creates a switch in the context.
        /// </summary>
        public Switch(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a switch in the context with XML attributes (ignored).
        /// </summary>
        public Switch(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }

    /// <summary>
    /// A radio button: clicking checks it (it does not uncheck itself).
    /// </summary>
    public partial class RadioButton : CompoundButton
    {
        /// <summary>
        /// Creates a radio button in the context.
        /// </summary>
        public RadioButton(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a radio button in the context with XML attributes (ignored).
        /// </summary>
        public RadioButton(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// Checks the button (a radio button is unchecked only through its group).
        /// </summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }
    }

    /// <summary>
    /// An edit text that suggests completions from an adapter; the suggestions are bound as rows.
    /// </summary>
    public partial class AutoCompleteTextView : EditText
    {
        private IListAdapter adapter;

        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        public AutoCompleteTextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates the view in the context with XML attributes (ignored).
        /// </summary>
        public AutoCompleteTextView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The suggestion rows bound from the adapter (for the stand-in host).
        /// </summary>
        public List<View> Rows { get; } = new List<View>();

        /// <summary>
        /// How many characters must be typed before suggestions show.
        /// </summary>
        public int Threshold { get; set; } = 2;

        /// <summary>
        /// Whether the suggestion list is showing.
        /// </summary>
        public bool IsPopupShowing { get; private set; }

        /// <summary>
        /// Raised when a suggestion is chosen.
        /// </summary>
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        /// <summary>
        /// The suggestions' adapter.
        /// </summary>
        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                AdapterBinding.Unwatch(adapter, Rebind);
                adapter = value;
                AdapterBinding.Watch(adapter, Rebind);
                Rebind();
            }
        }

        /// <summary>
        /// Sets the suggestions' adapter.
        /// </summary>
        public void SetAdapter(IListAdapter adapter)
        {
            Adapter = adapter;
        }

        /// <summary>
        /// Shows the suggestion list.
        /// </summary>
        public void ShowDropDown()
        {
            IsPopupShowing = true;
        }

        /// <summary>
        /// Hides the suggestion list.
        /// </summary>
        public void DismissDropDown()
        {
            IsPopupShowing = false;
        }

        /// <summary>
        /// Chooses the suggestion at the position: its text goes into the view and ItemClick is raised.
        /// </summary>
        public void PerformCompletion(int position)
        {
            View row = position < Rows.Count ? Rows[position] : null;
            Text = adapter.GetItem(position)?.ToString() ?? "";
            IsPopupShowing = false;
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, row, position, adapter.GetItemId(position)));
        }

        private void Rebind()
        {
            AdapterBinding.BindRows(adapter, Rows, null);
        }
    }
}
