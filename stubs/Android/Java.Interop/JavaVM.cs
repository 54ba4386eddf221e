// Stand-in for the Java VM behind JNI: the handle table (JNI references ↔ Java objects and their
// managed peers), the Java classes (Java-side stand-ins written in C#, e.g. Balloon/) and the
// dispatch of each JNI call by class name and member id ("name.signature"). Java-side objects are
// plain C# objects: a string for java.lang.String, a JavaObject subclass for a Java-side stand-in,
// and the managed object itself for a Java.Lang.Object made in C# (its own Java object).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Android.StandIn
{
    /// <summary>
    /// A Java object of a Java-side stand-in class. Subclasses answer the calls their Java class
    /// has; anything else is reported as not supported.
    /// </summary>
    public abstract class JavaObject
    {
        /// <summary>
        /// The JNI name of the object's Java class.
        /// </summary>
        public abstract string JavaClassName { get; }

        /// <summary>
        /// Runs the instance method <paramref name="id"/> ("name.signature"); arguments and result
        /// are Java-side objects (string, JavaObject, managed peer) or boxed primitives.
        /// </summary>
        public virtual object Invoke(string id, object[] args)
        {
            throw JavaVM.NotSupported(JavaClassName, id);
        }

        /// <summary>
        /// Reads the instance field <paramref name="id"/> ("name.descriptor").
        /// </summary>
        public virtual object GetField(string id)
        {
            throw JavaVM.NotSupported(JavaClassName, id);
        }

        /// <summary>
        /// Writes the instance field <paramref name="id"/> ("name.descriptor").
        /// </summary>
        public virtual void SetField(string id, object value)
        {
            throw JavaVM.NotSupported(JavaClassName, id);
        }
    }

    /// <summary>
    /// A Java class object. Java-side stand-ins subclass it (with a public parameterless
    /// constructor) to create objects and answer static calls; it is found by its JNI name.
    /// </summary>
    public class JavaClass : JavaObject
    {
        /// <summary>
        /// A class with the given JNI name.
        /// </summary>
        public JavaClass(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The JNI name, e.g. "com/example/Foo$Bar".
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// "java/lang/Class".
        /// </summary>
        public override string JavaClassName
        {
            get { return "java/lang/Class"; }
        }

        /// <summary>
        /// Runs the constructor with JNI <paramref name="signature"/> and returns the new object.
        /// </summary>
        public virtual object NewObject(string signature, object[] args)
        {
            throw JavaVM.NotSupported(Name, signature);
        }

        /// <summary>
        /// Runs the static method <paramref name="id"/>.
        /// </summary>
        public virtual object InvokeStatic(string id, object[] args)
        {
            throw JavaVM.NotSupported(Name, id);
        }

        /// <summary>
        /// Reads the static field <paramref name="id"/>.
        /// </summary>
        public virtual object GetStaticField(string id)
        {
            throw JavaVM.NotSupported(Name, id);
        }
    }

    /// <summary>
    /// The Java VM: JNI handles, classes and calls.
    /// </summary>
    public static unsafe partial class JavaVM
    {
        private static readonly object gate = new object();

        private static long lastHandle = 0x10000;

        private static readonly Dictionary<IntPtr, object> targets = new Dictionary<IntPtr, object>();

        private static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);

        private static readonly HashSet<IntPtr> localStrings = new HashSet<IntPtr>();

        private static readonly Dictionary<IntPtr, Java.Lang.Object> peers = new Dictionary<IntPtr, Java.Lang.Object>();

        private static Dictionary<string, JavaClass> classes;

        /// <summary>
        /// The handle of a Java object (one per object, kept while the VM runs).
        /// </summary>
        public static IntPtr HandleOf(object javaObject)
        {
            if (javaObject == null)
            {
                return IntPtr.Zero;
            }

            lock (gate)
            {
                if (!handles.TryGetValue(javaObject, out var handle))
                {
                    handle = new IntPtr(++lastHandle);
                    handles[javaObject] = handle;
                    targets[handle] = javaObject;
                }

                return handle;
            }
        }

        /// <summary>
        /// The Java object behind a handle (null for zero or a freed reference).
        /// </summary>
        public static object Target(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            lock (gate)
            {
                return targets.TryGetValue(handle, out var target) ? target : null;
            }
        }

        /// <summary>
        /// The managed peer bound to a handle, if any.
        /// </summary>
        public static Java.Lang.Object Peer(IntPtr handle)
        {
            lock (gate)
            {
                return peers.TryGetValue(handle, out var peer) ? peer : null;
            }
        }

        /// <summary>
        /// Makes a local reference to a new Java string.
        /// </summary>
        internal static IntPtr NewLocalString(string text)
        {
            lock (gate)
            {
                var handle = new IntPtr(++lastHandle);
                targets[handle] = text;
                localStrings.Add(handle);
                return handle;
            }
        }

        /// <summary>
        /// Frees a local reference (only string references are really local here; an object's
        /// handle stays valid for its other holders).
        /// </summary>
        internal static void DeleteLocalRef(IntPtr handle)
        {
            lock (gate)
            {
                if (localStrings.Remove(handle))
                {
                    targets.Remove(handle);
                }
            }
        }

        /// <summary>
        /// Binds a managed peer to the Java object <paramref name="handle"/>.
        /// </summary>
        internal static void Bind(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                peers[handle] = peer;
            }
        }

        /// <summary>
        /// Removes the binding of <paramref name="peer"/> to <paramref name="handle"/>.
        /// </summary>
        internal static void Unbind(IntPtr handle, Java.Lang.Object peer)
        {
            lock (gate)
            {
                if (peers.TryGetValue(handle, out var bound) && bound == peer)
                {
                    peers.Remove(handle);
                }
            }
        }

        /// <summary>
        /// A handle for a value the Java side returns: a new local reference for a string, the
        /// object's handle otherwise.
        /// </summary>
        public static IntPtr ToLocalHandle(object javaObject)
        {
            if (javaObject is string text)
            {
                return NewLocalString(text);
            }

            if (javaObject is Java.Lang.Object peer)
            {
                return peer.Handle;
            }

            return HandleOf(javaObject);
        }

        /// <summary>
        /// The Java class named <paramref name="name"/>: the Java-side stand-in of that class, or
        /// a bare class whose members are not supported.
        /// </summary>
        public static JavaClass FindClass(string name)
        {
            lock (gate)
            {
                if (classes == null)
                {
                    classes = new Dictionary<string, JavaClass>();
                    foreach (var type in typeof(JavaVM).Assembly.GetTypes())
                    {
                        if (typeof(JavaClass).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(JavaClass) && type.GetConstructor(Type.EmptyTypes) != null)
                        {
                            var cls = (JavaClass)Activator.CreateInstance(type);
                            classes[cls.Name] = cls;
                        }
                    }
                }

                if (!classes.TryGetValue(name, out var found))
                {
                    found = new JavaClass(name);
                    classes[name] = found;
                }

                return found;
            }
        }

        /// <summary>
        /// The handle of the Java class named <paramref name="name"/>.
        /// </summary>
        internal static IntPtr ClassHandle(string name)
        {
            return HandleOf(FindClass(name));
        }

        /// <summary>
        /// Creates an object of the Java class <paramref name="className"/>.
        /// </summary>
        internal static IntPtr NewObject(string className, string signature, JniArgumentValue* args)
        {
            var created = FindClass(className).NewObject(signature, ReadArguments(signature, args));
            return HandleOf(created);
        }

        /// <summary>
        /// Calls the instance method <paramref name="id"/> of the Java peer of <paramref name="self"/>.
        /// </summary>
        internal static object CallMethod(string className, IJavaPeerable self, string id, JniArgumentValue* args)
        {
            var target = Target(self.PeerReference.Handle);
            var arguments = ReadArguments(id, args);
            object result;
            if (target is JavaObject javaObject)
            {
                result = javaObject.Invoke(id, arguments);
            }
            else
            {
                var dot = id.IndexOf('.');
                result = CallManaged(target, id.Substring(0, dot), id.Substring(dot + 1), arguments);
            }

            return ToReturnValue(ReturnKind(id), result);
        }

        /// <summary>
        /// Calls the static method <paramref name="id"/> of the Java class <paramref name="className"/>.
        /// </summary>
        internal static object CallStaticMethod(string className, string id, JniArgumentValue* args)
        {
            var result = FindClass(className).InvokeStatic(id, ReadArguments(id, args));
            return ToReturnValue(ReturnKind(id), result);
        }

        /// <summary>
        /// Reads the instance field <paramref name="id"/> of the Java peer of <paramref name="self"/>.
        /// </summary>
        internal static object GetField(string className, IJavaPeerable self, string id)
        {
            var target = Target(self.PeerReference.Handle) as JavaObject ?? throw NotSupported(className, id);
            return ToReturnValue(FieldKind(id), target.GetField(id));
        }

        /// <summary>
        /// Writes the instance field <paramref name="id"/>; an object value comes as a handle.
        /// </summary>
        internal static void SetField(string className, IJavaPeerable self, string id, object value)
        {
            var target = Target(self.PeerReference.Handle) as JavaObject ?? throw NotSupported(className, id);
            target.SetField(id, value is IntPtr handle ? Target(handle) : value);
        }

        /// <summary>
        /// Reads the static field <paramref name="id"/> of the Java class <paramref name="className"/>.
        /// </summary>
        internal static object GetStaticField(string className, string id)
        {
            return ToReturnValue(FieldKind(id), FindClass(className).GetStaticField(id));
        }

        /// <summary>
        /// The managed peer of the Java object <paramref name="handle"/> as <paramref name="type"/>:
        /// its bound peer, the object itself when made in C#, or a new wrapper made through the
        /// binding's (IntPtr, JniHandleOwnership) constructor (an interface's or abstract class's
        /// Invoker).
        /// </summary>
        internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            var peer = Peer(handle);
            if (peer != null && type.IsInstanceOfType(peer))
            {
                return peer;
            }

            var target = Target(handle);
            if (target == null)
            {
                throw new ArgumentException($"JNI handle 0x{handle.ToInt64():x} is not a live reference.", nameof(handle));
            }

            if (type.IsInstanceOfType(target))
            {
                return target;
            }

            if (target is string text)
            {
                if (transfer == JniHandleOwnership.TransferLocalRef)
                {
                    DeleteLocalRef(handle);
                }

                if (type.IsAssignableFrom(typeof(Java.Lang.String)))
                {
                    return new Java.Lang.String(text);
                }

                throw new InvalidCastException($"java.lang.String cannot be cast to {type.FullName}.");
            }

            if (!(target is JavaObject))
            {
                throw new InvalidCastException($"{target.GetType().FullName} cannot be cast to {type.FullName}.");
            }

            var wrapperType = type;
            if (type.IsInterface || type.IsAbstract)
            {
                wrapperType = type.Assembly.GetType(type.FullName + "Invoker")
                    ?? throw new InvalidCastException($"No Invoker to wrap a Java object as {type.FullName}.");
            }

            return Activator.CreateInstance(wrapperType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { handle, transfer }, null);
        }

        /// <summary>
        /// Calls from Java into a managed object that implements a bound Java interface (or
        /// overrides a bound method): finds the member registered as <paramref name="name"/> +
        /// <paramref name="signature"/> and runs the native callback its connector gives, as Java
        /// would; arguments and result are Java-side objects.
        /// </summary>
        public static object CallManaged(object target, string name, string signature, params object[] args)
        {
            if (target == null)
            {
                throw new NullReferenceException($"Attempt to invoke {name}{signature} on a null object reference.");
            }

            var register = FindRegistered(target.GetType(), name, signature, out var member);
            if (register == null)
            {
                throw NotSupported(target.GetType().FullName, name + "." + signature);
            }

            if (string.IsNullOrEmpty(register.Connector))
            {
                var method = (MethodInfo)member;
                var managedArgs = method.GetParameters().Select((p, i) => FromJava(args[i], p.ParameterType)).ToArray();
                return method.Invoke(target, managedArgs);
            }

            var parts = register.Connector.Split(new[] { ':' }, 2);
            var connectorType = parts.Length > 1 ? Type.GetType(parts[1], true) : member.DeclaringType;
            var getHandler = connectorType.GetMethod(parts[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var callback = (Delegate)getHandler.Invoke(null, null);
            var nativeArgs = new object[args.Length + 2];
            nativeArgs[0] = IntPtr.Zero;
            nativeArgs[1] = HandleOf(target);
            var kinds = ParameterKinds(signature);
            for (var i = 0; i < args.Length; i++)
            {
                nativeArgs[i + 2] = kinds[i] == 'L' || kinds[i] == '[' ? ToLocalHandle(args[i]) : args[i];
            }

            var result = callback.DynamicInvoke(nativeArgs);
            return ReturnKind(signature) == 'L' && result is IntPtr resultHandle ? Target(resultHandle) : result;
        }

        /// <summary>
        /// The error for a member the stand-in does not have.
        /// </summary>
        internal static NotSupportedException NotSupported(string className, string id)
        {
            return new NotSupportedException($"The Java stand-in has no member {className}.{id}.");
        }

        private static RegisterAttribute FindRegistered(Type type, string name, string signature, out MemberInfo member)
        {
            var types = new List<Type>();
            for (var t = type; t != null; t = t.BaseType)
            {
                types.Add(t);
            }

            types.AddRange(type.GetInterfaces());
            foreach (var t in types)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var register = method.GetCustomAttribute<RegisterAttribute>();
                    if (register != null && register.Name == name && register.Signature == signature)
                    {
                        member = t.IsInterface ? (MemberInfo)FindImplementation(type, t, method) : method;
                        return register;
                    }
                }
            }

            member = null;
            return null;
        }

        private static MethodInfo FindImplementation(Type type, Type iface, MethodInfo method)
        {
            var map = type.GetInterfaceMap(iface);
            var index = Array.IndexOf(map.InterfaceMethods, method);
            return map.TargetMethods[index];
        }

        private static object FromJava(object javaObject, Type type)
        {
            if (javaObject == null || type.IsInstanceOfType(javaObject))
            {
                return javaObject;
            }

            return GetObject(ToLocalHandle(javaObject), JniHandleOwnership.TransferLocalRef, type);
        }

        private static object[] ReadArguments(string id, JniArgumentValue* args)
        {
            var kinds = ParameterKinds(id);
            var result = new object[kinds.Count];
            for (var i = 0; i < kinds.Count; i++)
            {
                var value = args[i].Read(kinds[i]);
                result[i] = value is IntPtr handle ? Target(handle) : value;
            }

            return result;
        }

        private static List<char> ParameterKinds(string id)
        {
            var kinds = new List<char>();
            var i = id.IndexOf('(') + 1;
            while (i > 0 && id[i] != ')')
            {
                var kind = id[i];
                while (id[i] == '[')
                {
                    i++;
                }

                if (id[i] == 'L')
                {
                    i = id.IndexOf(';', i);
                }

                i++;
                kinds.Add(kind == '[' ? 'L' : kind);
            }

            return kinds;
        }

        private static char ReturnKind(string id)
        {
            var kind = id[id.IndexOf(')') + 1];
            return kind == '[' ? 'L' : kind;
        }

        private static char FieldKind(string id)
        {
            var kind = id[id.IndexOf('.') + 1];
            return kind == '[' ? 'L' : kind;
        }

        private static object ToReturnValue(char kind, object value)
        {
            switch (kind)
            {
                case 'V': return null;
                case 'L': return ToLocalHandle(value);
                case 'Z': return value ?? false;
                case 'I': return value ?? 0;
                case 'J': return value ?? 0L;
                case 'F': return value ?? 0f;
                case 'D': return value ?? 0d;
                default: return value;
            }
        }
    }
}
