using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ArrowOrientation']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/ArrowOrientation", DoNotGenerateAcw=true)]
	public sealed class ArrowOrientation : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='ArrowOrientation']/field[@name='TOP']"
		[Register ("TOP")]
		public static global::Telmelor.BalloonLib.ArrowOrientation Top {
			get {
				// A Java enum constant is a static field of its own class type.
				const string __id = "TOP.Lcom/telmelor/balloon/ArrowOrientation;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.ArrowOrientation> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/ArrowOrientation", typeof (ArrowOrientation));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Used by the runtime to wrap a constant that Java hands over.
		/// </summary>
		internal ArrowOrientation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
