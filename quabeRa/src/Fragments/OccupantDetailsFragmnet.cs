/*
 * Shows one card holder's name, contact number, email and profile picture, and lets the user call,
 * text or email them. The holder is passed in through the constructor. OnCreateView inflates the
 * layout, looks up the views, sets the host activity's toolbar, wires the click handlers and then
 * fills the views. Filling runs on the UI thread behind a loading indicator, downloads the profile
 * image when a URL is present and sets which action icons are clickable. Each click handler checks
 * the holder's fields again before it launches an intent or the dialer.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using Square.Picasso;
using Exception = System.Exception;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Must be hosted by CardHoldersActivity, because OnCreateView casts Activity to that type and
    /// any other host throws InvalidCastException there.
    /// </summary>
    public class OccupantDetailsFragmnet : AndroidX.Fragment.App.Fragment
    {
        TextView txtOccupantName;
        TextView txtOccupantContact;
        TextView txtEmail;
        ImageView imgMessageUser;
        ImageView imgCallUser;
        ImageView imgOccupant;
        ImageView imgEmailUser;
        /// <summary>
        /// Stays null when the parameterless constructor is used; SetData then leaves the views as
        /// inflated, and OpenMailer, OpenSMS and OpenDialer do nothing.
        /// </summary>
        GetAllCardHolder cardHolderDetails;
        private static object LockObject = new object();

        public OccupantDetailsFragmnet()
        {
        }

        public OccupantDetailsFragmnet(GetAllCardHolder cardHolderDetails)
        {
            this.cardHolderDetails = cardHolderDetails;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            View rootView = inflater.Inflate(Resource.Layout.fragment_occupant_details, container, false);
            InitializeControls(rootView);
            ((CardHoldersActivity)Activity)._toolbarTitle.Text = "User Details";
            CardHoldersActivity.SetDirectoryToolbarIcon(2);
            // InitializeControls has to run before BindEvent and SetData, since both use the view
            // fields it assigns and would hit null references without it.
            BindEvent();
            SetData();
            return rootView;
        }

        void InitializeControls(View view)
        {
            txtOccupantName = view.FindViewById<TextView>(Resource.Id.txt_OccupantName);
            txtOccupantContact = view.FindViewById<TextView>(Resource.Id.txt_OccupantContact);
            txtEmail = view.FindViewById<TextView>(Resource.Id.txtEmail);
            imgOccupant = view.FindViewById<ImageView>(Resource.Id.imgOccupant);
            imgCallUser = view.FindViewById<ImageView>(Resource.Id.imgCallUser);
            imgMessageUser = view.FindViewById<ImageView>(Resource.Id.imgMessageUser);
            imgEmailUser = view.FindViewById<ImageView>(Resource.Id.imgEmailUser);
        }

        void SetData()
        {
            if (cardHolderDetails != null)
            {
                try
                {
                    CardHoldersStatusFragment.isShowBList = true;
                    // The async lambda is posted as a fire-and-forget action, so SetData returns
                    // before the image has loaded. Exceptions inside it reach only the inner
                    // catch; the outer catch sees only errors raised while posting it.
                    Activity.RunOnUiThread(async() =>
                    {
                        try
                        {
                            // The indicator is given a five-second span and is dismissed by
                            // HideCurrentDialog once the text and image are set.
                            DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5));
                            txtOccupantName.Text = cardHolderDetails.FirstName + " " + cardHolderDetails.LastName;

                            // The text checks use IsNullOrEmpty while the clickability checks use
                            // IsNullOrWhiteSpace. A number of "  " therefore shows as "Contact:
                            // " but still leaves the call and message icons unclickable.
                            txtOccupantContact.Text = !string.IsNullOrEmpty(cardHolderDetails.MobileNumber) ? "Contact: " + cardHolderDetails.MobileNumber : "Contact: NA";
                            txtEmail.Text = !string.IsNullOrEmpty(cardHolderDetails.EmailId) ? "Email: " + cardHolderDetails.EmailId : "Email: NA";
                            if (!string.IsNullOrWhiteSpace(cardHolderDetails.ProfileImage))
                            {
                                await SetImage(cardHolderDetails.ProfileImage, imgOccupant);
                            }

                            // Trace for a blank number with an email present: call and message are
                            // switched off here, and then the else branch below switches them back
                            // on. Their handlers still check the number, so tapping them does
                            // nothing.
                            if (string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
                            {
                                imgCallUser.Clickable = false;
                                imgMessageUser.Clickable = false;
                            }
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
                            DroidUtilities.HideCurrentDialog(Activity);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("SetData", ex.Message, LogType.Exception);
                        }
                    });
                }
                catch (Exception ex)
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Log.Debug("OccupantDetailsFragment", "--SetData exception--" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Downloads the image bytes, decodes them and sets a circular copy on the given view. The
        /// decoded source bitmap is recycled once the copy is set. Any network or decode error is
        /// only logged, and the view keeps its current image.
        /// </summary>
        public static async Task SetImage(string strurl, ImageView imagView)
        {
            try
            {
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(strurl);
                    if (imageBytes != null)
                    {
                        Android.Graphics.Bitmap bitmapObj = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                        // DecodeByteArray returns null for bytes it cannot decode, and in that
                        // case the view is left unchanged.
                        if (bitmapObj != null)
                        {
                            imagView.SetImageBitmap(DroidUtilities.GetCircleBitmap(bitmapObj));
                            bitmapObj.Recycle();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("OccupantDetailsFragment", "---SetImage---" + ex.Message);
            }
        }

        /// <summary>
        /// Each handler catches its own exceptions, so a failure to start an activity is logged
        /// instead of crashing the app.
        /// </summary>
        void BindEvent()
        {
            imgCallUser.Click += (a, b) =>
            {
                try
                {
                    OpenDialer();
                }
                catch (Exception ex)
                {
                    Log.Debug("OccupantDetailsFragment", "---BindEvent---" + ex.Message);
                }
            };

            imgMessageUser.Click += (a, b) =>
            {
                try
                {
                    OpenSMS();
                }
                catch (Exception ex)
                {
                    Log.Debug("OccupantDetailsFragment", "---BindEvent---" + ex.Message);
                }
            };

            imgEmailUser.Click += (a, b) =>
            {
                try
                {
                    OpenMailer();
                }
                catch (Exception ex)
                {
                    Log.Debug("OccupantDetailsFragment", "---BindEvent---" + ex.Message);
                }
            };
        }

        /// <summary>
        /// The message/rfc822 type limits the send targets to email apps. ExtraEmail takes an array
        /// of addresses, which here holds only the holder's address.
        /// </summary>
        void OpenMailer()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.EmailId))
            {
                var emailIntent = new Intent(Intent.ActionSend);
                emailIntent.PutExtra(Intent.ExtraEmail,
                    new String[] { cardHolderDetails.EmailId });
                emailIntent.PutExtra(Intent.ExtraText,
                    "Thank you for helping me. Please find more details below.");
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
        /// Unlike OpenMailer, this method has no catch of its own. An exception from StartActivity
        /// propagates to the click handler in BindEvent, which logs it.
        /// </summary>
        void OpenSMS()
        {
            if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
            {
                var smsIntent = new Intent(Intent.ActionView);
                smsIntent.SetType("vnd.android-dir/mms-sms");
                var flags = ActivityFlags.NewTask | ActivityFlags.SingleTop | ActivityFlags.ClearTop;
                smsIntent.SetData(Android.Net.Uri.Parse("sms:" + cardHolderDetails.MobileNumber));
                smsIntent.SetFlags(flags);
                smsIntent.PutExtra("sms_body", string.Empty);
                StartActivity(smsIntent);
            }
        }

        void OpenDialer()
        {
            try
            {
                if (cardHolderDetails != null && !string.IsNullOrWhiteSpace(cardHolderDetails.MobileNumber))
                {
                    // Passes both the application context and the activity to the helper; any
                    // exception the helper raises is logged below.
                    DroidUtilities.OpenPhoneDialer(Application.Context, cardHolderDetails.MobileNumber, Activity);
                }
            }
            catch (Exception ex)
            {
                Log.Debug("OccupantDetailsFragment", "---OpenDialer---" + ex.Message);
            }
        }
    }
}
