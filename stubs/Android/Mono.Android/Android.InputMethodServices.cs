// Stand-in for Mono.Android's Android.InputMethodServices namespace: a Keyboard read from an XML
// resource ({ResourcesDir}/xml/NAME.xml: <Row><Key android:codes android:keyLabel/></Row>) and a
// KeyboardView whose keys the host can press (the action listener hears OnPress, OnKey, OnRelease).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Android.InputMethodServices
{
    /// <summary>
    /// A keyboard layout: its keys in order.
    /// </summary>
    public partial class Keyboard : Java.Lang.Object
    {
        /// <summary>
        /// Reads the keyboard from the XML resource.
        /// </summary>
        public Keyboard(Context context, int xmlLayoutResId)
        {
            XElement root = AppResources.LoadXml("xml", xmlLayoutResId);
            foreach (XElement key in root.Descendants().Where(e => e.Name.LocalName == "Key"))
            {
                string codes = AppResources.Attr(key, "codes") ?? "0";
                int code = int.Parse(codes.Split(',')[0].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                Keys.Add(new Key(code, AppResources.ResolveText(context, AppResources.Attr(key, "keyLabel")) ?? code.ToString()));
            }
        }

        /// <summary>
        /// The keys, row by row.
        /// </summary>
        public IList<Key> Keys { get; } = new List<Key>();

        /// <summary>
        /// One key.
        /// </summary>
        public partial class Key : Java.Lang.Object
        {
            /// <summary>
            /// Creates the key.
            /// </summary>
            public Key(int code, string label)
            {
                Codes = new[] { code };
                Label = label;
            }

            /// <summary>
            /// The key's codes (the first is the primary code).
            /// </summary>
            public int[] Codes { get; }

            /// <summary>
            /// The key's label.
            /// </summary>
            public string Label { get; }
        }
    }

    /// <summary>
    /// A view showing a keyboard.
    /// </summary>
    public partial class KeyboardView : View
    {
        /// <summary>
        /// Creates the view in the context.
        /// </summary>
        public KeyboardView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates the view in the context with XML attributes (ignored).
        /// </summary>
        public KeyboardView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The keyboard shown.
        /// </summary>
        public Keyboard Keyboard { get; set; }

        /// <summary>
        /// The listener told of key presses.
        /// </summary>
        public IOnKeyboardActionListener OnKeyboardActionListener { get; set; }

        /// <summary>
        /// Whether a preview pops up on key presses.
        /// </summary>
        public bool PreviewEnabled { get; set; } = true;

        /// <summary>
        /// Presses the key at the index (in Keyboard.Keys), as a finger would.
        /// </summary>
        public void PressKey(int index)
        {
            Keyboard.Key key = Keyboard.Keys[index];
            var code = (Keycode)key.Codes[0];
            IOnKeyboardActionListener l = OnKeyboardActionListener;
            if (l == null)
            {
                return;
            }
            l.OnPress(code);
            l.OnKey(code, key.Codes.Select(c => (Keycode)c).ToArray());
            l.OnRelease(code);
        }

        /// <summary>
        /// Told of key presses on a keyboard view.
        /// </summary>
        public partial interface IOnKeyboardActionListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// A key was sent.
            /// </summary>
            void OnKey(Keycode primaryCode, Keycode[] keyCodes);

            /// <summary>
            /// A key went down.
            /// </summary>
            void OnPress(Keycode primaryCode);

            /// <summary>
            /// A key went up.
            /// </summary>
            void OnRelease(Keycode primaryCode);

            /// <summary>
            /// Text was sent.
            /// </summary>
            void OnText(Java.Lang.ICharSequence text);

            /// <summary>
            /// The user swiped down.
            /// </summary>
            void SwipeDown();

            /// <summary>
            /// The user swiped left.
            /// </summary>
            void SwipeLeft();

            /// <summary>
            /// The user swiped right.
            /// </summary>
            void SwipeRight();

            /// <summary>
            /// The user swiped up.
            /// </summary>
            void SwipeUp();
        }
    }
}
