// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds view trees from the layout XML
// files in {HostState.ResourcesDir}/layout/NAME.xml (NAME: the Resource.Layout constant's name), by
// tag name, giving each view its id, text, hint, visibility, enabled and checked state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    /// <summary>
    /// Turns layout resources into views.
    /// </summary>
    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly object Gate = new object();
        private static Dictionary<string, Type> viewTypes;

        /// <summary>
        /// Creates an inflater for the context.
        /// </summary>
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The context the views are created in.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The inflater of the context.
        /// </summary>
        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>
        /// The inflater of the context.
        /// </summary>
        public static LayoutInflater FromContext(Context context)
        {
            return From(context);
        }

        /// <summary>
        /// Inflates the layout; with a root it is added to the root, which is returned.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// Inflates the layout; when attachToRoot the view is added to root and root is returned,
        /// otherwise the new view is returned (taking root's kind of layout parameters).
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement xml = AppResources.LoadXml("layout", resource);
            if (xml.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                AddChildren(xml, root);
                return root;
            }
            View view = Build(xml);
            if (root != null && !attachToRoot && view.LayoutParameters != null)
            {
                view.LayoutParameters = root.CheckLayoutParams(view.LayoutParameters) ? view.LayoutParameters : root.GenerateLayoutParams(view.LayoutParameters);
            }
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement e)
        {
            string tag = e.Name.LocalName;
            if (tag == "include")
            {
                int layout = AppResources.ResolveReference((string)e.Attribute("layout") ?? AppResources.Attr(e, "layout"));
                XElement included = AppResources.LoadXml("layout", layout);
                View inner;
                if (included.Name.LocalName == "merge")
                {
                    var holder = new Android.Widget.FrameLayout(Context);
                    AddChildren(included, holder);
                    inner = holder;
                }
                else
                {
                    inner = Build(included);
                }
                ApplyAttributes(e, inner);
                return inner;
            }
            if (tag == "view")
            {
                tag = (string)e.Attribute("class") ?? "View";
            }
            if (tag == "fragment" || tag == "androidx.fragment.app.FragmentContainerView")
            {
                tag = "FrameLayout";
            }
            View view = Create(tag, e.Elements().Any());
            ApplyAttributes(e, view);
            if (view is ViewGroup group)
            {
                AddChildren(e, group);
            }
            return view;
        }

        private void AddChildren(XElement parent, ViewGroup group)
        {
            foreach (XElement child in parent.Elements())
            {
                if (child.Name.LocalName == "requestFocus")
                {
                    continue;
                }
                if (child.Name.LocalName == "merge")
                {
                    AddChildren(child, group);
                    continue;
                }
                group.AddView(Build(child));
            }
        }

        private View Create(string tag, bool hasChildren)
        {
            Type type = FindViewType(tag);
            if (type == null)
            {
                type = hasChildren ? typeof(Android.Widget.FrameLayout) : typeof(View);
            }
            ConstructorInfo ctor = type.GetConstructor(new[] { typeof(Context) });
            if (ctor != null)
            {
                return (View)ctor.Invoke(new object[] { Context });
            }
            ctor = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            if (ctor != null)
            {
                return (View)ctor.Invoke(new object[] { Context, null });
            }
            ctor = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet), typeof(int) });
            if (ctor != null)
            {
                return (View)ctor.Invoke(new object[] { Context, null, 0 });
            }
            throw new InflateException("Binary XML file: Error inflating class " + tag + " (no (Context) constructor)");
        }

        /// <summary>
        /// The view class a layout tag names: short names from Android.Widget, Android.Views and
        /// Android.Webkit; full Java-style names (androidx.…, com.google.android.material.…, the
        /// app's own quabeRa.…) matched to the C# type's full name ignoring case. Null if unknown.
        /// </summary>
        public static Type FindViewType(string tag)
        {
            lock (Gate)
            {
                viewTypes ??= new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                if (viewTypes.TryGetValue(tag, out Type known))
                {
                    return known;
                }
                Type found = null;
                var candidates = tag.Contains('.')
                    ? new[] { tag, tag.StartsWith("com.") ? tag.Substring(4) : tag }
                    : new[] { "Android.Widget." + tag, "Android.Views." + tag, "Android.Webkit." + tag };
                foreach (string name in candidates)
                {
                    found = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(SafeTypes)
                        .FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) && typeof(View).IsAssignableFrom(t) && !t.IsAbstract);
                    if (found != null)
                    {
                        break;
                    }
                }
                viewTypes[tag] = found;
                return found;
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private void ApplyAttributes(XElement e, View view)
        {
            string id = AppResources.Attr(e, "id");
            if (id != null)
            {
                view.Id = AppResources.ResolveReference(id);
            }
            switch (AppResources.Attr(e, "visibility"))
            {
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "visible":
                    view.Visibility = ViewStates.Visible;
                    break;
            }
            string width = AppResources.Attr(e, "layout_width");
            string height = AppResources.Attr(e, "layout_height");
            if (width != null || height != null)
            {
                var lp = new ViewGroup.MarginLayoutParams(Size(width), Size(height));
                string margin = AppResources.Attr(e, "layout_margin");
                int all = margin != null ? Dimension(margin) : 0;
                lp.SetMargins(Margin(e, "layout_marginLeft", all), Margin(e, "layout_marginTop", all), Margin(e, "layout_marginRight", all), Margin(e, "layout_marginBottom", all));
                view.LayoutParameters = lp;
            }
            string enabled = AppResources.Attr(e, "enabled");
            if (enabled != null)
            {
                view.Enabled = enabled == "true";
            }
            string clickable = AppResources.Attr(e, "clickable");
            if (clickable != null)
            {
                view.Clickable = clickable == "true";
            }
            string background = AppResources.Attr(e, "background");
            if (background != null && background.StartsWith("@drawable/"))
            {
                view.SetBackgroundResource(AppResources.ResolveReference(background));
            }
            if (view is Android.Widget.TextView text)
            {
                string t = AppResources.Attr(e, "text");
                if (t != null)
                {
                    text.Text = AppResources.ResolveText(Context, t);
                }
                string hint = AppResources.Attr(e, "hint");
                if (hint != null)
                {
                    text.Hint = AppResources.ResolveText(Context, hint);
                }
                string maxLength = AppResources.Attr(e, "maxLength");
                if (maxLength != null && int.TryParse(maxLength, out int max))
                {
                    text.SetFilters(new Android.Text.IInputFilter[] { new Android.Text.InputFilterLengthFilter(max) });
                }
                string inputType = AppResources.Attr(e, "inputType");
                if (inputType != null)
                {
                    text.InputType = ParseInputType(inputType);
                }
            }
            if (view is Android.Widget.CompoundButton compound)
            {
                string isChecked = AppResources.Attr(e, "checked");
                if (isChecked != null)
                {
                    compound.Checked = isChecked == "true";
                }
            }
            if (view is Android.Widget.ImageView image)
            {
                string src = AppResources.Attr(e, "src") ?? (string)e.Attribute(XName.Get("srcCompat", "http://schemas.android.com/apk/res-auto"));
                if (src != null && src.StartsWith("@"))
                {
                    image.SetImageResource(AppResources.ResolveReference(src));
                }
            }
        }

        private static Android.Text.InputTypes ParseInputType(string value)
        {
            Android.Text.InputTypes type = 0;
            foreach (string part in value.Split('|'))
            {
                switch (part.Trim())
                {
                    case "text":
                        type |= Android.Text.InputTypes.ClassText;
                        break;
                    case "textPassword":
                        type |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                        break;
                    case "textVisiblePassword":
                        type |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword;
                        break;
                    case "textEmailAddress":
                        type |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress;
                        break;
                    case "number":
                        type |= Android.Text.InputTypes.ClassNumber;
                        break;
                    case "numberPassword":
                        type |= Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword;
                        break;
                    case "phone":
                        type |= Android.Text.InputTypes.ClassPhone;
                        break;
                }
            }
            return type == 0 ? Android.Text.InputTypes.ClassText : type;
        }

        private static int Size(string value)
        {
            switch (value)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                default:
                    return Dimension(value);
            }
        }

        private static int Margin(XElement e, string name, int fallback)
        {
            string value = AppResources.Attr(e, name);
            return value == null ? fallback : Dimension(value);
        }

        private static int Dimension(string value)
        {
            if (value.StartsWith("@"))
            {
                return (int)AppResources.GetDimension(AppResources.ResolveReference(value), Android.Util.DisplayMetrics.Screen);
            }
            return value.StartsWith("?") ? 0 : (int)AppResources.ParseDimension(value, Android.Util.DisplayMetrics.Screen);
        }

        /// <summary>
        /// Creates views by tag name for an inflater.
        /// </summary>
        public partial interface IFactory : Android.Runtime.IJavaObject
        {
        }

        /// <summary>
        /// Creates views by tag name for an inflater, knowing the parent.
        /// </summary>
        public partial interface IFactory2 : IFactory
        {
        }
    }

    /// <summary>
    /// Thrown when a layout can't be inflated.
    /// </summary>
    public partial class InflateException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        public InflateException(string message) : base(message)
        {
        }
    }
}
