/*
 * Shows emergency types in a grid RecyclerView and, on a tap, asks the owning EmergencyFragment to
 * create an emergency of that type. The item list is a static property shared by all instances,
 * and each constructor call replaces it. The click handler and binding both index into that list
 * by adapter position. The constructor also reads stored EmergencyDetails from the MkMobileStorage
 * group in SimpleStorage.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using quabeRa.Helper;
using Android.Graphics;
using AndroidX.ViewPager.Widget;
using quabeRa.Fragments;
using PerpetualEngine.Storage;
using quabeRa.Model;
using System.Security.Cryptography;
using Android.App;
using quabeRa.Activities;
using AndroidX.Core.Widget;
using Java.Security;

namespace quabeRa.Adapters
{
    class EmergencyAdapter : RecyclerView.Adapter
    {
        public static List<EmergencyItems> _emergencyItem { get; set; }
        EmergencyFragment emergencyFragment;
        RecyclerView recyclerView;
        EmergencyDetails emergencyDetails;
        GridLayoutManager gridLayoutManager;
        public EmergencyAdapter(List<EmergencyItems> data, EmergencyFragment _emergencyFragment, RecyclerView _recyclerView, GridLayoutManager gridLayoutManager)
        {
            _emergencyItem = data;
            emergencyFragment = _emergencyFragment;
            recyclerView = _recyclerView;
            this.gridLayoutManager = gridLayoutManager;
            emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            // Inflating against parent with attachToRoot false keeps the grid's layout parameters
            // without adding the row twice.
            View itemview = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.EmergencyLayout, parent, false);

            EmergencyItemHolder vh = new EmergencyItemHolder(itemview);
            // The handler is attached once per created holder, not once per bind, so recycling a
            // holder does not stack handlers.
            vh.MainView.Click += MainView_Click;
            return vh;
        }

        void MainView_Click(object sender, EventArgs e)
        {
            // Finds the tapped row's adapter position from the row view, then passes that item's
            // type id and card-holder flag to CreateEmergency.
            int poistion = recyclerView.GetChildAdapterPosition((View)sender);
            EmergencyItems emergencyItem = _emergencyItem[poistion];
            emergencyFragment.CreateEmergency(emergencyItem.EmergencyTypeId, emergencyItem.EmergencyEnableForCardHolder);

        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            try
            {
                EmergencyItems item = _emergencyItem[position];
                EmergencyItemHolder vh = viewHolder as EmergencyItemHolder;

                if (vh != null)
                {
                    vh.EmergencyName.Text = item.EmergencyName;
                    vh.ImageName.SetImageResource(DroidUtilities.GetEmergencyImageName(item.EmergencyTypeId));
                    vh.EmergencyTypeId = item.EmergencyTypeId;
                    // Alpha and Enabled are reset first because holders are recycled; a row reused
                    // from a dimmed item would otherwise stay dimmed and disabled.
                    vh.ImageName.Alpha = 1;
                    vh.MainView.Enabled = true;
                    // Type -2 depends on IsInGeoFence: outside the fence the image and title drop
                    // to 50% opacity and the row stops taking taps.
                    if (item.EmergencyTypeId == -2)
                    {
                        vh.ImageName.Alpha = item.IsInGeoFence ? 1 : (float)0.5;
                        vh.MainView.Enabled = item.IsInGeoFence ? true : false;
                        vh.EmergencyName.Alpha = item.IsInGeoFence ? 1 : (float)0.5;
                    }

                    // Replaces the grid's span lookup on every bind with one built from the
                    // current item count.
                    gridLayoutManager.SetSpanSizeLookup(new EmergencyFragment.customSpanLookup(ItemCount));
                }
                
            }
            catch (Exception e)
            {
                // A failing bind is only logged at debug level, and the row keeps whatever it
                // showed before.
                Android.Util.Log.Debug("Emergency Adapter", e.Message);
            }


        }

        public override int ItemCount => _emergencyItem.Count;

    }

    public class EmergencyItemHolder : RecyclerView.ViewHolder
    {
        public TextView EmergencyName { get; set; }

        public ImageView ImageName { get; set; }

        public View MainView { get; set; }

        public int EmergencyTypeId { get; set; }

        public LinearLayout linearEmergency;

        public EmergencyItemHolder(View itemView) : base(itemView)
        {
            EmergencyName = (TextView)itemView.FindViewById(Resource.Id.emergency_title);
            ImageName = itemView.FindViewById<ImageView>(Resource.Id.img_emergency);
            linearEmergency = itemView.FindViewById<LinearLayout>(Resource.Id.linear_emergency);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, EmergencyName);
            MainView = itemView;
        }
    }

    [Serializable]
    public class EmergencyItems
    {
        public string EmergencyName { get; set; }

        public int EmergencyTypeId { get; set; }

        public string Message { get; set; }

        public bool IsInitiated { get; set; }

        public bool IsInGeoFence { get; set; }

        public int EmergencyEnableForCardHolder { get; set; }
    }
}
