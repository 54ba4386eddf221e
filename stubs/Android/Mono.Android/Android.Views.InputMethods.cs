// Stand-in for Mono.Android's Android.Views.InputMethods namespace: the soft keyboard, which here
// only records whether it is shown.
namespace Android.Views.InputMethods
{
    /// <summary>
    /// Flags of ShowSoftInput.
    /// </summary>
    public enum ShowFlags
    {
        /// <summary>Shown because the user asked implicitly.</summary>
        Implicit = 1,
        /// <summary>Shown because the user asked explicitly.</summary>
        Forced = 2,
    }

    /// <summary>
    /// Flags of HideSoftInputFromWindow.
    /// </summary>
    public enum HideSoftInputFlags
    {
        /// <summary>No flags.</summary>
        None = 0,
        /// <summary>Only if shown implicitly.</summary>
        ImplicitOnly = 1,
        /// <summary>Unless shown forced.</summary>
        NotAlways = 2,
    }

    /// <summary>
    /// Editor actions (the keyboard's action key).
    /// </summary>
    public enum ImeAction
    {
        /// <summary>No action.</summary>
        None = 1,
        /// <summary>Go.</summary>
        Go = 2,
        /// <summary>Search.</summary>
        Search = 3,
        /// <summary>Send.</summary>
        Send = 4,
        /// <summary>Next.</summary>
        Next = 5,
        /// <summary>Done.</summary>
        Done = 6,
    }

    /// <summary>
    /// The soft keyboard service; it records whether the keyboard is shown.
    /// </summary>
    public sealed partial class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// The one keyboard of the phone.
        /// </summary>
        public static InputMethodManager Instance { get; } = new InputMethodManager();

        private InputMethodManager()
        {
        }

        /// <summary>
        /// The keyboard service of the context.
        /// </summary>
        public static InputMethodManager FromContext(Android.Content.Context context)
        {
            return Instance;
        }

        /// <summary>
        /// Whether the keyboard is shown.
        /// </summary>
        public bool IsKeyboardShown { get; private set; }

        /// <summary>
        /// Whether an input method is active.
        /// </summary>
        public bool IsActive => true;

        /// <summary>
        /// Whether the current view accepts text.
        /// </summary>
        public bool IsAcceptingText => IsKeyboardShown;

        /// <summary>
        /// Shows the keyboard for the view.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsKeyboardShown = true;
            return true;
        }

        /// <summary>
        /// Hides the keyboard of the window.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            bool was = IsKeyboardShown;
            IsKeyboardShown = false;
            return was;
        }

        /// <summary>
        /// Shows the keyboard if hidden, hides it if shown.
        /// </summary>
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
            IsKeyboardShown = !IsKeyboardShown;
        }
    }
}
