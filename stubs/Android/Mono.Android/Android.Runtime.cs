// Stand-in for Mono.Android's Android.Runtime: JNI handle ownership, the Register attributes that
// generated bindings carry, JNIEnv's string and reference helpers and the casts, all over the
// stand-in's handle table (Android.StandIn.JavaVM).
using System;
using Android.StandIn;

namespace Android.Runtime
{
    /// <summary>
    /// An object with a Java peer.
    /// </summary>
    public partial interface IJavaObject
    {
        /// <summary>
        /// The JNI handle of the Java peer.
        /// </summary>
        IntPtr Handle { get; }
    }

    /// <summary>
    /// What a wrapper does with a JNI reference it is given.
    /// </summary>
    public enum JniHandleOwnership
    {
        /// <summary>The caller keeps the reference.</summary>
        DoNotTransfer = 0,

        /// <summary>The wrapper takes over a local reference.</summary>
        TransferLocalRef = 1,

        /// <summary>The wrapper takes over a global reference.</summary>
        TransferGlobalRef = 2,
    }

    /// <summary>
    /// Names the Java class, method or field that a managed member is bound to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed partial class RegisterAttribute : Attribute
    {
        /// <summary>
        /// Binds to the Java class or field <paramref name="name"/>.
        /// </summary>
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Binds to the Java method <paramref name="name"/> with JNI <paramref name="signature"/>;
        /// <paramref name="connector"/> names the method that gives the native callback.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        /// <summary>The Java name.</summary>
        public string Name { get; }

        /// <summary>The JNI signature (methods).</summary>
        public string Signature { get; set; }

        /// <summary>"GetXHandler[:Type, Assembly]": where Java's calls into managed overrides go.</summary>
        public string Connector { get; set; }

        /// <summary>Whether no Java callable wrapper is generated for the type.</summary>
        public bool DoNotGenerateAcw { get; set; }
    }

    /// <summary>
    /// Marks an int parameter or return value that stands for a Java constant group bound as a C# enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public sealed partial class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// The member table that Xamarin.Android bindings use.
    /// </summary>
    public partial class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        /// <summary>
        /// Creates the table for the Java class <paramref name="jniPeerTypeName"/>.
        /// </summary>
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
        }

        /// <summary>
        /// Creates the table for a Java class or interface.
        /// </summary>
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface)
            : base(jniPeerTypeName, managedPeerType, isInterface)
        {
        }
    }

    /// <summary>
    /// JNI helpers for strings and references.
    /// </summary>
    public static partial class JNIEnv
    {
        /// <summary>
        /// Makes a Java string; returns a new local reference (zero for null).
        /// </summary>
        public static IntPtr NewString(string text)
        {
            return text == null ? IntPtr.Zero : JavaVM.NewLocalString(text);
        }

        /// <summary>
        /// Reads a Java string; frees the reference when ownership is transferred.
        /// </summary>
        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
            {
                return null;
            }

            var text = JavaVM.Target(value)?.ToString();
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                JavaVM.DeleteLocalRef(value);
            }

            return text;
        }

        /// <summary>
        /// Returns a new local reference to the Java peer of <paramref name="value"/> (zero for null).
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        /// <summary>
        /// Frees a local reference.
        /// </summary>
        public static void DeleteLocalRef(IntPtr jobject)
        {
            JavaVM.DeleteLocalRef(jobject);
        }
    }

    /// <summary>
    /// Wraps the delegates that Java's calls into managed code go through.
    /// </summary>
    public static partial class JNINativeWrapper
    {
        /// <summary>
        /// Returns the callback to register (the stand-in calls it directly).
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    /// <summary>
    /// Casts between bound Java types.
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// Returns <paramref name="instance"/> as <typeparamref name="TResult"/>; a Java object
        /// without a managed peer of that type is wrapped in one.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            if (instance == null)
            {
                return null;
            }

            if (instance is TResult result)
            {
                return result;
            }

            return Java.Lang.Object.GetObject<TResult>(instance.Handle, JniHandleOwnership.DoNotTransfer)
                ?? throw new InvalidCastException($"{instance.GetType().FullName} cannot be cast to {typeof(TResult).FullName}.");
        }
    }

    /// <summary>
    /// Updates the library resource ids of generated Resource classes at startup.
    /// </summary>
    public static partial class ResourceIdManager
    {
        /// <summary>
        /// Nothing to update: the app and its libraries share one Resource class.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
