/*
 * Exposes the Java static methods of com/telmelor/balloon/BalloonExtensionKt to C# as static
 * methods that each take an Android View as their first argument. Every wrapper follows the same
 * path. It builds a stack array of JNI arguments in signature order and turns each managed
 * reference into its Java handle, with null becoming a zero handle. It then calls the Java method
 * through the shared static _members table, looked up by a "name.signature" key. The finally block
 * keeps the managed wrappers reachable until the call returns. Each show method comes in two
 * overloads, and the longer one adds two ints, xOff and yOff, passed unchanged to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonExtensionKt", DoNotGenerateAcw=true)]
	public sealed class BalloonExtensionKt : global::Java.Lang.Object {
		/// <summary>
		/// Handle of the Java class as resolved by _members. 'new' hides the base class member of
		/// the same name, so code in this type gets this class rather than java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the same member table the static wrappers use, so every
		/// lookup for this type resolves against one Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// peer represents. Both read from _members, so the pair stays consistent.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Built once from the JNI class name and the managed type. Because it is static readonly,
		/// it exists before any wrapper below reads it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonExtensionKt", typeof (BalloonExtensionKt));

		/// <summary>
		/// Wraps a Java reference that already exists instead of creating one, and transfer decides
		/// whether the wrapper takes over that reference. No public constructor is declared, so
		/// callers use only the static methods.
		/// </summary>
		internal BalloonExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='balloon' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='kotlin.jvm.functions.Function0']]"
		[global::Android.Runtime.Register ("balloon", "(Landroid/view/View;Lkotlin/jvm/functions/Function0;)V", "")]
		public static unsafe void Balloon (global::Android.Views.View obj, global::Kotlin.Jvm.Functions.IFunction0 block)
		{
			// Lookup key is the method name, a dot, then the JNI signature. Here
			// (Landroid/view/View;Lkotlin/jvm/functions/Function0;)V means a View and a Function0
			// in and void (V) out. It has to match the Java declaration exactly for the lookup to
			// succeed.
			const string __id = "balloon.(Landroid/view/View;Lkotlin/jvm/functions/Function0;)V";
			try {
				// The argument array lives on the stack and is sized to the parameter count, two
				// here. Slots must follow the signature order, View first.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null View goes to Java as a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				// The cast needs block to be backed by Java.Lang.Object. An IFunction0 implemented
				// any other way throws InvalidCastException before Java is called.
				__args [1] = new JniArgumentValue ((block == null) ? IntPtr.Zero : ((global::Java.Lang.Object) block).Handle);
				// InvokeVoidMethod matches the V result, so there is nothing to return.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Runs even when the call throws. It keeps obj and block reachable so their Java
				// references are not released while Java still uses the raw handles copied into
				// __args.
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (block);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignBottom' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showAlignBottom", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowAlignBottom (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// Key for the two-argument form. The four-argument overload has its own key ending in
			// II)V, so each C# overload binds to a separate Java method.
			const string __id = "showAlignBottom.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				// A null balloon is likewise sent as Java null, and nothing on the managed side
				// rejects it.
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignBottom' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAlignBottom", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowAlignBottom (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// II before )V adds two Java ints after the Balloon. For example,
			// ShowAlignBottom(view, balloon, 0, 16) puts 0 in slot 2 and 16 in slot 3.
			const string __id = "showAlignBottom.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				// Four slots here, one per parameter, against two in the shorter overload.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				// xOff and yOff are copied by value with no range check, so negative values reach
				// Java unchanged.
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Only the two references need KeepAlive, because the ints are already copied into
				// __args.
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignLeft' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showAlignLeft", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowAlignLeft (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// Same steps as ShowAlignBottom; only the method name in the key changes, and that
			// name alone picks which Java method runs.
			const string __id = "showAlignLeft.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignLeft' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAlignLeft", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowAlignLeft (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// Offset form of showAlignLeft. xOff goes to slot 2 and yOff to slot 3, so swapping
			// them at the call site swaps them in Java too.
			const string __id = "showAlignLeft.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignRight' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showAlignRight", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowAlignRight (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// Binds to showAlignRight with the View-then-Balloon signature shared by every
			// two-argument show method in this class.
			const string __id = "showAlignRight.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignRight' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAlignRight", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowAlignRight (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// Four-argument showAlignRight. The trailing II)V in the signature must stay in step
			// with the two int slots filled below.
			const string __id = "showAlignRight.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignTop' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showAlignTop", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowAlignTop (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// showAlignTop key; the arguments are handled the same way as in the other
			// two-argument overloads.
			const string __id = "showAlignTop.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAlignTop' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAlignTop", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowAlignTop (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// Offset form of showAlignTop. The same int pair passed here or to ShowAlignBottom
			// travels through identical slots, and only the Java method differs.
			const string __id = "showAlignTop.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAsDropDown' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showAsDropDown", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowAsDropDown (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// showAsDropDown key, using the same View and Balloon argument types as the show
			// methods above.
			const string __id = "showAsDropDown.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showAsDropDown' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAsDropDown", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowAsDropDown (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// Four-argument showAsDropDown; offsets travel as plain Java ints exactly as in the
			// other offset overloads.
			const string __id = "showAsDropDown.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showBalloon' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon']]"
		[global::Android.Runtime.Register ("showBalloon", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V", "")]
		public static unsafe void ShowBalloon (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon)
		{
			// showBalloon key. The name and the Balloon argument type both appear in the
			// signature, so renaming either on the Java side breaks this lookup.
			const string __id = "showBalloon.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='showBalloon' and count(parameter)=4 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showBalloon", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void ShowBalloon (global::Android.Views.View obj, global::Telmelor.BalloonLib.Balloon balloon, int xOff, int yOff)
		{
			// Last offset overload, completing the set of two- and four-argument forms with one
			// pair per show method.
			const string __id = "showBalloon.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				// Static call, so no instance of this class is needed, and none can be made from
				// outside given the internal constructor.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (balloon);
			}
		}

	}
}
