using System;
using Android.Views;

namespace quabeRa
{
    /// <summary>
    /// A key pressed on the PIN pad.
    /// </summary>
    public class KeyboardOnKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments of one key press.
        /// </summary>
        public KeyboardOnKeyEventArgs(Keycode primaryCode, Keycode[] keyCodes)
        {
            PrimaryCode = primaryCode;
            KeyCodes = keyCodes;
        }

        /// <summary>
        /// The key's code.
        /// </summary>
        public Keycode PrimaryCode { get; }

        /// <summary>
        /// The codes of the key and its neighbours.
        /// </summary>
        public Keycode[] KeyCodes { get; }
    }
}
