using System;
using Android.App;
using Android.InputMethodServices;
using Android.Views;
using Java.Lang;

namespace quabeRa.Helper
{
    /// <summary>
    /// Listens to the on-screen PIN pad and raises Key for every key pressed.
    /// </summary>
    public class MyKeyboardListner : Java.Lang.Object, KeyboardView.IOnKeyboardActionListener
    {
        private readonly Activity _activity;

        /// <summary>
        /// Raised for every key pressed.
        /// </summary>
        public event EventHandler<KeyboardOnKeyEventArgs> Key;

        /// <summary>
        /// Creates the listener for the activity that shows the pad.
        /// </summary>
        public MyKeyboardListner(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Raises Key.
        /// </summary>
        public void OnKey(Keycode primaryCode, Keycode[] keyCodes)
        {
            Key?.Invoke(this, new KeyboardOnKeyEventArgs { PrimaryCode = primaryCode, KeyCodes = keyCodes });
        }

        /// <summary>
        /// Nothing happens on a key press.
        /// </summary>
        public void OnPress(Keycode primaryCode)
        {
        }

        /// <summary>
        /// Nothing happens on a key release.
        /// </summary>
        public void OnRelease(Keycode primaryCode)
        {
        }

        /// <summary>
        /// The pad sends no text.
        /// </summary>
        public void OnText(ICharSequence text)
        {
        }

        /// <summary>
        /// Swipes are ignored.
        /// </summary>
        public void SwipeDown()
        {
        }

        /// <summary>
        /// Swipes are ignored.
        /// </summary>
        public void SwipeLeft()
        {
        }

        /// <summary>
        /// Swipes are ignored.
        /// </summary>
        public void SwipeRight()
        {
        }

        /// <summary>
        /// Swipes are ignored.
        /// </summary>
        public void SwipeUp()
        {
        }
    }
}
