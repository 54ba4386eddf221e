/*
 * Mirrors the Java class com/telmelor/balloon/DefinitionKt with four constants copied from its
 * static fields and a static call to unaryMinus. The constants are C# const values, so they are
 * compiled into every calling assembly and never read the Java fields at run time. A change on the
 * Java side reaches C# callers only after this class is rebuilt and they are recompiled.
 * NoIntValue is -2147483648, which equals int.MinValue.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Telmelor.BalloonLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/DefinitionKt", DoNotGenerateAcw=true)]
	public sealed class DefinitionKt : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']/field[@name='LTR']"
		[Register ("LTR")]
		public const int Ltr = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']/field[@name='NO_Float_VALUE']"
		[Register ("NO_Float_VALUE")]
		public const float NoFloatValue = (float) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']/field[@name='NO_INT_VALUE']"
		[Register ("NO_INT_VALUE")]
		public const int NoIntValue = (int) -2147483648;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']/field[@name='NO_LONG_VALUE']"
		[Register ("NO_LONG_VALUE")]
		public const long NoLongValue = (long) -1;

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
		/// Looked up by JNI class name for unaryMinus; the constants above do not use it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/DefinitionKt", typeof (DefinitionKt));

		internal DefinitionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='DefinitionKt']/method[@name='unaryMinus' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("unaryMinus", "(IZ)I", "")]
		public static unsafe int UnaryMinus (int obj, bool predicate)
		{
			const string __id = "unaryMinus.(IZ)I";
			// With only value arguments there is nothing to keep alive, so the finally block stays
			// empty.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (obj);
				// The bool becomes a JNI boolean in the second slot.
				__args [1] = new JniArgumentValue (predicate);
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
			}
		}

	}
}
