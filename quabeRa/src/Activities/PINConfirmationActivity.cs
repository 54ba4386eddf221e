/*
 * Screen for choosing and confirming a new PIN while registering a device. OnCreate finds the
 * views, reads the stored user type and status, sizes the layout from the screen metrics, and
 * wires the PIN fields. OnResume then sets the texts and attaches the button handlers. The
 * Register button stays disabled until both fields hold at least four characters. SetNewPin checks
 * connectivity, sends the PIN to the service on a worker thread and posts every view change back
 * to the UI thread. On success it either goes to the registration success screen or, when the
 * non-BLE flag is stored, fetches the authorized readers through GetReadersWhiteList before
 * opening MainActivity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using Plugin.Connectivity;
using PerpetualEngine.Storage;
using AActivity = Android.App.Activity;
using ATextAlignment = Android.Views.TextAlignment;
using alraVo.Common;
using Android.OS;

namespace quabeRa.Activities
{
    /// <summary>
    /// The activity is not exported, so other apps cannot start it. It is locked to portrait.
    /// Because ConfigChanges includes Orientation, an orientation change does not recreate the
    /// activity, so OnCreate and its layout sizing are not rerun for it.
    /// </summary>
    [Activity(
    Label = "PINConfirmationActivity",
    Exported = false,
    ConfigurationChanges = ConfigChanges.Orientation,
    ScreenOrientation = ScreenOrientation.Portrait)]


    public class PINConfirmationActivity : BaseActionBarActivity
    {
        /// <summary>
        /// The first field takes the new PIN and the second the confirmation. Their texts feed
        /// ToggleButtonEnable and the equality check in SetNewPin.
        /// </summary>
        EditText _edittextNewPIN, _edittextConfirmPIN;
        TextView _txttemporary_PIN;
        ImageView _popUPIcon;
        /// <summary>
        /// Set only when the warning icon is tapped, just before it is shown in the alert box.
        /// </summary>
        string popUpMsg;
        LinearLayout linearLayoutOutside;
        LinearLayout buttonLayout;
        TextView _toolbarTitle;
        LinearLayout _txtEnterPin;
        LinearLayout _txtConfirmPin;
        LinearLayout _edittxtLayout;
        LinearLayout _editTextLayoutSecondary;
        LinearLayout lLayoutMainImage;
        ImageView _logo;
        LinearLayout lLayoutContainer;
        LinearLayout _rLayoutToolbar;
        TextView _txtMessage;
        /// <summary>
        /// Outer rows around the two PIN fields. Focus changes, SetViewTypeFace and SetMessage all
        /// swap their backgrounds.
        /// </summary>
        LinearLayout editTextPinLayout;
        LinearLayout editTextSecondPinLayout;
        Button _btnRegister;
        /// <summary>
        /// Read once in OnCreate from the "MkMobileStorage" group. Initialize uses the user type to
        /// choose the heading text resource.
        /// </summary>
        UserType _userType;
        UserStatus _userStatus;
        RelativeLayout rLayoutRegisterAuthorizer;
        TextView _newPin, _confirmPin;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // The content view must be set before any FindViewById call below, or every lookup
                // would return null.
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.PINConfirmationLayout);
                // Storage needs a context before the EditGroup reads on the following lines.
                SimpleStorage.SetContext(Android.App.Application.Context);
                _toolbarTitle = FindViewById<TextView>(Resource.Id.titleTextView);
                _newPin = FindViewById<TextView>(Resource.Id.txtnewpin);
                _confirmPin = FindViewById<TextView>(Resource.Id.txtconfirmpin);
                _edittextNewPIN = FindViewById<EditText>(Resource.Id.editTextPINConfirm);
                _edittxtLayout = FindViewById<LinearLayout>(Resource.Id.edittxtLayout);
                _editTextLayoutSecondary = FindViewById<LinearLayout>(Resource.Id.editTextSecondaryLayout);
                _edittextConfirmPIN = FindViewById<EditText>(Resource.Id.editTextConfirmPassword);
                _btnRegister = FindViewById<Button>(Resource.Id.LogInBtn);
                _txttemporary_PIN = FindViewById<TextView>(Resource.Id.txttemporary_PIN);
                _txtMessage = FindViewById<TextView>(Resource.Id.messageTextView);
                lLayoutContainer = FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);
                _rLayoutToolbar = FindViewById<LinearLayout>(Resource.Id.toolbarLayout);
                lLayoutMainImage = FindViewById<LinearLayout>(Resource.Id.relativeLayoutImage);
                _txtEnterPin = FindViewById<LinearLayout>(Resource.Id.txtenterpin);
                _txtConfirmPin = FindViewById<LinearLayout>(Resource.Id.txtconfirmlayout);
                _popUPIcon = FindViewById<ImageView>(Resource.Id.popUPIcon);
                linearLayoutOutside = FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);
                editTextPinLayout = FindViewById<LinearLayout>(Resource.Id.relativeLayoutA);
                buttonLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout3);
                editTextSecondPinLayout = FindViewById<LinearLayout>(Resource.Id.relativeLayoutB);
                _logo = FindViewById<ImageView>(Resource.Id.enterpriseLogo);
                var rLayoutInstallNow = FindViewById<LinearLayout>(Resource.Id.InstallNowLayout);
                rLayoutRegisterAuthorizer = FindViewById<RelativeLayout>(Resource.Id.rLayoutRegisterAuthorizer);
                rLayoutInstallNow.SetBackgroundResource(Resource.Color.footerBackgroundColor);
                // If nothing is stored yet, these reads fall back to NoRelation and New.
                _userType = SimpleStorage.EditGroup("MkMobileStorage").Get("UserType",UserType.NoRelation);
                _userStatus = SimpleStorage.EditGroup("MkMobileStorage").Get("UserStatus", UserStatus.New);
                SetJBGView();
                SetViewTypeFace();
                // Both fields are normally empty at this point, so this starts the Register button
                // in its disabled state.
                ToggleButtonEnable(_edittextNewPIN.Text, _edittextConfirmPIN.Text);
                // Each PIN field gets its own instance of the helper's transformation, so the
                // display does not show the raw typed text.
                _edittextNewPIN.TransformationMethod = new Helper.PasswordTransformationManager();
                _edittextConfirmPIN.TransformationMethod = new Helper.PasswordTransformationManager();
                // The TextChanged handlers keep the button state and letter spacing in step with
                // the text. The FocusChange handlers swap the row backgrounds.
                _edittextNewPIN.TextChanged += _edittextNewPIN_TextChanged;
                _edittextConfirmPIN.TextChanged += _edittextConfirmPIN_TextChanged;
                _edittextNewPIN.FocusChange += _edittextNewPIN_FocusChange;
                _edittextConfirmPIN.FocusChange += _edittextConfirmPIN_FocusChange;
            }
            catch (Exception ex) { DroidUtilities.LogAnalytics("PINConfirmationActivity : OnCreate", ex.Message, LogType.Exception); }
        }

        /// <summary>
        /// When the confirm field gains focus, its outer row and inner box get the focused
        /// drawables. When it loses focus, both go back to the normal border and background. The
        /// new-PIN handler below does the same for the first field.
        /// </summary>
        private void _edittextConfirmPIN_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittextConfirmPIN.IsFocused)
            {
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.bottomcorner);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.EditTextErrorBg);
            }
            else
            {
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.InputBorder);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.EditTextNormalBg);
            }
        }
        private void _edittextNewPIN_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittextNewPIN.IsFocused)
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.bottomcorner);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.EditTextErrorBg);
            }
            else
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.InputBorder);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.EditTextNormalBg);
            }
        }
        /// <summary>
        /// Initialize runs on every resume, not only the first, so it must tolerate being called
        /// again on the same views.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Initialize();            
        }

        /// <summary>
        /// Letter spacing is in ems. A focused field with text gets 1.5, and a focused field that
        /// has been emptied goes back to 0. If the field is not focused, for example when text is
        /// set from code, the spacing is left unchanged. The button state is re-evaluated on every
        /// change either way.
        /// </summary>
        private void _edittextConfirmPIN_TextChanged(object sender, TextChangedEventArgs e)
        {            
            if (_edittextConfirmPIN.IsFocused && !string.IsNullOrEmpty(_edittextConfirmPIN.Text))
            {
                _edittextConfirmPIN.LetterSpacing = 1.5f;
            }
            else if (_edittextConfirmPIN.IsFocused && string.IsNullOrEmpty(_edittextConfirmPIN.Text))
            {
                _edittextConfirmPIN.LetterSpacing = 0.0f;
            }
            ToggleButtonEnable(_edittextNewPIN.Text, _edittextConfirmPIN.Text);
        }

        private void _edittextNewPIN_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_edittextNewPIN.IsFocused && !string.IsNullOrEmpty(_edittextNewPIN.Text))
            {
                _edittextNewPIN.LetterSpacing = 1.5f;
            }
            else if (_edittextNewPIN.IsFocused && string.IsNullOrEmpty(_edittextNewPIN.Text))
            {
                _edittextNewPIN.LetterSpacing = 0.0f;
            }
            ToggleButtonEnable(_edittextNewPIN.Text, _edittextConfirmPIN.Text);
        }

        /// <summary>
        /// Sets the heading texts and attaches the click handlers for the Register button and the
        /// warning icon.
        /// </summary>
        private void Initialize()
        {
            // This runs before anything else in Initialize, on every resume.
            ApplicationStartup.objMainActivity.ValidateAppState(this);
            
                // Residents get the mkmobile create-PIN title, and every other user type,
                // including the NoRelation default, gets the mkhome one.
                if (_userType == UserType.Resident)
                {
                    EnterpriseHelper.Text(_txttemporary_PIN, this, Resource.String.mkmobile_creatpintitle);
                }
                else
                {
                    EnterpriseHelper.Text(_txttemporary_PIN, this, Resource.String.mkhome_creatpintitle);
                }

                // Both branches set the same toolbar title, so the stored user status does not
                // change what is shown here.
                if (_userStatus == UserStatus.Existing)
                {
                    RunOnUiThread(() =>
                    {
                        _toolbarTitle.Text = "New Device Registration";
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        _toolbarTitle.Text = "New Device Registration";
                    });
                }
                ToggleButtonEnable(_edittextNewPIN.Text, _edittextConfirmPIN.Text);
                // The HasOnClickListeners guard stops repeated resumes from stacking more
                // handlers. Without it, one tap would start several PIN submissions.
                if (!_btnRegister.HasOnClickListeners)
                {
                    _btnRegister.Click += (sender, e) =>
                    {
                        // SetNewPin is not awaited. The icon visibility below runs as soon as
                        // SetNewPin returns at its first await or early return. If the network is
                        // down, the icon is shown both here and by SetMessage.
                        SetNewPin();
                        if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                        {
                            _popUPIcon.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            _popUPIcon.Visibility = ViewStates.Gone;
                        };
                    };
                }
                // The same single-attachment guard applies to the warning icon. Tapping it shows
                // the suspended-registration text under the enterprise's warning title.
                if (!_popUPIcon.HasOnClickListeners)
                {
                    _popUPIcon.Click += (sender, e) =>
                    {
                        popUpMsg = GetString(Resource.String.mkmobile_register_suspended);
                        DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.title_warning), popUpMsg);
                    };
                }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Sets the logo image through EnterpriseHelper, using its small-logo dictionary and the
        /// application context.
        /// </summary>
        void SetJBGView()
        {
            EnterpriseHelper.SetBackgroundResource(_logo, Android.App.Application.Context, EnterpriseHelper.SmallLogoDict);           
        }

        /// <summary>
        /// Sizes and spaces the views from the display metrics. Text sizes come from height and
        /// width converted to dp, while margins and view sizes are fractions of the raw pixel
        /// dimensions. Any exception is logged and the remaining steps are skipped.
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                var height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                var width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
                // This is a weighted mean that favours height. For example, a 1080x1920 px screen
                // at density 3 gives height 640 and width 360, so commmonSize = (4*640 + 360) / 5
                // = 584.
                var commmonSize = ((4 * height) + width) / 5;

                // The TextSize setter works in sp. The (int) cast truncates, so for 640 dp height
                // the title gets (int)13.888 = 13.
                _toolbarTitle.TextSize = (float)(int)(0.0217 * height);
                LinearLayout.LayoutParams enterpin_image = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                // Margins are about 4.4% of the pixel width on each side. For 1080 px that is
                // (int)47.99 = 47.
                enterpin_image.LeftMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
                enterpin_image.RightMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
                enterpin_image.Gravity=GravityFlags.CenterVertical;
                lLayoutContainer.RequestLayout();
                lLayoutContainer.LayoutParameters = enterpin_image;

                LinearLayout.LayoutParams toolbar_layout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                toolbar_layout.TopMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
                _rLayoutToolbar.RequestLayout();
                _rLayoutToolbar.LayoutParameters = toolbar_layout;

                // The image block is a square whose side is 12.8% of the pixel height. For 1920 px
                // that is (int)245.76 = 245.
                LinearLayout.LayoutParams image = new LinearLayout.LayoutParams((int)(0.128 * Resources.DisplayMetrics.HeightPixels), (int)(0.128 * Resources.DisplayMetrics.HeightPixels));
                image.TopMargin = (int)(0.0205 * Resources.DisplayMetrics.HeightPixels);
                image.BottomMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
                lLayoutMainImage.RequestLayout();
                lLayoutMainImage.LayoutParameters = image;

                //Enter PIN
                LinearLayout.LayoutParams enterpin = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                enterpin.TopMargin = (int)(0.0205 * Resources.DisplayMetrics.HeightPixels);
                enterpin.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
                _txtEnterPin.RequestLayout();
                _txtEnterPin.LayoutParameters = enterpin;

                // Both PIN labels use 1.92% of the dp height. For 640 that is (int)12.288 = 12.
                _newPin.TextSize = (float)(int)(0.0192 * height);

                //Confirm PIN
                LinearLayout.LayoutParams confirmpin = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                confirmpin.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
                confirmpin.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
                _txtConfirmPin.RequestLayout();
                _txtConfirmPin.LayoutParameters = confirmpin;
               
                _confirmPin.TextSize = (float)(int)(0.0192 * height);

                //Edittext ViewLayout
                LinearLayout.LayoutParams edittextviewlayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayoutOutside.RequestLayout();
                linearLayoutOutside.LayoutParameters = edittextviewlayout;

                var dr = Resources.GetDrawable(Resource.Drawable.startRow, null);
                dr.SetBounds(0, 0, (int)(0.166 * Resources.DisplayMetrics.WidthPixels), (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
                _edittextNewPIN.RequestLayout();
                // Both PIN rows start with the normal border, matching the unfocused state that
                // the FocusChange handlers restore.
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.InputBorder);
                _edittextConfirmPIN.RequestLayout();
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.InputBorder);
                // One params object is shared by both PIN rows, so they get the same height: 6.1%
                // of the pixel height, or (int)117.12 = 117 for 1920 px.
                var param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
                editTextPinLayout.RequestLayout();
                editTextPinLayout.LayoutParameters = param;
                editTextSecondPinLayout.RequestLayout();
                editTextSecondPinLayout.LayoutParameters = param;

                // The PIN fields, the title and the message are sized from commmonSize. For 584
                // the fields get (int)13.3152 = 13 and the message (int)12.33 = 12.
                _txttemporary_PIN.TextSize = (float)(int)(0.0228 * commmonSize);
                _edittextNewPIN.TextSize = (float)(int)(0.0228 * commmonSize);
                _edittextConfirmPIN.TextSize = (float)(int)(0.0228 * commmonSize);
                _txtMessage.TextSize = (float)(int)(0.02112 * commmonSize);

                //Button Layout
                LinearLayout.LayoutParams layout_button = new LinearLayout.LayoutParams((int)(0.911 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
                layout_button.TopMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
                buttonLayout.RequestLayout();
                buttonLayout.LayoutParameters = layout_button;
                buttonLayout.LayoutParameters = layout_button;

                // The font helper is given the medium or roman weight for each view. For the
                // container _txtEnterPin, it receives the layout rather than a text view.
                _btnRegister.TextSize = (float)(int)(0.0179 * height);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _edittextConfirmPIN);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _edittextNewPIN);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _newPin);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _confirmPin);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Roman, _txtMessage);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _btnRegister);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Roman, _txttemporary_PIN);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txtEnterPin);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _toolbarTitle);
            }
            catch (Exception ex) { DroidUtilities.LogAnalytics("PinConfirmationActivity :SetViewTypeFace", ex.Message, LogType.Exception); }
           

        }

        /// <summary>
        /// Submits the PIN. If there is no network, or the site check fails, the message is shown
        /// with the warning icon and no error styling, and nothing is sent. Otherwise a loading
        /// dialog is shown for up to 10 seconds. The comparison and the service call then run on a
        /// worker thread, and their results are posted back with RunOnUiThread. The finally block
        /// hides the dialog once the worker finishes, on every path.
        /// </summary>
        private async Task SetNewPin()
        {
            try
            {

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.enterpriseAppCredentialRegisterDevice), true, false);
                    return;
                };

                // The loading dialog is shown only after the plain connectivity check passes, so
                // the first early return has no dialog to hide.
                RunOnUiThread(()=> { DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10)); });
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.enterpriseAppCredentialRegisterDevice), true, false);
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                };

                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The comparison is exact and case-sensitive. Only matching texts are
                        // sent, and length is already guaranteed to be at least four by the button
                        // state. A mismatch shows the error with error styling and no call is
                        // made.
                        if (_edittextConfirmPIN.Text.Equals(_edittextNewPIN.Text))
                        {
                            // This service call runs synchronously on the worker thread. A null
                            // response returns quietly, and the only visible effect is that the
                            // finally block closes the dialog.
                            var response = ServiceHelper.SetNewPin(Application.Context, _edittextNewPIN.Text);
                            if (response == null) return;
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (response.IsSuccess)
                                    {
                                        // Storage is given this activity as context before both
                                        // timestamps are written. They use the shared date format
                                        // constant and are recorded at the moment of success.
                                        SimpleStorage.SetContext(this);
                                        SimpleStorage.EditGroup("MkMobileStorage").Put("AppRegistrationTime", DateTime.Now.ToString(alraVo.Common.Constants.DateFormat));
                                        SimpleStorage.EditGroup("MkMobileStorage").Put("AppLaunchTime", DateTime.Now.ToString(alraVo.Common.Constants.DateFormat));
                                        // Fetching missing notifications is started and not
                                        // awaited, so navigation does not wait for it. Its
                                        // failures are only logged.
                                        _= Task.Factory.StartNew(() =>
                                          {
                                              try
                                              {
                                                  ServiceHelper.GetMissingNotification(Application.Context, true);
                                              }
                                              catch (Exception ex) { DroidUtilities.LogAnalytics("SetNewPin: GetMissingNotification", ex.Message, LogType.Exception); }
                                          });
                                        DroidUtilities.GetUserScope(Application.Context);
                                        // The dialog is hidden here as well as in finally, because
                                        // this UI callback can run after the awaited worker task
                                        // has finished.
                                        DroidUtilities.HideCurrentDialog(this);
                                        var datetime = SimpleStorage.EditGroup("MkMobileStorage").Get("AppRegistrationTime", DateTime.Now.ToString(alraVo.Common.Constants.DateFormat));

                                        // This records that the PIN step is done before either
                                        // navigation branch runs.
                                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsNewPinSet", true);


                                        // With the non-BLE flag set, MainActivity is prepared with
                                        // ClearTop and NewTask but not started here.
                                        // GetReadersWhiteList decides whether and when to start
                                        // it, and it is not awaited. Otherwise the registration
                                        // success screen opens and this activity finishes.
                                        if (SimpleStorage.EditGroup("MkMobileStorage").Get("IsNoneBleEnabled", false))
                                        {
                                            try
                                            {
                                                var intent = new Intent(this, typeof(MainActivity));
                                                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);                                                
                                                GetReadersWhiteList(intent);
                                                MainActivity.GetContactDetails();
                                            }
                                            catch (Exception ex) { DroidUtilities.LogAnalytics("SetNewPin: IsNoneBleEnabled", ex.Message, LogType.Exception); }
                                        }
                                        else
                                        {
                                            DroidUtilities.StartActivity(this, typeof(RegisterationSuccessActivity));
                                            Finish();
                                        }
                                    }
                                    else
                                    {
                                        // A refused response shows the server's message, or a
                                        // fixed fallback text, after passing it through the
                                        // enterprise text lookup, without error styling on the
                                        // fields.
                                        SetMessage(EnterpriseHelper.GetTextForCurrentEnterprise(this, !string.IsNullOrWhiteSpace(response.Message) ? response.Message: "You are not authorized to use the app on this device"), false, false);
                                    }
                                }
                                catch (Exception ex) { DroidUtilities.LogAnalytics("SetNewPin: RunonUIThread", ex.Message, LogType.Exception); }
                            });
                        }
                        else
                        {
                            SetMessage(EnterpriseHelper.GetTextForCurrentEnterprise(this, "PINs do not match. Please try again."), false, true);
                        }
                    }
                    catch (Exception ex) { DroidUtilities.LogAnalytics("SetNewPin:main", ex.Message, LogType.Exception); }
                });
            }
            catch (Exception ex) {
                // Any exception outside the worker resets the stored status to New and shows the
                // exception text in the message view.
                SimpleStorage.EditGroup("MkMobileStorage").Put("UserStatus", UserStatus.New);
                RunOnUiThread(() =>
                {
                _txtMessage.Text = ex.Message;
                });
                DroidUtilities.HideCurrentDialog(this);
            }
            finally {
                DroidUtilities.HideCurrentDialog(this);
            }
        }

        /// <summary>
        /// Fetches the authorized readers and then opens the prepared MainActivity intent. With no
        /// network it returns without starting the intent, so the user stays on this screen. If the
        /// site is unreachable, the intent is started anyway. If the outer block throws, the error
        /// is logged, the dialog is hidden and the intent is still started.
        /// </summary>
        private async Task GetReadersWhiteList(Intent intent)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                };
                // This is called from inside a RunOnUiThread callback, so the dialog is shown on
                // the UI thread.
                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(this);
                    StartActivity(intent);
                    Finish();
                    return;
                }                

                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // This call runs synchronously on the worker thread. The dialog is hidden
                        // right after it, before the null check, so a null response leaves the
                        // user on this screen with the dialog closed.
                        var response = ServiceHelper.GetAuthorizedReaders(Application.Context);
                        DroidUtilities.HideCurrentDialog(this);
                        if (response == null) return;

                        // A suspended or deactivated account only gets an alert, using the
                        // response message or a fixed fallback, and does not navigate.
                        if(DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.title_warning), 
                                    !string.IsNullOrEmpty(response.Message) ? response.Message
                                    :"Your account is no longer active, please contact your authorizer for more information.");
                            });
                        }
                        else if (response != null && response.IsSuccess)
                        {
                            RunOnUiThread(() =>
                            {
                                // On success MainActivity starts, this activity finishes, and the
                                // tutorial flag is stored as shown.
                                try { StartActivity(intent); Finish();

                                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsTutorialShown", true);

                                }
                                catch (Exception ex) { DroidUtilities.LogAnalytics("GetReadersWhiteList-IsSuccess", ex.Message, LogType.Exception); }
                            });
                        }
                        else if (response != null && !response.IsSuccess && response.TokenStatus != TokenStatus.Invalid_Token)
                        {
                            RunOnUiThread(() =>
                            {
                                try { Toast.MakeText(Application.Context, "The request did not go through. Please try again.", ToastLength.Short).Show(); }
                                catch (Exception ex) { DroidUtilities.LogAnalytics("GetReadersWhiteList-Toast", ex.Message, LogType.Exception); }
                            });
                        }
                    }
                    catch (Exception ex) { DroidUtilities.LogAnalytics("GetReadersWhiteList-Catch", ex.Message, LogType.Exception); }
                });
            }
            catch (Exception ex) {
                try
                {
                    DroidUtilities.LogAnalytics("GetReadersWhiteList", ex.Message, LogType.Exception);
                    Android.Util.Log.Debug("Error", ex.Message);
                    DroidUtilities.HideCurrentDialog(this);
                    StartActivity(intent);
                    Finish();
                }
                catch (Exception ex1) { DroidUtilities.LogAnalytics("GetReadersWhiteList-Catch", ex1.Message, LogType.Exception); }
            }
        }

        /// <summary>
        /// Can be called from any thread, because all view work is posted to the UI thread.
        /// isErrorMessage switches both PIN rows and their inner boxes between the error drawables
        /// and the normal ones. isVisiblePopIcon can only show the warning icon, never hide it. The
        /// message view is always made visible.
        /// </summary>
        void SetMessage(string message,bool isVisiblePopIcon, bool isErrorMessage) {
            RunOnUiThread(() =>
            {
                try
                {
                    Resources.GetDrawable(Resource.Drawable.startRowSecond, null).SetBounds(0, 0, (int)(0.166 * Resources.DisplayMetrics.WidthPixels), (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
                    Resources.GetDrawable(Resource.Drawable.startRow, null).SetBounds(0, 0, (int)(0.166 * Resources.DisplayMetrics.WidthPixels), (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
                    _edittextNewPIN.RequestLayout();
                    _edittextConfirmPIN.RequestLayout();
                    editTextPinLayout.SetBackgroundResource(isErrorMessage ? Resource.Drawable.ErrorBg : Resource.Drawable.InputBorder);
                    editTextSecondPinLayout.SetBackgroundResource(isErrorMessage ? Resource.Drawable.ErrorBg : Resource.Drawable.InputBorder);
                    _edittxtLayout.SetBackgroundResource(isErrorMessage ? Resource.Drawable.EditTextErrorNew : Resource.Drawable.EditTextNormalBg);
                    _editTextLayoutSecondary.SetBackgroundResource(isErrorMessage ? Resource.Drawable.EditTextErrorNew : Resource.Drawable.EditTextNormalBg);
                    _txtMessage.Text = message;
                    _txtMessage.Visibility = ViewStates.Visible;
                    if (isVisiblePopIcon)
                        _popUPIcon.Visibility = ViewStates.Visible;
                }
                catch (Exception ex) { DroidUtilities.LogAnalytics("GetReadersWhiteList-SetMessage", ex.Message, LogType.Exception); }
            });
        }

        /// <summary>
        /// Both texts must have at least four characters. For example, "1234" with "123" keeps the
        /// button disabled, while "1234" with "12345" enables it even though they differ, because
        /// matching is checked only in SetNewPin.
        /// </summary>
        private void ToggleButtonEnable(string newPin, string confirmPin)
        {
            if (confirmPin.Length >= 4 && newPin.Length >= 4)
            {
                EnableRegisterButton();
            }
            else
            {
                DisableRegisterButton();
            }
        }


        /// <summary>
        /// Enabled and Clickable are both cleared, and the disabled background gives a visual cue.
        /// EnableRegisterButton reverses all three.
        /// </summary>
        void DisableRegisterButton()
        {
            _btnRegister.Enabled = false;
            _btnRegister.Clickable = false;
            _btnRegister.SetBackgroundResource(Resource.Drawable.ButtonDisableBg);           
        }
        void EnableRegisterButton()
        {
            _btnRegister.Enabled = true;
            _btnRegister.Clickable = true;
            _btnRegister.SetBackgroundResource(Resource.Drawable.ButtonOfflineRoundCorner);
        }
    }
}
