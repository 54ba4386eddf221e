using System.Collections.Generic;
using System.Linq;
using System;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Android.Views;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Adapters
{
    ///<Summary>
    ///Adapter class for set occupant datas
    ///</summary>
    public class OccupantAdapater : BaseAdapter<CardHolderLocationDetails>
    {
        public Context _context;
        /// <summary>
        /// The list is static, so every OccupantAdapater instance and any static reader share the
        /// most recently supplied list.
        /// </summary>
        public static List<CardHolderLocationDetails> _occpuantsData { get; set; }

        public OccupantAdapater(Context context, List<CardHolderLocationDetails> occpuantsData)
        {
            _context = context;
            _occpuantsData = occpuantsData;
        }

        /// <summary>
        /// To get the list
        /// </summary>
        /// <returns>List of CardHolderLocationDetails</returns>
        public List<CardHolderLocationDetails> GetList()
        {
            return _occpuantsData;
        }

        /// <summary>
        /// position to CardHolderLocationDetails
        /// </summary>
        /// <param name="position">Index position from listview</param>
        /// <returns>Item which is in selected position</returns>
        public override CardHolderLocationDetails this[int position]
        {
            get
            {
                return _occpuantsData[position];
            }
        }

        /// <summary>
        /// Gets the count
        /// </summary>
        public override int Count
        {
            get
            {
                return _occpuantsData.Count;
            }
        }

        /// <summary>
        /// Gets the Item
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Display the each rows of Occupants
        /// </summary>
        /// <param name="position">gets the index position</param>
        /// <param name="view">link a view with the layout</param>
        /// <param name="parent">gets the parent view</param>
        /// <returns>Returns when the view changes</returns>
		public override View GetView(int position, View view, ViewGroup parent)
        {
            // A new row is inflated on every call and the convertView is ignored. The null parent
            // means the layout params from XML are not applied.
            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_occupants, null);
            TextView firstAlphabetText = view.FindViewById<TextView>(Resource.Id.txtfirstAlphabet);
            TextView txtMinute = view.FindViewById<TextView>(Resource.Id.txtMinute);
            TextView txtMaxMinute = view.FindViewById<TextView>(Resource.Id.txtMaxMinute);
            // The name and location are filled in only when the list is non-empty. Fonts are
            // applied either way.
            if (_occpuantsData.Count != 0)
            {
                firstAlphabetText.Text = _occpuantsData[position].CardHolderName;
                TextView txtLocation = view.FindViewById<TextView>(Resource.Id.textLocation);
                txtLocation.Text = _occpuantsData[position].CardholderCurrentLocationDescription;
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtLocation);
            }

            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, firstAlphabetText);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, txtMinute);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, txtMaxMinute);
            return view;
        }
    }
}
