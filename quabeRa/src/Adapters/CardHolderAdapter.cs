/*
 * Adapts a list of GetAllCardHolder records to list rows that show each card holder's full name,
 * with the row's image text view hidden. The list lives in a static property, so the most recently
 * constructed adapter sets the list that Count, the indexer, GetList and GetView of every instance
 * read.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Adapters
{
    public class CardHolderAdapter : BaseAdapter<GetAllCardHolder>
    {
        public Context _context;
        public static List<GetAllCardHolder> _occpuantsData { get; set; }
        public CardHolderAdapter(Context context, List<GetAllCardHolder> occpuantsData)
        {
            _context = context;
            _occpuantsData = occpuantsData;
        }

        public List<GetAllCardHolder> GetList()
        {
            return _occpuantsData;
        }

        public override GetAllCardHolder this[int position]
        {
            get { return _occpuantsData[position]; }
        }

        public override int Count
        {
            get { return _occpuantsData.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CardhoslderLayout, null);

            TextView categoryName = view.FindViewById<TextView>(Resource.Id.txt_cardholder_name);
            // Loads the typeface from the app's assets on every row bind, then fixes the size at
            // 18 scaled pixels.
            categoryName.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/PillGothic600mg-Medium.otf");
            categoryName.SetTextSize(ComplexUnitType.Sp, 18);
            // Joins first and last name with one space, so "Ana" and "Ruiz" give "Ana Ruiz"; a
            // null last name concatenates as empty and leaves a trailing space.
            categoryName.Text = this[position].FirstName + " " + this[position].LastName;
            TextView cardholderImage = view.FindViewById<TextView>(Resource.Id.txt_cardholder_image);
            cardholderImage.Visibility = ViewStates.Gone;
            return view;


        }      

    }


}
