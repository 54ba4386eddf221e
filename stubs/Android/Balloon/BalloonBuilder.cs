// Stand-in for the Java library behind TelmelorBalloonLib (com.telmelor.balloon, a tooltip "balloon"): its
// Balloon.Builder class. The builder keeps every value given to it in its Java fields (by field
// name); the binding reaches it through JNI (Android.StandIn.JavaVM).
using System.Collections.Generic;

namespace Android.StandIn.Balloon
{
    /// <summary>
    /// The Java class com/telmelor/balloon/Balloon$Builder.
    /// </summary>
    public sealed class BalloonBuilderClass : JavaClass
    {
        /// <summary>
        /// The class.
        /// </summary>
        public BalloonBuilderClass()
            : base(BalloonBuilder.ClassName)
        {
        }

        /// <summary>
        /// new Balloon.Builder(Context).
        /// </summary>
        public override object NewObject(string signature, object[] args)
        {
            switch (signature)
            {
                case "(Landroid/content/Context;)V":
                    return new BalloonBuilder((Android.Content.Context)args[0]);
                default:
                    return base.NewObject(signature, args);
            }
        }
    }

    /// <summary>
    /// A Balloon.Builder: the values a balloon is built from.
    /// </summary>
    public sealed class BalloonBuilder : JavaObject
    {
        /// <summary>
        /// The JNI name of the class.
        /// </summary>
        public const string ClassName = "com/telmelor/balloon/Balloon$Builder";

        private const string ReturnsBuilder = ")Lcom/telmelor/balloon/Balloon$Builder;";

        /// <summary>
        /// Setters that store their argument in the field of the same name ("setTextColor" →
        /// "textColor") and return the builder.
        /// </summary>
        private static readonly HashSet<string> plainSetters = new HashSet<string>
        {
            "setAlpha.(F", "setArrowColor.(I", "setArrowDrawable.(Landroid/graphics/drawable/Drawable;",
            "setArrowOrientation.(Lcom/telmelor/balloon/ArrowOrientation;", "setArrowPosition.(F", "setArrowSize.(I",
            "setArrowVisible.(Z", "setAutoDismissDuration.(J", "setBackgroundColor.(I",
            "setBackgroundDrawable.(Landroid/graphics/drawable/Drawable;",
            "setBalloonAnimation.(Lcom/telmelor/balloon/BalloonAnimation;", "setBalloonAnimationStyle.(I",
            "setCornerRadius.(F", "setDismissWhenClicked.(Z", "setDismissWhenShowAgain.(Z", "setDismissWhenTouchOutside.(Z",
            "setHeight.(I", "setIconColor.(I", "setIconDrawable.(Landroid/graphics/drawable/Drawable;",
            "setIconForm.(Lcom/telmelor/balloon/IconForm;", "setIconSize.(I", "setIconSpace.(I", "setLayout.(I",
            "setLifecycleOwner.(Landroidx/lifecycle/LifecycleOwner;",
            "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;",
            "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;",
            "setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;",
            "setPadding.(I", "setPaddingBottom.(I", "setPaddingLeft.(I", "setPaddingRight.(I", "setPaddingTop.(I",
            "setPreferenceName.(Ljava/lang/String;", "setSpace.(I", "setText.(Ljava/lang/String;", "setTextColor.(I",
            "setTextForm.(Lcom/telmelor/balloon/TextForm;", "setTextSize.(F", "setTextTypeface.(I", "setWidth.(I",
            "setWidthRatio.(F",
        };

        /// <summary>
        /// A builder for balloons shown in <paramref name="context"/>.
        /// </summary>
        public BalloonBuilder(Android.Content.Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The JNI name of the class.
        /// </summary>
        public override string JavaClassName
        {
            get { return ClassName; }
        }

        /// <summary>
        /// The context given to the constructor.
        /// </summary>
        public Android.Content.Context Context { get; }

        /// <summary>
        /// The Java fields set so far, by name (boxed primitives, strings or Java objects).
        /// </summary>
        public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

        /// <summary>
        /// The value of the field <paramref name="name"/>, or <paramref name="fallback"/> when unset.
        /// </summary>
        public T Get<T>(string name, T fallback = default(T))
        {
            return Fields.TryGetValue(name, out var value) && value is T typed ? typed : fallback;
        }

        /// <summary>
        /// build() and the setters.
        /// </summary>
        public override object Invoke(string id, object[] args)
        {
            if (id == "build.()Lcom/telmelor/balloon/Balloon;")
            {
                return new JavaBalloon(Context, this);
            }

            if (id == "setTextTypeface.(Landroid/graphics/Typeface;" + ReturnsBuilder)
            {
                Fields["textTypefaceObject"] = args[0];
                return this;
            }

            if (id.EndsWith(ReturnsBuilder) && plainSetters.Contains(id.Substring(0, id.Length - ReturnsBuilder.Length)))
            {
                var name = id.Substring(3, id.IndexOf('.') - 3);
                Fields[char.ToLowerInvariant(name[0]) + name.Substring(1)] = args[0];
                return this;
            }

            return base.Invoke(id, args);
        }

        /// <summary>
        /// Reads a Java field; an unset field has Java's default value.
        /// </summary>
        public override object GetField(string id)
        {
            var name = id.Substring(0, id.IndexOf('.'));
            return Fields.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>
        /// Writes a Java field.
        /// </summary>
        public override void SetField(string id, object value)
        {
            Fields[id.Substring(0, id.IndexOf('.'))] = value;
        }
    }
}
