// Stand-in for OxyPlot.Xamarin.Android's PlotView: a view that shows a served OxyPlot.Core PlotModel.
// Plain: it keeps the model (the host console can print its title and series).
using Android.Content;
using OxyPlot;

namespace OxyPlot.Xamarin.Android
{
    /// <summary>
    /// A view showing a plot.
    /// </summary>
    public partial class PlotView : global::Android.Views.View
    {
        /// <summary>
        /// A plot view.
        /// </summary>
        public PlotView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// A plot view inflated from a layout.
        /// </summary>
        public PlotView(Context context, global::Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// The plot shown.
        /// </summary>
        public PlotModel Model { get; set; }
    }
}
