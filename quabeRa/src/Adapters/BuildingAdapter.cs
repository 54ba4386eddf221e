/*
 * Supplies building rows to a spinner-style adapter view. Each row shows the building's
 * BuildingAddress in a custom_spinner_item layout with the Avenir font applied, and each item id
 * is simply its position.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using quabeRa.Helper;

namespace quabeRa.Adapters
{
    public class BuildingAdapter : BaseAdapter<BuildingLocations>
    {
        public Context _context;
        /// <summary>
        /// Static, so every BuildingAdapter instance shares this one list, and constructing another
        /// adapter replaces the data that any existing adapter reads.
        /// </summary>
        public static List<BuildingLocations> _buildingsData { get; set; }
        public BuildingAdapter(Context context, List<BuildingLocations> buildingsData)
        {
            _context = context;
            _buildingsData = buildingsData;
        }

        public override BuildingLocations this[int position]
        {
            get
            {
                return _buildingsData[position];
            }
        }

        public List<BuildingLocations> GetList()
        {
            return _buildingsData;
        }

        public override int Count
        {
            get
            {
                return _buildingsData.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            // The view passed in is discarded and a new row is inflated on every call.
            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_spinner_item, null);
            TextView tvSpinnerItem = view.FindViewById<TextView>(Resource.Id.tvSpinnerItem);
            tvSpinnerItem.Text = this[position].BuildingAddress;
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvSpinnerItem);
            return view;
        }
    }
}
