/*
 * Event argument types for keyboard callbacks: a primary key code, an extra array of key codes for
 * key events, and a text sequence.
 */
using System;
using Android.Views;
using static Java.Util.Jar.Attributes;

namespace quabeRa.Helper
{
    public class KeyboardOnKeyEventArgs : KeyboardKeyCodeEventArgs
    {
        public Keycode[] KeyCodes { get; set; }
    }
    public class KeyboardKeyCodeEventArgs : EventArgs
    {
        public Keycode PrimaryCode { get; set; }
    }
    public class KeyboardOnTextEventArgs : EventArgs
    {
        public Java.Lang.ICharSequence Text { get; set; }
    }
}
