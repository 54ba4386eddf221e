/*
 * Feeds a RecyclerView with one card per BuildingDetails entry. Each card is labelled with the
 * building number and address or, when the address is empty, with the enterprise name.
 * OnCreateViewHolder inflates the card and stores its sub-views in adapter fields, then
 * setViewTypeFace and setViewsDynamically style whatever those fields hold. Those two helpers must
 * run after the fields are assigned, and they act only on the most recently created card.
 * UserViewHolder looks up the two text views again for binding, and AddMoreViewHolder wraps a card
 * view by id.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using quabeRa.Helper;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace quabeRa.Adapters
{
    public class DigitalKeyAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Held by reference, so changes to the caller's list show up in ItemCount and binding once
        /// the RecyclerView is notified.
        /// </summary>
        private readonly IList<BuildingDetails> digitalKeyCollection;

        /// <summary>
        /// Each OnCreateViewHolder call overwrites these fields, so they hold the views of the
        /// latest inflated card only.
        /// </summary>
        private ImageView imgDigitalKey;
        private TextView txtAddress;
        private TextView txtBuildingAddress;
        private LinearLayout lLayout;
        private LinearLayout lLayoutDigitalKey;
        private LinearLayout lLayoutTxtAddress;
        private LinearLayout lLayoutTxtBuildingAddress;
        LinearLayout outerLinearLayout;

        public DigitalKeyAdapter(IList<BuildingDetails> digitalKeyCollection)
        {
            this.digitalKeyCollection = digitalKeyCollection;
        }

        public override int ItemCount => digitalKeyCollection.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Only UserViewHolder instances are bound; any other holder type is left untouched.
            if (holder is UserViewHolder USERview)
            {
                // Building number and address are joined with one space, so number "12" and
                // address "Main St" give "12 Main St".
                if (!string.IsNullOrEmpty(digitalKeyCollection[position].BuildingAddress))
                {
                    // The null-conditional calls skip a label when the layout lacks that id.
                    USERview.txtAddress?.SetText("Building Address:", TextView.BufferType.Normal);
                    USERview.address_tile?.SetText($"{digitalKeyCollection[position].BuildingNumber} {digitalKeyCollection[position].BuildingAddress}", TextView.BufferType.Normal);
                }
                else
                {
                    USERview.txtAddress?.SetText("Enterprise Name:", TextView.BufferType.Normal);
                    USERview.address_tile?.SetText(digitalKeyCollection[position].EnterpriseName, TextView.BufferType.Normal);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Any failure during inflation or styling is logged, and null is returned as the
            // holder.
            try
            {
                View itemView = LayoutInflater.From(parent.Context).
                            Inflate(Resource.Layout.BuildingLayout, null);

                imgDigitalKey = itemView.FindViewById<ImageView>(Resource.Id.imgDigitalKey);
                txtAddress = itemView.FindViewById<TextView>(Resource.Id.txtAddress);
                txtBuildingAddress = itemView.FindViewById<TextView>(Resource.Id.address_tile);
                lLayout = itemView.FindViewById<LinearLayout>(Resource.Id.lLayout);
                outerLinearLayout = itemView.FindViewById<LinearLayout>(Resource.Id.outerLinearLayout);
                lLayoutDigitalKey = itemView.FindViewById<LinearLayout>(Resource.Id.lLayoutDigitalKey);
                lLayoutTxtAddress = itemView.FindViewById<LinearLayout>(Resource.Id.lLayoutTxtAddress);
                lLayoutTxtBuildingAddress = itemView.FindViewById<LinearLayout>(Resource.Id.lLayoutTxtBuildingAddress);

                View lastLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.digital_key_last_layout, null);

                lastLayout.Visibility = ViewStates.Gone;
                setViewTypeFace();
                setViewsDynamically();
                return new UserViewHolder(itemView);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DigitalKeyAdapter: OnCreateViewHolder", ex.Message, Model.LogType.Exception);
                return null;
            }             
        }

        /// <summary>
        /// Returns 0 only when position equals the item count and 1 otherwise; OnCreateViewHolder
        /// ignores the type and always builds a UserViewHolder.
        /// </summary>
        public override int GetItemViewType(int position)
        {            
            if (position != digitalKeyCollection.Count) return 1;
            else return 0;
        }

        /// <summary>
        /// Applies Avenir weights to the latest card's text fields; a failure is logged and the
        /// default fonts stay.
        /// </summary>
        private void setViewTypeFace()
        {
            try
            {
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, txtAddress);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtBuildingAddress);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DigitalKeyAdapter: setViewTypeFace", ex.Message, Model.LogType.Exception);
            }            
        }

        /// <summary>
        /// Sizes the latest card from fractions of the screen. On a 1080 x 2340 pixel display at
        /// density 3, the card is (int)(0.433*1080)=467 by (int)(0.1555*2340)=363 pixels, with a
        /// right margin of (int)(0.0444*1080)=47 pixels.
        /// </summary>
        private void setViewsDynamically()
        {
            try
            {
                // Screen height in density-independent pixels, 2340/3 = 780 in the example, used
                // only for the text sizes.
                int ScreenHeight = (int)(Resources.System.DisplayMetrics.HeightPixels / Resources.System.DisplayMetrics.Density);

                LinearLayout.LayoutParams lLayoutParams = new LinearLayout.LayoutParams((int)(0.433 * Resources.System.DisplayMetrics.WidthPixels), (int)(0.1555 * Resources.System.DisplayMetrics.HeightPixels));
                lLayoutParams.RightMargin = (int)((0.0444 * Resources.System.DisplayMetrics.WidthPixels));
                lLayoutParams.BottomMargin = (int)(0.0102 * Resources.System.DisplayMetrics.HeightPixels);

                // RequestLayout is called before the new parameters are assigned; assigning
                // LayoutParameters also requests a layout pass on its own.
                lLayout.RequestLayout();
                lLayout.LayoutParameters = lLayoutParams;

                LinearLayout.LayoutParams lLayoutDigitalKeyParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                lLayoutDigitalKeyParams.TopMargin = (int)((0.01025 * Resources.System.DisplayMetrics.HeightPixels));
                lLayoutDigitalKeyParams.BottomMargin = (int)(0.0205 * Resources.System.DisplayMetrics.HeightPixels);
                lLayoutDigitalKeyParams.LeftMargin = (int)(0.0222 * Resources.System.DisplayMetrics.WidthPixels);

                lLayoutDigitalKey.RequestLayout();
                lLayoutDigitalKey.LayoutParameters = lLayoutDigitalKeyParams;

                LinearLayout.LayoutParams lLayoutTxtAddressParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                lLayoutTxtAddressParams.LeftMargin = (int)(0.0222 * Resources.System.DisplayMetrics.WidthPixels);

                lLayoutTxtAddress.RequestLayout();
                lLayoutTxtAddress.LayoutParameters = lLayoutTxtAddressParams;

                LinearLayout.LayoutParams lLayoutTxtBuildingAddressParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                lLayoutTxtBuildingAddressParams.LeftMargin = (int)(0.0222 * Resources.System.DisplayMetrics.WidthPixels);
                lLayoutTxtBuildingAddressParams.RightMargin = (int)(0.0222 * Resources.System.DisplayMetrics.WidthPixels);
                lLayoutTxtBuildingAddressParams.TopMargin = (int)(0.0051 * Resources.System.DisplayMetrics.HeightPixels);
                lLayoutTxtBuildingAddressParams.BottomMargin = (int)(0.0205 * Resources.System.DisplayMetrics.HeightPixels);

                lLayoutTxtBuildingAddress.RequestLayout();
                lLayoutTxtBuildingAddress.LayoutParameters = lLayoutTxtBuildingAddressParams;

                // TextSize takes scaled pixels and the value is truncated: 0.01534*780 = 11.97
                // gives 11, and 0.0179*780 = 13.96 gives 13.
                txtAddress.TextSize = (int)(0.01534 * ScreenHeight);
                txtBuildingAddress.TextSize = (int)(0.0179 * ScreenHeight);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DigitalKeyAdapter: setViewsDynamically", ex.Message, Model.LogType.Exception);
            }
            
        }
    }

    /// <summary>
    /// Holder for building cards; binding writes to these two fields, which are null if the layout
    /// lacks the ids.
    /// </summary>
    public class UserViewHolder : RecyclerView.ViewHolder
    {
        public TextView txtAddress;    
        public TextView address_tile;      
        
        public UserViewHolder(View itemView) : base(itemView)
        {
            address_tile = (TextView)itemView.FindViewById(Resource.Id.address_tile);
            txtAddress = (TextView)itemView.FindViewById(Resource.Id.txtAddress);            
        }
    }

    /// <summary>
    /// Holder that wraps the card with id add_new_digital_key; the card is kept in a private field
    /// and nothing else is exposed.
    /// </summary>
    public class AddMoreViewHolder : RecyclerView.ViewHolder
    {
        private AndroidX.CardView.Widget.CardView _addNewDigitalKey;

        public AddMoreViewHolder(View itemView) : base(itemView)
        {
            _addNewDigitalKey = (AndroidX.CardView.Widget.CardView)itemView.FindViewById(Resource.Id.add_new_digital_key);            
        }
    }

}
