// Stand-in for Mono.Android's Android.Views namespace (besides View and ViewGroup): menus and the
// menu inflater, the window, key and motion events, surfaces, and the enums the app uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    /// <summary>
    /// Whether a view is visible, invisible (keeps its space) or gone.
    /// </summary>
    public enum ViewStates
    {
        /// <summary>Shown.</summary>
        Visible = 0,
        /// <summary>Hidden, keeps its space.</summary>
        Invisible = 4,
        /// <summary>Hidden, takes no space.</summary>
        Gone = 8,
    }

    /// <summary>
    /// Where content is placed inside its space.
    /// </summary>
    [Flags]
    public enum GravityFlags
    {
        /// <summary>No gravity.</summary>
        NoGravity = 0,
        /// <summary>Horizontally centred.</summary>
        CenterHorizontal = 1,
        /// <summary>At the left.</summary>
        Left = 3,
        /// <summary>At the right.</summary>
        Right = 5,
        /// <summary>Vertically centred.</summary>
        CenterVertical = 16,
        /// <summary>Centred both ways.</summary>
        Center = 17,
        /// <summary>At the top.</summary>
        Top = 48,
        /// <summary>At the bottom.</summary>
        Bottom = 80,
        /// <summary>At the start (left in left-to-right text).</summary>
        Start = 8388611,
        /// <summary>At the end (right in left-to-right text).</summary>
        End = 8388613,
    }

    /// <summary>
    /// How text is aligned in a view.
    /// </summary>
    public enum TextAlignment
    {
        /// <summary>Inherited from the parent.</summary>
        Inherit = 0,
        /// <summary>By gravity.</summary>
        Gravity = 1,
        /// <summary>At the start of the paragraph.</summary>
        TextStart = 2,
        /// <summary>At the end of the paragraph.</summary>
        TextEnd = 3,
        /// <summary>Centred.</summary>
        Center = 4,
        /// <summary>At the view's start.</summary>
        ViewStart = 5,
        /// <summary>At the view's end.</summary>
        ViewEnd = 6,
    }

    /// <summary>
    /// How a window reacts to the soft keyboard.
    /// </summary>
    [Flags]
    public enum SoftInput
    {
        /// <summary>Keyboard state unspecified.</summary>
        StateUnspecified = 0,
        /// <summary>Keyboard hidden.</summary>
        StateHidden = 2,
        /// <summary>Keyboard always hidden.</summary>
        StateAlwaysHidden = 3,
        /// <summary>Keyboard shown.</summary>
        StateVisible = 4,
        /// <summary>Keyboard always shown.</summary>
        StateAlwaysVisible = 5,
        /// <summary>The window is resized for the keyboard.</summary>
        AdjustResize = 16,
        /// <summary>The window is panned for the keyboard.</summary>
        AdjustPan = 32,
    }

    /// <summary>
    /// The keys of a key event.
    /// </summary>
    public enum Keycode
    {
        /// <summary>Unknown key.</summary>
        Unknown = 0,
        /// <summary>The back key.</summary>
        Back = 4,
        /// <summary>Digit 0.</summary>
        Num0 = 7,
        /// <summary>Digit 1.</summary>
        Num1 = 8,
        /// <summary>Digit 2.</summary>
        Num2 = 9,
        /// <summary>Digit 3.</summary>
        Num3 = 10,
        /// <summary>Digit 4.</summary>
        Num4 = 11,
        /// <summary>Digit 5.</summary>
        Num5 = 12,
        /// <summary>Digit 6.</summary>
        Num6 = 13,
        /// <summary>Digit 7.</summary>
        Num7 = 14,
        /// <summary>Digit 8.</summary>
        Num8 = 15,
        /// <summary>Digit 9.</summary>
        Num9 = 16,
        /// <summary>The R key.</summary>
        R = 46,
        /// <summary>The enter key.</summary>
        Enter = 66,
        /// <summary>The delete (backspace) key.</summary>
        Del = 67,
    }

    /// <summary>
    /// What a key event did.
    /// </summary>
    public enum KeyEventActions
    {
        /// <summary>Key pressed.</summary>
        Down = 0,
        /// <summary>Key released.</summary>
        Up = 1,
        /// <summary>Several events.</summary>
        Multiple = 2,
    }

    /// <summary>
    /// What a motion event did.
    /// </summary>
    public enum MotionEventActions
    {
        /// <summary>Finger down.</summary>
        Down = 0,
        /// <summary>Finger up.</summary>
        Up = 1,
        /// <summary>Finger moved.</summary>
        Move = 2,
        /// <summary>Gesture cancelled.</summary>
        Cancel = 3,
    }

    /// <summary>
    /// A key press or release.
    /// </summary>
    public partial class KeyEvent : Java.Lang.Object
    {
        /// <summary>
        /// Creates a key event.
        /// </summary>
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        /// <summary>
        /// Whether the key went down or up.
        /// </summary>
        public KeyEventActions Action { get; }

        /// <summary>
        /// The key.
        /// </summary>
        public Keycode KeyCode { get; }

        /// <summary>
        /// Receives key events (an activity or a view).
        /// </summary>
        public partial interface ICallback : Android.Runtime.IJavaObject
        {
        }
    }

    /// <summary>
    /// A touch event.
    /// </summary>
    public partial class MotionEvent : Java.Lang.Object
    {
        /// <summary>
        /// Creates a touch event at the given point.
        /// </summary>
        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            X = x;
            Y = y;
        }

        /// <summary>
        /// What the finger did.
        /// </summary>
        public MotionEventActions Action { get; }

        /// <summary>
        /// The action without pointer bits.
        /// </summary>
        public MotionEventActions ActionMasked => Action;

        /// <summary>
        /// The x coordinate in the view.
        /// </summary>
        public float X { get; }

        /// <summary>
        /// The y coordinate in the view.
        /// </summary>
        public float Y { get; }

        /// <summary>
        /// The x coordinate on the screen.
        /// </summary>
        public float RawX => X;

        /// <summary>
        /// The y coordinate on the screen.
        /// </summary>
        public float RawY => Y;

        /// <summary>
        /// The x coordinate in the view.
        /// </summary>
        public float GetX()
        {
            return X;
        }

        /// <summary>
        /// The y coordinate in the view.
        /// </summary>
        public float GetY()
        {
            return Y;
        }
    }

    /// <summary>
    /// A menu of items (options menu).
    /// </summary>
    public partial interface IMenu : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Adds an item with the given title.
        /// </summary>
        IMenuItem Add(string title);

        /// <summary>
        /// Adds an item with the given group, id, order and title.
        /// </summary>
        IMenuItem Add(int groupId, int itemId, int order, string title);

        /// <summary>
        /// Finds the item with the given id, or null.
        /// </summary>
        IMenuItem FindItem(int id);

        /// <summary>
        /// The item at the index.
        /// </summary>
        IMenuItem GetItem(int index);

        /// <summary>
        /// The number of items.
        /// </summary>
        int Size();

        /// <summary>
        /// Whether the menu has visible items.
        /// </summary>
        bool HasVisibleItems { get; }

        /// <summary>
        /// Removes the item with the given id.
        /// </summary>
        void RemoveItem(int id);

        /// <summary>
        /// Removes every item.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// One item of a menu.
    /// </summary>
    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The item's id.
        /// </summary>
        int ItemId { get; }

        /// <summary>
        /// The item's group id.
        /// </summary>
        int GroupId { get; }

        /// <summary>
        /// The item's title.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Sets the item's title.
        /// </summary>
        IMenuItem SetTitle(string title);

        /// <summary>
        /// Whether the item is shown.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Shows or hides the item.
        /// </summary>
        IMenuItem SetVisible(bool visible);

        /// <summary>
        /// Whether the item can be chosen.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Enables or disables the item.
        /// </summary>
        IMenuItem SetEnabled(bool enabled);

        /// <summary>
        /// The item's icon.
        /// </summary>
        Drawable Icon { get; }

        /// <summary>
        /// Sets the item's icon from a drawable resource.
        /// </summary>
        IMenuItem SetIcon(int iconRes);

        /// <summary>
        /// Sets the item's icon.
        /// </summary>
        IMenuItem SetIcon(Drawable icon);
    }

    /// <summary>
    /// Fills menus from menu resources ({ResourcesDir}/menu/NAME.xml).
    /// </summary>
    public partial class MenuInflater : Java.Lang.Object
    {
        /// <summary>
        /// Creates an inflater for the context.
        /// </summary>
        public MenuInflater(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The context the inflater reads resources with.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// Adds the items of the menu resource to the menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            XElement root = Android.StandIn.AppResources.LoadXml("menu", menuRes);
            AddItems(root, menu);
        }

        private void AddItems(XElement parent, IMenu menu)
        {
            foreach (XElement e in parent.Elements())
            {
                if (e.Name.LocalName == "group")
                {
                    AddItems(e, menu);
                    continue;
                }
                if (e.Name.LocalName != "item")
                {
                    continue;
                }
                int id = Android.StandIn.AppResources.ResolveReference(Android.StandIn.AppResources.Attr(e, "id"));
                string title = Android.StandIn.AppResources.ResolveText(Context, Android.StandIn.AppResources.Attr(e, "title")) ?? "";
                IMenuItem item = menu.Add(0, id, menu.Size(), title);
                string visible = Android.StandIn.AppResources.Attr(e, "visible");
                if (visible != null)
                {
                    item.SetVisible(visible == "true");
                }
                string enabled = Android.StandIn.AppResources.Attr(e, "enabled");
                if (enabled != null)
                {
                    item.SetEnabled(enabled == "true");
                }
                string icon = Android.StandIn.AppResources.Attr(e, "icon");
                if (icon != null)
                {
                    item.SetIcon(Android.StandIn.AppResources.ResolveReference(icon));
                }
            }
        }
    }

    /// <summary>
    /// The window of an activity or dialog: its decor view, soft-input mode, size and background.
    /// </summary>
    public partial class Window : Java.Lang.Object
    {
        private readonly Android.Widget.FrameLayout decor;

        /// <summary>
        /// Creates a window in the context, with an empty decor view.
        /// </summary>
        public Window(Context context)
        {
            Context = context;
            decor = new Android.Widget.FrameLayout(context);
            decor.Id = Android.Resource.Id.Content;
        }

        /// <summary>
        /// The context the window was made for.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The top view of the window; its content is the window's view tree.
        /// </summary>
        public View DecorView => decor;

        /// <summary>
        /// The window's content view, or null before SetContentView.
        /// </summary>
        public View ContentView => decor.GetChildAt(0);

        /// <summary>
        /// The window's soft-input mode.
        /// </summary>
        public SoftInput SoftInputMode { get; private set; }

        /// <summary>
        /// The window's layout attributes.
        /// </summary>
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>
        /// The window's background.
        /// </summary>
        public Drawable Background { get; private set; }

        /// <summary>
        /// Makes the view the window's content.
        /// </summary>
        public void SetContentView(View view)
        {
            decor.RemoveAllViews();
            if (view.Parent is ViewGroup oldParent)
            {
                oldParent.RemoveView(view);
            }
            decor.AddView(view);
        }

        /// <summary>
        /// Inflates the layout and makes it the window's content.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, decor, true);
        }

        /// <summary>
        /// Finds the view with the id in the window's views.
        /// </summary>
        public View FindViewById(int id)
        {
            return decor.FindViewById(id);
        }

        /// <summary>
        /// Sets how the window reacts to the soft keyboard.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }

        /// <summary>
        /// Sets the window's size.
        /// </summary>
        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        /// <summary>
        /// Sets the window's background from a drawable resource.
        /// </summary>
        public void SetBackgroundDrawableResource(int resId)
        {
            Background = Drawable.FromResourceId(resId);
        }

        /// <summary>
        /// Sets the window's background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable drawable)
        {
            Background = drawable;
        }

        /// <summary>
        /// Receives the window's events (the activity).
        /// </summary>
        public partial interface ICallback : Android.Runtime.IJavaObject
        {
        }
    }

    /// <summary>
    /// The layout attributes of a window.
    /// </summary>
    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        /// <summary>
        /// Creates attributes filling the screen.
        /// </summary>
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }
    }

    /// <summary>
    /// Someone told of a surface's life.
    /// </summary>
    public partial interface ISurfaceHolderCallback : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The surface was created.
        /// </summary>
        void SurfaceCreated(ISurfaceHolder holder);

        /// <summary>
        /// The surface changed format or size.
        /// </summary>
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);

        /// <summary>
        /// The surface is going away.
        /// </summary>
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    /// <summary>
    /// Holds a drawing surface.
    /// </summary>
    public partial interface ISurfaceHolder : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Adds someone told of the surface's life.
        /// </summary>
        void AddCallback(ISurfaceHolderCallback callback);

        /// <summary>
        /// Removes someone told of the surface's life.
        /// </summary>
        void RemoveCallback(ISurfaceHolderCallback callback);
    }

    /// <summary>
    /// A view with its own drawing surface. The surface is created once, on the UI thread after the
    /// first callback is added; callbacks added before then are told.
    /// </summary>
    public partial class SurfaceView : View
    {
        /// <summary>
        /// Creates a surface view in the context.
        /// </summary>
        public SurfaceView(Context context) : base(context)
        {
            Holder = new SurfaceHolder(this);
        }

        /// <summary>
        /// Creates a surface view in the context with XML attributes (ignored).
        /// </summary>
        public SurfaceView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The holder of the view's surface.
        /// </summary>
        public ISurfaceHolder Holder { get; }

        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            private readonly SurfaceView view;
            private readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback>();
            private bool creating;

            public SurfaceHolder(SurfaceView view)
            {
                this.view = view;
            }

            public void AddCallback(ISurfaceHolderCallback callback)
            {
                callbacks.Add(callback);
                if (!creating)
                {
                    creating = true;
                    view.Post(() =>
                    {
                        foreach (ISurfaceHolderCallback c in callbacks.ToList())
                        {
                            c.SurfaceCreated(this);
                        }
                    });
                }
            }

            public void RemoveCallback(ISurfaceHolderCallback callback)
            {
                callbacks.Remove(callback);
            }
        }
    }
}

namespace Android.StandIn
{
    /// <summary>
    /// The stand-in host's options menu: a plain list of items.
    /// </summary>
    public class Menu : Java.Lang.Object, Android.Views.IMenu
    {
        private readonly List<MenuItem> items = new List<MenuItem>();

        /// <summary>
        /// The items, in order.
        /// </summary>
        public IReadOnlyList<MenuItem> Items => items;

        /// <inheritdoc/>
        public bool HasVisibleItems => items.Any(i => i.IsVisible);

        /// <inheritdoc/>
        public Android.Views.IMenuItem Add(string title)
        {
            return Add(0, 0, items.Count, title);
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, title);
            items.Add(item);
            return item;
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem FindItem(int id)
        {
            return items.FirstOrDefault(i => i.ItemId == id);
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem GetItem(int index)
        {
            return items[index];
        }

        /// <inheritdoc/>
        public int Size()
        {
            return items.Count;
        }

        /// <inheritdoc/>
        public void RemoveItem(int id)
        {
            items.RemoveAll(i => i.ItemId == id);
        }

        /// <inheritdoc/>
        public void Clear()
        {
            items.Clear();
        }
    }

    /// <summary>
    /// One item of the stand-in host's menu.
    /// </summary>
    public class MenuItem : Java.Lang.Object, Android.Views.IMenuItem
    {
        /// <summary>
        /// Creates an item.
        /// </summary>
        public MenuItem(int groupId, int itemId, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Title = title;
        }

        /// <inheritdoc/>
        public int ItemId { get; }

        /// <inheritdoc/>
        public int GroupId { get; }

        /// <inheritdoc/>
        public string Title { get; private set; }

        /// <inheritdoc/>
        public bool IsVisible { get; private set; } = true;

        /// <inheritdoc/>
        public bool IsEnabled { get; private set; } = true;

        /// <inheritdoc/>
        public Drawable Icon { get; private set; }

        /// <inheritdoc/>
        public Android.Views.IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem SetIcon(int iconRes)
        {
            Icon = Drawable.FromResourceId(iconRes);
            return this;
        }

        /// <inheritdoc/>
        public Android.Views.IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }
    }
}
