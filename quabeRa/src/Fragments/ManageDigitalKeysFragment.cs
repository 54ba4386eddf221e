/*
 * Lists the user's saved buildings as a two-column grid of digital keys. OnCreateView sets
 * MainActivity's toolbar and background, binds the views, sizes them from the screen metrics,
 * fills the grid from local storage and finally applies fonts. The "BuildingDetails" entry of the
 * "MkMobileStorage" group is read once per view creation. The grid therefore shows the stored list
 * as it was at that moment.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;

using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    public class ManageDigitalKeysFragment : Fragment
    {
        public LinearLayout footer;
        RecyclerView rvDigitalKeyCollection;
        LinearLayout lLayoutDigitalKeys,lLayoutTextViewDigitalKeyHDR,NoFavourites;
        TextView textViewDigitalKeyOnAppHDR,setdigitalText;
        LinearLayout digitalTextLayout;
        DigitalKeyAdapter digitalKeyAdapter;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,Bundle savedInstanceState)
        {
            MainActivity.SetIconToolbar(2);
            MainActivity.SetLightBg(true);
            // Use this to return your custom view for this Fragment
            View view = inflater.Inflate(Resource.Layout.digital_key_manage_screen, container, false);
            rvDigitalKeyCollection = (RecyclerView)view.FindViewById(Resource.Id.rvDigitalKeyCollection);
            textViewDigitalKeyOnAppHDR = (TextView)view.FindViewById(Resource.Id.textViewDigitalKeyOnAppHDR);
            lLayoutTextViewDigitalKeyHDR = view.FindViewById<LinearLayout>(Resource.Id.lLayoutTextViewDigitalKeyHDR);
            lLayoutDigitalKeys = (LinearLayout)view.FindViewById(Resource.Id.lLayoutDigitalKeys);
            NoFavourites = (LinearLayout)view.FindViewById(Resource.Id.NoFavourites);
            setdigitalText = (TextView)view.FindViewById(Resource.Id.setdigitalText);
            digitalTextLayout = (LinearLayout)view.FindViewById(Resource.Id.digitalTextLayout);
            lLayoutDigitalKeys.RequestLayout();
            setViewsDynamically();
            setAddedView();

            setViewTypeFace();
            return view;
        }

        /// <summary>
        /// The empty-state layout is always hidden and the key list is always shown, even with no
        /// stored buildings; the empty case only changes the header text.
        /// </summary>
        private void setAddedView()
        {
            NoFavourites.Visibility = ViewStates.Gone;
            lLayoutDigitalKeys.Visibility = ViewStates.Visible;
            // A missing stored list comes back as null and is replaced by an empty one, so neither
            // the count check nor the adapter gets null.
            List<BuildingDetails> _buildingDetailsList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingDetails>>("BuildingDetails");
            if (_buildingDetailsList == null)
            {
                _buildingDetailsList = new List<BuildingDetails>();
            }
            // Zero buildings picks the digitalKeysOnApp string; any other count picks
            // digitalKeyOnApp.
            if (_buildingDetailsList.Count == 0)
            {
                textViewDigitalKeyOnAppHDR.SetText(Resource.String.digitalKeysOnApp);
            }
            else
            {
                textViewDigitalKeyOnAppHDR.SetText(Resource.String.digitalKeyOnApp);
            }
            digitalKeyAdapter = new DigitalKeyAdapter(_buildingDetailsList);

            // Two spans per row: five buildings take three rows, with the last row holding one
            // item.
            GridLayoutManager gridLayoutManager = new GridLayoutManager(Android.App.Application.Context, 2);

            rvDigitalKeyCollection.SetLayoutManager(gridLayoutManager);

            rvDigitalKeyCollection.SetAdapter(digitalKeyAdapter);
            
        }
        private void setViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, textViewDigitalKeyOnAppHDR);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, setdigitalText);
        }

        private void setViewsDynamically()
        {
            // Screen height in dp, used for text sizes: 2400 px at density 3.0 gives 800, so the
            // header becomes (int)16.4 = 16 and the digital text (int)16.408 = 16.
            var height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);


            textViewDigitalKeyOnAppHDR.TextSize = (float)(Int32)(0.0205 * height);

            setdigitalText.TextSize = (float)(Int32)(0.02051 * height);






            LinearLayout.LayoutParams llparams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            llparams.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
            llparams.BottomMargin = (int)(0.0205 * Resources.DisplayMetrics.HeightPixels);
            llparams.LeftMargin = (int)(0.0444 * Resources.DisplayMetrics.WidthPixels);
            lLayoutTextViewDigitalKeyHDR.LayoutParameters = llparams;

            LinearLayout.LayoutParams llparams1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // The text block is inset 16.9% of the width on each side, so a 1080 px screen gives
            // 182.52, truncated to 182 px each.
            llparams1.LeftMargin = (int)(0.169 * Resources.DisplayMetrics.WidthPixels);
            llparams1.RightMargin = (int)(0.169 * Resources.DisplayMetrics.WidthPixels);
            digitalTextLayout.RequestLayout();
            digitalTextLayout.LayoutParameters = llparams1;

            LinearLayout.LayoutParams llparams2 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            lLayoutDigitalKeys.LayoutParameters = llparams2;

           
        }
    }

}
