using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']"
	[Register ("com/telmelor/balloon/OnBalloonOutsideTouchListener", "", "Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerInvoker")]
	public partial interface IOnBalloonOutsideTouchListener : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']/method[@name='onBalloonOutsideTouch' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.MotionEvent']]"
		[Register ("onBalloonOutsideTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)V", "GetOnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler:Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerInvoker, TelmelorBalloonLib")]
		void OnBalloonOutsideTouch (global::Android.Views.View view, global::Android.Views.MotionEvent @event);

	}

	/// <summary>
	/// Wraps a Java listener that has no C# implementation behind it, and carries the native
	/// callback through which Java reaches a C# implementation.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/OnBalloonOutsideTouchListener", DoNotGenerateAcw=true)]
	internal partial class IOnBalloonOutsideTouchListenerInvoker : global::Java.Lang.Object, IOnBalloonOutsideTouchListener {
		static readonly JniPeerMembers _members_com_telmelor_balloon_OnBalloonOutsideTouchListener = new XAPeerMembers ("com/telmelor/balloon/OnBalloonOutsideTouchListener", typeof (IOnBalloonOutsideTouchListenerInvoker), isInterface: true);

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members_com_telmelor_balloon_OnBalloonOutsideTouchListener; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members_com_telmelor_balloon_OnBalloonOutsideTouchListener.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members_com_telmelor_balloon_OnBalloonOutsideTouchListener.ManagedPeerType; }
		}

		public IOnBalloonOutsideTouchListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_;
#pragma warning disable 0169
		static Delegate GetOnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ == null)
				cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_);
			return cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		}

		static void n_OnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view, IntPtr native_event)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
			var @event = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_event, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonOutsideTouch (view, @event);
		}
#pragma warning restore 0169

		public unsafe void OnBalloonOutsideTouch (global::Android.Views.View view, global::Android.Views.MotionEvent @event)
		{
			const string __id = "onBalloonOutsideTouch.(Landroid/view/View;Landroid/view/MotionEvent;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				__args [1] = new JniArgumentValue ((@event == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @event).Handle);
				_members_com_telmelor_balloon_OnBalloonOutsideTouchListener.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (view);
				global::System.GC.KeepAlive (@event);
			}
		}

	}

	// event args for com.telmelor.balloon.OnBalloonOutsideTouchListener.onBalloonOutsideTouch
	public partial class BalloonOutsideTouchEventArgs : global::System.EventArgs {

		public BalloonOutsideTouchEventArgs (global::Android.Views.View view, global::Android.Views.MotionEvent @event)
		{
			this.view = view;
			this.@event = @event;
		}

		global::Android.Views.View view;
		public global::Android.Views.View View {
			get { return view; }
		}

		global::Android.Views.MotionEvent @event;
		public global::Android.Views.MotionEvent Event {
			get { return @event; }
		}
	}

	/// <summary>
	/// The Java listener that the Balloon's event installs. It forwards each call to the C#
	/// handlers added to the event, with the Balloon as sender.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonOutsideTouchListenerImplementor")]
	internal sealed partial class IOnBalloonOutsideTouchListenerImplementor : global::Java.Lang.Object, IOnBalloonOutsideTouchListener {

		object sender;

		public IOnBalloonOutsideTouchListenerImplementor (object sender)
		{
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<BalloonOutsideTouchEventArgs> Handler;
#pragma warning restore 0649

		public void OnBalloonOutsideTouch (global::Android.Views.View view, global::Android.Views.MotionEvent @event)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new BalloonOutsideTouchEventArgs (view, @event));
		}

		internal static bool __IsEmpty (IOnBalloonOutsideTouchListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
