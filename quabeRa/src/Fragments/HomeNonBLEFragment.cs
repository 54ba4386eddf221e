/*
 * Shows the home screen for the non-BLE mode. Creating the view sets the shared toolbar and footer
 * state on MainActivity and binds the header and access-status views. It then fills in the user's
 * name and a circular profile picture from the "MkMobileStorage" group and passes the fragment to
 * DroidUtilities.setAccessStatusData. When the fragment is started with an "isExit" argument it
 * first asks whether to quit; answering yes stores an exit flag, finishes the activity and kills
 * the process. Each resume rereads the questionnaire details from storage and hands a reused,
 * non-cancelable popup and the screen height in dp to DroidUtilities.checkAndShowQuestionnaire.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using static Android.Widget.ImageView;

namespace quabeRa.Fragments
{
    public class HomeNonBLEFragment : AndroidX.Fragment.App.Fragment
    {
        ImageView imgUserProfile;
        TextView txtViewUserFirstName;
        /// <summary>
        /// These public header and banner views stay null until initialize binds them, so they can
        /// only be read after OnCreateView has run.
        /// </summary>
        public LinearLayout homeHeaderAccessLayout;
        public TextView home_header_access_textView;
        public TextView home_header_access_date_textView;
        static readonly AlertDialog alertDialog;
        public ImageView home_header_access_imageView;
        public TextView access_status_date_txtview;
        public TextView access_status_message_txtview;
        public ImageView access_status_img_view;
        public LinearLayout accessBannerLayout;
        /// <summary>
        /// This is read from storage in initialize and again on every OnResume. When nothing is
        /// stored, it falls back to a new empty QuestionnaireDetails.
        /// </summary>
        QuestionnaireDetails questionnaireDetails;
        /// <summary>
        /// The popup is created lazily on the first OnResume and kept for the fragment's lifetime,
        /// so later resumes reuse the same dialog.
        /// </summary>
        Android.App.Dialog popupQuestionnaireDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Passing false returns the layout without attaching it, because the fragment
            // framework adds the returned view to the container itself.
            var view = inflater.Inflate(Resource.Layout.fragment_home_nonble, container, false);
            initialize(view);

            return view;

        }

        void initialize(View view)
        {
            // Arguments is null when the fragment was created without a bundle, so the exit prompt
            // appears only when the caller set "isExit" to true.
            Bundle arguments = this.Arguments;
            if (arguments != null)
            {
                if (arguments.GetBoolean("isExit"))
                {
                    ShowExitAlert();
                }
            }

            // These static calls set the activity-wide chrome for this screen: no light
            // background, hidden footer, toolbar icon 1, and toolbar colour false.
            MainActivity.SetLightBg(false);
            MainActivity.Footervisibility(false);
            MainActivity.SetIconToolbar(1);
            MainActivity.Toolbarcolor(false);

            // The storage context must be set before the EditGroup reads below.
            SimpleStorage.SetContext(Android.App.Application.Context);
            imgUserProfile = view.FindViewById<ImageView>(Resource.Id.imgUserProfile);
            txtViewUserFirstName = view.FindViewById<TextView>(Resource.Id.txtViewUserFirstName);
            home_header_access_textView = view.FindViewById<TextView>(Resource.Id.home_header_access_textView);
            home_header_access_date_textView = view.FindViewById<TextView>(Resource.Id.home_header_access_date_textView);
            home_header_access_imageView = view.FindViewById<ImageView>(Resource.Id.home_header_access_imageView_access_Status);
            homeHeaderAccessLayout = view.FindViewById<LinearLayout>(Resource.Id.home_header_access_Layout);

            access_status_date_txtview = view.FindViewById<TextView>(Resource.Id.access_status_date_txtview);
            access_status_message_txtview = view.FindViewById<TextView>(Resource.Id.access_status_message_txtview);
            access_status_img_view = view.FindViewById<ImageView>(Resource.Id.access_status_img_view);
            accessBannerLayout = view.FindViewById<LinearLayout>(Resource.Id.access_status_layout);

            setTextViewFonts();
            // Missing names default to empty, so a user with neither name stored gets a label that
            // is a single space.
            string userFullName =
                SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty) + " " +
                SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
            txtViewUserFirstName.Text = userFullName;

            LoadUserImage();
            questionnaireDetails =
                 SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());

            // This must come after the FindViewById calls above, because the helper receives this
            // fragment with its views already bound.
            DroidUtilities.setAccessStatusData(this);
        }

        void ShowExitAlert()
        {
            try
            {
                AlertDialog dialog = null;
                // The dialog title comes from the enterprise-specific app name. The yes callback
                // returns the result of OnYesClick.
                DroidUtilities.ShowYesNoAlert(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context,Resource.String.app_name), Resources.GetString(Resource.String.app_exit), "Yes", "No", ref dialog, () =>
                {

                   return OnYesClick();
                });
            }
            catch(Exception ex) 
            {
                DroidUtilities.LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);

            }
        }

        bool OnYesClick()
        {
            bool returnValue = false;
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                // The flag is written before the process is killed, so it is persisted for the
                // next launch.
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsExitedApp", true);
                DroidUtilities.DismissAlertDialog(alertDialog);
                (Activity as Activity)?.Finish();
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                returnValue = true;

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnYesClick", ex.Message, LogType.Exception);
                // Any failure while exiting is logged, and false is reported back to the yes
                // callback.
                returnValue = false;
            }
            return returnValue;
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                SimpleStorage.SetContext(Android.App.Application.Context);
                questionnaireDetails =
                   SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());

                // The dialog is built only once. It uses wrap-content size and a transparent
                // window background so the custom layout shows without the default dialog frame.
                if (popupQuestionnaireDialog == null)
                {
                    popupQuestionnaireDialog = new Android.App.Dialog(Activity);
                    popupQuestionnaireDialog.SetContentView(Resource.Layout.custom_pop_message_layout);
                    popupQuestionnaireDialog.SetCancelable(false);
                    popupQuestionnaireDialog.Window.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                    popupQuestionnaireDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

                }
                // A popup still showing from an earlier resume is closed, so
                // checkAndShowQuestionnaire always starts from a hidden dialog.
                if (popupQuestionnaireDialog.IsShowing)
                {
                    popupQuestionnaireDialog.Dismiss();
                }

                // This converts the pixel height to dp. For example, 2400 px at density 3.0 gives
                // 800.
                int height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                DroidUtilities.checkAndShowQuestionnaire(Activity,questionnaireDetails, homeHeaderAccessLayout, accessBannerLayout, popupQuestionnaireDialog, this, height);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("On Resume", ex.Message, LogType.Exception);
            }
        }
        public void LoadUserImage()
        {
            try
            {
                // The stored path is checked for both emptiness and existence, so a missing file
                // leaves the current image untouched.
                string filePath = SimpleStorage.EditGroup("MkMobileStorage").Get("FilePath", string.Empty);
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    Bitmap myBitmap = null;
                    Java.IO.File imgFile = null; 
                    if (imgFile == null)
                    {
                        imgFile = new Java.IO.File(filePath);
                    }
                    if (myBitmap == null)
                    { 
                        // DecodeFile yields null when the file cannot be decoded. The crop is then
                        // skipped, and SetImageBitmap(null) clears the profile image.
                        myBitmap = BitmapFactory.DecodeFile(imgFile.AbsolutePath);
                    }
                    if (myBitmap != null)
                        myBitmap = DroidUtilities.GetCircleBitmap(myBitmap);
                    if (imgUserProfile != null)
                        imgUserProfile.SetImageBitmap(myBitmap);
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("Load Image", ex.Message, LogType.Exception);
            }
        }

        private void setTextViewFonts()
        {
            // Heavy is used for the name and headings, Book for the header date, and Roman for the
            // banner message.
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtViewUserFirstName);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, home_header_access_textView);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, home_header_access_date_textView);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, access_status_date_txtview);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, access_status_message_txtview);


        }
    }
}
