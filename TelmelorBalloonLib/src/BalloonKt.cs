/*
 * Creates a Java Balloon through the static Java method createBalloon and returns it as a managed
 * Balloon wrapper. The Context and the Function1 block are passed as JNI handles, and the returned
 * local reference is handed to GetObject, which takes ownership of it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonKt", DoNotGenerateAcw=true)]
	public sealed class BalloonKt : global::Java.Lang.Object {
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
		/// All lookups for createBalloon go through this table, keyed by the JNI class name
		/// com/telmelor/balloon/BalloonKt.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonKt", typeof (BalloonKt));

		internal BalloonKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonKt']/method[@name='createBalloon' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='kotlin.jvm.functions.Function1']]"
		[global::Android.Runtime.Register ("createBalloon", "(Landroid/content/Context;Lkotlin/jvm/functions/Function1;)Lcom/telmelor/balloon/Balloon;", "")]
		public static unsafe global::Telmelor.BalloonLib.Balloon CreateBalloon (global::Android.Content.Context context, global::Kotlin.Jvm.Functions.IFunction1 block)
		{
			// The signature ends in Lcom/telmelor/balloon/Balloon;, so InvokeObjectMethod is used
			// and yields a JNI reference rather than a void result.
			const string __id = "createBalloon.(Landroid/content/Context;Lkotlin/jvm/functions/Function1;)Lcom/telmelor/balloon/Balloon;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// block must be backed by Java.Lang.Object or this cast throws
				// InvalidCastException.
				__args [1] = new JniArgumentValue ((block == null) ? IntPtr.Zero : ((global::Java.Lang.Object) block).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef lets GetObject take over and release the local reference
				// returned by the call, so this method does not delete it itself.
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (block);
			}
		}

	}
}
