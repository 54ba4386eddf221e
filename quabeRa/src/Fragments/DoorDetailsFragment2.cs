/*
 * Shows a door screen where tapping any of the door images swaps its icon to a pressed state and
 * opens an unlatch dialog. OnCreateView inflates the layout, hides the demo enter control, wires
 * the back image to return to DemoBuildingFragment and hands the view to BindClickOnDoors. Each
 * tap calls ShowUnlatchAlert, which posts two main-looper callbacks: one closes the dialog after
 * 4000 ms unless OK was pressed, and one restores the lock icon 2000 ms after the dialog closes.
 * The OK flag, dialog and handlers are locals captured by closures, so every tap gets its own
 * dialog and timers.
 */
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
    public class DoorDetailsFragment2 : AndroidX.Fragment.App.Fragment
    {

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.fragment_gate_details2, container, false);

            var btnDemoEnterBuilding = view.FindViewById<EditText>(Resource.Id.btndemoenterbuilding);
            // Invisible still reserves the control's space in the layout, unlike Gone.
            btnDemoEnterBuilding.Visibility = ViewStates.Invisible;

            var backButtonImageView = view.FindViewById<ImageView>(Resource.Id.imgdoorbackbutton);
            backButtonImageView.Click += delegate
            {
                // Create the instance of the demo building fragment
                var newFragment = new DemoBuildingFragment();
                // ParentFragmentManager owns this fragment, so the replacement goes into the same
                // content_frame this fragment sits in.
                var transaction = ParentFragmentManager.BeginTransaction();
                // Replace current fragment with new one that you want
                transaction.Replace(Resource.Id.content_frame, newFragment);
                // With this back stack entry, pressing back after the swap brings this door screen
                // back.
                transaction.AddToBackStack("DemoBuildingFragment");
                // Execute the changes
                transaction.Commit();
            };

            // Clicks are wired on the fresh view before it is returned, so every inflation gets
            // its own handlers.
            BindClickOnDoors(view);
            SimpleStorage.SetContext(Android.App.Application.Context);
            // These static calls change the host activity's toolbar icon and hide its footer while
            // this screen is shown.
            MainActivity.SetIconToolbar(3);
            MainActivity.Footervisibility(false);

            return view;

        }

        /// <summary>
        /// Twelve images are wired: two garage doors, six doors and four lobby doors. Each handler
        /// captures its own local variable, so ShowUnlatchAlert receives the exact image that was
        /// tapped.
        /// </summary>
        private void BindClickOnDoors(View view)
        {

            ImageView imggaragedata1 = view.FindViewById<ImageView>(Resource.Id.imggaragedoor1);
            imggaragedata1.Click += delegate { ShowUnlatchAlert(Activity, imggaragedata1); };
            ImageView imggaragedata2 = view.FindViewById<ImageView>(Resource.Id.imggaragedoor2);
            imggaragedata2.Click += delegate { ShowUnlatchAlert(Activity, imggaragedata2); };
            ImageView imgdata1 = view.FindViewById<ImageView>(Resource.Id.imgdoor1);
            imgdata1.Click += delegate { ShowUnlatchAlert(Activity, imgdata1); };
            ImageView imgdata2 = view.FindViewById<ImageView>(Resource.Id.imgdoor2);
            imgdata2.Click += delegate { ShowUnlatchAlert(Activity, imgdata2); };
            ImageView imgdata3 = view.FindViewById<ImageView>(Resource.Id.imgdoor3);
            imgdata3.Click += delegate { ShowUnlatchAlert(Activity, imgdata3); };
            ImageView imgdata4 = view.FindViewById<ImageView>(Resource.Id.imgdoor4);
            imgdata4.Click += delegate { ShowUnlatchAlert(Activity, imgdata4); };
            ImageView imgdata5 = view.FindViewById<ImageView>(Resource.Id.imgdoor5);
            imgdata5.Click += delegate { ShowUnlatchAlert(Activity, imgdata5); };
            ImageView imgdata6 = view.FindViewById<ImageView>(Resource.Id.imgdoor6);
            imgdata6.Click += delegate { ShowUnlatchAlert(Activity, imgdata6); }; ;
            ImageView imglobbydata4 = view.FindViewById<ImageView>(Resource.Id.imglobbydoor4);
            imglobbydata4.Click += delegate { ShowUnlatchAlert(Activity, imglobbydata4); }; ;
            ImageView imglobbydata5 = view.FindViewById<ImageView>(Resource.Id.imglobbydoor5);
            imglobbydata5.Click += delegate { ShowUnlatchAlert(Activity, imglobbydata5); }; ;
            ImageView imglobbydata6 = view.FindViewById<ImageView>(Resource.Id.imglobbydoor6);
            imglobbydata6.Click += delegate { ShowUnlatchAlert(Activity, imglobbydata6); }; ;
            ImageView imglobbydata7 = view.FindViewById<ImageView>(Resource.Id.imglobbydoor7);
            imglobbydata7.Click += delegate { ShowUnlatchAlert(Activity, imglobbydata7); }; ;
        }

        /// <summary>
        /// Worked timeline for a tap at 0 ms: with no OK press, the dialog closes at 4000 ms and
        /// the lock icon returns at 6000 ms. If OK is pressed at 1000 ms, the dialog closes at
        /// once, the 4000 ms close is removed and the icon returns at 3000 ms.
        /// </summary>
        public void ShowUnlatchAlert(Context context, ImageView clieckedButton)
        {
            // Both closures read this per-call flag, so a hide callback firing after OK has been
            // pressed does nothing.
            bool isOkClicked = false;
            Activity.RunOnUiThread(() => {
                clieckedButton.SetImageResource(Resource.Drawable.onclicklockbuttondemo);
            });

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
            // The root is null because the dialog supplies the parent for this view when it is
            // shown.
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_dialog_unlatch, null);
            builder.SetView(view);
            Button okButton = (Button)view.FindViewById(Resource.Id.btnok);
            AlertDialog alertDialog = builder.Create();


            // Create a Handler to handle the delayed action
            var iconChangeHandler = new Handler(Looper.MainLooper);
            // Activity is read with a null check because the fragment may be detached by the time
            // the 2000 ms delay ends; in that case the icon is not reset.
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
                    // Pending resets are removed just before this post, so at most one icon reset
                    // is queued for this dialog.
                    iconChangeHandler.PostDelayed(iconChangeRunnable, 2000);
                    alertDialog?.Dismiss();
                }
            });


            //confirming to the button
            okButton.Click += (a, b) =>
            {
                // The flag is set first, so the hide runnable cannot dismiss the dialog or queue a
                // second reset after OK.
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



            // The dialog is shown before the hide is scheduled, so the 4000 ms are counted from
            // when it appears.
            alertDialog?.Show();
            // Schedule the alert to be hidden after 4 seconds
            hideAlertHandler.PostDelayed(hideAlertRunnable, 4000);
        }

    }
}
