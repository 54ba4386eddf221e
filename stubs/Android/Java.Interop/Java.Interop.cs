// Stand-in for Java.Interop (the JNI layer under Xamarin.Android): member tables, object references,
// argument values and the event helper that generated bindings (TelmelorBalloonLib) call. Calls are not sent to a
// Java VM: they go to the Java-side stand-ins through Android.StandIn.JavaVM, which keeps the handle
// table and dispatches each call by JNI class name and member id ("name.signature").
using System;
using System.Runtime.InteropServices;
using Android.StandIn;

namespace Java.Interop
{
    /// <summary>
    /// An object with a Java peer, seen through Java.Interop.
    /// </summary>
    public partial interface IJavaPeerable
    {
        /// <summary>
        /// The reference to the Java peer.
        /// </summary>
        JniObjectReference PeerReference { get; }

        /// <summary>
        /// The member table of the peer's Java class.
        /// </summary>
        JniPeerMembers JniPeerMembers { get; }
    }

    /// <summary>
    /// Kinds of JNI references.
    /// </summary>
    public enum JniObjectReferenceType
    {
        /// <summary>No reference.</summary>
        Invalid = 0,

        /// <summary>A local reference.</summary>
        Local = 1,

        /// <summary>A global reference.</summary>
        Global = 2,

        /// <summary>A weak global reference.</summary>
        WeakGlobal = 3,
    }

    /// <summary>
    /// A JNI reference to a Java object (a handle into the stand-in's handle table).
    /// </summary>
    public readonly struct JniObjectReference
    {
        /// <summary>
        /// Wraps a raw handle as a local reference.
        /// </summary>
        public JniObjectReference(IntPtr handle)
            : this(handle, JniObjectReferenceType.Local)
        {
        }

        /// <summary>
        /// Wraps a raw handle as a reference of the given kind.
        /// </summary>
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type)
        {
            Handle = handle;
            Type = handle == IntPtr.Zero ? JniObjectReferenceType.Invalid : type;
        }

        /// <summary>
        /// The raw handle; zero for a null reference.
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// The kind of reference.
        /// </summary>
        public JniObjectReferenceType Type { get; }

        /// <summary>
        /// Whether the reference is not null.
        /// </summary>
        public bool IsValid
        {
            get { return Handle != IntPtr.Zero; }
        }
    }

    /// <summary>
    /// One JNI call argument (jvalue): a primitive or an object reference, read according to the
    /// member's JNI signature.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] private bool z;
        [FieldOffset(0)] private sbyte b;
        [FieldOffset(0)] private char c;
        [FieldOffset(0)] private short s;
        [FieldOffset(0)] private int i;
        [FieldOffset(0)] private long j;
        [FieldOffset(0)] private float f;
        [FieldOffset(0)] private double d;
        [FieldOffset(0)] private IntPtr l;

        /// <summary>A boolean argument (Z).</summary>
        public JniArgumentValue(bool value)
        {
            this = default;
            z = value;
        }

        /// <summary>A byte argument (B).</summary>
        public JniArgumentValue(sbyte value)
        {
            this = default;
            b = value;
        }

        /// <summary>A char argument (C).</summary>
        public JniArgumentValue(char value)
        {
            this = default;
            c = value;
        }

        /// <summary>A short argument (S).</summary>
        public JniArgumentValue(short value)
        {
            this = default;
            s = value;
        }

        /// <summary>An int argument (I).</summary>
        public JniArgumentValue(int value)
        {
            this = default;
            i = value;
        }

        /// <summary>A long argument (J).</summary>
        public JniArgumentValue(long value)
        {
            this = default;
            j = value;
        }

        /// <summary>A float argument (F).</summary>
        public JniArgumentValue(float value)
        {
            this = default;
            f = value;
        }

        /// <summary>A double argument (D).</summary>
        public JniArgumentValue(double value)
        {
            this = default;
            d = value;
        }

        /// <summary>An object argument (L…; or [), as a raw handle.</summary>
        public JniArgumentValue(IntPtr value)
        {
            this = default;
            l = value;
        }

        /// <summary>An object argument (L…; or [).</summary>
        public JniArgumentValue(JniObjectReference value)
        {
            this = default;
            l = value.Handle;
        }

        /// <summary>
        /// Reads the value as the JNI type whose descriptor starts with <paramref name="kind"/>;
        /// object references come back as raw handles.
        /// </summary>
        internal object Read(char kind)
        {
            switch (kind)
            {
                case 'Z': return z;
                case 'B': return b;
                case 'C': return c;
                case 'S': return s;
                case 'I': return i;
                case 'J': return j;
                case 'F': return f;
                case 'D': return d;
                default: return l;
            }
        }
    }

    /// <summary>
    /// A Java class, as seen by a member table.
    /// </summary>
    public partial class JniType
    {
        /// <summary>
        /// Looks up the class with the given JNI name (e.g. "com/example/Foo$Bar").
        /// </summary>
        public JniType(string classname)
        {
            Name = classname;
            PeerReference = new JniObjectReference(JavaVM.ClassHandle(classname), JniObjectReferenceType.Global);
        }

        /// <summary>
        /// The JNI name of the class.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The reference to the Java class object.
        /// </summary>
        public JniObjectReference PeerReference { get; }
    }

    /// <summary>
    /// The member table of one Java class: its constructors, methods and fields, looked up by
    /// member id ("name.signature", or the bare signature for constructors).
    /// </summary>
    public partial class JniPeerMembers
    {
        private JniType jniPeerType;

        /// <summary>
        /// Creates the table for the Java class <paramref name="jniPeerTypeName"/> bound to
        /// <paramref name="managedPeerType"/>.
        /// </summary>
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : this(jniPeerTypeName, managedPeerType, false)
        {
        }

        /// <summary>
        /// Creates the table for a Java class or interface.
        /// </summary>
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        /// <summary>
        /// The JNI name of the Java class.
        /// </summary>
        public string JniPeerTypeName { get; }

        /// <summary>
        /// The managed type bound to the Java class.
        /// </summary>
        public Type ManagedPeerType { get; }

        /// <summary>
        /// The Java class itself (looked up on first use).
        /// </summary>
        public JniType JniPeerType
        {
            get { return jniPeerType ?? (jniPeerType = new JniType(JniPeerTypeName)); }
        }

        /// <summary>
        /// Constructors and instance methods.
        /// </summary>
        public JniInstanceMethods InstanceMethods { get; }

        /// <summary>
        /// Instance fields.
        /// </summary>
        public JniInstanceFields InstanceFields { get; }

        /// <summary>
        /// Static methods.
        /// </summary>
        public JniStaticMethods StaticMethods { get; }

        /// <summary>
        /// Static fields.
        /// </summary>
        public JniStaticFields StaticFields { get; }

        /// <summary>
        /// Constructors and instance methods of a Java class.
        /// </summary>
        public sealed unsafe partial class JniInstanceMethods
        {
            private readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>
            /// Creates the Java object for a constructor call and returns a reference to it.
            /// </summary>
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                return new JniObjectReference(JavaVM.NewObject(members.JniPeerTypeName, constructorSignature, parameters));
            }

            /// <summary>
            /// Completes a constructor call begun by StartCreateInstance (the stand-in ran the
            /// constructor already).
            /// </summary>
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            /// <summary>Calls a void method without virtual dispatch.</summary>
            public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters);
            }

            /// <summary>Calls a boolean method without virtual dispatch.</summary>
            public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (bool)JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters);
            }

            /// <summary>Calls an int method without virtual dispatch.</summary>
            public int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (int)JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters);
            }

            /// <summary>Calls an object method without virtual dispatch; returns a local reference.</summary>
            public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return new JniObjectReference((IntPtr)JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters));
            }

            /// <summary>Calls an abstract (interface) void method.</summary>
            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters);
            }

            /// <summary>Calls an abstract (interface) boolean method.</summary>
            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (bool)JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters);
            }

            /// <summary>Calls an abstract (interface) object method; returns a local reference.</summary>
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return new JniObjectReference((IntPtr)JavaVM.CallMethod(members.JniPeerTypeName, self, encodedMember, parameters));
            }
        }

        /// <summary>
        /// Instance fields of a Java class.
        /// </summary>
        public sealed partial class JniInstanceFields
        {
            private readonly JniPeerMembers members;

            internal JniInstanceFields(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>Reads a boolean field.</summary>
            public bool GetBooleanValue(string encodedMember, IJavaPeerable self)
            {
                return (bool)JavaVM.GetField(members.JniPeerTypeName, self, encodedMember);
            }

            /// <summary>Reads an int field.</summary>
            public int GetInt32Value(string encodedMember, IJavaPeerable self)
            {
                return (int)JavaVM.GetField(members.JniPeerTypeName, self, encodedMember);
            }

            /// <summary>Reads a long field.</summary>
            public long GetInt64Value(string encodedMember, IJavaPeerable self)
            {
                return (long)JavaVM.GetField(members.JniPeerTypeName, self, encodedMember);
            }

            /// <summary>Reads a float field.</summary>
            public float GetSingleValue(string encodedMember, IJavaPeerable self)
            {
                return (float)JavaVM.GetField(members.JniPeerTypeName, self, encodedMember);
            }

            /// <summary>Reads an object field; returns a local reference.</summary>
            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
            {
                return new JniObjectReference((IntPtr)JavaVM.GetField(members.JniPeerTypeName, self, encodedMember));
            }

            /// <summary>Writes a boolean field.</summary>
            public void SetValue(string encodedMember, IJavaPeerable self, bool value)
            {
                JavaVM.SetField(members.JniPeerTypeName, self, encodedMember, value);
            }

            /// <summary>Writes an int field.</summary>
            public void SetValue(string encodedMember, IJavaPeerable self, int value)
            {
                JavaVM.SetField(members.JniPeerTypeName, self, encodedMember, value);
            }

            /// <summary>Writes a long field.</summary>
            public void SetValue(string encodedMember, IJavaPeerable self, long value)
            {
                JavaVM.SetField(members.JniPeerTypeName, self, encodedMember, value);
            }

            /// <summary>Writes a float field.</summary>
            public void SetValue(string encodedMember, IJavaPeerable self, float value)
            {
                JavaVM.SetField(members.JniPeerTypeName, self, encodedMember, value);
            }

            /// <summary>Writes an object field.</summary>
            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
            {
                JavaVM.SetField(members.JniPeerTypeName, self, encodedMember, value.Handle);
            }
        }

        /// <summary>
        /// Static methods of a Java class.
        /// </summary>
        public sealed unsafe partial class JniStaticMethods
        {
            private readonly JniPeerMembers members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>Calls a static void method.</summary>
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
            {
                JavaVM.CallStaticMethod(members.JniPeerTypeName, encodedMember, parameters);
            }

            /// <summary>Calls a static int method.</summary>
            public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters)
            {
                return (int)JavaVM.CallStaticMethod(members.JniPeerTypeName, encodedMember, parameters);
            }

            /// <summary>Calls a static float method.</summary>
            public float InvokeSingleMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return (float)JavaVM.CallStaticMethod(members.JniPeerTypeName, encodedMember, parameters);
            }

            /// <summary>Calls a static object method; returns a local reference.</summary>
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return new JniObjectReference((IntPtr)JavaVM.CallStaticMethod(members.JniPeerTypeName, encodedMember, parameters));
            }
        }

        /// <summary>
        /// Static fields of a Java class.
        /// </summary>
        public sealed partial class JniStaticFields
        {
            private readonly JniPeerMembers members;

            internal JniStaticFields(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>Reads a static object field (e.g. an enum constant); returns a local reference.</summary>
            public JniObjectReference GetObjectValue(string encodedMember)
            {
                return new JniObjectReference((IntPtr)JavaVM.GetStaticField(members.JniPeerTypeName, encodedMember));
            }
        }
    }

    /// <summary>
    /// Adds and removes C# event handlers on the single Java listener that a generated binding
    /// installs for an event (the listener "implementor").
    /// </summary>
    public static partial class EventHelper
    {
        /// <summary>
        /// Adds a handler: reuses the live implementor, or creates one and installs it as the
        /// Java listener.
        /// </summary>
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = null;
            if (implementor != null)
            {
                impl = implementor.Target as TImplementor;
            }

            if (impl == null)
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }

            add(impl);
        }

        /// <summary>
        /// Removes a handler; once the implementor has none left, the Java listener is cleared.
        /// </summary>
        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = null;
            if (implementor != null)
            {
                impl = implementor.Target as TImplementor;
            }

            if (impl == null)
            {
                return;
            }

            remove(impl);
            if (empty(impl))
            {
                unsetListener(default(TInterface));
                implementor = null;
            }
        }
    }

    /// <summary>
    /// Exposes a managed method to Java under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed partial class ExportAttribute : Attribute
    {
        /// <summary>
        /// Exports the method under its own name.
        /// </summary>
        public ExportAttribute()
        {
        }

        /// <summary>
        /// Exports the method under <paramref name="name"/>.
        /// </summary>
        public ExportAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The Java name.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Records the Java type parameters of a bound generic Java type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed partial class JavaTypeParametersAttribute : Attribute
    {
        /// <summary>
        /// Records the type parameters, e.g. "T extends java.lang.Object".
        /// </summary>
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        /// <summary>
        /// The type parameters as written in Java.
        /// </summary>
        public string[] TypeParameters { get; }
    }

    /// <summary>
    /// Casts between bound Java types.
    /// </summary>
    public static partial class JavaObjectExtensions
    {
        /// <summary>
        /// Returns <paramref name="instance"/> as <typeparamref name="TResult"/> (the stand-in's
        /// objects are their own Java peers, so this is a checked cast).
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance)
            where TResult : class, Android.Runtime.IJavaObject
        {
            return Android.Runtime.Extensions.JavaCast<TResult>(instance);
        }
    }
}
