/*
 * Binds the Java class com/telmelor/balloon/BalloonLazyExtensionKt as a managed peer that carries
 * only the JNI member table and exposes no methods of its own.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonLazyExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonLazyExtensionKt", DoNotGenerateAcw=true)]
	public sealed class BalloonLazyExtensionKt : global::Java.Lang.Object {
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

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonLazyExtensionKt", typeof (BalloonLazyExtensionKt));

		/// <summary>
		/// Only wraps an existing Java reference. Being internal, it cannot create instances from
		/// outside this assembly.
		/// </summary>
		internal BalloonLazyExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
