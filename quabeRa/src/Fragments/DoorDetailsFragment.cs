/*
 * Shows one building's doors as eight lock icons; tapping one swaps in an open icon, shows a
 * dialog and later restores the locked icon. The building number arrives through a constructor and
 * the arguments bundle, and OnCreate restores it from there. OnCreateView hides the search field,
 * wires the door icons and sends the back arrow to a new DemoBuildingFragment. ShowUnlatchAlert
 * coordinates the dialog and icon with two main-looper handlers and a shared flag.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    public class DoorDetailsFragment : AndroidX.Fragment.App.Fragment
    {
        private int buildingId;
        /// <summary>
        /// The building number is kept in the arguments bundle, so a fragment recreated by the
        /// system through the parameterless constructor still has it.
        /// </summary>
        public DoorDetailsFragment()
        {
        }
        public DoorDetailsFragment(int buildingId)
        {
            this.buildingId = buildingId;
            Bundle args = new Bundle();
            args.PutInt("buildingId", buildingId);
            Arguments = args;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                // The current field value is the fallback, so a bundle without the key keeps what
                // the constructor set; with the parameterless constructor and no bundle, the value
                // stays 0.
                buildingId = Arguments.GetInt("buildingId", buildingId);
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.door_detail, container, false);
            EditText _edittextKey = view.FindViewById<EditText>(Resource.Id.edittxtFindNearByBuilding);
            _edittextKey.Visibility = ViewStates.Invisible;

           
            BindClickOnDoors(view);

            ImageView btnChnagebuildingBack = view.FindViewById<ImageView>(Resource.Id.btnChnagebuildingBack);
            btnChnagebuildingBack.Click += delegate
            {
                // The back arrow opens a fresh DemoBuildingFragment and pushes this screen onto
                // the back stack, rather than popping back.
                AndroidX.Fragment.App.Fragment detailsFragment = new DemoBuildingFragment();
                ParentFragmentManager
                   .BeginTransaction()
                   .Replace(Resource.Id.content_frame, detailsFragment)
                   .AddToBackStack("DemoBuildingFragment").Commit();
            };
            SimpleStorage.SetContext(Android.App.Application.Context);
            Activities.MainActivity.SetIconToolbar(3);
            Activities.MainActivity.Footervisibility(false);
            return view;
        }

        /// <summary>
        /// Binds lockbtndata1 to lockbtndata8. Each handler captures its own ImageView, so the
        /// dialog changes only the icon that was tapped.
        /// </summary>
        private void BindClickOnDoors(View view)
        {
            ImageView imgdata1 = view.FindViewById<ImageView>(Resource.Id.lockbtndata1);
            imgdata1.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity,imgdata1);
            };
            ImageView imgdata2 = view.FindViewById<ImageView>(Resource.Id.lockbtndata2);
            imgdata2.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata2);
            };
            ImageView imgdata3 = view.FindViewById<ImageView>(Resource.Id.lockbtndata3);
            imgdata3.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata3);
            };
            ImageView imgdata4 = view.FindViewById<ImageView>(Resource.Id.lockbtndata4);
            imgdata4.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata4);
            };
            ImageView imgdata5 = view.FindViewById<ImageView>(Resource.Id.lockbtndata5);
            imgdata5.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata5);
            };
            ImageView imgdata6 = view.FindViewById<ImageView>(Resource.Id.lockbtndata6);
            imgdata6.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata6);
            };
            ImageView imgdata7 = view.FindViewById<ImageView>(Resource.Id.lockbtndata7);
            imgdata7.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata7);
            };
            ImageView imgdata8 = view.FindViewById<ImageView>(Resource.Id.lockbtndata8);
            imgdata8.Click += (a, b) =>
            {
                ShowUnlatchAlert(Activity, imgdata8);
            };

        }

        public void ShowUnlatchAlert(Android.Content.Context context, ImageView clieckedButton)
        {
            // Shared between the OK handler and the timed hide runnable. Once OK sets it, a later
            // run of hideAlertRunnable neither dismisses the dialog nor schedules the icon change.
            bool isOkClicked = false;
            Activity.RunOnUiThread(() =>
            {
                // The open icon appears at once, before the dialog is built.
                clieckedButton.SetImageResource(Resource.Mipmap.unlockopen);
            });

            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            View myView = LayoutInflater.From(context).Inflate(Resource.Layout.my_dialog, null);
            builder.SetView(myView);
            Button okBtn = myView.FindViewById<Button>(Resource.Id.dialog_ok);
            AlertDialog alertDialog = builder.Create();

            //We Use handler because we wants to open icon only for defined time
            Android.OS.Handler iconChangeHandler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            Java.Lang.Runnable iconChangeRunnable = new Java.Lang.Runnable(() =>
            {
                // Activity is null if the fragment is detached by the time this runs, and then the
                // icon is left as it is.
                Activity?.RunOnUiThread(() =>
                {
                    clieckedButton.SetImageResource(Resource.Mipmap.unlocker);
                });
            });

            // We Use handler because we wants to CLOSE dialog after some time and revert back lock Icon
            Android.OS.Handler hideAlertHandler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            // Without OK, the dialog closes 4000 ms after Show and the locked icon returns 2000 ms
            // later, about 6 seconds after the tap.
            Java.Lang.Runnable hideAlertRunnable = new Java.Lang.Runnable(() =>
            {
                if (!isOkClicked)
                {
                    iconChangeHandler.RemoveCallbacksAndMessages(iconChangeRunnable);
                    iconChangeHandler.PostDelayed(iconChangeRunnable, 2000);
                    alertDialog?.Dismiss();
                }
            });

            // With OK pressed at, say, 1 s, the dialog closes at once and the icon returns 2000 ms
            // after the click, at about 3 s.
            okBtn.Click += delegate
            {
                isOkClicked = true;
                hideAlertHandler.RemoveCallbacksAndMessages(hideAlertRunnable);
                hideAlertHandler.Dispose();
                iconChangeHandler.RemoveCallbacksAndMessages(iconChangeRunnable);
                alertDialog?.Dismiss();
                iconChangeHandler.PostDelayed(iconChangeRunnable, 2000);
            };
            alertDialog.Show();
            // The 4000 ms timer starts only after Show, so it counts how long the dialog has been
            // visible.
            hideAlertHandler.PostDelayed(hideAlertRunnable, 4000);
        }
    }
}
