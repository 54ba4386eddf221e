// Stand-in for Xamarin.Kotlin.StdLib: the Kotlin interfaces that the Balloon binding (TelmelorBalloonLib) names in
// its signatures (lazy values, function objects, class references). Nothing calls their members.
using Android.Runtime;
using Java.Interop;

namespace Kotlin
{
    /// <summary>
    /// A value computed on first use (kotlin.Lazy).
    /// </summary>
    public partial interface ILazy : IJavaObject, IJavaPeerable
    {
        /// <summary>
        /// Whether the value has been computed.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// The value (computed on first read).
        /// </summary>
        Java.Lang.Object Value { get; }
    }
}

namespace Kotlin.Jvm.Functions
{
    /// <summary>
    /// A function of no arguments (kotlin.jvm.functions.Function0).
    /// </summary>
    public partial interface IFunction0 : IJavaObject, IJavaPeerable
    {
    }

    /// <summary>
    /// A function of one argument (kotlin.jvm.functions.Function1).
    /// </summary>
    public partial interface IFunction1 : IJavaObject, IJavaPeerable
    {
    }

    /// <summary>
    /// A function of two arguments (kotlin.jvm.functions.Function2).
    /// </summary>
    public partial interface IFunction2 : IJavaObject, IJavaPeerable
    {
    }
}

namespace Kotlin.Reflect
{
    /// <summary>
    /// A Kotlin class reference (kotlin.reflect.KClass).
    /// </summary>
    public partial interface IKClass : IJavaObject, IJavaPeerable
    {
    }
}
