/*
 * Calls static helpers on the Java class com/telmelor/balloon/ContextExtensionKt, each taking an
 * Android Context as its first argument. Primitive results, int from InvokeInt32Method and float
 * from InvokeSingleMethod, come back directly. Object results, Drawable and Point, are turned into
 * managed wrappers through GetObject with TransferLocalRef. Only the Context needs GC.KeepAlive,
 * since every other argument is a value copied into the JNI slots. Dp2Px has int and float
 * overloads that bind to different Java methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/ContextExtensionKt", DoNotGenerateAcw=true)]
	public sealed class ContextExtensionKt : global::Java.Lang.Object {
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Table keyed by the JNI class name; every __id below is resolved against this Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/ContextExtensionKt", typeof (ContextExtensionKt));

		internal ContextExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']/method[@name='contextColor' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("contextColor", "(Landroid/content/Context;I)I", "")]
		public static unsafe int ContextColor (global::Android.Content.Context obj, int resource)
		{
			const string __id = "contextColor.(Landroid/content/Context;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (resource);
				// The Java int comes back directly as a C# int, with no wrapper object.
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']/method[@name='contextDrawable' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("contextDrawable", "(Landroid/content/Context;I)Landroid/graphics/drawable/Drawable;", "")]
		public static unsafe global::Android.Graphics.Drawables.Drawable ContextDrawable (global::Android.Content.Context obj, int resource)
		{
			// The result type Landroid/graphics/drawable/Drawable; means the call returns a
			// reference, which must be wrapped before C# can use it.
			const string __id = "contextDrawable.(Landroid/content/Context;I)Landroid/graphics/drawable/Drawable;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (resource);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject<Drawable> takes over the local reference and returns it as a managed
				// Drawable.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']/method[@name='displaySize' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("displaySize", "(Landroid/content/Context;)Landroid/graphics/Point;", "")]
		public static unsafe global::Android.Graphics.Point DisplaySize (global::Android.Content.Context obj)
		{
			const string __id = "displaySize.(Landroid/content/Context;)Landroid/graphics/Point;";
			try {
				// The only argument is the Context, so the array has one slot.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']/method[@name='dp2Px' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='float']]"
		[global::Android.Runtime.Register ("dp2Px", "(Landroid/content/Context;F)F", "")]
		public static unsafe float Dp2Px (global::Android.Content.Context obj, float dp)
		{
			// Float overload with signature F)F. C# overload resolution picks it for a float
			// argument, so Dp2Px(ctx, 1.5f) calls the float Java method and returns a float.
			const string __id = "dp2Px.(Landroid/content/Context;F)F";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (dp);
				// InvokeSingleMethod matches the F result, since a JNI float is a C# float
				// (System.Single).
				var __rm = _members.StaticMethods.InvokeSingleMethod (__id, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ContextExtensionKt']/method[@name='dp2Px' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("dp2Px", "(Landroid/content/Context;I)I", "")]
		public static unsafe int Dp2Px (global::Android.Content.Context obj, int dp)
		{
			// Int overload with signature I)I. Dp2Px(ctx, 8) with an int literal binds here and
			// returns an int, while Dp2Px(ctx, 8f) selects the float overload instead.
			const string __id = "dp2Px.(Landroid/content/Context;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (dp);
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

	}
}
