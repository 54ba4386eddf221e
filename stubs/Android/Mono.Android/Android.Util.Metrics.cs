// Stand-in for Mono.Android's Android.Util display types: DisplayMetrics (a fixed phone screen),
// TypedValue.ApplyDimension with ComplexUnitType, and IAttributeSet (layout XML attributes).
namespace Android.Util
{
    /// <summary>
    /// The screen's size and density.
    /// </summary>
    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// The stand-in phone's screen: 1080×1920 pixels at 420 dpi (density 2.625).
        /// </summary>
        public static DisplayMetrics Screen { get; } = new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Density = 2.625f,
            ScaledDensity = 2.625f,
            DensityDpi = 420,
            Xdpi = 420f,
            Ydpi = 420f,
        };

        /// <summary>
        /// Creates empty metrics.
        /// </summary>
        public DisplayMetrics()
        {
        }

        /// <summary>The width in pixels.</summary>
        public int WidthPixels { get; set; }

        /// <summary>The height in pixels.</summary>
        public int HeightPixels { get; set; }

        /// <summary>Pixels per dip.</summary>
        public float Density { get; set; }

        /// <summary>Pixels per sp (density times font scale).</summary>
        public float ScaledDensity { get; set; }

        /// <summary>Dots per inch.</summary>
        public int DensityDpi { get; set; }

        /// <summary>Horizontal dots per inch.</summary>
        public float Xdpi { get; set; }

        /// <summary>Vertical dots per inch.</summary>
        public float Ydpi { get; set; }
    }

    /// <summary>
    /// Units of dimensions.
    /// </summary>
    public enum ComplexUnitType
    {
        /// <summary>Pixels.</summary>
        Px = 0,
        /// <summary>Density-independent pixels.</summary>
        Dip = 1,
        /// <summary>Scaled pixels (text).</summary>
        Sp = 2,
        /// <summary>Points.</summary>
        Pt = 3,
        /// <summary>Inches.</summary>
        In = 4,
        /// <summary>Millimetres.</summary>
        Mm = 5,
    }

    /// <summary>
    /// Resource values and unit conversion.
    /// </summary>
    public partial class TypedValue : Java.Lang.Object
    {
        /// <summary>
        /// Converts a value in the unit to pixels.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt:
                    return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In:
                    return value * metrics.Xdpi;
                case ComplexUnitType.Mm:
                    return value * metrics.Xdpi / 25.4f;
                default:
                    return value;
            }
        }
    }

    /// <summary>
    /// The attributes of a view's XML element.
    /// </summary>
    public partial interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
