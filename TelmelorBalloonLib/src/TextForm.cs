using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='TextForm']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/TextForm", DoNotGenerateAcw=true)]
	public sealed class TextForm : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/TextForm", typeof (TextForm));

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
		internal TextForm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
