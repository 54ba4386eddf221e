// Stand-in for Mono.Android's Java.Lang.Object, JNI side: the peer handle, the member table and the
// wrapping of Java objects in managed peers. An object of a bound Java class (a binding type marked
// [Register(…, DoNotGenerateAcw = true)], e.g. TelmelorBalloonLib's) is the peer of a Java-side stand-in object
// that its constructor creates or GetObject wraps; any other object made in C# is its own Java
// object, its handle taken on first use (Android.StandIn.JavaVM keeps the handle table).
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Android.Runtime;
using Android.StandIn;
using Java.Interop;

namespace Java.Lang
{
    public partial class Object : IJavaPeerable
    {
        private static readonly JniPeerMembers objectMembers = new XAPeerMembers("java/lang/Object", typeof(Object));

        private static readonly ConcurrentDictionary<Type, bool> boundTypes = new ConcurrentDictionary<Type, bool>();

        private IntPtr handle;

        /// <summary>
        /// Wraps the Java object <paramref name="handle"/> (a binding's constructors pass zero and
        /// set the handle once the Java object is made).
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        /// <summary>
        /// The JNI handle of the Java peer.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && !IsBoundJavaType(GetType()))
                {
                    handle = JavaVM.HandleOf(this);
                    JavaVM.Bind(handle, this);
                }

                return handle;
            }
        }

        /// <summary>
        /// The reference to the Java peer.
        /// </summary>
        public JniObjectReference PeerReference
        {
            get { return new JniObjectReference(Handle, JniObjectReferenceType.Global); }
        }

        /// <summary>
        /// The member table of the Java class this type is bound to.
        /// </summary>
        public virtual JniPeerMembers JniPeerMembers
        {
            get { return objectMembers; }
        }

        /// <summary>
        /// The Java class at which this type's binding stops.
        /// </summary>
        protected virtual IntPtr ThresholdClass
        {
            get { return JniPeerMembers.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// The managed type bound to ThresholdClass.
        /// </summary>
        protected virtual Type ThresholdType
        {
            get { return JniPeerMembers.ManagedPeerType; }
        }

        /// <summary>
        /// Binds this wrapper to the Java object <paramref name="value"/>.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            if (value != IntPtr.Zero)
            {
                JavaVM.Bind(value, this);
            }
        }

        private static bool IsBoundJavaType(Type type)
        {
            return boundTypes.GetOrAdd(type, t => t.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true);
        }

        /// <summary>
        /// Detaches this wrapper from its Java object: later lookups of the object make a new
        /// wrapper.
        /// </summary>
        public void UnregisterFromRuntime()
        {
            JavaVM.Unbind(handle, this);
        }

        /// <summary>
        /// Returns the managed peer of the Java object <paramref name="handle"/>, wrapping it in a
        /// new <typeparamref name="T"/> (or its Invoker) when it has none; null for zero.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return (T)JavaVM.GetObject(handle, transfer, typeof(T));
        }

        /// <summary>
        /// Same as GetObject(handle, transfer), from a native callback.
        /// </summary>
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        /// <summary>
        /// A Java string with the chars of <paramref name="value"/>.
        /// </summary>
        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        /// <summary>
        /// A Java Integer holding <paramref name="value"/>.
        /// </summary>
        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        /// <summary>
        /// The text of a Java string (its ToString).
        /// </summary>
        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }
    }
}
