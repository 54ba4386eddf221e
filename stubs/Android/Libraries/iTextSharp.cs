// Stand-in for iTextSharp 4.x's iTextSharp.text.Color, which the served port
// (iTextSharp.LGPLv2.Core) calls BaseColor.
namespace iTextSharp.text
{
    /// <summary>
    /// An RGB colour for PDF elements.
    /// </summary>
    public partial class Color : BaseColor
    {
        /// <summary>
        /// The colour with red, green and blue 0–255.
        /// </summary>
        public Color(int red, int green, int blue)
            : base(red, green, blue)
        {
        }
    }
}
