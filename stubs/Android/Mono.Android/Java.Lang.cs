// Stand-in for Mono.Android's Java.Lang (apart from Object, see Roots.cs and Java.Lang.Object.cs):
// strings and char sequences, exceptions, runnables, threads, classes and the small static helpers
// the app calls, each doing what the Java class does.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Android.StandIn;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>
    /// A readable sequence of chars (java.lang.CharSequence).
    /// </summary>
    public partial interface ICharSequence : IJavaObject, IJavaPeerable, IEnumerable<char>
    {
        /// <summary>
        /// The char at <paramref name="index"/>.
        /// </summary>
        char CharAt(int index);

        /// <summary>
        /// The number of chars.
        /// </summary>
        int Length();

        /// <summary>
        /// The chars from <paramref name="start"/> up to <paramref name="end"/>.
        /// </summary>
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    /// <summary>
    /// A Java string.
    /// </summary>
    public sealed partial class String : Object, ICharSequence
    {
        private readonly string text;

        /// <summary>
        /// A Java string with the chars of <paramref name="text"/>.
        /// </summary>
        public String(string text)
        {
            this.text = text ?? string.Empty;
        }

        /// <summary>
        /// The char at <paramref name="index"/>.
        /// </summary>
        public char CharAt(int index)
        {
            return text[index];
        }

        /// <summary>
        /// The number of chars.
        /// </summary>
        public int Length()
        {
            return text.Length;
        }

        /// <summary>
        /// The chars from <paramref name="start"/> up to <paramref name="end"/>.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            return new String(text.Substring(start, end - start));
        }

        /// <summary>
        /// The chars, one by one.
        /// </summary>
        public IEnumerator<char> GetEnumerator()
        {
            return text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Something a Java exception or error is (java.lang.Throwable); a managed exception here.
    /// </summary>
    public partial class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        private static readonly JniPeerMembers throwableMembers = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));

        /// <summary>
        /// A throwable without a message.
        /// </summary>
        public Throwable()
        {
        }

        /// <summary>
        /// A throwable with <paramref name="message"/>.
        /// </summary>
        public Throwable(string message)
            : base(message)
        {
        }

        /// <summary>
        /// A throwable with <paramref name="message"/> caused by <paramref name="cause"/>.
        /// </summary>
        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
        }

        /// <summary>
        /// The JNI handle of the Java peer.
        /// </summary>
        public IntPtr Handle
        {
            get { return JavaVM.HandleOf(this); }
        }

        /// <summary>
        /// The reference to the Java peer.
        /// </summary>
        public JniObjectReference PeerReference
        {
            get { return new JniObjectReference(Handle, JniObjectReferenceType.Global); }
        }

        /// <summary>
        /// The member table of java/lang/Throwable.
        /// </summary>
        public virtual JniPeerMembers JniPeerMembers
        {
            get { return throwableMembers; }
        }
    }

    /// <summary>
    /// A Java exception (java.lang.Exception).
    /// </summary>
    public partial class Exception : Throwable
    {
        /// <summary>
        /// An exception without a message.
        /// </summary>
        public Exception()
        {
        }

        /// <summary>
        /// An exception with <paramref name="message"/>.
        /// </summary>
        public Exception(string message)
            : base(message)
        {
        }

        /// <summary>
        /// An exception with <paramref name="message"/> caused by <paramref name="cause"/>.
        /// </summary>
        public Exception(string message, Throwable cause)
            : base(message, cause)
        {
        }
    }

    /// <summary>
    /// A Java exception that need not be declared (java.lang.RuntimeException).
    /// </summary>
    public partial class RuntimeException : Exception
    {
        /// <summary>
        /// An exception without a message.
        /// </summary>
        public RuntimeException()
        {
        }

        /// <summary>
        /// An exception with <paramref name="message"/>.
        /// </summary>
        public RuntimeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A call made at the wrong time (java.lang.IllegalStateException).
    /// </summary>
    public partial class IllegalStateException : RuntimeException
    {
        /// <summary>
        /// An exception with <paramref name="message"/>.
        /// </summary>
        public IllegalStateException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Code to run (java.lang.Runnable).
    /// </summary>
    public partial interface IRunnable : IJavaObject, IJavaPeerable
    {
        /// <summary>
        /// Runs the code.
        /// </summary>
        void Run();
    }

    /// <summary>
    /// A runnable around a managed action.
    /// </summary>
    public sealed partial class Runnable : Object, IRunnable
    {
        private readonly Action handler;

        /// <summary>
        /// A runnable that runs <paramref name="handler"/>.
        /// </summary>
        public Runnable(Action handler)
        {
            this.handler = handler;
        }

        /// <summary>
        /// Runs the action.
        /// </summary>
        public void Run()
        {
            handler?.Invoke();
        }
    }

    /// <summary>
    /// A Java thread.
    /// </summary>
    public partial class Thread : Object
    {
        /// <summary>
        /// Blocks the calling thread for <paramref name="millis"/> milliseconds.
        /// </summary>
        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
        }
    }

    /// <summary>
    /// java.lang.System.
    /// </summary>
    public static partial class JavaSystem
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    /// <summary>
    /// A boxed int (java.lang.Integer).
    /// </summary>
    public sealed partial class Integer : Object
    {
        private readonly int value;

        /// <summary>
        /// A boxed <paramref name="value"/>.
        /// </summary>
        public Integer(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// The value.
        /// </summary>
        public int IntValue()
        {
            return value;
        }

        /// <summary>
        /// The value in decimal.
        /// </summary>
        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The void type (a generic type argument for "no value").
    /// </summary>
    public sealed partial class Void : Object
    {
        private Void()
        {
        }
    }

    /// <summary>
    /// Helpers for chars (java.lang.Character).
    /// </summary>
    public sealed partial class Character : Object
    {
        private Character()
        {
        }

        /// <summary>
        /// Whether <paramref name="ch"/> is a digit.
        /// </summary>
        public static bool IsDigit(char ch)
        {
            return char.IsDigit(ch);
        }

        /// <summary>
        /// The value of <paramref name="ch"/> as a digit in <paramref name="radix"/>, or -1.
        /// </summary>
        public static int Digit(char ch, int radix)
        {
            int value;
            if (ch >= '0' && ch <= '9')
            {
                value = ch - '0';
            }
            else if (ch >= 'a' && ch <= 'z')
            {
                value = ch - 'a' + 10;
            }
            else if (ch >= 'A' && ch <= 'Z')
            {
                value = ch - 'A' + 10;
            }
            else
            {
                value = (int)char.GetNumericValue(ch);
            }

            return value >= 0 && value < radix ? value : -1;
        }
    }

    /// <summary>
    /// A Java class (java.lang.Class); here, the class of a managed type.
    /// </summary>
    public sealed partial class Class : Object
    {
        private Class(Type type)
        {
            ManagedType = type;
        }

        /// <summary>
        /// The managed type the class stands for.
        /// </summary>
        internal Type ManagedType { get; }

        /// <summary>
        /// The class name.
        /// </summary>
        public string Name
        {
            get { return ManagedType.FullName; }
        }

        /// <summary>
        /// The Java class of a managed type.
        /// </summary>
        public static Class FromType(Type type)
        {
            return new Class(type);
        }
    }

    /// <summary>
    /// Base of the bound Java enums (java.lang.Enum).
    /// </summary>
    public abstract partial class Enum : Object
    {
        /// <summary>
        /// Wraps a Java enum constant.
        /// </summary>
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
