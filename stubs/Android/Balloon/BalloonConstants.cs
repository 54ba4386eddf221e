// Stand-in for the Java library behind TelmelorBalloonLib (com.telmelor.balloon, a tooltip "balloon"): the enum
// classes ArrowOrientation and BalloonAnimation, with the constants the app reads.
namespace Android.StandIn.Balloon
{
    /// <summary>
    /// A constant of a Java enum.
    /// </summary>
    public sealed class BalloonEnumConstant : JavaObject
    {
        private readonly string className;

        /// <summary>
        /// The constant <paramref name="name"/> of the enum class <paramref name="className"/>.
        /// </summary>
        public BalloonEnumConstant(string className, string name)
        {
            this.className = className;
            Name = name;
        }

        /// <summary>
        /// The JNI name of the enum class.
        /// </summary>
        public override string JavaClassName
        {
            get { return className; }
        }

        /// <summary>
        /// The constant's name, e.g. "TOP".
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The constant's name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The Java enum com/telmelor/balloon/ArrowOrientation: which side of the balloon the arrow is on.
    /// </summary>
    public sealed class ArrowOrientationClass : JavaClass
    {
        private readonly BalloonEnumConstant top;

        /// <summary>
        /// The class.
        /// </summary>
        public ArrowOrientationClass()
            : base("com/telmelor/balloon/ArrowOrientation")
        {
            top = new BalloonEnumConstant(Name, "TOP");
        }

        /// <summary>
        /// The constants.
        /// </summary>
        public override object GetStaticField(string id)
        {
            return id == "TOP.Lcom/telmelor/balloon/ArrowOrientation;" ? top : base.GetStaticField(id);
        }
    }

    /// <summary>
    /// The Java enum com/telmelor/balloon/BalloonAnimation: how the balloon appears.
    /// </summary>
    public sealed class BalloonAnimationClass : JavaClass
    {
        private readonly BalloonEnumConstant fade;

        /// <summary>
        /// The class.
        /// </summary>
        public BalloonAnimationClass()
            : base("com/telmelor/balloon/BalloonAnimation")
        {
            fade = new BalloonEnumConstant(Name, "FADE");
        }

        /// <summary>
        /// The constants.
        /// </summary>
        public override object GetStaticField(string id)
        {
            return id == "FADE.Lcom/telmelor/balloon/BalloonAnimation;" ? fade : base.GetStaticField(id);
        }
    }
}
