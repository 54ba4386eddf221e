// Stand-in for what the phone's screen shows: prints the visible views of a view tree one per line
// for the host console, finds views by their Resource.Id name, and performs the user's taps,
// typing and checks on them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>
    /// The host console's view of the screen.
    /// </summary>
    public static class ScreenDump
    {
        /// <summary>
        /// Every visible view (itself and its ancestors visible) one per line, indented by depth:
        /// `[idName] Type "text"` (idName "-" without id; text for text views, [x]/[ ] for
        /// compound buttons, "(disabled)" when not enabled). Rows of adapter views are marked #N.
        /// </summary>
        public static string Describe(View root, string indent = "")
        {
            var sb = new StringBuilder();
            if (root != null)
            {
                Append(sb, root, indent, null);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The first visible view whose Resource.Id name is idName, or null.
        /// </summary>
        public static View FindByIdName(View root, string idName)
        {
            return FindAllByIdName(root, idName).FirstOrDefault();
        }

        /// <summary>
        /// Every visible view whose Resource.Id name is idName, in screen order.
        /// </summary>
        public static List<View> FindAllByIdName(View root, string idName)
        {
            var found = new List<View>();
            if (root != null)
            {
                Collect(root, idName, found);
            }
            return found;
        }

        /// <summary>
        /// Taps the view. With a row: the row of an adapter view (ListView/Spinner/
        /// ExpandableListView item click, RecyclerView row click, ViewPager2 page, KeyboardView key, SeekBar
        /// value dragged to, NumberPicker value, TimePicker minutes since midnight). A toolbar's tap
        /// is its navigation button; a text with a clickable span and LinkMovementMethod taps the
        /// span. Shown balloons take the touch first (outside or on them).
        /// </summary>
        public static void Tap(View view, int? row = null)
        {
            Balloon.JavaBalloon.Touched(view);
            if (row.HasValue)
            {
                switch (view)
                {
                    case SeekBar bar:
                        bar.DragTo(row.Value);
                        return;
                    case AdapterView list:
                        list.TapRow(row.Value);
                        return;
                    case AndroidX.ViewPager2.Widget.ViewPager2 pager:
                        pager.CurrentItem = row.Value;
                        return;
                    case Android.InputMethodServices.KeyboardView keyboard:
                        keyboard.PressKey(row.Value);
                        return;
                    case NumberPicker picker:
                        // The user turns the wheel to that value.
                        picker.Pick(row.Value);
                        return;
                    case TimePicker clock:
                        // The user sets the time (row: minutes since midnight).
                        clock.Hour = row.Value / 60;
                        clock.Minute = row.Value % 60;
                        return;
                    case ViewGroup group:
                        Tap(group.GetChildAt(row.Value) ?? throw new ArgumentException("no row " + row.Value));
                        return;
                }
            }
            if (view is AndroidX.AppCompat.Widget.Toolbar toolbar && toolbar.HasNavigationListener)
            {
                toolbar.PerformNavigationClick();
                return;
            }
            if (view is TextView text && text.MovementMethod is Android.Text.Method.LinkMovementMethod
                && text.TextFormatted is Android.Text.SpannableString spans)
            {
                var span = spans.Spans.Select(s => s.What).OfType<Android.Text.Style.ClickableSpan>().FirstOrDefault();
                if (span != null)
                {
                    span.OnClick(view);
                    return;
                }
            }
            // As on a phone, the touch goes to the innermost view that takes touches (clickable
            // or with a touch listener); a row of a list that doesn't take it is the list's item click.
            View target = view;
            while (target != null && !target.Clickable && !target.HasTouchListener)
            {
                if (target.Parent is AdapterView list && !(list is AbsSpinner))
                {
                    list.TapRow(list.IndexOfChild(target));
                    return;
                }
                target = target.Parent as View;
            }
            if (target == null || !target.Enabled)
            {
                return;
            }
            if (target.Focusable && target.FocusableInTouchMode)
            {
                target.RequestFocus();
            }
            bool consumed = target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
            consumed |= target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));
            if (!consumed && target.Clickable)
            {
                target.PerformClick();
            }
        }

        /// <summary>
        /// Types text into the view as the keyboard would (focus first, input filters applied). A
        /// search view takes it as its query.
        /// </summary>
        public static void Type(View view, string text)
        {
            switch (view)
            {
                case AndroidX.AppCompat.Widget.SearchView search:
                    search.SetQuery(text, false);
                    return;
                case TextView field:
                    field.RequestFocus();
                    field.TypeText(text);
                    return;
                default:
                    throw new ArgumentException("not a text field: " + view.GetType().Name);
            }
        }

        /// <summary>
        /// Checks or unchecks a compound button as a tap would.
        /// </summary>
        public static void Check(View view)
        {
            if (view is CompoundButton)
            {
                Tap(view);
            }
            else
            {
                throw new ArgumentException("not a compound button: " + view.GetType().Name);
            }
        }

        /// <summary>
        /// The texts of the visible text views under the view, joined by spaces.
        /// </summary>
        public static string Texts(View view)
        {
            var texts = new List<string>();
            void Walk(View v)
            {
                if (!Shown(v))
                {
                    return;
                }
                if (v is TextView t && !string.IsNullOrEmpty(t.Text))
                {
                    texts.Add(t.Text);
                }
                if (v is ViewGroup g)
                {
                    foreach (View c in g.Children.Where(c => !g.HidesChild(c)))
                    {
                        Walk(c);
                    }
                }
            }
            Walk(view);
            return string.Join(" ", texts);
        }

        /// <summary>
        /// The visible items of an options menu, one per line: `[idName] "title"`.
        /// </summary>
        public static string DescribeMenu(IMenu menu, string indent = "")
        {
            var sb = new StringBuilder();
            for (int i = 0; menu != null && i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                if (item.IsVisible)
                {
                    sb.Append(indent).Append('[').Append(item.ItemId == 0 ? "-" : AppResources.GetName(item.ItemId) ?? "-").Append("] ")
                        .Append(Quote(item.Title ?? "")).Append(item.IsEnabled ? "" : " (disabled)").Append('\n');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The visible menu item whose Resource.Id name (or title) is nameOrTitle, or null.
        /// </summary>
        public static IMenuItem FindMenuItem(IMenu menu, string nameOrTitle)
        {
            for (int i = 0; menu != null && i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                if (item.IsVisible && (AppResources.GetName(item.ItemId) == nameOrTitle || item.Title == nameOrTitle))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The Resource.Id name of the view's id, or "-".
        /// </summary>
        public static string IdName(View view)
        {
            return view.Id == 0 ? "-" : AppResources.GetName(view.Id) ?? "-";
        }

        private static bool Shown(View v)
        {
            return v.Visibility == ViewStates.Visible;
        }

        private static void Append(StringBuilder sb, View v, string indent, string rowMark)
        {
            if (!Shown(v))
            {
                return;
            }
            sb.Append(indent);
            if (rowMark != null)
            {
                sb.Append(rowMark).Append(' ');
            }
            sb.Append('[').Append(IdName(v)).Append("] ").Append(v.GetType().Name);
            string detail = Detail(v);
            if (detail.Length > 0)
            {
                sb.Append(' ').Append(detail);
            }
            sb.Append('\n');
            if (v is ViewGroup g)
            {
                bool rows = v is AdapterView || v is AndroidX.RecyclerView.Widget.RecyclerView;
                int i = 0;
                foreach (View c in g.Children.ToList())
                {
                    if (!g.HidesChild(c))
                    {
                        Append(sb, c, indent + "  ", rows ? "#" + i : null);
                    }
                    i++;
                }
            }
        }

        private static string Detail(View v)
        {
            var parts = new List<string>();
            if (v is CompoundButton cb)
            {
                parts.Add(cb.Checked ? "[x]" : "[ ]");
            }
            switch (v)
            {
                case TextView t:
                    string shown = ShownText(t);
                    if (shown.Length > 0)
                    {
                        parts.Add(Quote(shown));
                    }
                    else if (!string.IsNullOrEmpty(t.Hint) && v is EditText)
                    {
                        parts.Add("hint " + Quote(t.Hint));
                    }
                    if (!string.IsNullOrEmpty(t.Error))
                    {
                        parts.Add("error " + Quote(t.Error));
                    }
                    break;
                case AndroidX.AppCompat.Widget.Toolbar bar:
                    if (!string.IsNullOrEmpty(bar.Title))
                    {
                        parts.Add(Quote(bar.Title));
                    }
                    if (bar.HasNavigationListener)
                    {
                        parts.Add("<nav>");
                    }
                    break;
                case Android.Webkit.WebView web:
                    if (web.Url != null)
                    {
                        parts.Add("url " + Quote(web.Url));
                    }
                    break;
                case ProgressBar progress when !(v is SeekBar) && progress.Indeterminate:
                    parts.Add("(busy)");
                    break;
                case ProgressBar progress:
                    parts.Add(progress.Progress + "/" + progress.Max);
                    break;
                case NumberPicker picker:
                    parts.Add(picker.DisplayedValues != null && picker.Value - picker.MinValue < picker.DisplayedValues.Length
                        ? Quote(picker.DisplayedValues[picker.Value - picker.MinValue])
                        : picker.Value.ToString());
                    break;
                case AndroidX.ViewPager2.Widget.ViewPager2 pager:
                    parts.Add("page " + pager.CurrentItem);
                    break;
                case AbsSpinner spinner:
                    parts.Add("selected #" + spinner.SelectedItemPosition);
                    break;
                case Android.InputMethodServices.KeyboardView keyboard when keyboard.Keyboard != null:
                    parts.Add("keys " + string.Join(" ", keyboard.Keyboard.Keys.Select((k, i) => "#" + i + "=" + Quote(k.Label))));
                    break;
            }
            if (!v.Enabled)
            {
                parts.Add("(disabled)");
            }
            return string.Join(" ", parts);
        }

        private static string ShownText(TextView t)
        {
            if (t.TransformationMethod == null && IsPassword(t.InputType) && t.Text.Length > 0)
            {
                return new string('\u2022', t.Text.Length);
            }
            if (t.TransformationMethod == null || t.Text.Length == 0)
            {
                return t.Text;
            }
            Java.Lang.ICharSequence shown = t.TransformationMethod.GetTransformationFormatted(t.TextFormatted, t);
            var sb = new StringBuilder();
            for (int i = 0; i < shown.Length(); i++)
            {
                sb.Append(shown.CharAt(i));
            }
            return sb.ToString();
        }

        private static bool IsPassword(Android.Text.InputTypes type)
        {
            var klass = (Android.Text.InputTypes)((int)type & 0xF);
            var variation = (Android.Text.InputTypes)((int)type & 0xFF0);
            return (klass == Android.Text.InputTypes.ClassText && variation == Android.Text.InputTypes.TextVariationPassword)
                || (klass == Android.Text.InputTypes.ClassNumber && variation == Android.Text.InputTypes.NumberVariationPassword);
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\n", "\\n") + "\"";
        }

        private static void Collect(View v, string idName, List<View> found)
        {
            if (!Shown(v))
            {
                return;
            }
            if (v.Id != 0 && IdName(v) != "-" && IdName(v) == idName)
            {
                found.Add(v);
            }
            if (v is ViewGroup g)
            {
                foreach (View c in g.Children.ToList())
                {
                    if (!g.HidesChild(c))
                    {
                        Collect(c, idName, found);
                    }
                }
            }
        }
    }
}
