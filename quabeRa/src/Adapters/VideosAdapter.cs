using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Adapters
{
    ///<Summary>
    ///Adapter class for set Videos datas
    ///</summary>
    public class VideosAdapter : BaseAdapter<string>
    {
        public Context _context;
        /// <summary>
        /// The list is static, so the latest adapter instance replaces the data for all instances.
        /// </summary>
        public static List<string> _videosData { get; set; }

        public VideosAdapter(Context context, List<string> videosData)
        {
            _context = context;
            _videosData = videosData;
        }


        /// <summary>
        /// To get the list
        /// </summary>
        /// <returns>List of string</returns>
        public List<string> GetList()
        {
            return _videosData;
        }

        /// <summary>
        /// Gets the Item
        /// </summary>
		public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets the item
        /// </summary>
        /// <param name="position">Index position from listview</param>
        /// <returns>Item which is in cucrent position</returns>
        public override string this[int position]
        {
            get
            {
                return _videosData[position];
            }
        }

        /// <summary>
        /// Display the each rows of Videos
        /// </summary>
        /// <param name="position">gets the index position</param>
        /// <param name="view">link a view with the layout</param>
        /// <param name="parent">gets the parent view</param>
        /// <returns>Returns when the view changes</returns>
		public override View GetView(int position, View view, ViewGroup parent)
        {
            // A row is always inflated and the recycled view is never reused.
            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_videos, null);
            ImageView imgTick = view.FindViewById<ImageView>(Resource.Id.videoTick);
            // Only the first row shows the tick, regardless of which video is selected.
            if (position == 0)
            {
                imgTick.SetBackgroundResource(Resource.Drawable.icon_tick);
            }
            else
            {
                imgTick.SetBackgroundResource(Resource.Drawable.unselected_circle);
            }
            TextView txtTitle = view.FindViewById<TextView>(Resource.Id.textTitle);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtTitle);
            txtTitle.Text = this[position];
            return view;
        }

        /// <summary>
        /// Gets the Count
        /// </summary>
        public override int Count
        {
            get
            {
                return _videosData.Count;
            }
        }
    }
}
