/*
 * Binds a list of CountryData to rows that show a flag text, the country name, the country code in
 * brackets and the dial code. GetView uses the view-holder pattern: a holder with the row's four
 * TextViews is stored in the row's Tag. A recycled row therefore skips inflation and lookups, and
 * only its texts and fonts are reset. Count and the typed indexer read the list passed to the
 * constructor, which is a public property and can be replaced later.
 */
using System.Collections.Generic;
using Android.Content;
using quabeRa.Helper;
using alraVo.Common.Common;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Java.Interop;
using System;


namespace quabeRa.Adapters
{
    class CountryCodeListViewAdapter : BaseAdapter<CountryData>
    {
        private Context context;

        public List<CountryData> _countriesList { get; set; }

        public CountryCodeListViewAdapter(Context context, List<CountryData> countriesList)
        {
            this.context = context;
            _countriesList = countriesList;
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, and not the item; callers that
        /// need the CountryData use the typed indexer.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;            
            CountryCodeListViewAdapterViewHolder holder = null;

            if (view != null)
                holder = view.Tag as CountryCodeListViewAdapterViewHolder;

            // A null holder means there is no recycled row or the row's Tag is not this holder
            // type; in both cases a fresh row is inflated and tagged.
            if (holder == null)
            {
                holder = new CountryCodeListViewAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                view = inflater.Inflate(Resource.Layout.CountryCodeListViewItem, null);
                holder.CountryImage = view.FindViewById<TextView>(Resource.Id.image);
                holder.CountryName = view.FindViewById<TextView>(Resource.Id.CountryName);
                holder.CountryDialCode = view.FindViewById<TextView>(Resource.Id.DialCode);
                holder.CountryCode = view.FindViewById<TextView>(Resource.Id.CountryCode);
                view.Tag = holder;
            }


            // Texts are filled only when the list has items; with an empty list Count is zero, so
            // the list view asks for no rows anyway.
            if (_countriesList.Count != 0)
            {
                holder.CountryImage.Text = _countriesList[position].CountryFlag;
                holder.CountryName.Text = _countriesList[position].CountryName;
                // Wraps the code in brackets, so "US" becomes "(US)".
                holder.CountryCode.Text = "(" + _countriesList[position].CountryCode + ")";
                holder.CountryDialCode.Text = _countriesList[position].CountryDialCode;

                DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, holder.CountryName);
                DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, holder.CountryCode);
                DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Medium, holder.CountryDialCode);
            }

            return view;
        }

        public override int Count
        {
            get { return _countriesList.Count; }
        }

        public override CountryData this[int position]
        {
            get { return _countriesList[position]; }
        }
    }

    class CountryCodeListViewAdapterViewHolder : Java.Lang.Object
    {
        public TextView CountryImage { get; set; }
        public TextView CountryName { get; set; }
        public TextView CountryCode { get; set; }
        public TextView CountryDialCode { get; set; }
    }

}
