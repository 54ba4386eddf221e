using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']"
	[Register ("com/telmelor/balloon/OnBalloonDismissListener", "", "Telmelor.BalloonLib.IOnBalloonDismissListenerInvoker")]
	public partial interface IOnBalloonDismissListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']/method[@name='onBalloonDismiss' and count(parameter)=0]"
		[Register ("onBalloonDismiss", "()V", "GetOnBalloonDismissHandler:Telmelor.BalloonLib.IOnBalloonDismissListenerInvoker, TelmelorBalloonLib")]
		void OnBalloonDismiss ();

	}

	/// <summary>
	/// Wraps a Java listener that has no C# implementation behind it, and carries the native
	/// callback through which Java reaches a C# implementation.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonDismissListener", DoNotGenerateAcw=true)]
	internal partial class IOnBalloonDismissListenerInvoker : global::Java.Lang.Object, IOnBalloonDismissListener {
		static readonly JniPeerMembers _members_com_telmelor_balloon_OnBalloonDismissListener = new XAPeerMembers ("com/telmelor/balloon/OnBalloonDismissListener", typeof (IOnBalloonDismissListenerInvoker), isInterface: true);

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_telmelor_balloon_OnBalloonDismissListener; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_telmelor_balloon_OnBalloonDismissListener.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_telmelor_balloon_OnBalloonDismissListener.ManagedPeerType; }
		}

		public IOnBalloonDismissListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_onBalloonDismiss;
#pragma warning disable 0169
		static Delegate GetOnBalloonDismissHandler ()
		{
			if (cb_onBalloonDismiss == null)
				cb_onBalloonDismiss = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBalloonDismiss);
			return cb_onBalloonDismiss;
		}

		static void n_OnBalloonDismiss (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonDismissListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonDismiss ();
		}
#pragma warning restore 0169

		public unsafe void OnBalloonDismiss ()
		{
			const string __id = "onBalloonDismiss.()V";
			try {
				_members_com_telmelor_balloon_OnBalloonDismissListener.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

	}

	/// <summary>
	/// The Java listener that the Balloon's event installs. It forwards each call to the C#
	/// handlers added to the event, with the Balloon as sender.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonDismissListenerImplementor")]
	internal sealed partial class IOnBalloonDismissListenerImplementor : global::Java.Lang.Object, IOnBalloonDismissListener {

		object sender;

		public IOnBalloonDismissListenerImplementor (object sender)
		{
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler Handler;
#pragma warning restore 0649

		public void OnBalloonDismiss ()
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		internal static bool __IsEmpty (IOnBalloonDismissListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
