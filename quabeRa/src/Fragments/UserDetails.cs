/*
 * Shows one card holder's name, contact number and email, loads their profile picture from a URL
 * as a circular image, and lets the user call, text or email them from icons. OnCreateView
 * inflates the layout, InitializeControls looks up the views, the host's action bar is retitled,
 * BindEvent attaches the click handlers and SetData fills the views. The card holder comes only
 * from the constructor argument; with the parameterless constructor the field stays null, so
 * SetData leaves the views empty and every action method does nothing. Each action method checks
 * the card holder's fields again before starting an intent, so it does not rely on the clickable
 * flags.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using global::Galdarix.Ble.DataContracts;
using Java.IO;
using Java.Lang;
using quabeRa.Activities;
using quabeRa.Helper;
using Exception = System.Exception;
using Fragment = AndroidX.Fragment.App.Fragment;
using IOException = Java.IO.IOException;
namespace quabeRa.Fragments
{
    /// <summary>
    /// Class for user details in active shooter
    /// </summary>
    public class UserDetails : Fragment
    {
        #region Object Declaration 
        /// <summary>
        /// User Name
        /// </summary>
        private TextView txtOccupantName;
        /// <summary>
        /// User Contact Number
        /// </summary>
        private TextView txtOccupantContact;
        /// <summary>
        /// Email text
        /// </summary>
        private TextView txtEmail;
        /// <summary>
        /// Message for apponent
        /// </summary>
        private ImageView imgMessageUser;
        /// <summary>
        /// Call for apponent
        /// </summary>
        private ImageView imgCallUser;
        /// <summary>
        /// Icon for apponent
        /// </summary>
        private ImageView imgOccupant;
        /// <summary>
        /// Email icon
        /// </summary>
        private ImageView imgEmailUser;
        /// <summary>
        /// Data of occupant
        /// </summary>
        GetAllCardHolder cardHolderDetails;
        /// <summary>
        /// Lock object
        /// </summary>
        private static object LockObject = new object();
        #endregion
        #region Public Method 
        /// <summary>
        /// View holder
        /// </summary>
        public UserDetails()
        {
        }
        /// <summary>
        /// View holder
        /// </summary>
        public UserDetails(GetAllCardHolder cardHolderDetails)
        {
            // Kept for the fragment's whole life and read by SetData and by every action method.
            this.cardHolderDetails = cardHolderDetails;
        }
        /// <summary>
        /// Shows this class view
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to add all your initialization for your fragment and set the title as per the fragments

            View view = inflater.Inflate(Resource.Layout.occupant_user_details, container, false);

            // Set the instance of the UI controls
            InitializeControls(view);

            // Set the instance of the custom action bar
            var act = ((ActiveShooterActivity)base.Activity);
            // The host activity is cast to ActiveShooterActivity, so this fragment can only be
            // hosted there; any other host throws InvalidCastException here.
            act._textviewAs.Text = "User Details";
            // Set the action bar icons
            ActiveShooterActivity.SetToolbarIcon(2);

            //Bind click event to the controls of the view
            BindEvent();
            // SetData must run after InitializeControls because it writes to the view fields found
            // there.
            SetData();
            return view;
        }
        #endregion
        #region Private Method 
        /// <summary>
        /// Method to initialize the objects with its coresponding id in layout
        /// </summary>
        private void InitializeControls(View view)
        {

            // Get the reference of the UI controls
            txtOccupantName = view.FindViewById<TextView>(Resource.Id.txtOccupantName);
            txtOccupantContact = view.FindViewById<TextView>(Resource.Id.txtOccupantContact);
            txtEmail = view.FindViewById<TextView>(Resource.Id.txtEmail);
            imgOccupant = view.FindViewById<ImageView>(Resource.Id.imgOccupant);
            imgCallUser = view.FindViewById<ImageView>(Resource.Id.imgCall_User);
            imgMessageUser = view.FindViewById<ImageView>(Resource.Id.imgMessage_User);
            imgEmailUser = view.FindViewById<ImageView>(Resource.Id.imgEmail_User);
        }
        /// <summary>
        /// Method to set the card holder details
        /// </summary>
        private void SetData()
        {
            if (cardHolderDetails != null)
            {
                try
                {
                    // This static flag on CardHoldersStatusFragment is set whenever details are
                    // present, before any view is filled.
                    CardHoldersStatusFragment.isShowBList = true;
                    // The async lambda runs as an Action, so RunOnUiThread returns before the
                    // image download ends and the catch below only covers what throws before the
                    // first await.
                    Activity.RunOnUiThread(async () =>
                    {
                        // The loading dialog is given a five-second timeout and is also hidden
                        // explicitly once the image step is done.
                        quabeRa.Helper.DroidUtilities.ShowLoading(base.Activity, TimeSpan.FromSeconds(5));
                        // Null name parts become empty strings, so FirstName "Ana" with a null
                        // LastName shows "Ana " with a trailing space.
                        txtOccupantName.Text = cardHolderDetails.FirstName + " " + cardHolderDetails.LastName;
                        txtOccupantContact.Text = !string.IsNullOrEmpty(cardHolderDetails.MobileNumber) ? @"Contact: " + cardHolderDetails.MobileNumber : "Contact: NA";
                        txtEmail.Text = !string.IsNullOrEmpty(cardHolderDetails.EmailId) ? @"Email: " + cardHolderDetails.EmailId : "Email: NA";
                        if (!string.IsNullOrWhiteSpace(cardHolderDetails.ProfileImage))
                        {
                            // Awaited so the loading dialog stays up until the picture is set or
                            // SetImage has logged a failure.
                            await SetImage(cardHolderDetails.ProfileImage, imgOccupant);
                        }

                        if (string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
                        {
                            imgCallUser.Clickable = false;
                            imgMessageUser.Clickable = false;
                        }
                        // The email check decides the final state: with an email present the else
                        // branch makes all three icons clickable, even when the mobile-number
                        // check above has just disabled call and message.
                        if (string.IsNullOrWhiteSpace(cardHolderDetails.EmailId))
                        {
                            imgEmailUser.Clickable = false;
                        }
                        else
                        {
                            imgCallUser.Clickable = true;
                            imgMessageUser.Clickable = true;
                            imgEmailUser.Clickable = true;
                        }
                        quabeRa.Helper.DroidUtilities.HideCurrentDialog(base.Activity);
                    });
                }
                catch (Exception ex)
                {
                    quabeRa.Helper.DroidUtilities.HideCurrentDialog(base.Activity);
                    Log.Debug("UserDetails", "--SetData exception--" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Set image from url
        /// </summary>
        /// <param name="strurl"></param>
        /// <param name="imagView"></param>
        public static async System.Threading.Tasks.Task SetImage(string strurl, ImageView imagView)
        {
            try
            {
                // The WebClient is disposed when the using block ends, whether the download
                // succeeds or fails.
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(strurl);
                    if (imageBytes != null)
                    {
                        // DecodeByteArray returns null for bytes that are not a decodable image,
                        // which the next check catches.
                        var bitmapImage = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                        if (bitmapImage != null)
                        {
                            // The view gets the circular bitmap from GetCircleBitmap, and the
                            // decoded source bitmap is recycled straight after.
                            imagView.SetImageBitmap(quabeRa.Helper.DroidUtilities.GetCircleBitmap(bitmapImage));
                            bitmapImage.Recycle();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any download or decode error is only logged, so the image view keeps whatever
                // the layout set.
                Log.Debug("UserDetails", "--SetImage--" + ex.Message);
            }
        }
        /// <summary>
        /// Method to bind the event
        /// </summary>
        private void BindEvent()
        {
            // Each handler wraps its action in a try so that a failure is logged instead of
            // crashing the app.
            imgCallUser.Click += (sender, args) =>
            {
                try
                {
                    OpenDialer();

                }
                catch (Exception ex)
                {
                    Log.Debug("UserDetails", "--BindEvent--" + ex.Message);
                }
            };
            imgMessageUser.Click += (sender, args) =>
            {
                try
                {
                    OpenSMS();
                }
                catch (Exception ex)
                {
                    Log.Debug("UserDetails", "--BindEvent--" + ex.Message);
                }
            };
            imgEmailUser.Click += (sender, args) =>
            {
                try
                {
                    OpenMailer();
                }
                catch (Exception ex)
                {
                    Log.Debug("UserDetails", "--BindEvent--" + ex.Message);
                }
            };
        }
        /// <summary>
        /// Sends a send-intent addressed to the card holder's email with a fixed body; the
        /// message/rfc822 type limits the apps offered to email clients, and a device without one
        /// gets a toast.
        /// </summary>
        void OpenMailer()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.EmailId))
            {
                var emailIntent = new Intent(Intent.ActionSend);
                emailIntent.PutExtra(Intent.ExtraEmail,
                    new string[] { cardHolderDetails.EmailId });
                emailIntent.PutExtra(Intent.ExtraText, "Thank you for helping me. Please find more details below.");
                emailIntent.SetType("message/rfc822");
                try
                {
                    StartActivity(emailIntent);
                }
                catch (ActivityNotFoundException)
                {
                    Toast.MakeText(Activity, "There is no email client installed.", ToastLength.Short).Show();
                }
            }
        }
        /// <summary>
        /// Opens a messaging app for the card holder's number with an empty body; there is no catch
        /// here, so an ActivityNotFoundException reaches the handler in BindEvent and is logged.
        /// </summary>
        void OpenSMS()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
            {
                var smsIntent = new Intent(Intent.ActionView);
                smsIntent.SetType("vnd.android-dir/mms-sms");
                // NewTask starts the messaging app in its own task, and ClearTop with SingleTop
                // reuses an instance already on top of it.
                const ActivityFlags flags = ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask;
                // On Android, SetData clears any type set earlier, so the intent goes out with
                // only the sms: URI and no type.
                smsIntent.SetData(Android.Net.Uri.Parse("sms:" + cardHolderDetails.MobileNumber));
                smsIntent.SetFlags(flags);
                smsIntent.PutExtra("sms_body", string.Empty);
                StartActivity(smsIntent);
            }
        }
        /// <summary>
        /// Open phone dialer
        /// </summary>
        private void OpenDialer()
        {
            // This method has its own try, so failures are logged under the OpenDialer tag and
            // never reach the BindEvent catch.
            try
            {
                if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
                {
                    // Both the application context and the host activity are passed to the shared
                    // helper that opens the dialer.
                    DroidUtilities.OpenPhoneDialer(Application.Context, cardHolderDetails.MobileNumber, base.Activity);
                }
            }
            catch (Exception ex)
            {
                Log.Debug("UserDetails", "--OpenDialer--" + ex.Message);
            }
        }
        #endregion
    }
}
