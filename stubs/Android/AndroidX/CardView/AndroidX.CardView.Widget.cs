// Stand-in for Xamarin.AndroidX.CardView (AndroidX.CardView.Widget): a frame with rounded corners.
using Android.Content;

namespace AndroidX.CardView.Widget
{
    /// <summary>
    /// A frame drawn as a card.
    /// </summary>
    public partial class CardView : Android.Widget.FrameLayout
    {
        /// <summary>
        /// Creates a card in the context.
        /// </summary>
        public CardView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a card in the context with XML attributes (ignored).
        /// </summary>
        public CardView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }
    }
}
