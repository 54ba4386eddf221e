/*
 * Exposes a Java balloon popup class and its nested builder, factory and helper classes to C#, so
 * app code can create, configure, show and dismiss balloons through JNI. Each property and method
 * looks up a Java member by name and JNI signature in a static member table, packs its arguments
 * into JNI values, calls Java and wraps any returned reference in a managed peer. The usual path
 * is to construct a Builder with a Context, set options either as raw Java fields or through
 * chained setters, call Build, then call a Show or RelayShow method with an anchor view. Listeners
 * can be attached as Java listener objects, as Kotlin function objects, or through C# events that
 * create a listener implementor on first use and track it only weakly. Factory lets C# code hand
 * balloons to Java callers by overriding Create, and FactoryInvoker wraps Java-side factories that
 * have no C# subclass.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon", DoNotGenerateAcw=true)]
	public sealed class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.ILifecycleObserver {
		/// <summary>
		/// Member table for the Java class com/telmelor/balloon/Balloon. Every field and method id
		/// below is resolved through it by name and JNI signature on first use and then cached. A
		/// typo in an id string therefore compiles fine and fails only when that member is first
		/// touched.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon", typeof (Balloon));

		/// <summary>
		/// Raw JNI class handle for com/telmelor/balloon/Balloon as held by the member table's peer
		/// type; reading it returns the stored handle and creates no new JNI reference.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object machinery this class's member table, so members it looks
		/// up by id resolve against com/telmelor/balloon/Balloon and not against java/lang/Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the binding runtime which Java class this member
		/// table describes, so it can tell an instance of this exact type from one of a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed side of the threshold pair: the C# type registered with the member table, here
		/// Balloon itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Balloon instead of creating one; the runtime uses it when Java
		/// hands back a Balloon, and transfer decides whether the wrapper takes over the handle
		/// (TransferLocalRef) or leaves it with the caller (DoNotTransfer).
		/// </summary>
		internal Balloon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']"
		[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='alpha']"
			[Register ("alpha")]
			public float Alpha {
				// Reads the Java field alpha directly; the id is the field name, a dot, then the
				// JNI type code, where F means a 32-bit float. No Java getter runs, so the result
				// is exactly what the field holds at this moment.
				get {
					const string __id = "alpha.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Stores the value straight into the field and never calls setAlpha; nothing on
				// this side checks the range, so 1.5f is written as 1.5f.
				set {
					const string __id = "alpha.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowColor']"
			[Register ("arrowColor")]
			public int ArrowColor {
				// Reads arrowColor as a JNI int (type code I), a signed 32-bit value, so any value
				// whose top bit is set comes back negative in C#.
				get {
					const string __id = "arrowColor.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes arrowColor in place; neither SetArrowColor nor SetArrowColorResource
				// runs, so the int is stored as a plain number with no resource lookup on this
				// side.
				set {
					const string __id = "arrowColor.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowDrawable']"
			[Register ("arrowDrawable")]
			public global::Android.Graphics.Drawables.Drawable ArrowDrawable {
				// Fetches the arrowDrawable field as a local reference and wraps it;
				// TransferLocalRef lets the wrapper release that local reference, an existing
				// managed wrapper for the same Java object is reused, and a null field gives null.
				get {
					const string __id = "arrowDrawable.Landroid/graphics/drawable/Drawable;";

					try {
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Replaces the arrowDrawable field with the given drawable's Java object, or with
				// Java null when value is null.
				set {
					const string __id = "arrowDrawable.Landroid/graphics/drawable/Drawable;";

					// ToLocalJniHandle makes a new local reference to value's Java object, which
					// this setter owns and must release.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						// Deleting the local reference does not clear the field, because after
						// SetValue the field holds its own reference; the finally block releases
						// it even when the lookup or the write throws, so repeated sets do not
						// grow the local reference table.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowOrientation']"
			[Register ("arrowOrientation")]
			public global::Telmelor.BalloonLib.ArrowOrientation ArrowOrientation {
				// Same fetch-and-wrap pattern for arrowOrientation, whose JNI type is the Java
				// class com/telmelor/balloon/ArrowOrientation; the result is the C#
				// ArrowOrientation peer class, which GetObject requires to be a Java peer type and
				// not a C# enum.
				get {
					const string __id = "arrowOrientation.Lcom/telmelor/balloon/ArrowOrientation;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.ArrowOrientation> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes arrowOrientation directly; null stores Java null, and the temporary local
				// reference is released in the finally block.
				set {
					const string __id = "arrowOrientation.Lcom/telmelor/balloon/ArrowOrientation;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowPosition']"
			[Register ("arrowPosition")]
			public float ArrowPosition {
				// Reads arrowPosition as a float (F) and returns it unchanged; what the number
				// means is decided by the Java code that uses the field.
				get {
					const string __id = "arrowPosition.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Stores arrowPosition without any range check, so 0.5f is written as 0.5f and -3f
				// as -3f.
				set {
					const string __id = "arrowPosition.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowSize']"
			[Register ("arrowSize")]
			public int ArrowSize {
				// Reads arrowSize as a signed 32-bit int (I).
				get {
					const string __id = "arrowSize.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes arrowSize directly; unlike SetArrowSize it returns nothing and cannot be
				// chained.
				set {
					const string __id = "arrowSize.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='arrowVisible']"
			[Register ("arrowVisible")]
			public bool ArrowVisible {
				// Reads arrowVisible; Z is the JNI code for boolean, and the jboolean is converted
				// to a C# bool.
				get {
					const string __id = "arrowVisible.Z";

					try {
						return _members.InstanceFields.GetBooleanValue (__id, this);
					} finally {
					}
				}
				// Writes arrowVisible in place, bypassing setArrowVisible.
				set {
					const string __id = "arrowVisible.Z";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='autoDismissDuration']"
			[Register ("autoDismissDuration")]
			public long AutoDismissDuration {
				// Reads autoDismissDuration; J is the JNI code for a 64-bit long, matching C#
				// long, so no narrowing happens either way.
				get {
					const string __id = "autoDismissDuration.J";

					try {
						return _members.InstanceFields.GetInt64Value (__id, this);
					} finally {
					}
				}
				// Stores autoDismissDuration as a full 64-bit value, including zero or negative
				// numbers, exactly as given.
				set {
					const string __id = "autoDismissDuration.J";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='backgroundColor']"
			[Register ("backgroundColor")]
			public int BackgroundColor {
				// Reads backgroundColor as a signed int straight from the field.
				get {
					const string __id = "backgroundColor.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes backgroundColor directly; SetBackgroundColor and
				// SetBackgroundColorResource are both bypassed.
				set {
					const string __id = "backgroundColor.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='backgroundDrawable']"
			[Register ("backgroundDrawable")]
			public global::Android.Graphics.Drawables.Drawable BackgroundDrawable {
				// Wraps the backgroundDrawable field's current object, or returns null when the
				// field is null; the local reference is handed to the wrapper, which releases it.
				get {
					const string __id = "backgroundDrawable.Landroid/graphics/drawable/Drawable;";

					try {
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes backgroundDrawable, passing Java null for a null value; the local
				// reference made for the write is deleted in the finally block.
				set {
					const string __id = "backgroundDrawable.Landroid/graphics/drawable/Drawable;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='balloonAnimation']"
			[Register ("balloonAnimation")]
			public global::Telmelor.BalloonLib.BalloonAnimation BalloonAnimation {
				// Wraps the balloonAnimation field as the C# BalloonAnimation peer class, reusing
				// an existing wrapper for the same Java object.
				get {
					const string __id = "balloonAnimation.Lcom/telmelor/balloon/BalloonAnimation;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.BalloonAnimation> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Replaces balloonAnimation; this object field is separate from the int field
				// balloonAnimationStyle, and writing one leaves the other untouched on this side.
				set {
					const string __id = "balloonAnimation.Lcom/telmelor/balloon/BalloonAnimation;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='balloonAnimationStyle']"
			[Register ("balloonAnimationStyle")]
			public int BalloonAnimationStyle {
				// Reads balloonAnimationStyle as an int; it is a different field from
				// balloonAnimation.
				get {
					const string __id = "balloonAnimationStyle.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes balloonAnimationStyle as a raw int with no lookup.
				set {
					const string __id = "balloonAnimationStyle.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='cornerRadius']"
			[Register ("cornerRadius")]
			public float CornerRadius {
				// Reads cornerRadius as a float (F).
				get {
					const string __id = "cornerRadius.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Stores cornerRadius unchanged, including zero or negative values.
				set {
					const string __id = "cornerRadius.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='dismissWhenClicked']"
			[Register ("dismissWhenClicked")]
			public bool DismissWhenClicked {
				// Reads dismissWhenClicked as a boolean (Z).
				get {
					const string __id = "dismissWhenClicked.Z";

					try {
						return _members.InstanceFields.GetBooleanValue (__id, this);
					} finally {
					}
				}
				// Writes dismissWhenClicked directly, without calling setDismissWhenClicked.
				set {
					const string __id = "dismissWhenClicked.Z";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='dismissWhenShowAgain']"
			[Register ("dismissWhenShowAgain")]
			public bool DismissWhenShowAgain {
				// Reads dismissWhenShowAgain as a boolean (Z).
				get {
					const string __id = "dismissWhenShowAgain.Z";

					try {
						return _members.InstanceFields.GetBooleanValue (__id, this);
					} finally {
					}
				}
				// Writes dismissWhenShowAgain directly.
				set {
					const string __id = "dismissWhenShowAgain.Z";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='dismissWhenTouchOutside']"
			[Register ("dismissWhenTouchOutside")]
			public bool DismissWhenTouchOutside {
				// Reads dismissWhenTouchOutside as a boolean (Z).
				get {
					const string __id = "dismissWhenTouchOutside.Z";

					try {
						return _members.InstanceFields.GetBooleanValue (__id, this);
					} finally {
					}
				}
				// Writes dismissWhenTouchOutside directly.
				set {
					const string __id = "dismissWhenTouchOutside.Z";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='elevation']"
			[Register ("elevation")]
			public float Elevation {
				// The elevation field is read as a float (F), whereas the chained SetElevation
				// below takes an int (I) by its JNI signature, so the two paths accept different
				// C# types.
				get {
					const string __id = "elevation.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Stores a float such as 2.5f as is, a value the int-taking SetElevation cannot
				// pass.
				set {
					const string __id = "elevation.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='height']"
			[Register ("height")]
			public int Height {
				// Reads height as an int (I).
				get {
					const string __id = "height.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes height as given; negative values are not rejected on this side.
				set {
					const string __id = "height.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='iconColor']"
			[Register ("iconColor")]
			public int IconColor {
				// Reads iconColor as a signed int.
				get {
					const string __id = "iconColor.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes iconColor directly, bypassing both color setters.
				set {
					const string __id = "iconColor.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='iconDrawable']"
			[Register ("iconDrawable")]
			public global::Android.Graphics.Drawables.Drawable IconDrawable {
				// Wraps the iconDrawable field's object, or returns null for an empty field.
				get {
					const string __id = "iconDrawable.Landroid/graphics/drawable/Drawable;";

					try {
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes iconDrawable; null stores Java null, and the temporary local reference is
				// always deleted.
				set {
					const string __id = "iconDrawable.Landroid/graphics/drawable/Drawable;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='iconForm']"
			[Register ("iconForm")]
			public global::Telmelor.BalloonLib.IconForm IconForm {
				// Wraps the iconForm field as the C# IconForm peer class.
				get {
					const string __id = "iconForm.Lcom/telmelor/balloon/IconForm;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IconForm> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Replaces iconForm directly, skipping SetIconForm.
				set {
					const string __id = "iconForm.Lcom/telmelor/balloon/IconForm;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='iconSize']"
			[Register ("iconSize")]
			public int IconSize {
				// Reads iconSize as an int (I).
				get {
					const string __id = "iconSize.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes iconSize directly.
				set {
					const string __id = "iconSize.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='iconSpace']"
			[Register ("iconSpace")]
			public int IconSpace {
				// Reads iconSpace as an int (I).
				get {
					const string __id = "iconSpace.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes iconSpace directly.
				set {
					const string __id = "iconSpace.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='layout']"
			[Register ("layout")]
			public int Layout {
				// Reads the layout field as an int and returns it as is.
				get {
					const string __id = "layout.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes layout directly; SetLayout is the chained counterpart.
				set {
					const string __id = "layout.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='lifecycleOwner']"
			[Register ("lifecycleOwner")]
			public global::AndroidX.Lifecycle.ILifecycleOwner LifecycleOwner {
				// Wraps lifecycleOwner through the ILifecycleOwner interface; when the Java object
				// has no managed wrapper yet, the runtime builds an interface wrapper for it.
				get {
					const string __id = "lifecycleOwner.Landroidx/lifecycle/LifecycleOwner;";

					try {
						return global::Java.Lang.Object.GetObject<global::AndroidX.Lifecycle.ILifecycleOwner> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes lifecycleOwner; value must be backed by a Java object, since its Java
				// handle is what gets stored.
				set {
					const string __id = "lifecycleOwner.Landroidx/lifecycle/LifecycleOwner;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='onBalloonClickListener']"
			[Register ("onBalloonClickListener")]
			public global::Telmelor.BalloonLib.IOnBalloonClickListener OnBalloonClickListener {
				// Reads the onBalloonClickListener field of the builder, not the listener of any
				// built Balloon.
				get {
					const string __id = "onBalloonClickListener.Lcom/telmelor/balloon/OnBalloonClickListener;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonClickListener> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Stores a listener object in the builder field directly; null stores Java null.
				set {
					const string __id = "onBalloonClickListener.Lcom/telmelor/balloon/OnBalloonClickListener;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='onBalloonDismissListener']"
			[Register ("onBalloonDismissListener")]
			public global::Telmelor.BalloonLib.IOnBalloonDismissListener OnBalloonDismissListener {
				// Reads the builder's onBalloonDismissListener field.
				get {
					const string __id = "onBalloonDismissListener.Lcom/telmelor/balloon/OnBalloonDismissListener;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonDismissListener> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Stores a dismiss listener in the builder field directly.
				set {
					const string __id = "onBalloonDismissListener.Lcom/telmelor/balloon/OnBalloonDismissListener;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='onBalloonOutsideTouchListener']"
			[Register ("onBalloonOutsideTouchListener")]
			public global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener OnBalloonOutsideTouchListener {
				// Reads the builder's onBalloonOutsideTouchListener field.
				get {
					const string __id = "onBalloonOutsideTouchListener.Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Stores an outside-touch listener in the builder field directly.
				set {
					const string __id = "onBalloonOutsideTouchListener.Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='padding']"
			[Register ("padding")]
			public int Padding {
				// Reads the padding field as an int; it is a separate field from the four side
				// paddings below.
				get {
					const string __id = "padding.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes padding only; paddingBottom, paddingLeft, paddingRight and paddingTop are
				// left as they were on this side.
				set {
					const string __id = "padding.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='paddingBottom']"
			[Register ("paddingBottom")]
			public int PaddingBottom {
				// Reads paddingBottom as an int (I).
				get {
					const string __id = "paddingBottom.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes paddingBottom directly.
				set {
					const string __id = "paddingBottom.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='paddingLeft']"
			[Register ("paddingLeft")]
			public int PaddingLeft {
				// Reads paddingLeft as an int (I).
				get {
					const string __id = "paddingLeft.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes paddingLeft directly.
				set {
					const string __id = "paddingLeft.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='paddingRight']"
			[Register ("paddingRight")]
			public int PaddingRight {
				// Reads paddingRight as an int (I).
				get {
					const string __id = "paddingRight.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes paddingRight directly.
				set {
					const string __id = "paddingRight.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='paddingTop']"
			[Register ("paddingTop")]
			public int PaddingTop {
				// Reads paddingTop as an int (I).
				get {
					const string __id = "paddingTop.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes paddingTop directly.
				set {
					const string __id = "paddingTop.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='preferenceName']"
			[Register ("preferenceName")]
			public string PreferenceName {
				// Reads preferenceName, a java.lang.String field; JNIEnv.GetString copies it into
				// a C# string and releases the local reference, and a null field gives null.
				get {
					const string __id = "preferenceName.Ljava/lang/String;";

					try {
						return global::Android.Runtime.JNIEnv.GetString (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Stores a new Java string built from value; a null C# string becomes Java null.
				set {
					const string __id = "preferenceName.Ljava/lang/String;";

					// NewString creates a local reference to the new Java string, owned here and
					// deleted in the finally block once the field holds its own reference.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='showTimes']"
			[Register ("showTimes")]
			public int ShowTimes {
				// Reads showTimes as an int; the chained setter for it is named SetShowTime, in
				// the singular.
				get {
					const string __id = "showTimes.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes showTimes directly, with no check on zero or negative counts.
				set {
					const string __id = "showTimes.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='space']"
			[Register ("space")]
			public int Space {
				// Reads space as an int (I).
				get {
					const string __id = "space.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes space directly.
				set {
					const string __id = "space.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='text']"
			[Register ("text")]
			public string Text {
				// Reads the text field as a C# string copy; later changes to the Java field do not
				// change the returned string.
				get {
					const string __id = "text.Ljava/lang/String;";

					try {
						return global::Android.Runtime.JNIEnv.GetString (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes text as a new Java string; the field keeps its own reference after the
				// local one is deleted.
				set {
					const string __id = "text.Ljava/lang/String;";

					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='textColor']"
			[Register ("textColor")]
			public int TextColor {
				// Reads textColor as a signed int.
				get {
					const string __id = "textColor.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes textColor directly, bypassing both text color setters.
				set {
					const string __id = "textColor.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='textForm']"
			[Register ("textForm")]
			public global::Telmelor.BalloonLib.TextForm TextForm {
				// Wraps the textForm field as the C# TextForm peer class.
				get {
					const string __id = "textForm.Lcom/telmelor/balloon/TextForm;";

					try {
						return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.TextForm> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Replaces textForm directly.
				set {
					const string __id = "textForm.Lcom/telmelor/balloon/TextForm;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='textSize']"
			[Register ("textSize")]
			public float TextSize {
				// Reads textSize as a float (F).
				get {
					const string __id = "textSize.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Writes textSize unchanged.
				set {
					const string __id = "textSize.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='textTypeface']"
			[Register ("textTypeface")]
			public int TextTypeface {
				// Reads textTypeface, an int field kept apart from the Typeface object field
				// textTypefaceObject.
				get {
					const string __id = "textTypeface.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes the int textTypeface only; textTypefaceObject is not touched here.
				set {
					const string __id = "textTypeface.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='textTypefaceObject']"
			[Register ("textTypefaceObject")]
			public global::Android.Graphics.Typeface TextTypefaceObject {
				// Wraps textTypefaceObject as an Android Typeface, or returns null when the field
				// is empty.
				get {
					const string __id = "textTypefaceObject.Landroid/graphics/Typeface;";

					try {
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				// Writes textTypefaceObject only; the two SetTextTypeface overloads below share
				// one Java method name but carry different JNI signatures.
				set {
					const string __id = "textTypefaceObject.Landroid/graphics/Typeface;";

					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='width']"
			[Register ("width")]
			public int Width {
				// Reads width as an int (I).
				get {
					const string __id = "width.I";

					try {
						return _members.InstanceFields.GetInt32Value (__id, this);
					} finally {
					}
				}
				// Writes width directly, with no range check.
				set {
					const string __id = "width.I";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/field[@name='widthRatio']"
			[Register ("widthRatio")]
			public float WidthRatio {
				// Reads widthRatio as a float (F).
				get {
					const string __id = "widthRatio.F";

					try {
						return _members.InstanceFields.GetSingleValue (__id, this);
					} finally {
					}
				}
				// Writes widthRatio unchanged, so 0.8f stays 0.8f and 2f stays 2f on this side.
				set {
					const string __id = "widthRatio.F";

					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			/// <summary>
			/// Builder's own member table for the nested Java class
			/// com/telmelor/balloon/Balloon$Builder, where $ is the JVM form for a nested class.
			/// Because a nested declaration hides the outer one, every _members use inside Builder,
			/// including the field properties above this line, binds to this table and not to
			/// Balloon's.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon$Builder", typeof (Builder));

			/// <summary>
			/// Raw class handle for Balloon$Builder from Builder's table, distinct from
			/// Balloon.class_ref.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Hands the base class Builder's table, so inherited members look up ids in
			/// Balloon$Builder.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold class for Builder; paired with ThresholdType it marks Balloon$Builder and
			/// the managed Builder type as the pair this table describes.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Managed type paired with ThresholdClass, here Builder.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a Java builder handed back by Java, such as the return value of each chained
			/// setter, without running a Java constructor.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/constructor[@name='Balloon.Builder' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
			[Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe Builder (global::Android.Content.Context context)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passed IntPtr.Zero, so Handle is normally zero here; it is
				// non-zero only when a Java object was already attached to this wrapper, and then
				// the Java constructor is skipped so no second Java builder is made.
				if (Handle != IntPtr.Zero)
					return;

				// A constructor is identified by its JNI signature alone: one Context argument and
				// a void (V) return.
				const string __id = "(Landroid/content/Context;)V";
				try {
					// One stack slot, matching the single parameter in the signature; the buffer
					// lives only for this call.
					var __p = stackalloc JniArgumentValue [1];
					// A null context is sent as a zero handle, which Java sees as null; otherwise
					// the context is cast to Java.Lang.Object to reach its handle.
					__p [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					// Creation is split into start and finish so the new Java object can be bound
					// to this wrapper (next line) before construction is complete; the wrapper's
					// runtime type is passed so the table can choose how to construct it.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __p);
					// Hands the returned local reference to this wrapper, which keeps its own
					// lasting reference, so no separate delete is needed here.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// Completes construction with the same arguments; it comes after SetHandle
					// because it operates on this wrapper's handle.
					_members.InstanceMethods.FinishCreateInstance (__id, this, __p);
				} finally {
					// Keeps context reachable until the Java call has returned, since only its raw
					// handle was copied into the argument buffer and the garbage collector does
					// not track that copy.
					GC.KeepAlive (context);
				}
			}

			/// <summary>
			/// Calls Java build with no arguments and wraps the returned Balloon; if that Java
			/// object already has a managed wrapper, GetObject returns it. Nothing on this side
			/// clears or disposes the builder, so it can still be used after Build.
			/// </summary>
			[Register ("build", "()Lcom/telmelor/balloon/Balloon;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon Build ()
			{
				// The id joins the Java method name with its JNI signature: no arguments,
				// returning com/telmelor/balloon/Balloon.
				const string __id = "build.()Lcom/telmelor/balloon/Balloon;";
				try {
					// A null argument pointer matches the empty parameter list; the call is
					// nonvirtual, so the Balloon$Builder implementation of build runs even if a
					// Java subclass overrides it.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// TransferLocalRef hands the returned local reference to the wrapper, which
					// releases it; a null return from Java becomes null.
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Despite its Is prefix this is a chained setter and not a query: it passes a boolean
			/// (Z) and returns a Builder.
			/// </summary>
			[Register ("isRtlSupport", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder IsRtlSupport (bool value)
			{
				const string __id = "isRtlSupport.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					// The Builder is found from the returned Java reference, so when Java returns
					// this same builder the same C# object comes back, and chains like
					// SetText(...).SetAlpha(...) keep working on one instance.
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Unlike the Alpha property, which writes the field, this goes through the Java
			/// setAlpha method; a chain reads new
			/// Builder(context).SetAlpha(0.9f).SetText("Hi").Build().
			/// </summary>
			[Register ("setAlpha", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetAlpha (float value)
			{
				const string __id = "setAlpha.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					// The float goes into the argument slot without conversion, matching the F in
					// the signature.
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes an int (I) as the arrow color and returns the builder from Java.
			/// </summary>
			[Register ("setArrowColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowColor (int value)
			{
				const string __id = "setArrowColor.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Shares the (I) signature with SetArrowColor, so C# types cannot tell them apart:
			/// passing a color to this method, or a resource id to SetArrowColor, still builds and
			/// runs.
			/// </summary>
			[Register ("setArrowColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowColorResource (int value)
			{
				const string __id = "setArrowColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a drawable object; a null value is sent as Java null.
			/// </summary>
			[Register ("setArrowDrawable", "(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowDrawable (global::Android.Graphics.Drawables.Drawable value)
			{
				const string __id = "setArrowDrawable.(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the drawable's wrapper alive until Java returns, since only its raw
					// handle sits in the argument buffer.
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes a drawable resource id as a plain int; resolving it is left to Java.
			/// </summary>
			[Register ("setArrowDrawableResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowDrawableResource (int value)
			{
				const string __id = "setArrowDrawableResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes an ArrowOrientation peer object, or Java null for null, and keeps it alive
			/// across the call.
			/// </summary>
			[Register ("setArrowOrientation", "(Lcom/telmelor/balloon/ArrowOrientation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowOrientation (global::Telmelor.BalloonLib.ArrowOrientation value)
			{
				const string __id = "setArrowOrientation.(Lcom/telmelor/balloon/ArrowOrientation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes the arrow position as a float (F) with no range check on this side.
			/// </summary>
			[Register ("setArrowPosition", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowPosition (float value)
			{
				const string __id = "setArrowPosition.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the arrow size as an int (I).
			/// </summary>
			[Register ("setArrowSize", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowSize (int value)
			{
				const string __id = "setArrowSize.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the arrow visibility as a boolean (Z).
			/// </summary>
			[Register ("setArrowVisible", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetArrowVisible (bool value)
			{
				const string __id = "setArrowVisible.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the duration as a 64-bit long (J), so 3000L arrives unchanged with no
			/// narrowing to int.
			/// </summary>
			[Register ("setAutoDismissDuration", "(J)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetAutoDismissDuration (long value)
			{
				const string __id = "setAutoDismissDuration.(J)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a background color int (I) through the Java setter.
			/// </summary>
			[Register ("setBackgroundColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBackgroundColor (int value)
			{
				const string __id = "setBackgroundColor.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Resource variant of SetBackgroundColor with the same (I) signature; only the method
			/// name tells them apart.
			/// </summary>
			[Register ("setBackgroundColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBackgroundColorResource (int value)
			{
				const string __id = "setBackgroundColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a background drawable object, or Java null, keeping it alive until the call
			/// returns.
			/// </summary>
			[Register ("setBackgroundDrawable", "(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBackgroundDrawable (global::Android.Graphics.Drawables.Drawable value)
			{
				const string __id = "setBackgroundDrawable.(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes a background drawable resource id as a plain int.
			/// </summary>
			[Register ("setBackgroundDrawableResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBackgroundDrawableResource (int value)
			{
				const string __id = "setBackgroundDrawableResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a BalloonAnimation peer object; null is sent as Java null.
			/// </summary>
			[Register ("setBalloonAnimation", "(Lcom/telmelor/balloon/BalloonAnimation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBalloonAnimation (global::Telmelor.BalloonLib.BalloonAnimation value)
			{
				const string __id = "setBalloonAnimation.(Lcom/telmelor/balloon/BalloonAnimation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes an animation style int; it targets a different Java setter from
			/// SetBalloonAnimation.
			/// </summary>
			[Register ("setBalloonAnimationStyle", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetBalloonAnimationStyle (int value)
			{
				const string __id = "setBalloonAnimationStyle.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the corner radius as a float (F).
			/// </summary>
			[Register ("setCornerRadius", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetCornerRadius (float value)
			{
				const string __id = "setCornerRadius.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the dismiss-on-click flag as a boolean (Z).
			/// </summary>
			[Register ("setDismissWhenClicked", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetDismissWhenClicked (bool value)
			{
				const string __id = "setDismissWhenClicked.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the dismiss-when-shown-again flag as a boolean (Z).
			/// </summary>
			[Register ("setDismissWhenShowAgain", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetDismissWhenShowAgain (bool value)
			{
				const string __id = "setDismissWhenShowAgain.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the dismiss-on-outside-touch flag as a boolean (Z).
			/// </summary>
			[Register ("setDismissWhenTouchOutside", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetDismissWhenTouchOutside (bool value)
			{
				const string __id = "setDismissWhenTouchOutside.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Takes an int (I) although the elevation field is a float, so 2.5f can only be set
			/// through the Elevation property.
			/// </summary>
			[Register ("setElevation", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetElevation (int value)
			{
				const string __id = "setElevation.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the height as an int (I).
			/// </summary>
			[Register ("setHeight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetHeight (int value)
			{
				const string __id = "setHeight.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes an icon color int (I).
			/// </summary>
			[Register ("setIconColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconColor (int value)
			{
				const string __id = "setIconColor.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Resource variant of SetIconColor with the same (I) signature.
			/// </summary>
			[Register ("setIconColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconColorResource (int value)
			{
				const string __id = "setIconColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes an icon drawable object, or Java null, and keeps it alive across the call.
			/// </summary>
			[Register ("setIconDrawable", "(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconDrawable (global::Android.Graphics.Drawables.Drawable value)
			{
				const string __id = "setIconDrawable.(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes an icon drawable resource id as a plain int.
			/// </summary>
			[Register ("setIconDrawableResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconDrawableResource (int value)
			{
				const string __id = "setIconDrawableResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes an IconForm peer object, or Java null.
			/// </summary>
			[Register ("setIconForm", "(Lcom/telmelor/balloon/IconForm;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconForm (global::Telmelor.BalloonLib.IconForm value)
			{
				const string __id = "setIconForm.(Lcom/telmelor/balloon/IconForm;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes the icon size as an int (I).
			/// </summary>
			[Register ("setIconSize", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconSize (int value)
			{
				const string __id = "setIconSize.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the icon spacing as an int (I).
			/// </summary>
			[Register ("setIconSpace", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetIconSpace (int value)
			{
				const string __id = "setIconSpace.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the layout as an int; its parameter is named layout rather than value, but
			/// the call is built the same way.
			/// </summary>
			[Register ("setLayout", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetLayout (int layout)
			{
				const string __id = "setLayout.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (layout);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a lifecycle owner; the explicit cast to Java.Lang.Object throws
			/// InvalidCastException for any ILifecycleOwner implementation that is not a
			/// Java.Lang.Object.
			/// </summary>
			[Register ("setLifecycleOwner", "(Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetLifecycleOwner (global::AndroidX.Lifecycle.ILifecycleOwner value)
			{
				const string __id = "setLifecycleOwner.(Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Overload taking a Java listener object; a call with a literal null does not build
			/// because it also matches the Function1 overload below, so the argument needs a typed
			/// null.
			/// </summary>
			[Register ("setOnBalloonClickListener", "(Lcom/telmelor/balloon/OnBalloonClickListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonClickListener (global::Telmelor.BalloonLib.IOnBalloonClickListener value)
			{
				const string __id = "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Overload taking a Kotlin one-argument function object, sent by handle to the Java
			/// method with the Function1 signature.
			/// </summary>
			[Register ("setOnBalloonClickListener", "(Lkotlin/jvm/functions/Function1;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonClickListener (global::Kotlin.Jvm.Functions.IFunction1 unit)
			{
				const string __id = "setOnBalloonClickListener.(Lkotlin/jvm/functions/Function1;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (unit);
				}
			}

			/// <summary>
			/// Overload taking a Java dismiss listener object; a literal null matches the Function0
			/// overload too and does not build without a cast.
			/// </summary>
			[Register ("setOnBalloonDismissListener", "(Lcom/telmelor/balloon/OnBalloonDismissListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonDismissListener (global::Telmelor.BalloonLib.IOnBalloonDismissListener value)
			{
				const string __id = "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Overload taking a Kotlin function of no arguments (Function0).
			/// </summary>
			[Register ("setOnBalloonDismissListener", "(Lkotlin/jvm/functions/Function0;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonDismissListener (global::Kotlin.Jvm.Functions.IFunction0 unit)
			{
				const string __id = "setOnBalloonDismissListener.(Lkotlin/jvm/functions/Function0;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (unit);
				}
			}

			/// <summary>
			/// Overload taking a Java outside-touch listener object; a literal null also matches
			/// the Function2 overload.
			/// </summary>
			[Register ("setOnBalloonOutsideTouchListener", "(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonOutsideTouchListener (global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener value)
			{
				const string __id = "setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Overload taking a Kotlin function of two arguments (Function2).
			/// </summary>
			[Register ("setOnBalloonOutsideTouchListener", "(Lkotlin/jvm/functions/Function2;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetOnBalloonOutsideTouchListener (global::Kotlin.Jvm.Functions.IFunction2 unit)
			{
				const string __id = "setOnBalloonOutsideTouchListener.(Lkotlin/jvm/functions/Function2;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (unit);
				}
			}

			/// <summary>
			/// Passes a single padding int through the Java setter.
			/// </summary>
			[Register ("setPadding", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPadding (int value)
			{
				const string __id = "setPadding.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the bottom padding as an int (I).
			/// </summary>
			[Register ("setPaddingBottom", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPaddingBottom (int value)
			{
				const string __id = "setPaddingBottom.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the left padding as an int (I).
			/// </summary>
			[Register ("setPaddingLeft", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPaddingLeft (int value)
			{
				const string __id = "setPaddingLeft.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the right padding as an int (I).
			/// </summary>
			[Register ("setPaddingRight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPaddingRight (int value)
			{
				const string __id = "setPaddingRight.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the top padding as an int (I).
			/// </summary>
			[Register ("setPaddingTop", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPaddingTop (int value)
			{
				const string __id = "setPaddingTop.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a C# string by first copying it into a new Java string.
			/// </summary>
			[Register ("setPreferenceName", "(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetPreferenceName (string value)
			{
				const string __id = "setPreferenceName.(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;";
				// The Java string is created before the try block, so if NewString itself throws
				// there is no reference to clean up.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (native_value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Deletes the temporary Java string reference once the call has returned,
					// whether it succeeded or threw; anything Java kept holds its own reference.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Java method setShowTime, singular, while the field it is named for is showTimes;
			/// passes an int (I).
			/// </summary>
			[Register ("setShowTime", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetShowTime (int value)
			{
				const string __id = "setShowTime.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the spacing as an int (I).
			/// </summary>
			[Register ("setSpace", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetSpace (int value)
			{
				const string __id = "setSpace.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the text by copying it into a temporary Java string; a null C# string becomes
			/// Java null.
			/// </summary>
			[Register ("setText", "(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetText (string value)
			{
				const string __id = "setText.(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (native_value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the temporary Java string on every path out of the call.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Passes a text color int (I).
			/// </summary>
			[Register ("setTextColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextColor (int value)
			{
				const string __id = "setTextColor.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Resource variant of SetTextColor with the same (I) signature.
			/// </summary>
			[Register ("setTextColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextColorResource (int value)
			{
				const string __id = "setTextColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes a TextForm peer object, or Java null.
			/// </summary>
			[Register ("setTextForm", "(Lcom/telmelor/balloon/TextForm;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextForm (global::Telmelor.BalloonLib.TextForm value)
			{
				const string __id = "setTextForm.(Lcom/telmelor/balloon/TextForm;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Passes a text resource id as a plain int; it targets a different Java setter from
			/// SetText.
			/// </summary>
			[Register ("setTextResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextResource (int value)
			{
				const string __id = "setTextResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the text size as a float (F).
			/// </summary>
			[Register ("setTextSize", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextSize (float value)
			{
				const string __id = "setTextSize.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Typeface-object overload; a literal null binds here because the int overload cannot
			/// take null.
			/// </summary>
			[Register ("setTextTypeface", "(Landroid/graphics/Typeface;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextTypeface (global::Android.Graphics.Typeface value)
			{
				const string __id = "setTextTypeface.(Landroid/graphics/Typeface;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Int overload of SetTextTypeface, sent with the (I) signature to the same Java method
			/// name.
			/// </summary>
			[Register ("setTextTypeface", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetTextTypeface (int value)
			{
				const string __id = "setTextTypeface.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the width as an int (I).
			/// </summary>
			[Register ("setWidth", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetWidth (int value)
			{
				const string __id = "setWidth.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Passes the width ratio as a float (F), so 0.8f arrives as 0.8f.
			/// </summary>
			[Register ("setWidthRatio", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Telmelor.BalloonLib.Balloon.Builder SetWidthRatio (float value)
			{
				const string __id = "setWidthRatio.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Creates a Java Balloon directly from a Context and a Builder, as an alternative to
		/// Builder.Build.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Lcom/telmelor/balloon/Balloon$Builder;)V", "")]
		public unsafe Balloon (global::Android.Content.Context context, global::Telmelor.BalloonLib.Balloon.Builder builder)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips the Java constructor when a Java object is already attached to this wrapper,
			// so only one Java balloon is made.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of the two-argument constructor: Context, then Balloon$Builder, void
			// return.
			const string __id = "(Landroid/content/Context;Lcom/telmelor/balloon/Balloon$Builder;)V";
			try {
				// Two stack slots, one per constructor parameter, in signature order.
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// A null builder is sent as a zero handle, so Java receives null for it.
				__p [1] = new JniArgumentValue (builder == null ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
				// Start, bind and finish run in this order so the Java object is tied to this
				// wrapper before construction completes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __p);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __p);
			} finally {
				// Both arguments stay reachable until the constructor returns, because only their
				// raw handles were placed in the buffer.
				GC.KeepAlive (context);
				GC.KeepAlive (builder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getContentView' and count(parameter)=0]"
		public unsafe global::Android.Views.View ContentView {
			// Calls Java getContentView on every read and wraps the returned View; nothing is
			// cached on the C# side.
			[Register ("getContentView", "()Landroid/view/View;", "")]
			get {
				const string __id = "getContentView.()Landroid/view/View;";
				try {
					// No arguments, so the argument pointer is null.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='isShowing' and count(parameter)=0]"
		public unsafe bool IsShowing {
			// Asks Java on every read, so the value reflects the balloon's state at that moment.
			[Register ("isShowing", "()Z", "")]
			get {
				const string __id = "isShowing.()Z";
				try {
					// The boolean comes back by value, so there is no reference to wrap or
					// release.
					var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getMeasureHeight' and count(parameter)=0]"
		public unsafe int MeasureHeight {
			// Calls Java getMeasureHeight each time and returns its int unchanged.
			[Register ("getMeasureHeight", "()I", "")]
			get {
				const string __id = "getMeasureHeight.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getMeasureWidth' and count(parameter)=0]"
		public unsafe int MeasureWidth {
			// Calls Java getMeasureWidth each time and returns its int unchanged.
			[Register ("getMeasureWidth", "()I", "")]
			get {
				const string __id = "getMeasureWidth.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getOnBalloonClickListener' and count(parameter)=0]"
		public unsafe global::Telmelor.BalloonLib.IOnBalloonClickListener OnBalloonClickListener {
			// Reads the current Java listener through getOnBalloonClickListener and wraps it, or
			// returns null when none is set.
			[Register ("getOnBalloonClickListener", "()Lcom/telmelor/balloon/OnBalloonClickListener;", "")]
			get {
				const string __id = "getOnBalloonClickListener.()Lcom/telmelor/balloon/OnBalloonClickListener;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonClickListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Sets the listener through the Java setter; the C# event BalloonClick assigns this
			// property too, so a direct set and the event overwrite each other's listener.
			[Register ("setOnBalloonClickListener", "(Lcom/telmelor/balloon/OnBalloonClickListener;)V", "")]
			set {
				const string __id = "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;)V";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					// A void call: there is no return to wrap, and value is kept alive until it
					// returns.
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getOnBalloonDismissListener' and count(parameter)=0]"
		public unsafe global::Telmelor.BalloonLib.IOnBalloonDismissListener OnBalloonDismissListener {
			// Reads the current dismiss listener from Java, or null when none is set.
			[Register ("getOnBalloonDismissListener", "()Lcom/telmelor/balloon/OnBalloonDismissListener;", "")]
			get {
				const string __id = "getOnBalloonDismissListener.()Lcom/telmelor/balloon/OnBalloonDismissListener;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonDismissListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Sets the dismiss listener through Java; BalloonDismiss also writes this property.
			[Register ("setOnBalloonDismissListener", "(Lcom/telmelor/balloon/OnBalloonDismissListener;)V", "")]
			set {
				const string __id = "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;)V";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
					// The return inside try still runs the finally block, so value is kept alive
					// through the call.
					return;
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='getOnBalloonOutsideTouchListener' and count(parameter)=0]"
		public unsafe global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener OnBalloonOutsideTouchListener {
			// Reads the current outside-touch listener from Java, or null when none is set.
			[Register ("getOnBalloonOutsideTouchListener", "()Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;", "")]
			get {
				const string __id = "getOnBalloonOutsideTouchListener.()Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Sets the outside-touch listener through Java; BalloonOutsideTouch also writes this
			// property.
			[Register ("setOnBalloonOutsideTouchListener", "(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)V", "")]
			set {
				const string __id = "setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)V";
				try {
					var __p = stackalloc JniArgumentValue [1];
					__p [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
					// As above, the finally block runs after this return.
					return;
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='dismiss' and count(parameter)=0]"
		[Register ("dismiss", "()V", "")]
		public unsafe void Dismiss ()
		{
			// Calls Java dismiss with no arguments; any effect on IsShowing is decided by the Java
			// code.
			const string __id = "dismiss.()V";
			try {
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='dismissWithDelay' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("dismissWithDelay", "(J)V", "")]
		public unsafe void DismissWithDelay (long delay)
		{
			// Passes the delay as a 64-bit long (J), so large values arrive without narrowing.
			const string __id = "dismissWithDelay.(J)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (delay);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='onDestroy' and count(parameter)=0]"
		[Register ("onDestroy", "()V", "")]
		public unsafe void OnDestroy ()
		{
			// Calls Java onDestroy directly; Balloon implements ILifecycleObserver, and this
			// method is also reachable from C# by hand.
			const string __id = "onDestroy.()V";
			try {
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShow' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShow", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShow (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShow on this balloon, passing another balloon and an anchor view, and
			// wraps the Balloon that Java returns; either argument may be null and is then sent as
			// Java null.
			const string __id = "relayShow.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// Nonvirtual object call: the Balloon implementation runs and the result comes
				// back as a local reference.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShow' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShow", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShow (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Same as the two-argument RelayShow, with the x and y offsets passed as two ints (II)
			// after the anchor.
			const string __id = "relayShow.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignBottom' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignBottom (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShowAlignBottom with a balloon and an anchor and wraps the Balloon that
			// Java returns.
			const string __id = "relayShowAlignBottom.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignBottom' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignBottom (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of RelayShowAlignBottom; four stack slots for balloon, anchor, xOff and
			// yOff in signature order.
			const string __id = "relayShowAlignBottom.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignLeft' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignLeft", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignLeft (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShowAlignLeft with a balloon and an anchor and wraps the returned
			// Balloon.
			const string __id = "relayShowAlignLeft.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignLeft' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignLeft", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignLeft (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of RelayShowAlignLeft, with xOff and yOff as ints.
			const string __id = "relayShowAlignLeft.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignRight' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignRight", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignRight (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShowAlignRight with a balloon and an anchor and wraps the returned
			// Balloon.
			const string __id = "relayShowAlignRight.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignRight' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignRight", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignRight (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of RelayShowAlignRight, with xOff and yOff as ints.
			const string __id = "relayShowAlignRight.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignTop' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignTop (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShowAlignTop with a balloon and an anchor and wraps the returned Balloon.
			const string __id = "relayShowAlignTop.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignTop' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAlignTop (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of RelayShowAlignTop, with xOff and yOff as ints.
			const string __id = "relayShowAlignTop.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAsDropDown' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAsDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAsDropDown (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor)
		{
			// Calls relayShowAsDropDown with a balloon and an anchor and wraps the returned
			// Balloon.
			const string __id = "relayShowAsDropDown.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [2];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAsDropDown' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAsDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Telmelor.BalloonLib.Balloon RelayShowAsDropDown (global::Telmelor.BalloonLib.Balloon balloon, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of RelayShowAsDropDown, with xOff and yOff as ints.
			const string __id = "relayShowAsDropDown.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __p = stackalloc JniArgumentValue [4];
				__p [0] = new JniArgumentValue (balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__p [1] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [2] = new JniArgumentValue (xOff);
				__p [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __p);
				return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (balloon);
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonClickListener' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.functions.Function1']]"
		[Register ("setOnBalloonClickListener", "(Lkotlin/jvm/functions/Function1;)V", "")]
		public unsafe void SetOnBalloonClickListener (global::Kotlin.Jvm.Functions.IFunction1 unit)
		{
			// Kotlin Function1 overload on the built balloon; unlike the Builder method of the
			// same name it returns nothing.
			const string __id = "setOnBalloonClickListener.(Lkotlin/jvm/functions/Function1;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (unit);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonDismissListener' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.functions.Function0']]"
		[Register ("setOnBalloonDismissListener", "(Lkotlin/jvm/functions/Function0;)V", "")]
		public unsafe void SetOnBalloonDismissListener (global::Kotlin.Jvm.Functions.IFunction0 unit)
		{
			// Kotlin Function0 overload for the dismiss listener; void, so it cannot be chained.
			const string __id = "setOnBalloonDismissListener.(Lkotlin/jvm/functions/Function0;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (unit);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonOutsideTouchListener' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.functions.Function2']]"
		[Register ("setOnBalloonOutsideTouchListener", "(Lkotlin/jvm/functions/Function2;)V", "")]
		public unsafe void SetOnBalloonOutsideTouchListener (global::Kotlin.Jvm.Functions.IFunction2 unit)
		{
			// Kotlin Function2 overload for the outside-touch listener; void, so it cannot be
			// chained.
			const string __id = "setOnBalloonOutsideTouchListener.(Lkotlin/jvm/functions/Function2;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (unit == null ? IntPtr.Zero : ((global::Java.Lang.Object) unit).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (unit);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='show' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("show", "(Landroid/view/View;)V", "")]
		public unsafe void Show (global::Android.Views.View anchor)
		{
			// Passes the anchor view to Java show; a null anchor is sent as Java null.
			const string __id = "show.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='show' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("show", "(Landroid/view/View;II)V", "")]
		public unsafe void Show (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Three slots: the anchor, then the x and y offsets as ints, in signature order.
			const string __id = "show.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignBottom' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("showAlignBottom", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignBottom (global::Android.Views.View anchor)
		{
			// Passes the anchor to showAlignBottom.
			const string __id = "showAlignBottom.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignBottom' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("showAlignBottom", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignBottom (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of ShowAlignBottom: the anchor plus two ints.
			const string __id = "showAlignBottom.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignLeft' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("showAlignLeft", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignLeft (global::Android.Views.View anchor)
		{
			// Passes the anchor to showAlignLeft.
			const string __id = "showAlignLeft.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignLeft' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("showAlignLeft", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignLeft (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of ShowAlignLeft: the anchor plus two ints.
			const string __id = "showAlignLeft.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignRight' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("showAlignRight", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignRight (global::Android.Views.View anchor)
		{
			// Passes the anchor to showAlignRight.
			const string __id = "showAlignRight.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignRight' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("showAlignRight", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignRight (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of ShowAlignRight: the anchor plus two ints.
			const string __id = "showAlignRight.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignTop' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("showAlignTop", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignTop (global::Android.Views.View anchor)
		{
			// Passes the anchor to showAlignTop.
			const string __id = "showAlignTop.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignTop' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("showAlignTop", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignTop (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of ShowAlignTop: the anchor plus two ints.
			const string __id = "showAlignTop.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAsDropDown' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("showAsDropDown", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAsDropDown (global::Android.Views.View anchor)
		{
			// Passes the anchor to showAsDropDown.
			const string __id = "showAsDropDown.(Landroid/view/View;)V";
			try {
				var __p = stackalloc JniArgumentValue [1];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAsDropDown' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("showAsDropDown", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAsDropDown (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// Offset form of ShowAsDropDown: the anchor plus two ints.
			const string __id = "showAsDropDown.(Landroid/view/View;II)V";
			try {
				var __p = stackalloc JniArgumentValue [3];
				__p [0] = new JniArgumentValue (anchor == null ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__p [1] = new JniArgumentValue (xOff);
				__p [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __p);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		/// <summary>
		/// Holds the click listener implementor shared by all BalloonClick handlers; the reference
		/// is weak, so this wrapper does not by itself keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor___SetOnBalloonClickListener;

		/// <summary>
		/// C# event over the Java click listener: the first handler creates one implementor and
		/// installs it through OnBalloonClickListener, and later handlers are added to that same
		/// implementor.
		/// </summary>
		public event EventHandler<BalloonClickEventArgs> BalloonClick {
			// Adding reuses the implementor from the weak reference while it is still alive;
			// otherwise a new one is built by the creator method, assigned to the listener
			// property and stored weakly.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Telmelor.BalloonLib.IOnBalloonClickListener, global::Telmelor.BalloonLib.IOnBalloonClickListenerImplementor> (
						ref weak_implementor___SetOnBalloonClickListener,
						__CreateIOnBalloonClickListenerImplementor,
						__v => OnBalloonClickListener = __v,
						__h => __h.Handler += value);
			}
			// Removing takes the handler off the implementor; once __IsEmpty reports no handlers
			// left, the Java listener is set to null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Telmelor.BalloonLib.IOnBalloonClickListener, global::Telmelor.BalloonLib.IOnBalloonClickListenerImplementor> (
						ref weak_implementor___SetOnBalloonClickListener,
						global::Telmelor.BalloonLib.IOnBalloonClickListenerImplementor.__IsEmpty,
						__v => OnBalloonClickListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the click implementor bound to this balloon; EventHelper calls it only when no
		/// live implementor is found.
		/// </summary>
		global::Telmelor.BalloonLib.IOnBalloonClickListenerImplementor __CreateIOnBalloonClickListenerImplementor ()
		{
			return new global::Telmelor.BalloonLib.IOnBalloonClickListenerImplementor (this);
		}

		/// <summary>
		/// Weak slot for the dismiss listener implementor shared by all BalloonDismiss handlers.
		/// </summary>
		WeakReference weak_implementor___SetOnBalloonDismissListener;

		/// <summary>
		/// Plain EventHandler event over the Java dismiss listener, managed the same way as
		/// BalloonClick.
		/// </summary>
		public event EventHandler BalloonDismiss {
			// The first handler installs a new implementor through OnBalloonDismissListener, which
			// replaces any dismiss listener set earlier through that property.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Telmelor.BalloonLib.IOnBalloonDismissListener, global::Telmelor.BalloonLib.IOnBalloonDismissListenerImplementor> (
						ref weak_implementor___SetOnBalloonDismissListener,
						__CreateIOnBalloonDismissListenerImplementor,
						__v => OnBalloonDismissListener = __v,
						__h => __h.Handler += value);
			}
			// When the last handler is removed, the Java dismiss listener is cleared to null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Telmelor.BalloonLib.IOnBalloonDismissListener, global::Telmelor.BalloonLib.IOnBalloonDismissListenerImplementor> (
						ref weak_implementor___SetOnBalloonDismissListener,
						global::Telmelor.BalloonLib.IOnBalloonDismissListenerImplementor.__IsEmpty,
						__v => OnBalloonDismissListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the dismiss implementor bound to this balloon on demand.
		/// </summary>
		global::Telmelor.BalloonLib.IOnBalloonDismissListenerImplementor __CreateIOnBalloonDismissListenerImplementor ()
		{
			return new global::Telmelor.BalloonLib.IOnBalloonDismissListenerImplementor (this);
		}

		/// <summary>
		/// Weak slot for the outside-touch implementor shared by all BalloonOutsideTouch handlers.
		/// </summary>
		WeakReference weak_implementor___SetOnBalloonOutsideTouchListener;

		/// <summary>
		/// Event over the Java outside-touch listener, with its own event-args type, managed the
		/// same way as BalloonClick.
		/// </summary>
		public event EventHandler<BalloonOutsideTouchEventArgs> BalloonOutsideTouch {
			// The first handler installs an implementor through OnBalloonOutsideTouchListener,
			// replacing any listener that property held.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener, global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerImplementor> (
						ref weak_implementor___SetOnBalloonOutsideTouchListener,
						__CreateIOnBalloonOutsideTouchListenerImplementor,
						__v => OnBalloonOutsideTouchListener = __v,
						__h => __h.Handler += value);
			}
			// Removing the last handler sets the Java outside-touch listener to null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListener, global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerImplementor> (
						ref weak_implementor___SetOnBalloonOutsideTouchListener,
						global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerImplementor.__IsEmpty,
						__v => OnBalloonOutsideTouchListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the outside-touch implementor bound to this balloon on demand.
		/// </summary>
		global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerImplementor __CreateIOnBalloonOutsideTouchListenerImplementor ()
		{
			return new global::Telmelor.BalloonLib.IOnBalloonOutsideTouchListenerImplementor (this);
		}

		/// <summary>
		/// Binds the abstract nested Java class Balloon$Factory; no Java wrapper class is generated
		/// for it because the Java class already exists.
		/// </summary>
		[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon$Factory", DoNotGenerateAcw=true)]
		public abstract class Factory : global::Java.Lang.Object {
			/// <summary>
			/// Factory's own member table for Balloon$Factory, used by its constructor and
			/// plumbing.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon$Factory", typeof (Factory));

			/// <summary>
			/// Raw class handle for Balloon$Factory.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Gives the base class Factory's table for id lookups.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold class for Factory, marking Balloon$Factory as the class this table
			/// describes.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Managed type paired with ThresholdClass; for a C# subclass the instance's type
			/// differs from this value.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Protected so that FactoryInvoker and C# subclasses can wrap an existing Java factory
			/// handle.
			/// </summary>
			protected Factory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Factory']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='androidx.lifecycle.LifecycleOwner']]"
			[Register ("create", "(Landroid/content/Context;Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon;", "GetCreate_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_Handler")]
			public abstract global::Telmelor.BalloonLib.Balloon Create (global::Android.Content.Context context, global::AndroidX.Lifecycle.ILifecycleOwner lifecycle);

			/// <summary>
			/// Cached delegate for Java calls into create; it stays null until Java first asks for
			/// the handler.
			/// </summary>
			static Delegate cb_create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_;
#pragma warning disable 0169
			/// <summary>
			/// Connector named in Create's Register attribute: the runtime finds it by that name
			/// when binding the Java method to managed code, which is why warning 0169 is silenced
			/// around it.
			/// </summary>
			static Delegate GetCreate_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_Handler ()
			{
				// Builds the wrapped delegate once and reuses it on later requests; the function
				// type lists the JNI environment, the Java this, the two arguments and the
				// returned handle.
				if (cb_create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_ == null)
					cb_create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_);
				return cb_create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_;
			}

			/// <summary>
			/// Entry point for Java calls to create on a C# subclass: it maps raw handles to
			/// managed objects, calls the overridden Create and returns a JNI handle.
			/// </summary>
			static IntPtr n_Create_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_lifecycle)
			{
				// DoNotTransfer because the JNI caller owns these references; the wrapper must not
				// release them.
				global::Telmelor.BalloonLib.Balloon.Factory __this = global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon.Factory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Content.Context context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
				// The lifecycle owner is resolved through its interface, so a Java object without
				// a managed wrapper gets an interface wrapper.
				global::AndroidX.Lifecycle.ILifecycleOwner lifecycle = global::Java.Lang.Object.GetObject<global::AndroidX.Lifecycle.ILifecycleOwner> (native_lifecycle, JniHandleOwnership.DoNotTransfer);
				// The returned Balloon becomes a new local reference that Java receives as the
				// result of create.
				return JNIEnv.ToLocalJniHandle (__this.Create (context, lifecycle));
			}
#pragma warning restore 0169

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Factory']/constructor[@name='Balloon.Factory' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Factory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips Java construction when a Java object is already attached to this wrapper.
				if (Handle != IntPtr.Zero)
					return;

				// Signature of the no-argument constructor: no parameters, void return.
				const string __id = "()V";
				try {
					// No arguments, so no buffer is allocated and null is passed.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
					// Binds the new Java object to this wrapper before FinishCreateInstance runs.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, null);
				} finally {
				}
			}
		}

		/// <summary>
		/// Concrete wrapper used when Java hands C# a Balloon$Factory that has no C# subclass, so
		/// the abstract Create still has a body to call.
		/// </summary>
		[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon$Factory", DoNotGenerateAcw=true)]
		internal class FactoryInvoker : global::Telmelor.BalloonLib.Balloon.Factory {
			/// <summary>
			/// Wraps an existing Java factory handle; there is no Java constructor call here.
			/// </summary>
			public FactoryInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			/// <summary>
			/// Separate table keyed to FactoryInvoker, so Create's lookups are recorded under the
			/// invoker type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon$Factory", typeof (FactoryInvoker));
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports FactoryInvoker as the managed threshold type for this table.
			/// </summary>
			protected override Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Factory']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='androidx.lifecycle.LifecycleOwner']]"
			[Register ("create", "(Landroid/content/Context;Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon;", "GetCreate_Landroid_content_Context_Landroidx_lifecycle_LifecycleOwner_Handler")]
			public override unsafe global::Telmelor.BalloonLib.Balloon Create (global::Android.Content.Context context, global::AndroidX.Lifecycle.ILifecycleOwner lifecycle)
			{
				const string __id = "create.(Landroid/content/Context;Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon;";
				try {
					var __p = stackalloc JniArgumentValue [2];
					__p [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
					__p [1] = new JniArgumentValue (lifecycle == null ? IntPtr.Zero : ((global::Java.Lang.Object) lifecycle).Handle);
					// Abstract call: the Java object's own override of create runs, not a fixed
					// implementation.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __p);
					return global::Java.Lang.Object.GetObject<global::Telmelor.BalloonLib.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Both arguments stay reachable until Java returns, since only their raw
					// handles are in the buffer.
					GC.KeepAlive (context);
					GC.KeepAlive (lifecycle);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.WhenMappings']"
		[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon$WhenMappings", DoNotGenerateAcw=true)]
		public sealed class WhenMappings : global::Java.Lang.Object {
			/// <summary>
			/// Member table for Balloon$WhenMappings; this binding exposes no fields or methods of
			/// that class, only the peer plumbing.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon$WhenMappings", typeof (WhenMappings));

			/// <summary>
			/// Raw class handle for Balloon$WhenMappings.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Gives the base class WhenMappings' table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold class for WhenMappings.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Managed type paired with ThresholdClass, here WhenMappings.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java WhenMappings reference; C# code has no public way to create
			/// one.
			/// </summary>
			internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
