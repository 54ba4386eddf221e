/*
 * Supplies a list adapter over AuthorizerScope entries and shows each entry's building name in a
 * row inflated from custom_authorize_design. The list is held in a static property, so all
 * instances share it. Count, the indexer and GetView all read that list, and GetList returns the
 * same list object.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galdarix.Ble.DataContracts;
using System.Collections.Generic;

namespace quabeRa.Adapters
{
    class AuthorizeBuildingAdapter : BaseAdapter<AuthorizerScope>
    {
        public Context _context;

        public static List<AuthorizerScope> _buildingsData { get; set; }

        public AuthorizeBuildingAdapter(Context context, List<AuthorizerScope> buildingsData)
        {
            _context = context;
            _buildingsData = buildingsData;
        }
        public override AuthorizerScope this[int position]
        {
            get { return _buildingsData[position]; }
        }

        public List<AuthorizerScope> GetList()
        {
            return _buildingsData;
        }
        public override int Count
        {
            get { return _buildingsData.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
          // Each call inflates a new row and overwrites the recycled view passed in, so nothing
          // carries over from a previous row.
          view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_authorize_design, null);

            TextView categoryName = view.FindViewById<TextView>(Resource.Id.txt_building_name);
            categoryName.Text = this[position].BuildingName;
            
            return view;
        }       


    }


}
