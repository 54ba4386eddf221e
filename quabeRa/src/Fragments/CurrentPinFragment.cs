/*
 * Drives the PIN confirmation screen: a typed PIN is checked against the PIN kept in local
 * storage. A match, or a tap on the forgot-PIN link, starts a server request that moves on to
 * ForgotPinFragment. OnCreateView sets up MainActivity's chrome and binds the views, then
 * InitializeEvents wires the handlers and SetViewTypeFace sizes everything from the screen
 * metrics. ChangePin runs the network checks and the ForgotPin call off the UI thread and posts
 * view changes back with RunOnUiThread. Failures are shown inline, and Continue stays disabled
 * until at least four characters are entered.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;
using Java.Lang;
using quabeRa.Activities;
using quabeRa.Helper;

using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    [Activity(Label = "Current Pin", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, Exported=false)]
    public class CurrentPinFragment : AndroidX.Fragment.App.Fragment
    {

        string popUpMsg;
        private TextView _txtErrorMessage, txtHintMsg, _txtForgotPin;
        private EditText _edittxtCurrentPin;
        private Button _btnContinue;
        private LinearLayout lLayoutContainer, editTextPinLayout, lLayoutMainImage, buttonLayout, linearLayoutOutside,_llResendPin, _editTextLayout;
        private ImageView _mainImageViewRegister, _popUpIcon;
        /// <summary>
        /// Both flags are static, so a value set here outlives this fragment instance and is
        /// visible to any code reading it through the class; this class only ever sets them to
        /// true.
        /// </summary>
        public static bool isFromEditProfileFragment = false;
        public static bool isFromEditForgot = false;
        #region DEFAULT_METHODS
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
          View  view = inflater.Inflate(Resource.Layout.current_pin_screen, container, false);
            MainActivity.SetLightBg(true);
            ((MainActivity)Activity)._textview.Text = "Reset PIN";
            MainActivity.SetIconToolbar(2);
            MainActivity.HomeOrServiceSelcetion(3);
            MainActivity.Footervisibility(false);
            MainActivity.Toolbarcolor(false);
            // Must run before InitializeEvents, which reads the stored PIN through SimpleStorage.
            SimpleStorage.SetContext(Application.Context);
            txtHintMsg = view.FindViewById<TextView>(Resource.Id.txtHintMsg);
            _edittxtCurrentPin = view.FindViewById<EditText>(Resource.Id.edittxtCurrentPin);
            _txtErrorMessage = view.FindViewById<TextView>(Resource.Id.txtErrorMessage);
            _txtForgotPin = view.FindViewById<TextView>(Resource.Id.txtForgotPin);
            _txtForgotPin.PaintFlags = PaintFlags.UnderlineText;
            _btnContinue = view.FindViewById<Button>(Resource.Id.btnContinue);
            _editTextLayout=view.FindViewById<LinearLayout>(Resource.Id.editTextLayout);

            _popUpIcon = view.FindViewById<ImageView>(Resource.Id.PopUpIcon);
            editTextPinLayout = view.FindViewById<LinearLayout>(Resource.Id.editTextPinLayout);
            lLayoutContainer = view.FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);
            lLayoutMainImage = view.FindViewById<LinearLayout>(Resource.Id.lLayoutMainImage);
            buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.buttonLayout);
            linearLayoutOutside = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);
            _mainImageViewRegister = view.FindViewById<ImageView>(Resource.Id.mainImageViewRegister);
            Helper.EnterpriseHelper.SetBackgroundResource(_mainImageViewRegister, Application.Context,Helper.EnterpriseHelper.SmallLogoDict);
            _llResendPin = view.FindViewById<LinearLayout>(Resource.Id.llResendPin);
            // The hint reads "Current PIN" only when EditProfileFragment's static flag is set;
            // otherwise the layout's own hint text stays.
            if (EditProfileFragment.IsFromEditProfileFragment)
            {
                txtHintMsg.Text = "Current PIN";
            }
            _txtErrorMessage.Visibility = ViewStates.Gone;
            InitializeEvents();
            SetViewTypeFace();
            return view;
        }

        private void InitializeEvents()
        {
            // Syncs Continue with the field's current text before the listener is attached; an
            // empty field has length 0, so the button starts disabled.
            ToggleButtonEnable(_edittxtCurrentPin.Text);
            _edittxtCurrentPin.TextChanged += _edittxtCurrentPin_TextChanged;
            _edittxtCurrentPin.FocusChange += _edittxtCurrentPin_FocusChange;
             // The stored PIN is read once here and captured by the Continue handler, so a PIN
             // changed in storage while this screen is open is not seen by that handler.
             string currentPin = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AlertPin");
            // Each handler is attached only when the view has no click listener yet, so a view
            // that is already wired does not get a second handler.
            if (!_btnContinue.HasOnClickListeners)
            {
                _btnContinue.Click += (sender, e) =>
                {
                    // CheckPin on the shared MainActivity decides whether the typed PIN matches
                    // the stored one. ChangePin is not awaited, so the handler returns while the
                    // request is still running.
                    if (ApplicationStartup.objMainActivity.CheckPin(currentPin, _edittxtCurrentPin.Text))
                    {
                        CurrentPinFragment.isFromEditProfileFragment = true;
                        ChangePin();

                    }
                    else
                    {
                        // Wrong PIN turns the border and the hint red, shows invalidPin and hides
                        // the info icon. The network-error path instead keeps the hint black and
                        // shows the icon.
                        editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittextbgerror);
                        _editTextLayout.SetBackgroundResource(Resource.Drawable.roundededitbg);
                        _edittxtCurrentPin.RequestLayout();
                        _txtErrorMessage.Text = GetString(Resource.String.invalidPin);
                        _txtErrorMessage.SetTextColor(Color.Red);
                        txtHintMsg.SetTextColor(Color.Red);
                        _txtErrorMessage.Visibility = ViewStates.Visible;
                        _popUpIcon.Visibility = ViewStates.Gone;
                    }
                };
            }
            if (!_txtForgotPin.HasOnClickListeners)
            {
                _txtForgotPin.Click += (sender, e) =>
                {
                    // The link skips the PIN check entirely and goes straight into the same
                    // ChangePin request.
                    CurrentPinFragment.isFromEditForgot = true;
                    ChangePin();
                };
            }

            if (!_popUpIcon.HasOnClickListeners)
            {
                _popUpIcon.Click += (sender, e) =>
                {
                    popUpMsg = GetString(Resource.String.msgCurrentPinHint);
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.labelCurrentPin), popUpMsg);
                };
            }
        }
        #endregion



        #region EVENTS

        private void _edittxtCurrentPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Focus swaps both backgrounds between the selected and normal drawables, so the red
            // border from a failed check is replaced as soon as focus changes.
            if (_edittxtCurrentPin.IsFocused)
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittextbgselected);
                _editTextLayout.SetBackgroundResource(Resource.Drawable.outerselectedbg);
            }
            else
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittextbg);
                _editTextLayout.SetBackgroundResource(Resource.Drawable.tvdigitalbg);
            }
        }

        /// <summary>
        /// Checks device connectivity, then server reachability, then calls
        /// ServiceHelper.ForgotPin; a failed check shows the internet message inline and stops. The
        /// loading dialog is not shown yet when the first check fails.
        /// </summary>
        private async Task ChangePin()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    HideCurrentDialogAndShowError(GetString(Resource.String.interrnetmessage));
                    return;
                }

                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));

                var siteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!siteReachable)
                {
                    HideCurrentDialogAndShowError(GetString(Resource.String.interrnetmessage));
                    return;
                }

                // ForgotPin returns its response directly, so it runs on a thread-pool task to
                // keep the UI thread free. An exception thrown inside is rethrown by the await
                // into the catch below.
                await Task.Factory.StartNew(() =>
                {
                        var workflowResponse = ServiceHelper.ForgotPin(Application.Context);
                        if (workflowResponse == null)
                        {
                            return;
                        }
                        else if (workflowResponse != null && workflowResponse.IsSuccess)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                MainActivity.SavePreferences(Application.Context);
                                // Replaces the content frame with ForgotPinFragment under the
                                // back-stack name "CurrentPin", so Back returns here.
                                // CommitAllowingStateLoss avoids the exception a plain Commit
                                // throws if the activity saved its state during the wait.
                                ParentFragmentManager
                               .BeginTransaction()
                               .Replace(Resource.Id.content_frame, new ForgotPinFragment())
                               .AddToBackStack("CurrentPin").CommitAllowingStateLoss();
                            });
                        }
                        else if (workflowResponse != null && !workflowResponse.IsSuccess)
                        {
                            HideCurrentDialogAndShowError(workflowResponse.Message);
                        }
                   });

            }
            catch (System.Exception ex)
            {
                // Any exception above, including one from the background task, hides the loading
                // dialog and is only logged; no inline message is shown.
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("CurrentPinFragment", "--ChangePin exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Called from the UI thread and from the background task, which is why the view changes go
        /// through RunOnUiThread. The dialog is hidden first.
        /// </summary>
        void HideCurrentDialogAndShowError(string message)
        {
            DroidUtilities.HideCurrentDialog(Activity);
            Activity.RunOnUiThread(() =>
            {
                _txtErrorMessage.Text = message;
                _txtErrorMessage.SetTextColor(Color.Red);
                txtHintMsg.SetTextColor(Color.Black);
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.settingseditbordererror);
                _editTextLayout.SetBackgroundResource(Resource.Drawable.tvdigitalbg);
                _txtErrorMessage.Visibility = ViewStates.Visible;
                _popUpIcon.Visibility = ViewStates.Visible;
            });
        }

        private void _edittxtCurrentPin_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            ToggleButtonEnable(_edittxtCurrentPin.Text);
        }

        private void ToggleButtonEnable(string tempPin)
        {
            // Four characters is the threshold: "123" keeps Continue disabled, and "1234" or
            // longer enables it. No upper limit or digit check is made here.
            if (tempPin.Length >= 4)
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }
        private void EnableContinueButton()
        {
            _btnContinue.Enabled = true;
            _btnContinue.Clickable = true;
            _btnContinue.SetBackgroundResource(Resource.Drawable.button1);
        }
        private void DisableContinueButton()
        {
            _btnContinue.Enabled = false;
            _btnContinue.Clickable = false;
            _btnContinue.SetBackgroundResource(Resource.Drawable.buttondisable);
        }
        #endregion EVENTS

        private void SetViewTypeFace()
        {

            // Screen height in dp: 1920 px at density 3.0 gives 640. Text sizes below are
            // fractions of this value, while margins and view sizes use raw pixel counts.
            var height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);

            LinearLayout.LayoutParams llparam12 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            llparam12.LeftMargin = (int)(0.044444 * (Resources.DisplayMetrics.WidthPixels));
            llparam12.RightMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
            llparam12.Gravity = GravityFlags.CenterVertical;
            lLayoutContainer.RequestLayout();
            lLayoutContainer.LayoutParameters = llparam12;

            LinearLayout.LayoutParams llparam11 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            llparam11.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
            llparam11.BottomMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            
            lLayoutMainImage.RequestLayout();
            lLayoutMainImage.LayoutParameters = llparam11;
            _mainImageViewRegister.RequestLayout();
            // The logo is made square at 12.82% of the screen height, so 1920 px gives 246 px. Its
            // existing LayoutParameters are changed in place, and the RequestLayout just above
            // schedules the pass that picks up the new size.
            _mainImageViewRegister.LayoutParameters.Width = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);
            _mainImageViewRegister.LayoutParameters.Height = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);

            LinearLayout.LayoutParams llparam13 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            linearLayoutOutside.RequestLayout();
            linearLayoutOutside.LayoutParameters = llparam13;

            _edittxtCurrentPin.RequestLayout();
            LinearLayout.LayoutParams llparam2 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
            llparam2.TopMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
            editTextPinLayout.RequestLayout();
            editTextPinLayout.LayoutParameters = llparam2;

            // Sizes are truncated to whole numbers: with height 640, 0.0205 gives 13.12, which
            // becomes 13, and 0.0179 gives 11.456, which becomes 11.
            txtHintMsg.TextSize = (float)(Int32)(0.0205 * height);
            _edittxtCurrentPin.TextSize = (float)(Int32)(0.0205 * height);
            _txtErrorMessage.TextSize = (float)(Int32)(0.0179 * height);


            LinearLayout.LayoutParams llparam3 = new LinearLayout.LayoutParams((int)(0.9111 * Resources.DisplayMetrics.WidthPixels),
                (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
            llparam3.TopMargin = (int)(0.0512 * Resources.DisplayMetrics.HeightPixels);
            
            buttonLayout.RequestLayout();
            buttonLayout.LayoutParameters = llparam3;

            _btnContinue.TextSize = (float)(Int32)(0.0179 * height);
            _txtForgotPin.TextSize = (float)(Int32)(0.0205 * height);


            LinearLayout.LayoutParams llparam5 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            llparam5.TopMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            _llResendPin.RequestLayout();
            _llResendPin.LayoutParameters = llparam5;

            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtHintMsg);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _edittxtCurrentPin);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtErrorMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnContinue);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtForgotPin);


        }
    }
}
