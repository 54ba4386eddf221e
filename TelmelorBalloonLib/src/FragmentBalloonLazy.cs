/*
 * Wraps the Java class com/telmelor/balloon/FragmentBalloonLazy, an implementation of Kotlin's
 * Lazy. C# code creates one from a Fragment, a LifecycleOwner and a KClass, then reads
 * IsInitialized and Value through the ILazy interface. The constructor creates the Java object and
 * binds it to this wrapper, and the two properties then call into that object through its instance
 * handle. Value is typed as Java.Lang.Object even though the Java type parameter is bound to
 * Balloon.Factory, so callers must convert the result themselves.
 */
using System;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Android.Runtime;
using Java.Interop;
using Kotlin;
using Kotlin.Reflect;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='FragmentBalloonLazy']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/FragmentBalloonLazy", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.telmelor.balloon.Balloon.Factory"})]
	public sealed class FragmentBalloonLazy : global::Java.Lang.Object, global::Kotlin.ILazy {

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

		// Both the instance method lookups and StartCreateInstance use this table.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/FragmentBalloonLazy", typeof (FragmentBalloonLazy));

		internal FragmentBalloonLazy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='FragmentBalloonLazy']/constructor[@name='FragmentBalloonLazy' and count(parameter)=3 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='androidx.lifecycle.LifecycleOwner'] and parameter[3][@type='kotlin.reflect.KClass']]"
		[Register (".ctor", "(Landroidx/fragment/app/Fragment;Landroidx/lifecycle/LifecycleOwner;Lkotlin/reflect/KClass;)V", "")]
		public unsafe FragmentBalloonLazy (AndroidX.Fragment.App.Fragment fragment, AndroidX.Lifecycle.ILifecycleOwner lifecycleOwner, Kotlin.Reflect.IKClass clazz)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java handle is already attached, the constructor stops here so that no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Each reference argument is cast to Java.Lang.Object for its handle. An
				// ILifecycleOwner or IKClass not backed by Java.Lang.Object throws
				// InvalidCastException here.
				__args [0] = new JniArgumentValue (fragment == null ? IntPtr.Zero : ((global::Java.Lang.Object) fragment).Handle);
				__args [1] = new JniArgumentValue (lifecycleOwner == null ? IntPtr.Zero : ((global::Java.Lang.Object) lifecycleOwner).Handle);
				__args [2] = new JniArgumentValue (clazz == null ? IntPtr.Zero : ((global::Java.Lang.Object) clazz).Handle);
				// Creates the Java instance for the runtime type GetType(), using the
				// three-argument constructor signature.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroidx/fragment/app/Fragment;Landroidx/lifecycle/LifecycleOwner;Lkotlin/reflect/KClass;)V", GetType (), __args);
				// Binds the new local reference to this wrapper before FinishCreateInstance, which
				// receives this and needs its handle already set.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroidx/fragment/app/Fragment;Landroidx/lifecycle/LifecycleOwner;Lkotlin/reflect/KClass;)V", this, __args);
			} finally {
				// Keeps all three arguments reachable until Java construction has finished, even
				// if it throws.
				global::System.GC.KeepAlive (fragment);
				global::System.GC.KeepAlive (lifecycleOwner);
				global::System.GC.KeepAlive (clazz);
			}
		}

		public unsafe bool IsInitialized {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='FragmentBalloonLazy']/method[@name='isInitialized' and count(parameter)=0]"
			[Register ("isInitialized", "()Z", "")] get {
				const string __id = "isInitialized.()Z";
			try {
				// InvokeAbstractBooleanMethod dispatches on the object's runtime Java class. null
				// means no arguments, matching ()Z.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
			}
		}

		public unsafe global::Java.Lang.Object Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='FragmentBalloonLazy']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()Ljava/lang/Object;", "")] get {
				const string __id = "getValue.()Ljava/lang/Object;";
			try {
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// The result is wrapped as a plain Java.Lang.Object. Use JavaCast or a cast to
				// reach the Balloon.Factory type.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
			}
		}

	}
}
