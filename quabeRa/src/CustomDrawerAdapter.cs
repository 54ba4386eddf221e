/*
 * Adapts a string array to drawer list rows. Each row reuses a recycled view or inflates
 * SimpleListItem1, writes the item text and applies the Medium Avenir font. The first row is
 * reported as disabled so it cannot be selected.
 */
using Android.App;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galdarix.Ble.DataContracts;
using PerpetualEngine.Storage;
using quabeRa.Helper;

namespace quabeRa
{
    class CustomDrawerAdapter : BaseAdapter<string>
    {
        readonly string[] _items;
        private Activity _context;
        UserType _userType;
        TextView _txtDrawerItemName;

        public CustomDrawerAdapter(Activity context, string[] items)
        {
            _context = context;
            _items = items;
            SimpleStorage.SetContext(context);
            // SimpleStorage needs its context set before EditGroup reads the stored UserType.
            _userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType");
        }


        /// <summary>
        /// The row's position doubles as its id, so ids run from 0 to Count - 1.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Length; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SimpleListItem1, null);
            }

            _txtDrawerItemName = view.FindViewById<TextView>(Resource.Id.lblListItem);
            _txtDrawerItemName.Text = _items[position];
            DroidUtilities.OverrideFontsToAvenir(_context, AvenirFontSize.Medium, _txtDrawerItemName);


            return view;
        }

        /// <summary>
        /// Position 0 always returns false, so the list treats the top entry as non-clickable;
        /// every other position defers to the base rule.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            if (position == 0)
            {

                return false;
            }
            return base.IsEnabled(position);


        }
    }
}
