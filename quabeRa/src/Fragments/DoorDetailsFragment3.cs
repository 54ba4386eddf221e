using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using Android.Content.Res;
using PerpetualEngine.Storage;
using Android.Webkit;
using quabeRa.Activities;
using Android.Net.Http;
using quabeRa.Helper;
using Android.Graphics;
using quabeRa.Model;
using Android.Content.PM;
using Android.Media;
using Application = Android.App.Application;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Android.Runtime;
using static Android.Views.View;
using Android.Graphics.Pdf;
using System.IO;
using System.Net.Security;
using AndroidX.Annotations;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Second demo door map with only doors 4 to 6; it follows the same unlatch and reset timing as
    /// the other map.
    /// </summary>
    public class DoorDetailsFragment3 : AndroidX.Fragment.App.Fragment
    {

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_gate_details3, container, false);

            // The layout must hold this id as an EditText, or the typed lookup fails.
            var btnDemoEnterBuilding = view.FindViewById<EditText>(Resource.Id.btndemoenterbuilding);
            btnDemoEnterBuilding.Visibility = ViewStates.Invisible;

            var backButtonImageView = view.FindViewById<ImageView>(Resource.Id.imgdoorbackbutton);
            backButtonImageView.Click += delegate
            {
                // Create the instance of the demo building fragment
                var newFragment = new DemoBuildingFragment();
                // The parent manager owns content_frame, so the map is replaced in the same
                // container.
                var transaction = ParentFragmentManager.BeginTransaction();
                // Replace current fragment with new one that you want
                transaction.Replace(Resource.Id.content_frame, newFragment);
                // Back returns here from the building screen.
                transaction.AddToBackStack("DemoBuildingFragment");
                // Execute the changes
                transaction.Commit();
            };

            BindClickOnDoors(view);
            SimpleStorage.SetContext(Android.App.Application.Context);
            MainActivity.SetIconToolbar(3);
            MainActivity.Footervisibility(false);

            return view;

        }

        private void BindClickOnDoors(View view)
        {

            ImageView imgdata4 = view.FindViewById<ImageView>(Resource.Id.imgdoor4);
            // The closure holds this door's ImageView so only that icon changes.
            imgdata4.Click += delegate { ShowUnlatchAlert(Activity, imgdata4); }; 
            ImageView imgdata5 = view.FindViewById<ImageView>(Resource.Id.imgdoor5);
            imgdata5.Click += delegate { ShowUnlatchAlert(Activity, imgdata5); };
            ImageView imgdata6 = view.FindViewById<ImageView>(Resource.Id.imgdoor6);
            imgdata6.Click += delegate { ShowUnlatchAlert(Activity, imgdata6); };
        }

        public void ShowUnlatchAlert(Context context, ImageView clieckedButton)
        {
            // Shared by the OK handler and the timeout runnable so that only one of them dismisses
            // the dialog and schedules the icon reset.
            bool isOkClicked = false;
            Activity.RunOnUiThread(() => {
                clieckedButton.SetImageResource(Resource.Drawable.onclicklockbuttondemo);
            });

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_dialog_unlatch, null);
            builder.SetView(view);
            Button okButton = (Button)view.FindViewById(Resource.Id.btnok);
            AlertDialog alertDialog = builder.Create();


            // Create a Handler to handle the delayed action
            var iconChangeHandler = new Handler(Looper.MainLooper);
            // Runs on the main looper 2000 ms after the dialog closes.
            var iconChangeRunnable = new Java.Lang.Runnable(() => { // Change the icon back to its normal state

                Activity?.RunOnUiThread(() => {
                    clieckedButton.SetImageResource(Resource.Drawable.lockbutton);
                });
            });

            // Create a Handler to hide the alert after 4 seconds
            var hideAlertHandler = new Handler(Looper.MainLooper);
            var hideAlertRunnable = new Java.Lang.Runnable(() => {

                // Hide the alert if OK is not clicked
                if (!isOkClicked)
                {
                    // Remove any pending icon change callbacks
                    iconChangeHandler.RemoveCallbacksAndMessages(iconChangeRunnable);
                    // Timeout path: icon reset comes about 6 seconds after the tap.
                    iconChangeHandler.PostDelayed(iconChangeRunnable, 2000);
                    alertDialog?.Dismiss();
                }
            });


            //confirming to the button
            okButton.Click += (a, b) =>
            {
                // Set first so a timeout that is already running leaves the dialog and icon alone.
                isOkClicked = true;
                //Remove the Runable if the user have clicked the OK button.
                hideAlertHandler.RemoveCallbacksAndMessages(hideAlertRunnable);
                hideAlertHandler.Dispose();

                // Remove any pending icon change callbacks
                iconChangeHandler.RemoveCallbacksAndMessages(iconChangeRunnable);

                alertDialog?.Dismiss();

                // Change the icon back to its normal state after 2 seconds
                iconChangeHandler.PostDelayed(iconChangeRunnable, 2000);

            };



            // Show comes before the 4000 ms timer starts so the prompt is visible the whole time.
            alertDialog?.Show();
            // Schedule the alert to be hidden after 4 seconds
            hideAlertHandler.PostDelayed(hideAlertRunnable, 4000);
        }

    }
}
