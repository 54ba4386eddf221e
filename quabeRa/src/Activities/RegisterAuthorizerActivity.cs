/*
 * Runs the device-registration screen on which a user types one temporary PIN, or two in dual-PIN
 * mode, and sends them to the server. Wrong PINs are counted in storage, and input is locked for
 * fifteen minutes after the third. OnCreate reads stored user data and sizes the views. OnResume
 * calls Initialize, which wires the click, text and focus handlers, then starts a one-minute timer
 * whose callback, ValidateRegistrationFailure, turns the stored failure count and time into a
 * warning, a lockout or a reset. The Continue button leads to RegisterAuthorizer, through a
 * confirmation dialog for active users, and the reply either opens PINConfirmationActivity or
 * updates the stored count and the message line. The shared flag _isShowMessage tells the timer
 * callback whether to keep the message already on screen instead of writing its own.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Debug = System.Diagnostics.Debug;
using Timer = System.Threading.Timer;
using DroidConstants = alraVo.Common.StorageConstants;

namespace quabeRa.Activities
{
    /// <summary>
    /// Portrait only, with orientation changes handled by the activity instead of restarting it.
    /// Exported = false means other apps cannot start this screen directly.
    /// </summary>
    [Activity(Label = "RegisterAuthorizerActivity", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class RegisterAuthorizerActivity : BaseActionBarActivity
    {
        /// <summary>
        /// Read from storage in OnCreate and sent unchanged as EmailId in the registration request.
        /// </summary>
        private string _emailId;
        /// <summary>
        /// Window in milliseconds within which a second back press leaves the screen.
        /// </summary>
        private const int TimeInterval = 2000;
        /// <summary>
        /// Time in milliseconds of the last back press. It starts at 0, so the first press of a
        /// session always only shows the hint.
        /// </summary>
        private long _backPressed;
        /// <summary>
        /// When true, the timer callback only makes the message visible and does not write failure
        /// or lockout text over it. Network errors, server messages, resend results and a "No" in
        /// the confirm dialog set it. A wrong or expired PIN clears it.
        /// </summary>
        private bool _isShowMessage;
        /// <summary>
        /// Set to 1 in Initialize for non-active users when the message was visible. The timer
        /// callback uses it to keep the message shown for inactive users.
        /// </summary>
        private int count;
        /// <summary>
        /// In-memory copy of the stored FailedRegisterCount. It is re-read from storage before each
        /// use that matters, because several paths write the stored value directly.
        /// </summary>
        private int _failedRegisterCount;
        /// <summary>
        /// Copy of the stored FailedRegisterTime, the moment of the third wrong PIN.
        /// DateTime.MinValue means no lockout time is recorded.
        /// </summary>
        private DateTime _failedRegisterTime;
        private ImageView _popUPIcon;
        string popUpMsg;
        private EditText _edittextTempPin;
        private LinearLayout buttonLayout;
        private EditText _edittextSecondTempPin;
        private TextView _txttemporaryPin;
        private TextView _txtCancel;
        private LinearLayout lLayoutMainImage;
        private LinearLayout _edittxtLayout;
        private LinearLayout _editTextLayoutSecondary;
        private LinearLayout _rLayoutToolbar;
        /// <summary>
        /// Sent as CountryId in the registration request. It is filled at the end of OnCreate.
        /// </summary>
        private int CountryId;
        private View _vwUnderLine;
        private TextView _txtMessage, _txtResendPin, _toolbarTitle, _txtTempPin;
        private ImageView _imgRegister;
        private Button _btnConitnue;
        /// <summary>
        /// Sent as its enum name in the request's UserType.
        /// </summary>
        private UserType _userType;
        /// <summary>
        /// Decides whether Continue shows a confirmation first (Active) or registers at once.
        /// </summary>
        private UserStatus _userStatus;
        /// <summary>
        /// A System.Threading.Timer, so its callback runs off the UI thread. It is created on
        /// resume and on the third wrong PIN, and is disposed and nulled when the callback finds no
        /// lockout or when the user starts over.
        /// </summary>
        private Timer _failedAttemptTimer;
        private ImageView _logo;
        private LinearLayout _rlBackground;
        private LinearLayout _tempPinLayout;
        private LinearLayout linearLayoutOutside;
        private LinearLayout editTextPinLayout;
        private LinearLayout editTextSecondPinLayout;
        private LinearLayout lLayoutContainer;
        private ImageView mainImageViewRegister;
        /// <summary>
        /// Dual mode needs both PIN fields. It also picks the plural string resources and moves
        /// button enabling to the second PIN.
        /// </summary>
        private bool isDualPin = false;
        private LinearLayout tempStartOverLayout;
        private RelativeLayout messagelayout;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // The layout must be set before any FindViewById below, or the lookups return
                // null.
                SetContentView(Resource.Layout.activity_registerauthorizer);
                // Storage needs a context before the EditGroup reads that follow.
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // This is read once on create. Dual mode shows the second PIN field and chooses
                // the plural message strings.
                isDualPin = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<bool>("IsDualPin", false);
                _toolbarTitle = FindViewById<TextView>(Resource.Id.activity_regi_title_TextView);
                _popUPIcon = FindViewById<ImageView>(Resource.Id.popup_icon);
                _edittextTempPin = FindViewById<EditText>(Resource.Id.activity_regi_tempPIN_EditText);
                _edittextSecondTempPin = FindViewById<EditText>(Resource.Id.edittextSecondTempPin);
                _txttemporaryPin = FindViewById<TextView>(Resource.Id.txttemporaryPin);
                _rLayoutToolbar = FindViewById<LinearLayout>(Resource.Id.activity_regi_top_LinearLayout);
                _txtTempPin = FindViewById<TextView>(Resource.Id.tempPinTitle);
                _tempPinLayout = FindViewById<LinearLayout>(Resource.Id.tempPinLayout);
                _txtMessage = FindViewById<TextView>(Resource.Id.activity_regi_Error_TextView);
                _imgRegister = FindViewById<ImageView>(Resource.Id.activity_regi_register_ImageView);
                _btnConitnue = FindViewById<Button>(Resource.Id.activity_regi_cont_Button);
                _txtResendPin = FindViewById<TextView>(Resource.Id.txtResendPin);
                _txtCancel = FindViewById<TextView>(Resource.Id.cancelTextView);
                // editTextPinLayout and editTextSecondPinLayout are looked up from these same two
                // ids, so each pair of fields refers to one view. Where both get a background in a
                // row, the second one is what remains.
                _edittxtLayout = FindViewById<LinearLayout>(Resource.Id.editTextPinLayoutPrimary);
                _editTextLayoutSecondary = FindViewById<LinearLayout>(Resource.Id.editTextPinLayoutSecondary);
                // Underlines the resend and cancel labels so they read as links.
                _txtResendPin.PaintFlags = PaintFlags.UnderlineText;
                _txtCancel.PaintFlags = PaintFlags.UnderlineText;
                lLayoutMainImage = FindViewById<LinearLayout>(Resource.Id.lLayoutMainImage);
                editTextPinLayout = FindViewById<LinearLayout>(Resource.Id.editTextPinLayoutPrimary);
                buttonLayout = FindViewById<LinearLayout>(Resource.Id.button_layout);
                editTextSecondPinLayout = FindViewById<LinearLayout>(Resource.Id.editTextPinLayoutSecondary);
                // Only ever made visible here. In single-PIN mode the second field keeps whatever
                // visibility the layout gives it.
                if (isDualPin)
                {
                    editTextSecondPinLayout.Visibility = ViewStates.Visible;
                }

                linearLayoutOutside = FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);

                // Read without a default, so a missing value yields the enum's default.
                _userType = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<UserType>(DroidConstants.UserType);
                _userStatus = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<UserStatus>(DroidConstants.UserStatus);
                var securityToken = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<string>(DroidConstants.SecurityToken, string.Empty);
                _emailId = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<string>(DroidConstants.EmailId, string.Empty);

                // The failure count and time persist in storage across launches, so closing the
                // app does not lift a lockout.
                _failedRegisterCount = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>("FailedRegisterCount", 0);
                _failedRegisterTime = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<DateTime>("FailedRegisterTime", DateTime.MinValue);

                mainImageViewRegister = FindViewById<ImageView>(Resource.Id.activity_regi_register_ImageView);
                tempStartOverLayout = FindViewById<LinearLayout>(Resource.Id.tempStartOverLayout);
                messagelayout = FindViewById<RelativeLayout>(Resource.Id.messagelayout);
                lLayoutContainer = FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);
                // _logo, _imgRegister and mainImageViewRegister all hold the same ImageView.
                // SetTORRAVIOView sets its background through _logo.
                _logo = FindViewById<ImageView>(Resource.Id.activity_regi_register_ImageView);
                _rlBackground = FindViewById<LinearLayout>(Resource.Id.activity_regi_main_LinearLayout);
                // Both helpers use the view fields, so they must run after every FindViewById
                // above.
                SetTORRAVIOView();
                SetViewTypeFace();
                // Defaults to 2 when no country was stored. The value is sent as CountryId in the
                // registration request.
                CountryId = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>(DroidConstants.CountryId, 2);
            }
            catch (Exception ex)
            {
                // Any failure here leaves the fields set so far in place, and the activity keeps
                // running. Only the exception message is logged.
                DroidUtilities.LogAnalytics("RegisterAuthorizerActivity : OnCreate", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// The lockout timer starts on every resume with no delay, so a lockout still active from
        /// before the app was closed shows again right away.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Initialize runs before the timer is created, so handlers and button state are in
            // place before the first tick posts its UI work.
            Initialize();
            // Any timer already in this field is replaced without being disposed.
            _failedAttemptTimer = new Timer(ValidateRegistrationFailure, null, 0, 60000);
        }

        public override void OnBackPressed()
        {
            // A second back press within TimeInterval (2000 ms) leaves the screen. The first press
            // only shows a hint and records its time.
            if (this._backPressed + TimeInterval > Java.Lang.JavaSystem.CurrentTimeMillis())
            {
                base.OnBackPressed();
                return;
            }
            else
            {
                Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
                // Example: a press at 10000 ms is stored. A press at 11500 exits because 12000 >
                // 11500, while a press at 12500 shows the hint again and becomes the new stored
                // time.
                this._backPressed = Java.Lang.JavaSystem.CurrentTimeMillis();
            }
        }
        /// <summary>
        /// Called on every resume. It sets the prompt and title, attaches the click listeners once,
        /// sets the Continue state from the current PIN text, and attaches text and focus handlers
        /// and password masking to both PIN fields.
        /// </summary>
        private void Initialize()
        {
            ApplicationStartup.objMainActivity.ValidateAppState(this);

            // Active users must confirm through ShowAlertDialog before registering; other users
            // register directly. Both branches set the same prompt text.
            if (_userStatus == UserStatus.Active)
            {
                RunOnUiThread(() =>
                {
                    // The plural prompt is used in dual-PIN mode, the singular one otherwise.
                    EnterpriseHelper.Text(_txttemporaryPin, global::Android.App.Application.Context, isDualPin ? Resource.String.Please_enter_your_temporary_PINs : Resource.String.Please_enter_your_temporary_PIN);
                    _toolbarTitle.Text = "New Device Registration";
                    _txtMessage.Visibility = ViewStates.Gone;


                });

            }
            else
            {
                RunOnUiThread(() =>
                {
                    EnterpriseHelper.Text(_txttemporaryPin, global::Android.App.Application.Context, isDualPin ? Resource.String.Please_enter_your_temporary_PINs : Resource.String.Please_enter_your_temporary_PIN);
                    _toolbarTitle.Text = "New Device Registration";
                    _txtMessage.Visibility = ViewStates.Gone;

                });
                // The check runs after the UI-thread post, so it may read the visibility from
                // before the lambda sets it to Gone. When it reads Visible, count 1 later keeps
                // the message visible for Inactive users.
                if (_txtMessage.Visibility == ViewStates.Visible)
                {
                    count = 1;
                }
            }
            // Resets the background and the primary PIN box to their unfocused look on each
            // resume.
            _rlBackground.SetBackgroundResource(Resource.Color.background);
            editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_selected);

            // The listener checks keep repeated resumes from attaching duplicate click handlers.
            // The AfterTextChanged and FocusChange handlers further down have no such check.
            if (!_popUPIcon.HasOnClickListeners)
            {
                // The info icon explains a connection failure in an alert with the
                // enterprise-specific title.
                _popUPIcon.Click += (sender, e) =>
                {
                    popUpMsg = GetString(Resource.String.ContactAdministrator);
                    DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.Connection_Failed), popUpMsg);
                };
            }

            if (!_btnConitnue.HasOnClickListeners)
            {
                // Continue goes through the confirmation dialog only for active users. Others
                // register straight away.
                _btnConitnue.Click += (sender, e) =>
                {
                    if (_userStatus == UserStatus.Active)
                    {
                        ShowAlertDialog();
                    }
                    else
                    {
                        RegisterAuthorizer();
                    }

                    // This is evaluated right after the registration call starts. Because
                    // RegisterAuthorizer is not awaited, the message text may still be from
                    // earlier.
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() && _txtMessage.Text.Contains(GetString(Resource.String.Please_connect_to_a_network)))
                    {
                        // The icon appears only when the device is offline and the message already
                        // holds the connect-to-network text.
                        _popUPIcon.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _popUPIcon.Visibility = ViewStates.Gone;
                    }
                };
            }

            if (!_txtResendPin.HasOnClickListeners)
            {
                _txtResendPin.Click += (sender, e) =>
                {

                    // The returned task is not awaited. ResendPinAuthorizer catches and logs its
                    // own exceptions.
                    ResendPinAuthorizer();
                };
            }

            if (!_txtCancel.HasOnClickListeners)
            {
                _txtCancel.Click += (sender, e) =>
                {
                    // Asks before starting over. The confirm dialog handles the storage reset and
                    // navigation.
                    ShowConfirmCancel(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.Connection_Failed), GetString(Resource.String.CancelAuthRegisterMessage));

                };
            }



            // Enable Disable Confirm button for primary
            ToggleButtonEnable(_edittextTempPin.Text);
            //Enable Disable Confirm button for secondary
            ToggleButtonOnDualPin(_edittextSecondTempPin.Text);
            // Masks the typed PIN. The same is done for the second field after its handlers are
            // attached.
            _edittextTempPin.TransformationMethod = new PasswordTransformationManager();
            _edittextTempPin.AfterTextChanged += _edittextTempPin_AfterTextChanged;
            _edittextSecondTempPin.AfterTextChanged += _edittextSecondTempPin_AfterTextChanged;
            _edittextTempPin.FocusChange += _edittextTempPin_FocusChange;
            _edittextSecondTempPin.FocusChange += _edittextSecondTempPin_FocusChange;
            _edittextSecondTempPin.TransformationMethod = new PasswordTransformationManager();
        }

        /// <summary>
        /// Swaps the second PIN box between focused and unfocused drawables.
        /// </summary>
        private void _edittextSecondTempPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittextSecondTempPin.IsFocused)
            {
                // Both fields here hold the same view, so pin_textbox_select is the background
                // that remains.
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_focused);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.pin_textbox_select);
            }
            else
            {
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_selected);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.edit_text_pin_background);
            }
        }

        /// <summary>
        /// Same swap as for the second box, applied to the primary PIN box.
        /// </summary>
        private void _edittextTempPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittextTempPin.IsFocused)
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_focused);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.pin_textbox_select);
            }
            else
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_selected);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.edit_text_pin_background);
            }
        }
        /// <summary>
        /// Runs after each edit. Text changed while the field lacks focus leaves the spacing as it
        /// was.
        /// </summary>
        private void _edittextSecondTempPin_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Letter spacing widens only while the field has focus and text. A cleared field
            // returns to normal spacing.
            if (_edittextSecondTempPin.IsFocused && !string.IsNullOrEmpty(_edittextSecondTempPin.Text))
            {
                // Letter spacing is in ems, so 1.5 spreads the masked characters to 1.5 times the
                // text size apart.
                _edittextSecondTempPin.LetterSpacing = 1.5F;
            }
            else if (_edittextSecondTempPin.IsFocused && string.IsNullOrEmpty(_edittextSecondTempPin.Text))
            {
                _edittextSecondTempPin.LetterSpacing = 0.0F;
            }
            //Enable Disable Confirm button for secondary
            ToggleButtonOnDualPin(_edittextSecondTempPin.Text);
        }

        /// <summary>
        /// Mirrors the second-field handler for the primary PIN and then refreshes the Continue
        /// state.
        /// </summary>
        private void _edittextTempPin_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (_edittextTempPin.IsFocused && !string.IsNullOrEmpty(_edittextTempPin.Text))
            {
                _edittextTempPin.LetterSpacing = 1.5F;
            }
            else if (_edittextTempPin.IsFocused && string.IsNullOrEmpty(_edittextTempPin.Text))
            {
                _edittextTempPin.LetterSpacing = 0.0F;
            }
            // Enable Disable Confirm button for primary
            ToggleButtonEnable(_edittextTempPin.Text);


        }
        /// <summary>
        /// Scales margins from raw pixel sizes and text sizes from dp sizes, so the screen keeps
        /// its proportions on any display. Any exception stops the remaining sizing and is logged.
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                // Sizes are taken as a percentage of screen height and width in dp or pixels. For
                // example, at 800 dp height the title gets (int)(0.0217*800) = 17.
                int dpHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                // Example: 1080 px width at density 2.7 gives 400 dp.
                int dpWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
                // This is a height-weighted average. For example, with 800 dp height and 400 dp
                // width, (3200+400)/5 = 720, and PIN text becomes (int)(0.0228*720) = 16.
                int fontSize1 = (4 * dpHeight + dpWidth) / 5;

                _toolbarTitle.TextSize = (int)((2.17 / 100) * dpHeight);
                // -1 is MatchParent and -2 is WrapContent in Android layout params.
                LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(-1, -1);
                // Example: 4.4444 percent of 1080 px is 48 px on each side.
                layoutParam.LeftMargin = (int)((4.4444 / 100) * Resources.DisplayMetrics.WidthPixels);
                layoutParam.RightMargin = (int)((4.4444 / 100) * Resources.DisplayMetrics.WidthPixels);
                layoutParam.Gravity = GravityFlags.CenterVertical;
                lLayoutContainer.RequestLayout();
                // Assigning LayoutParameters also requests a layout, so the change shows on the
                // next pass.
                lLayoutContainer.LayoutParameters = layoutParam;

                LinearLayout.LayoutParams layoutParamMessage = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParamMessage.TopMargin = (int)((.64 / 100) * Resources.DisplayMetrics.HeightPixels);
                messagelayout.RequestLayout();
                messagelayout.LayoutParameters = layoutParamMessage;

                // A square box of 12.8 percent of screen height. At 1920 px that is 245 px per
                // side.
                LinearLayout.LayoutParams layoutParam1 = new LinearLayout.LayoutParams((int)((12.8 / 100) * Resources.DisplayMetrics.HeightPixels), (int)((12.8 / 100) * Resources.DisplayMetrics.HeightPixels));
                layoutParam1.BottomMargin = (int)((6.15 / 100) * Resources.DisplayMetrics.HeightPixels);
                lLayoutMainImage.RequestLayout();
                lLayoutMainImage.LayoutParameters = layoutParam1;

                LinearLayout.LayoutParams layoutParamMessage1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                layoutParamMessage1.TopMargin = (int)((6.15 / 100) * Resources.DisplayMetrics.HeightPixels);
                layoutParamMessage1.BottomMargin = (int)((2.05 / 100) * Resources.DisplayMetrics.HeightPixels);
                _rLayoutToolbar.RequestLayout();
                _rLayoutToolbar.LayoutParameters = layoutParamMessage1;


                LinearLayout.LayoutParams layoutParamMessage2 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParamMessage2.TopMargin = (int)((2.05 / 100) * Resources.DisplayMetrics.HeightPixels);
                layoutParamMessage2.BottomMargin = (int)((1.02 / 100) * Resources.DisplayMetrics.HeightPixels);
                _tempPinLayout.RequestLayout();
                _tempPinLayout.LayoutParameters = layoutParamMessage2;
                // Example: at 800 dp height the PIN title gets (int)(0.01923*800) = 15.
                _txtTempPin.TextSize = (int)((1.923 / 100) * dpHeight);

                LinearLayout.LayoutParams layoutParam3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayoutOutside.RequestLayout();
                linearLayoutOutside.LayoutParameters = layoutParam3;
                _edittextTempPin.RequestLayout();
                _edittextSecondTempPin.RequestLayout();

                // The same params object is given to both PIN layouts. The top margin set
                // afterwards therefore also reaches the primary layout through the shared object.
                LinearLayout.LayoutParams para = new LinearLayout.LayoutParams(-1, (int)((0.061) * Resources.DisplayMetrics.HeightPixels));
                editTextPinLayout.LayoutParameters = para;
                editTextSecondPinLayout.RequestLayout();
                // The top margin is taken from dp height but applied as pixels. At 800 dp this
                // gives 16 px.
                para.SetMargins(0, (int)((2.05 / 100) * dpHeight), 0, 0);
                editTextSecondPinLayout.LayoutParameters = para;

                // The prompt and both PIN fields share one size from the weighted average.
                _txttemporaryPin.TextSize = (int)((2.28 / 100) * fontSize1);
                _edittextTempPin.TextSize = (int)((2.28 / 100) * fontSize1);
                _edittextSecondTempPin.TextSize = (int)((2.28 / 100) * fontSize1);

                _txtMessage.TextSize = (int)((1.79 / 100) * dpHeight);


                // The button area is 91.11 percent of width by 6.11 percent of height. At 1080 by
                // 1920 px that is 983 by 117 px.
                LinearLayout.LayoutParams layoutParam4 = new LinearLayout.LayoutParams((int)((91.11 / 100) * Resources.DisplayMetrics.WidthPixels), (int)((6.11 / 100) * Resources.DisplayMetrics.HeightPixels));
                layoutParam4.TopMargin = (int)((6.15 / 100) * Resources.DisplayMetrics.HeightPixels);
                buttonLayout.RequestLayout();
                buttonLayout.LayoutParameters = layoutParam4;

                _btnConitnue.TextSize = (int)((1.79 / 100) * dpHeight);
                // Example: with a weighted average of 720, the links get (int)(0.02112*720) = 15.
                _txtResendPin.TextSize = (int)((2.112 / 100) * fontSize1);	
                _txtCancel.TextSize = (int)((2.112 / 100) * fontSize1);	

                LinearLayout.LayoutParams layoutParam5 = new LinearLayout.LayoutParams(-1, -2);
                layoutParam5.TopMargin = (int)((6.11 / 100) * Resources.DisplayMetrics.HeightPixels);
                tempStartOverLayout.RequestLayout();
                tempStartOverLayout.LayoutParameters = layoutParam5;

                // Font faces are applied last, after all sizes are set.
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _edittextTempPin);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _edittextSecondTempPin);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Roman, _txttemporaryPin);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Roman, _txtMessage);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtResendPin);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _btnConitnue);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtCancel);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _toolbarTitle);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _txtTempPin);

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RegisterAuthorizerActivity :SetViewTypeFace", ex.Message, LogType.Exception);
            }
        }
        private void SetTORRAVIOView()
        {
            // Picks the small logo for the current enterprise from SmallLogoDict.
            EnterpriseHelper.SetBackgroundResource(_logo, global::Android.App.Application.Context, EnterpriseHelper.SmallLogoDict);
        }
        /// <summary>
        /// This runs on a thread-pool timer thread, so all of its work is marshalled onto the UI
        /// thread. The count and time are re-read from storage each tick so they match what a
        /// registration attempt may have written.
        /// </summary>
        private void ValidateRegistrationFailure(object state)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    _failedRegisterCount = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>("FailedRegisterCount", 0);
                    _failedRegisterTime = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<DateTime>("FailedRegisterTime", DateTime.MinValue);

                    // A count of 1 or 2 shows the remaining-tries warning; exactly 3 falls through
                    // to the lockout branch below. For example, a count of 2 formats "1 attempt"
                    // remaining.
                    if (_failedRegisterCount > 0 && _failedRegisterCount != 3)
                    {
                        if (!_isShowMessage)
                        {
                            var regFailError = isDualPin ? GetString(Resource.String.InvalidTempPIN_Dual) : GetString(Resource.String.InvalidTempPIN);
                            // Example: a count of 1 gives 2 remaining and the word "attempts".
                            regFailError = string.Format(EnterpriseHelper.GetTextForCurrentEnterprise(this, regFailError), 3 -
                                                                                                            _failedRegisterCount, _failedRegisterCount < 2 ? "attempts" : "attempt");
                            ValidateRegFailureMessge(regFailError);

                        }
                        else
                        {
                            _txtMessage.Visibility = ViewStates.Visible;
                        }
                    }
                    else if (DateTime.Now < _failedRegisterTime.AddMinutes(15) && _failedRegisterCount > 2)
                    {
                        if (!_isShowMessage)
                        {
                            // Ten extra seconds are added so the shown minutes do not drop to zero
                            // early. For example, 14m55s left reads as 15m05s, so span.Minutes is
                            // 15.
                            DateTime limitCrossedTime = _failedRegisterTime.AddMinutes(15);
                            limitCrossedTime = limitCrossedTime.AddSeconds(10);

                            //Get 0-15 Minutes Start
                            TimeSpan span = limitCrossedTime.Subtract(DateTime.Now);

                            // While locked, Continue is greyed and unclickable, and Resend is
                            // dimmed to 0.6 alpha and disabled.
                            _btnConitnue.Enabled = false;
                            _btnConitnue.Clickable = false;
                            _btnConitnue.SetBackgroundResource(Resource.Drawable.button_grey);
                            _txtResendPin.Enabled = false;
                            _txtResendPin.Clickable = false;
                            _txtResendPin.Alpha = 0.6f;
                            var regLimitError = isDualPin ? GetString(Resource.String.InvalidTempPINValidationLimitDual) : GetString(Resource.String.InvalidTempPINValidationLimi);
                            // A span under one minute still shows "1 minute", so the message never
                            // says zero minutes while input is still locked.
                            regLimitError = string.Format(regLimitError,
                                                                            (span.Minutes > 0 ? span.Minutes : 1),
                                (span.Minutes > 1 ? "minutes" : "minute"));
                            ValidateRegFailureMessge(regLimitError);
                        }
                        else
                        {
                            _txtMessage.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        // Both the count and the time are reset here, so a later failure starts a
                        // fresh cycle of three tries.
                        SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterCount", 0);
                        SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterTime", DateTime.MinValue);
                        _txtResendPin.Enabled = true;
                        _txtResendPin.Clickable = true;
                        _txtResendPin.Alpha = 1;
                        // Restores the Continue state from the current PIN text in the same order
                        // as Initialize, now that the stored count is 0.
                        ToggleButtonEnable(_edittextTempPin.Text);

                        ToggleButtonOnDualPin(_edittextSecondTempPin.Text);


                        // The timer stops itself once no lockout is active. Otherwise it would
                        // keep firing every minute and keep resetting stored values.
                        if (_failedAttemptTimer != null)
                        {
                            _failedAttemptTimer.Dispose();
                            _failedAttemptTimer = null;
                        }

                        // A message that must stay, or the inactive-user case, stays visible.
                        // Otherwise only the error styling on the PIN boxes is cleared.
                        if (_isShowMessage)
                        {
                            _txtMessage.Visibility = ViewStates.Visible;
                        }
                        else if (count == 1 && _userStatus == UserStatus.Inactive)
                        {
                            _txtMessage.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            EditTextSuccessful();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors inside the tick are logged and the timer keeps its schedule.
                    DroidUtilities.LogAnalytics("GetREadersWhiteList", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Marks both PIN boxes as errors whether or not dual mode is on. The second box is hidden
        /// when dual mode is off.
        /// </summary>
        private void ValidateRegFailureMessge(string message)
        {
            _txtMessage.Visibility = ViewStates.Visible;
            _txtMessage.Text = message;
            editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_error);
            _edittxtLayout.SetBackgroundResource(Resource.Drawable.pin_textbox_error);
            // The PIN title turns red. EditTextSuccessful does not reset this color.
            _txtTempPin.SetTextColor(Color.Red);

            editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_error);
            _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.pin_textbox_error);
        }

        /// <summary>
        /// Started from click handlers without await, so it runs on the UI thread up to its first
        /// await. It checks connectivity, shows a loading dialog, sends the request on a background
        /// task, and maps the reply to navigation, a failure count, a lockout or a message.
        /// </summary>
        private async Task RegisterAuthorizer()
        {
            try
            {
                // Offline is caught before any loading dialog is shown. The message is marked to
                // stay so the timer does not replace it.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    RunOnUiThread(() =>
                    {
                        EditTextSuccessful();
                        _isShowMessage = true;
                        _txtMessage.Visibility = ViewStates.Visible;
                        _txtMessage.Text = GetString(Resource.String.Please_connect_to_a_network);
                        _popUPIcon.Visibility = ViewStates.Visible;
                    });
                    return;
                }
                else
                {
                    // The loading dialog is shown with a 10-second span. It is hidden again in the
                    // finally block below.
                    DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10), null);

                    var isSiteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    // An unreachable site shows the same network message but leaves _isShowMessage
                    // as it was, unlike the offline case.
                    if (!isSiteReachable)
                    {
                        RunOnUiThread(() =>
                        {
                            EditTextSuccessful();
                            _txtMessage.Visibility = ViewStates.Visible;
                            _txtMessage.Text = GetString(Resource.String.Please_connect_to_a_network);
                            _popUPIcon.Visibility = ViewStates.Visible;
                        });
                        DroidUtilities.HideCurrentDialog(this);
                        return;
                    }
                }

                // IsRegistered is cleared before the request, so an attempt that fails or throws
                // leaves the device marked as unregistered.
                SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("IsRegistered", false);
                await Task.Factory.StartNew(() =>
                {
                    try
                    {


                        // Country dial code and mobile number come from storage, and each falls
                        // back to an empty string.
                        var cuntryCode = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get(DroidConstants.CountryDialCode, string.Empty);
                        var mobileNo = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get(DroidConstants.MobileNumber, string.Empty);
                        var carrierName = DroidUtilities.GetMobileCarrierName(Application.Context);
                        var regitrationRequest = new RegisterRequest
                        {
                            CountryId = CountryId,
                            EmailId = _emailId,
                            MobileNumber = mobileNo,
                            CountryCode = cuntryCode,
                            TemporaryPin = _edittextTempPin.Text,
                            SecondaryTemproryPin = _edittextSecondTempPin.Text,
                            MobileCarrier = carrierName != null ? carrierName : string.Empty,
                            UserType = _userType.ToString()
                        };
                        // The request runs on a background task because the service call is
                        // synchronous. UI changes made with its result go back through
                        // RunOnUiThread.
                        var response = ServiceHelper.RegisterUser(Application.Context, regitrationRequest);
                        DroidUtilities.HideCurrentDialog(this);
                        // On a null response the screen is left unchanged, except that the loading
                        // dialog has already been hidden.
                        if (response == null)
                        {
                            return;
                        }


                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Success clears the failure count and sets the registered flags,
                                // then opens PINConfirmationActivity. Finish removes this screen
                                // so back does not return to it.
                                if (response.IsSuccess)
                                {
                                    SimpleStorage.SetContext(Application.Context);
                                    SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("IsRegistered", true);
                                    SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterCount", 0);
                                    SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("IsAlertRegistered", true);
                                    DroidUtilities.StartActivity(this, typeof(PINConfirmationActivity));
                                    Finish();
                                }
                                else if (response.Message.Contains("Please enter correct PIN.", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The count is read fresh from storage instead of trusting the
                                    // field, so failures from earlier sessions of this screen
                                    // still count toward the limit of three.
                                    _failedRegisterCount = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>("FailedRegisterCount", 0);
                                    _failedRegisterCount++;
                                    SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterCount", _failedRegisterCount);

                                    // Three is the attempt limit. The count reaches 3 on the third
                                    // wrong PIN, which gives zero remaining, so no remaining-tries
                                    // message is shown.
                                    var attemptsRemaining = 3 - _failedRegisterCount;  // 3 - attempts Limit
                                    _isShowMessage = false;

                                    // Example: a first failure gives 2 remaining with "attempts",
                                    // and a second gives 1 with "attempt".
                                    if (attemptsRemaining > 0)
                                    {
                                        var regFailError = isDualPin ? GetString(Resource.String.InvalidTempPIN_Dual) : GetString(Resource.String.InvalidTempPIN);
                                        regFailError = string.Format(EnterpriseHelper.GetTextForCurrentEnterprise(this, regFailError), attemptsRemaining,
                                                                                                                                                                                        (attemptsRemaining > 1 ? "attempts" : "attempt"));
                                        ValidateRegFailureMessge(regFailError);
                                    }

                                    // The failure time is stored only on the third failure,
                                    // because the fifteen-minute lockout is measured from that
                                    // moment. A new timer is then started to apply and later lift
                                    // the lock.
                                    if (_failedRegisterCount == 3)
                                    {
                                        SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterTime", DateTime.Now);
                                        // A period of 0 fires immediately, so the lockout message
                                        // and disabled controls show at once, then refresh every
                                        // minute.
                                        _failedAttemptTimer = new Timer(ValidateRegistrationFailure, null, 0, 60000);
                                    }
                                }
                                else if (response.Message.Contains("The temporary PIN you entered has expired", StringComparison.OrdinalIgnoreCase) || response.Message.Contains("Your PIN has expired", StringComparison.OrdinalIgnoreCase))
                                {
                                    var regError = isDualPin ? GetString(Resource.String.TempPINExpired_Dual) : GetString(Resource.String.TempPINExpired);
                                    ValidateRegFailureMessge(regError);
                                    _isShowMessage = false;
                                }
                                else
                                {
                                    EditTextSuccessful();
                                    _txtMessage.Visibility = ViewStates.Visible;
                                    _txtMessage.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this, !string.IsNullOrWhiteSpace(response.Message) ? response.Message : GetString(Resource.String.NoUserFound));
                                    // _isShowMessage set to true keeps the timer callback from
                                    // overwriting this message with a failure-count message.
                                    _isShowMessage = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("RegisterAuthorizer", ex.Message, LogType.Exception);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("RegisterAuthorizer-Task", ex.Message, LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                SimpleStorage.SetContext(Application.Context);
                SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put(DroidConstants.UserStatus, UserStatus.Inactive);
                RunOnUiThread(() =>
               {
                   _txtMessage.Text = ex.Message;
                   _isShowMessage = true;
               });
            }
            finally
            {
                // Runs on every exit, including the early returns, so the loading dialog is hidden
                // even when it was already closed.
                DroidUtilities.HideCurrentDialog(this);
            }
        }

        /// <summary>
        /// The network checks here run on the caller's thread without RunOnUiThread, which relies
        /// on this being started from a click handler.
        /// </summary>
        private async Task ResendPinAuthorizer()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    EditTextSuccessful();
                    _isShowMessage = true;
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = this.GetString(Resource.String.Please_connect_to_a_network);
                    _popUPIcon.Visibility = ViewStates.Visible;
                    return;
                }
                else
                {
                    DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10), null);

                    var isSiteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    if (!isSiteReachable)
                    {
                        EditTextSuccessful();
                        _isShowMessage = true;
                        _txtMessage.Visibility = ViewStates.Visible;
                        _txtMessage.Text = this.GetString(Resource.String.Please_connect_to_a_network);
                        _popUPIcon.Visibility = ViewStates.Visible;
                        DroidUtilities.HideCurrentDialog(this);
                        return;
                    }
                }

                // The response is replaced inside the task, and only the replaced value is checked
                // for null.
                ServiceResponse<ValidateUserResponse> response = new ServiceResponse<ValidateUserResponse>();
                await Task.Factory.StartNew(() =>
                {
                    // The synchronous service call runs on a background task. The dialog is hidden
                    // there as soon as the reply arrives.
                    response = ServiceHelper.GenerateTempPin(Application.Context);
                    DroidUtilities.HideCurrentDialog(this); ;
                });

                if (response == null)
                {
                    return;
                }

                RunOnUiThread(() =>
                {
                    try
                    {
                        // A new PIN resets the stored failure count to 0. The stored failure time
                        // and any running timer are left as they are.
                        if (response.IsSuccess)
                        {
                            this._txtMessage.Text = isDualPin ? this.GetString(Resource.String.Please_enter_the_code_you_received_via_email_SMS_Dual) : this.GetString(Resource.String.Please_enter_the_code_you_received_via_email_SMS);
                            _txtMessage.Visibility = ViewStates.Visible;
                            SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterCount", 0);
                            _isShowMessage = true;
                            // This stores the time a new PIN was issued in a static shared with
                            // ValidateUserActivity. A later "Valid PIN already exists" reply
                            // counts fifteen minutes from it.
                            ValidateUserActivity._successRegisterTime = DateTime.Now;
                        }
                        else if (response != null && !response.IsSuccess)
                        {
                            // This match is case-sensitive, unlike the PIN checks in
                            // RegisterAuthorizer.
                            if (response.Message.Contains("Valid PIN already exists"))
                            {
                                // If no PIN was issued in this process, the static may hold its
                                // default value. The span then goes negative, and the message
                                // falls back to 1 minute.
                                DateTime limitCrossedTime = ValidateUserActivity._successRegisterTime.AddMinutes(15);
                                //Get 0-15 Minutes Start
                                TimeSpan span = limitCrossedTime.Subtract(DateTime.Now);

                                // This format gets only the minutes value, unlike the lockout
                                // message, which also passes the unit word.
                                _txtMessage.Text = isDualPin ? string.Format(this.GetString(Resource.String.InvalidTempPINValidationLimitDual), span.Minutes > 0 ? span.Minutes : 1) : string.Format(this.GetString(Resource.String.InvalidTempPINValidationLimi), span.Minutes > 0 ? span.Minutes : 1);
                            }
                            else
                            {
                                // Other failures show the server's text through the enterprise
                                // text lookup.
                                _txtMessage.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this, response.Message);
                            }
                            _isShowMessage = true;
                            _txtMessage.Visibility = ViewStates.Visible;
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ResendPinAuthorizer", ex.Message, LogType.Exception);

                    }
                });
                return;
            }
            catch (Exception ex)
            {
                _txtMessage.Text = ex.Message;
                _isShowMessage = true;
                DroidUtilities.HideCurrentDialog(this);
                DroidUtilities.LogAnalytics("ResendPinAuthorizer", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Confirmation for active users. "Yes" dismisses the dialog and starts registration; "No"
        /// dismisses it and sets _isShowMessage, so the timer will not replace the current message.
        /// </summary>
        private void ShowAlertDialog()
        {
            AlertDialog alertDialog;
            AlertDialog.Builder alertDialogBuilder;
            try
            {
                // Builds the dialog from the customactivityindicator layout, the same layout
                // ShowConfirmCancel uses.
                alertDialogBuilder = new AlertDialog.Builder(this);
                //create view
                View view = LayoutInflater.FromContext(this).Inflate(
                        Resource.Layout.customactivityindicator, null);
                alertDialogBuilder.SetView(view);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.customactivityindicator_title_lbl);
                TextView txtMessage = view.FindViewById<TextView>(Resource.Id.customactivityindicator_message_lbl);
                Button btnRight = view.FindViewById<Button>(Resource.Id.customactivityindicator_right_btn);
                Button btnLeft = view.FindViewById<Button>(Resource.Id.customactivityindicator_left_btn);
                btnRight.SetBackgroundResource(Resource.Drawable.button_red_rounded);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, txtTitle);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, txtMessage);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, btnRight);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, btnLeft);
                btnRight.Text = "Yes";
                alertDialog = alertDialogBuilder.Create();

                // Yes closes the dialog, disposes the builder and starts registration without
                // awaiting it.
                btnRight.Click += (a, b) =>
                {

                    DroidUtilities.DismissAlertDialog(alertDialog);
                    alertDialogBuilder.Dispose();
                    RegisterAuthorizer();
                };

                btnLeft.Visibility = ViewStates.Visible;
                btnLeft.Text = "No";
                btnLeft.Click += (a, b) =>
                {
                    DroidUtilities.DismissAlertDialog(alertDialog);
                    _isShowMessage = true;
                };


                txtTitle.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.ConfirmTempPIN);
                txtMessage.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.PasswordResetMsg);
                // The dialog is shown only after both handlers and texts are set.
                alertDialog?.Show();
            }
            catch (Exception ex)
            {

                DroidUtilities.LogAnalytics("ShowAlertDialog", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// The button enables only for PINs of six or more characters and a stored failure count
        /// that is not exactly 3. In dual mode this method can only disable.
        /// </summary>
        private void ToggleButtonEnable(string tempPin)
        {

            // The stored count is read on every call, so a lockout written elsewhere takes effect
            // at once.
            var failedRegisterCount = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>("FailedRegisterCount", 0);
            // Example: "12345" disables the button. "123456" with a stored count of 0 enables it
            // in single-PIN mode.
            if (IsValidateInput(tempPin) && failedRegisterCount != 3)
            {
                if (!isDualPin)
                    EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }
        /// <summary>
        /// This does nothing in single-PIN mode. In dual mode it decides enabling from the second
        /// PIN and the stored failure count.
        /// </summary>
        private void ToggleButtonOnDualPin(string secondPin)
        {
            // Single-PIN mode leaves button state to ToggleButtonEnable alone.
            if (!isDualPin)
                return;

            var failedRegisterCount = SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Get<int>("FailedRegisterCount", 0);
            // Example: in dual mode a second PIN of "654321" enables the button even while the
            // stored count is 2, but not when it is 3.
            if (IsValidateInput(secondPin) && failedRegisterCount != 3)
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }

        /// <summary>
        /// Disabled means greyed and not clickable. Both flags are set so the button ignores taps.
        /// </summary>
        private void DisableContinueButton()
        {
            _btnConitnue.Enabled = false;
            _btnConitnue.Clickable = false;
            _btnConitnue.SetBackgroundResource(Resource.Drawable.button_grey);
        }

        /// <summary>
        /// Enabled means red and clickable.
        /// </summary>
        private void EnableContinueButton()
        {
            _btnConitnue.Enabled = true;
            _btnConitnue.Clickable = true;
            _btnConitnue.SetBackgroundResource(Resource.Drawable.button_red);
        }

        /// <summary>
        /// A PIN is valid only if it has at least six characters. A null string would throw here.
        /// </summary>
        private bool IsValidateInput(string tempPin)
        {
            bool result = true;
            // The length-zero test is already covered by the under-six test. Example: length 6
            // passes and length 5 fails.
            if (tempPin.Length == 0 || tempPin.Length < 6)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds a Yes/No dialog from the shared custom layout with the given title and message.
        /// </summary>
        private void ShowConfirmCancel(Activity context, string title, string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.customactivityindicator, null);

            builder.SetView(view);
            TextView txtTitle = view.FindViewById<TextView>(Resource.Id.customactivityindicator_title_lbl);
            TextView txtMessage = view.FindViewById<TextView>(Resource.Id.customactivityindicator_message_lbl);
            Button btnRight = view.FindViewById<Button>(Resource.Id.customactivityindicator_right_btn);
            Button btnLeft = view.FindViewById<Button>(Resource.Id.customactivityindicator_left_btn);
            DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, txtTitle);
            DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Medium, txtMessage);
            DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnRight);
            DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnLeft);
            AlertDialog alertDialog = builder.Create();
            txtTitle.Text = title;
            btnLeft.Visibility = ViewStates.Visible;
            btnLeft.Text = "No";
            // No only closes the dialog and leaves all state alone.
            btnLeft.Click += (a, b) =>
            {

                DroidUtilities.DismissAlertDialog(alertDialog);
            };

            btnRight.Text = "Yes";
            // Start over clears the failure count and the IsValidated flag, resets the controls
            // and stops the timer, then returns to ValidateUserActivity. FailedRegisterTime is
            // left as it was.
            btnRight.Click += (a, b) =>
            {
                SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("FailedRegisterCount", 0);
                SimpleStorage.EditGroup(DroidConstants.SecuredDataKeyName).Put("IsValidated", false);
                // Runs immediately when called on the UI thread, as from this click handler. It
                // re-enables both controls, clears the message and stops the timer.
                RunOnUiThread(() =>
                    {
                        _txtResendPin.Enabled = true;
                        _txtResendPin.Clickable = true;
                        _txtResendPin.Alpha = 1;
                        _btnConitnue.Enabled = true;
                        _btnConitnue.Clickable = true;
                        _btnConitnue.SetBackgroundResource(Resource.Drawable.button_red);
                        _txtMessage.Visibility = ViewStates.Gone;
                        _txtMessage.Text = string.Empty;

                        if (_failedAttemptTimer != null)
                            _failedAttemptTimer.Dispose();

                        _failedAttemptTimer = null;
                        EditTextSuccessful();
                    });

                // Opens ValidateUserActivity after the reset above.
                DroidUtilities.StartActivity(this, typeof(ValidateUserActivity));
            };


            txtMessage.Text = message;
            // The dialog is shown only after both handlers and the message are set.
            alertDialog?.Show();
        }

        /// <summary>
        /// Returns both PIN boxes to their normal look. It does not change the message text or its
        /// visibility.
        /// </summary>
        private void EditTextSuccessful()
        {
            try
            {
                // Each pair of fields refers to one view, so the edit_text_pin_background
                // drawables are what remain on both boxes.
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_selected);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.edit_text_pin_background);
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.edittext_box_selected);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.edit_text_pin_background);

            }
            catch (Exception ex)
            {
                // Failures are logged and the styling stays as it was.
                DroidUtilities.LogAnalytics("EditTextSuccessful", ex.Message, LogType.Exception);
            }
        }
    }
}
