/*
 * Lists GlimpseDetails as space rows. Each row shows a name, details, and either an occupancy
 * count or an error panel, plus a star that reports the row's ZoneId through the StarClick event.
 * GetView inflates a fresh row on every call and keeps its sub-views in adapter fields, so those
 * fields point at the last row built.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using quabeRa.Adapters;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using System;
using System.Collections.Generic;

namespace quabeRa.Adapters
{
    class GlimpseAdapter : BaseAdapter<GlimpseDetails>
    {
        public List<GlimpseDetails> _glimpseData { get; set; }
        public delegate void FavStarClick(int zoneId);
        TextView spaceName;
        LinearLayout errorOccupancy;
        ImageView favIcon;
        TableRow singleRow;
        TextView spaceDetails, occupancy;
        public Context context;
        public event FavStarClick StarClick;
        public GlimpseAdapter(Context context, List<GlimpseDetails> glimpseData)
        {
            this.context = context;            
            _glimpseData = glimpseData;

        }

        /// <summary>
        /// Returns the position and not the item; the typed indexer returns the GlimpseDetails.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            try
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.GlimpseLayout, null);
                favIcon = view.FindViewById<ImageView>(Resource.Id.imgFav);
                spaceName = view.FindViewById<TextView>(Resource.Id.txt_space);
                errorOccupancy = view.FindViewById<LinearLayout>(Resource.Id.linearerrorOccupancyMessage);
                spaceDetails = view.FindViewById<TextView>(Resource.Id.txt_spacedetail);
                singleRow = view.FindViewById<TableRow>(Resource.Id.tableRow1);
                occupancy = view.FindViewById<TextView>(Resource.Id.txt_tempcount);
                // The star takes clicks without gaining focus.
                favIcon.Focusable = false;
                favIcon.FocusableInTouchMode = false;
                favIcon.Clickable = true;

                if (_glimpseData.Count != 0)
                {
                    spaceName.Text = _glimpseData[position].SpaceName;
                    spaceDetails.Text = _glimpseData[position].SpaceDetails;
                    // -99 marks an unavailable occupancy: the count is hidden and the error panel
                    // is shown. Any other value, including 0, is shown as text.
                    if (_glimpseData[position].Occupancy != -99)
                    {
                        occupancy.Visibility = ViewStates.Visible;
                        errorOccupancy.Visibility = ViewStates.Gone;
                        occupancy.Text = _glimpseData[position].Occupancy.ToString();
                    }
                    else
                    {
                        occupancy.Visibility = ViewStates.Gone;
                        errorOccupancy.Visibility = ViewStates.Visible;
                    }
                    // Only non-favourites get the empty-star image; favourites keep the image the
                    // layout defines.
                    if (_glimpseData[position].Isfav == false)
                    {
                        favIcon.SetImageResource(Resource.Drawable.starempty);
                    }

                    // The lambda captures this call's position; since every call inflates a new
                    // star view, handlers never pile up on one view.
                    favIcon.Click += (object sender, EventArgs e) =>
                    {
                        StarClick(_glimpseData[position].ZoneId);
                    };
                }
                // Fonts are applied even when the list is empty, in which case the row shows the
                // layout's default texts.
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, spaceName);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, spaceDetails);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, occupancy);
            }
            catch (Exception e)
            {
                // On any failure the error is logged, and the possibly half-filled row is still
                // returned.
                DroidUtilities.LogAnalytics("Glimpse Adapter: GetView", e.Message, Model.LogType.Exception);
            }
                
            return view;
        }

        /// <summary>
        /// Count and the indexer read the same public list, so replacing that list changes what the
        /// list view sees on its next refresh.
        /// </summary>
        public override int Count
        {
            get { return _glimpseData.Count; }
        }

        public override GlimpseDetails this[int position]
        {
            get { return _glimpseData[position]; }
        }
    }

}
