using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']"
	[Register ("com/telmelor/balloon/OnBalloonClickListener", "", "Telmelor.BalloonLib.IOnBalloonClickListenerInvoker")]
	public partial interface IOnBalloonClickListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']/method[@name='onBalloonClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onBalloonClick", "(Landroid/view/View;)V", "GetOnBalloonClick_Landroid_view_View_Handler:Telmelor.BalloonLib.IOnBalloonClickListenerInvoker, TelmelorBalloonLib")]
		void OnBalloonClick (global::Android.Views.View view);

	}

	/// <summary>
	/// Wraps a Java listener that has no C# implementation behind it, and carries the native
	/// callback through which Java reaches a C# implementation.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonClickListener", DoNotGenerateAcw=true)]
	internal partial class IOnBalloonClickListenerInvoker : global::Java.Lang.Object, IOnBalloonClickListener {
		static readonly JniPeerMembers _members_com_telmelor_balloon_OnBalloonClickListener = new XAPeerMembers ("com/telmelor/balloon/OnBalloonClickListener", typeof (IOnBalloonClickListenerInvoker), isInterface: true);

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_telmelor_balloon_OnBalloonClickListener; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_telmelor_balloon_OnBalloonClickListener.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_telmelor_balloon_OnBalloonClickListener.ManagedPeerType; }
		}

		public IOnBalloonClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_onBalloonClick_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetOnBalloonClick_Landroid_view_View_Handler ()
		{
			if (cb_onBalloonClick_Landroid_view_View_ == null)
				cb_onBalloonClick_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnBalloonClick_Landroid_view_View_);
			return cb_onBalloonClick_Landroid_view_View_;
		}

		static void n_OnBalloonClick_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonClick (view);
		}
#pragma warning restore 0169

		public unsafe void OnBalloonClick (global::Android.Views.View view)
		{
			const string __id = "onBalloonClick.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				_members_com_telmelor_balloon_OnBalloonClickListener.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (view);
			}
		}

	}

	// event args for com.telmelor.balloon.OnBalloonClickListener.onBalloonClick
	public partial class BalloonClickEventArgs : global::System.EventArgs {

		public BalloonClickEventArgs (global::Android.Views.View view)
		{
			this.view = view;
		}

		global::Android.Views.View view;
		public global::Android.Views.View View {
			get { return view; }
		}
	}

	/// <summary>
	/// The Java listener that the Balloon's event installs. It forwards each call to the C#
	/// handlers added to the event, with the Balloon as sender.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonClickListenerImplementor")]
	internal sealed partial class IOnBalloonClickListenerImplementor : global::Java.Lang.Object, IOnBalloonClickListener {

		object sender;

		public IOnBalloonClickListenerImplementor (object sender)
		{
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<BalloonClickEventArgs> Handler;
#pragma warning restore 0649

		public void OnBalloonClick (global::Android.Views.View view)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new BalloonClickEventArgs (view));
		}

		internal static bool __IsEmpty (IOnBalloonClickListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
