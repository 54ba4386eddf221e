// Bare declarations of types of other areas (misc: Java.Lang, Java.IO, Java.Text; core:
// Android.OS, Android.Net, Android.Content, AndroidX.Fragment, AndroidX.Lifecycle) that the views
// stand-ins use, with only the members they call. Remove each one when its area lands it.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>
    /// A sequence of characters (pending: misc).
    /// </summary>
    public partial interface ICharSequence : IEnumerable<char>
    {
        /// <summary>The character at the index.</summary>
        char CharAt(int index);

        /// <summary>The number of characters.</summary>
        int Length();

        /// <summary>The characters between the indexes.</summary>
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    /// <summary>
    /// A Java string (pending: misc).
    /// </summary>
    public sealed partial class String : Object, ICharSequence
    {
        private readonly string value;

        /// <summary>Wraps the string.</summary>
        public String(string value)
        {
            this.value = value ?? "";
        }

        /// <inheritdoc/>
        public char CharAt(int index) => value[index];

        /// <inheritdoc/>
        public int Length() => value.Length;

        /// <inheritdoc/>
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));

        /// <inheritdoc/>
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <inheritdoc/>
        public override string ToString() => value;
    }

    /// <summary>
    /// Something that can be run (pending: misc).
    /// </summary>
    public partial interface IRunnable : Android.Runtime.IJavaObject
    {
        /// <summary>Runs it.</summary>
        void Run();
    }
}

namespace Java.IO
{
    /// <summary>
    /// An open file (pending: misc).
    /// </summary>
    public sealed partial class FileDescriptor : Java.Lang.Object
    {
        /// <summary>The file's path.</summary>
        public string Path { get; private set; }

        /// <summary>A descriptor of the file at the path.</summary>
        public static FileDescriptor ForPath(string path) => new FileDescriptor { Path = path };
    }
}

namespace Java.Text
{
    /// <summary>
    /// A date format (pending: misc).
    /// </summary>
    public abstract partial class DateFormat : Java.Lang.Object
    {
    }

    /// <summary>
    /// A date format from a pattern (pending: misc).
    /// </summary>
    public partial class SimpleDateFormat : DateFormat
    {
        /// <summary>Creates the format.</summary>
        public SimpleDateFormat(string pattern)
        {
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// A thread's message loop (pending: core).
    /// </summary>
    public sealed partial class Looper : Java.Lang.Object
    {
        /// <summary>The UI thread's loop.</summary>
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>
    /// Posts work to a loop (pending: core).
    /// </summary>
    public partial class Handler : Java.Lang.Object
    {
        /// <summary>A handler of the loop.</summary>
        public Handler(Looper looper)
        {
        }

        /// <summary>Runs the action on the loop.</summary>
        public bool Post(Action action)
        {
            action();
            return true;
        }

        /// <summary>Runs the action on the loop after the delay.</summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            action();
            return true;
        }
    }

    /// <summary>
    /// A remote object's interface (pending: core).
    /// </summary>
    public partial interface IBinder : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Net
{
    /// <summary>
    /// A URI (pending: core).
    /// </summary>
    public abstract partial class Uri : Java.Lang.Object
    {
        /// <summary>Parses the URI.</summary>
        public static Uri Parse(string uriString) => null;
    }
}

namespace Android.Net.Http
{
    /// <summary>
    /// An SSL certificate error (pending: core).
    /// </summary>
    public partial class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Content
{
    /// <summary>
    /// Access to content providers (pending: core).
    /// </summary>
    public abstract partial class ContentResolver : Java.Lang.Object
    {
        /// <summary>Opens the content at the URI.</summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri) => null;
    }
}

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// A lifecycle (pending: core).
    /// </summary>
    public abstract partial class Lifecycle : Java.Lang.Object
    {
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// A support fragment (pending: core).
    /// </summary>
    public partial class Fragment : Java.Lang.Object
    {
        /// <summary>The manager of the fragment's children.</summary>
        public FragmentManager ChildFragmentManager => null;
    }

    /// <summary>
    /// An activity with support fragments (pending: core).
    /// </summary>
    public partial class FragmentActivity : Android.App.Activity
    {
        /// <summary>The manager of the activity's fragments.</summary>
        public FragmentManager SupportFragmentManager => null;
    }

    /// <summary>
    /// Manages fragments (pending: core).
    /// </summary>
    public abstract partial class FragmentManager : Java.Lang.Object
    {
        /// <summary>Starts a transaction.</summary>
        public FragmentTransaction BeginTransaction() => null;
    }

    /// <summary>
    /// A set of fragment changes (pending: core).
    /// </summary>
    public abstract partial class FragmentTransaction : Java.Lang.Object
    {
        /// <summary>Replaces the container's fragment.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => this;

        /// <summary>Commits at once.</summary>
        public void CommitNow()
        {
        }
    }
}
