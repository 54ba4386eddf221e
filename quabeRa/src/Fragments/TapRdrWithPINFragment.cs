/*
 * Shows a dialog that unlocks a selected reader, or confirms a login, after the user proves
 * identity by PIN or fingerprint. OnCreateView reads the stored PIN, whose length decides how many
 * digit boxes are shown. It wires the box, focus and button handlers, then chooses PIN or
 * fingerprint mode from the door mode, the ShowPINPopup flag and a hardware check. Typing moves
 * focus box by box; filling the last expected box starts DoJob on a background task, which checks
 * the digits locally and only then raises OnVailidate with the reader id. A verified fingerprint
 * raises OnVailidate through FingerPrintInfo_OnFingerPrintStatus, and in both paths the response
 * either closes the dialog or shows its message.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    /// <summary>
    /// The subscriber gets the reader id (0 when the dialog has no reader details) and returns a
    /// response; this dialog reads only its IsSuccess and Message, and treats a null response as no
    /// result.
    /// </summary>
    public delegate Task<OnValidateResponse> OnVailidateHandler(int readerId);

    /// <summary>
    /// The TapRdrWithPIN Dialog fragment will be shown when a tapRDR device in the list got selected.
    /// </summary>
    public class TapRdrWithPINFragment : DialogFragment, View.IOnFocusChangeListener
    {
        /// <summary>
        /// This tag will be used in Logging errors.
        /// </summary>
        private static readonly string TAG = "X:" + typeof(TapRdrWithPINFragment).Name;

        /// <summary>
        /// This is an event, that used to inform the caller about the validation request.
        /// </summary>
        public event OnVailidateHandler OnVailidate;

        private TextView _txtOpenGate;
        private TextView _txtDesc;

        /// <summary>
        /// Six one-character PIN boxes read left to right; boxes 5 and 6 are made visible only when
        /// the stored PIN is longer than four or five characters.
        /// </summary>
        private EditText _editTextTapRdrPIN1;
        private EditText _editTextTapRdrPIN2;
        private EditText _editTextTapRdrPIN3;
        private EditText _editTextTapRdrPIN4;
        private EditText _editTextTapRdrPIN5;
        private EditText _editTextTapRdrPIN6;
        private RelativeLayout rlButton;
        private LinearLayout _txtForgotPin;
        private LinearLayout _llFingerPrint;
        private LinearLayout _linearLayouttextBoxes;
        private LinearLayout _linearLayoutPINHeader;

        private TextView _txtforgot;
        private TextView _txtMessage;
        private LinearLayout _btnCancel;
        private LinearLayout _btnUsePin;
        private ImageView _popUPIcon;
        private string popUpMsg;

        /// <summary>
        /// Static, so it is shared by every instance; it is set to true after a successful
        /// forgot-PIN request and is not reset in this class.
        /// </summary>
        public static bool IsFromTapRdrWithPinFragment = false;
        private FingerPrintInfo fingerPrintInfo;
        private ImageView fingerPrintIcon;
        /// <summary>
        /// Stored PIN read from the "AlertPin" key, or empty if none is stored; its length decides
        /// how many boxes are shown and which box submits.
        /// </summary>
        private string _pin;
        private bool _canScan;
        /// <summary>
        /// True while PIN entry is on screen; fingerprint callbacks are ignored then, so a scan
        /// finishing after the user chose PIN cannot trigger validation.
        /// </summary>
        private bool _isUsePinClicked = false;
        private readonly BleReaderDetails readerToDisplay;
        /// <summary>
        /// Switches the wording from unlocking a door to logging in; only the bool constructor sets
        /// it, and the other constructors leave it false.
        /// </summary>
        private readonly bool _isMyGaldarix;
        /// <summary>
        /// The constructors that do not take a mode leave this at the enum's zero value.
        /// </summary>
        private readonly DoorModeOfOperation doorModeOfOperation;
        private readonly int readerId;
        /// <summary>
        /// Last PIN box that gained focus; ShowKeyboard and DismissKeyboard do nothing while it is
        /// null.
        /// </summary>
        private View currentTextView;

        /// <summary>
        /// Initializes a new instance of the <see cref="TapRdrWithPINFragment"/> class.
        /// </summary>
        public TapRdrWithPINFragment(BleReaderDetails bleReaderDetails, DoorModeOfOperation doorModeOfOperation)
            : base()
        {
            // Null reader details give reader id 0 and leave readerToDisplay null; the description
            // text then renders the reader name as empty through the ?. access.
            readerId = bleReaderDetails == null ? 0 : bleReaderDetails.ReaderId;
            this.doorModeOfOperation = doorModeOfOperation;
            readerToDisplay = bleReaderDetails;
        }

        public TapRdrWithPINFragment(BleReaderDetails bleReaderDetails)
            : base()
        {
            readerId = bleReaderDetails == null ? 0 : bleReaderDetails.ReaderId;
            readerToDisplay = bleReaderDetails;
        }

        /// <summary>
        /// Used for the login flow: there is no reader, so the id stays 0, and the mode stays at
        /// its default.
        /// </summary>
        public TapRdrWithPINFragment(bool isMyGaldarix)
            : base()
        {
            this._isMyGaldarix = isMyGaldarix;
        }
        /// <summary>
        /// Android recreates fragments through a public parameterless constructor; an instance
        /// built this way has no reader, id 0, the default mode and the door wording.
        /// </summary>
        public TapRdrWithPINFragment()
            : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container, because the dialog hosts the view
            // itself.
            View view = inflater.Inflate(Resource.Layout.tapRdr_with_pin, container, false);
            // SimpleStorage needs a context before EditGroup can read any of the values below.
            SimpleStorage.SetContext(Android.App.Application.Context);      // initialize SimpleStorage with the context
            string s = SimpleStorage.EditGroup(MainActivity.MkMobileStorageId).Get<string>("SecurityToken", string.Empty);
            string username = SimpleStorage.EditGroup(MainActivity.MkMobileStorageId).Get<string>("EmailId", string.Empty);

            _txtOpenGate = view.FindViewById<TextView>(Resource.Id.txtOpenGate);
            _txtDesc = view.FindViewById<TextView>(Resource.Id.txtDesc);
            rlButton = view.FindViewById<RelativeLayout>(Resource.Id.rlButton);

            _editTextTapRdrPIN1 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN1);
            _editTextTapRdrPIN2 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN2);
            _editTextTapRdrPIN3 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN3);
            _editTextTapRdrPIN4 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN4);
            _editTextTapRdrPIN5 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN5);
            _editTextTapRdrPIN6 = view.FindViewById<EditText>(Resource.Id.editTextTapRdrPIN6);
            _txtForgotPin = view.FindViewById<LinearLayout>(Resource.Id.txtForgotPin);
            _linearLayouttextBoxes = view.FindViewById<LinearLayout>(Resource.Id.linearLayouttextBoxes);
            _llFingerPrint = view.FindViewById<LinearLayout>(Resource.Id.llFingerPrint);
            _linearLayoutPINHeader = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutPINHeader);
            _txtforgot = view.FindViewById<TextView>(Resource.Id.txtforgot);
            _btnCancel = view.FindViewById<LinearLayout>(Resource.Id.btnCancel);
            _btnUsePin = view.FindViewById<LinearLayout>(Resource.Id.btnUsePin);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);
            fingerPrintIcon = view.FindViewById<ImageView>(Resource.Id.fingerPrintIcon);
            // Read after the boxes are found but before their visibility is set, because the PIN
            // length drives that visibility.
            _pin = SimpleStorage.EditGroup(MainActivity.MkMobileStorageId).Get<string>("AlertPin", string.Empty);
            // The error line starts hidden and empty; every later check clears it again before
            // showing a new message.
            _txtMessage.Text = string.Empty;
            _txtMessage.Visibility = ViewStates.Gone;
            SetViewTypeFace();

            this._popUPIcon = view.FindViewById<ImageView>(Resource.Id.btnpopuPIcon);
            // Guards against adding a second click handler when the icon already has a listener.
            if (!this._popUPIcon.HasOnClickListeners)
            {
                this._popUPIcon.Click += (sender, e) =>
                {
                    this.popUpMsg = "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.";
                    DroidUtilities.ShowAlertBox(this.Activity, EnterpriseHelper.GetTextForCurrentEnterprise(this.Activity, Resource.String.app_name), this.popUpMsg);
                };
            }

            // Example: a stored PIN "12345" has length 5, so box 5 is shown and box 6 is not; a
            // six-character PIN shows both.
            if (_pin.Length > 4)
            {
                this._editTextTapRdrPIN5.Visibility = ViewStates.Visible;
            }

            if (_pin.Length > 5)
            {
                this._editTextTapRdrPIN6.Visibility = ViewStates.Visible;
            }

            // Each box handler moves focus forward on input and back on deletion, and the box
            // matching the PIN length submits.
            this._editTextTapRdrPIN1.TextChanged += _editTextTapRdrPIN1_TextChanged;
            this._editTextTapRdrPIN2.TextChanged += _editTextTapRdrPIN2_TextChanged;
            this._editTextTapRdrPIN3.TextChanged += _editTextTapRdrPIN3_TextChanged;
            this._editTextTapRdrPIN4.TextChanged += _editTextTapRdrPIN4_TextChanged;
            this._editTextTapRdrPIN5.TextChanged += _editTextTapRdrPIN5_TextChanged;
            this._editTextTapRdrPIN6.TextChanged += _editTextTapRdrPIN6_TextChanged;
            // The fragment is the focus listener for every box, so currentTextView always names
            // the box the keyboard belongs to.
            this._editTextTapRdrPIN1.OnFocusChangeListener = this;
            this._editTextTapRdrPIN2.OnFocusChangeListener = this;
            this._editTextTapRdrPIN3.OnFocusChangeListener = this;
            this._editTextTapRdrPIN4.OnFocusChangeListener = this;
            this._editTextTapRdrPIN5.OnFocusChangeListener = this;
            this._editTextTapRdrPIN6.OnFocusChangeListener = this;

            // Switches to PIN entry and sets _isUsePinClicked, which mutes any fingerprint result
            // still pending.
            _btnUsePin.Click += (sender, e) =>
            {
                CheckIsPinOrFingerPrint(false);
            };
            // The flag is cleared first; ForgetPin stores true only once the service reports
            // success.
            _txtForgotPin.Click += (sender, args) =>
            {
                SimpleStorage.EditGroup(MainActivity.MkMobileStorageId).Put("IsForgotPin", false);
                ForgetPin();
                // ForgetPin is async void, so this check runs as soon as it reaches its first
                // await, before the service call has finished.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;
                }
            };
            // The keyboard is hidden while the view is still attached, because DismissKeyboard
            // needs the focused box's window token.
            _btnCancel.Click += (sender, e) =>
            {
                DismissKeyboard();
                this._txtMessage.Text = string.Empty;
                _txtMessage.Visibility = ViewStates.Gone;
                MainActivity.HomeOrServiceSelcetion(3);
                Dismiss();
            };
            // With ShowPINPopup set, fingerPrintInfo is never created and no fingerprint scan
            // starts; PIN entry is shown unless the mode is fingerprint-only, where the layout
            // stays as inflated.
            if (ApplicationStartup.ShowPINPopup)
            {
                if (doorModeOfOperation != DoorModeOfOperation.MyGaldarixBiometric1)
                {
                    CheckIsPinOrFingerPrint(false);
                }
            }
            else
            {
                // The status handler is attached only when hardware is present, so devices without
                // a sensor never receive fingerprint callbacks.
                fingerPrintInfo = new FingerPrintInfo();
                _canScan = fingerPrintInfo.CheckHardwareExists();
                if (_canScan)
                    fingerPrintInfo.OnFingerPrintStatus += FingerPrintInfo_OnFingerPrintStatus;

                // Biometric1 and MyGaldarix offer fingerprint with a PIN fallback.
                // MyGaldarixBiometric1 offers fingerprint only.
                switch (doorModeOfOperation)
                {
                    // Modes not listed here leave the layout as inflated, without calling either
                    // setup method.
                    case DoorModeOfOperation.Biometric1:
                    case DoorModeOfOperation.MyGaldarix:
                        // Passing _canScan means a device without fingerprint hardware goes
                        // straight to PIN entry in these modes.
                        CheckIsPinOrFingerPrint(_canScan);
                        break;
                    case DoorModeOfOperation.MyGaldarixBiometric1:
                        // Without hardware, CheckIsBiometric shows the "not supported" text and
                        // leaves only Cancel.
                        CheckIsBiometric(_canScan);
                        break;
                }
            }
            // Tapping outside does not close the dialog; only Cancel, a successful validation or
            // the forgot-PIN flow dismiss it.
            Dialog.SetCanceledOnTouchOutside(false);

            return view;
        }

        /// <summary>
        /// Centers Cancel when it is the only visible button (isCheck true) and pins it left when
        /// Use PIN is also shown. New layout params are built on each call so that rules from an
        /// earlier call do not pile up. A failure is only logged, and the button keeps its previous
        /// position.
        /// </summary>
        private void AlignButtons(bool isCheck)
        {
            try
            {
                RelativeLayout.LayoutParams rp_cancel = new(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                if (isCheck)
                {
                    rp_cancel.AddRule(LayoutRules.CenterInParent);
                    this._btnCancel.LayoutParameters = rp_cancel;
                }
                else
                {
                    rp_cancel.AddRule(LayoutRules.AlignParentLeft);
                    this._btnCancel.LayoutParameters = rp_cancel;
                }
            }
            catch(Exception aex)
            {
                Log.Debug(nameof(TapRdrWithPINFragment), "---AlignButtons---" + aex.Message);
            }
        }

        /// <summary>
        /// Fingerprint-only setup: there is no Use PIN or Forgot PIN, so a user without enrolled
        /// fingerprints can only cancel.
        /// </summary>
        private void CheckIsBiometric(bool isBiometric)
        {
            try
            {
                Activity.RunOnUiThread(new Action(() =>
                {
                    _txtMessage.Visibility = ViewStates.Gone;
                    this._txtMessage.Text = string.Empty;
                }));

                if (isBiometric)
                {
                    // Starts scanning through VerifyFingerPrintLessThanP on every SDK level; the
                    // retry in FingerPrintInfo_OnFingerPrintStatus picks the call by SDK level
                    // instead.
                    fingerPrintInfo.VerifyFingerPrintLessThanP();

                    this._txtOpenGate.Text = "Unlock Door";
                    this._linearLayouttextBoxes.Visibility = ViewStates.Gone;
                    this._llFingerPrint.Visibility = ViewStates.Visible;
                    this._btnUsePin.Visibility = ViewStates.Gone;
                    this._txtForgotPin.Visibility = ViewStates.Gone;
                    this._txtDesc.TextFormatted = DroidUtilities.GetFormattedString($"Use TouchID to unlock <b>{this.readerToDisplay?.Description}</b>.");
                    AlignButtons(true);
                }
                else
                {
                    // Unsupported branch: all input areas are hidden and Cancel is centered as the
                    // only way out.
                    this._txtDesc.Text = string.Format("Either your phone does not support Biometric or you have not registered your fingerprint.");
                    this._txtOpenGate.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this.Context, "GaldarixPresence");
                    this._txtOpenGate.Gravity = GravityFlags.Center;
                    this._linearLayouttextBoxes.Visibility = ViewStates.Gone;
                    this._txtForgotPin.Visibility = ViewStates.Gone;
                    this._llFingerPrint.Visibility = ViewStates.Gone;
                    this._btnUsePin.Visibility = ViewStates.Gone;
                    AlignButtons(true);
                }
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(CheckIsBiometric), ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Called from OnCreateView and from the Use PIN button. True shows fingerprint scanning
        /// with a Use PIN fallback; false shows the digit boxes. Each call resets the message line
        /// and _isUsePinClicked, so the last call decides whether fingerprint results are acted on.
        /// </summary>
        public void CheckIsPinOrFingerPrint(bool isFingerPrint)
        {
            try
            {
                Activity.RunOnUiThread(new Action(() =>
                {
                    _txtMessage.Visibility = ViewStates.Gone;
                    this._txtMessage.Text = string.Empty;
                }));

                if (isFingerPrint)
                {
                    // Cleared before scanning starts, so results from this scan are not ignored.
                    this._isUsePinClicked = false;
                    fingerPrintInfo.VerifyFingerPrintLessThanP();
                    this._linearLayouttextBoxes.Visibility = ViewStates.Gone;
                    this._llFingerPrint.Visibility = ViewStates.Visible;
                    this._btnUsePin.Visibility = ViewStates.Visible;
                    this._txtForgotPin.Visibility = ViewStates.Gone;
                    // Use PIN stays visible in this branch, so Cancel moves left to make room.
                    AlignButtons(false);
                    if (!this._isMyGaldarix)
                    {
                        this._txtOpenGate.Text = "Unlock Door";
                        this._txtDesc.TextFormatted = DroidUtilities.GetFormattedString($"Use TouchID to unlock <b>{this.readerToDisplay?.Description}</b>.");
                    }
                    else
                    {
                        this._txtOpenGate.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this.Context, "GaldarixPresence");
                        this._txtOpenGate.Gravity = GravityFlags.Center;
                        this._txtDesc.Text = "Use TouchID for myGaldarix login";
                    }
                }
                else
                {
                    // Set before the boxes appear, so a fingerprint success that arrives late is
                    // dropped in FingerPrintInfo_OnFingerPrintStatus.
                    this._isUsePinClicked = true;
                    this._txtOpenGate.Text = "Enter Pin";
                    this._linearLayouttextBoxes.Visibility = ViewStates.Visible;
                    this._llFingerPrint.Visibility = ViewStates.Gone;
                    this._btnUsePin.Visibility = ViewStates.Gone;
                    this._txtForgotPin.Visibility = ViewStates.Visible;
                    AlignButtons(true);
                    // Focus comes first so that OnFocusChange can record box 1 before
                    // ShowKeyboard, which does nothing while currentTextView is null.
                    this._editTextTapRdrPIN1.RequestFocus();
                    ShowKeyboard();
                    if (!this._isMyGaldarix)
                    {
                        this._txtDesc.TextFormatted = DroidUtilities.GetFormattedString($"Use your GaldarixPresence PIN to unlock <b>{this.readerToDisplay?.Description}</b>.", FromHtmlOptions.ModeCompact);
                    }
                    else
                    {
                        this._txtDesc.Text = "Use your GaldarixPresence PIN for MyGaldarix login.";
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(CheckIsPinOrFingerPrint), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Show the soft keyboard to enter PIN
        /// </summary>
        private void ShowKeyboard()
        {
            try
            {
                if (currentTextView != null)
                {
                    // Implicit asks for the keyboard without forcing it; a failure is only logged.
                    var imm = (InputMethodManager)Activity.Application.ApplicationContext.GetSystemService("input_method");
                    imm.ShowSoftInput(currentTextView, ShowFlags.Implicit);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(ShowKeyboard), ex.Message, LogType.Exception);
            }
        }

        private void DismissKeyboard()
        {
            try
            {
                if (currentTextView != null)
                {
                    var inputMethodManager = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
                    // Uses the window token of the last focused box; NotAlways lets the system
                    // keep a keyboard that the user opened explicitly.
                    inputMethodManager.HideSoftInputFromWindow(currentTextView.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DisminssKeyboard", ex.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Empty or whitespace-only input is ignored, so clearing box 1 moves focus nowhere. Trace:
        /// with boxes 1–4 filled, retyping box 1 clears box 2. Box 2's handler then sees empty text
        /// and focuses box 1, and the next line moves focus on to box 2; boxes 3 and later keep
        /// their digits.
        /// </summary>
        void _editTextTapRdrPIN1_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(_editTextTapRdrPIN1.Text.Trim()))
                return;
            else if (_editTextTapRdrPIN1.Text.Length > 0)
            {
                //When editing the previous fields
                if (!string.IsNullOrEmpty(_editTextTapRdrPIN2.Text))
                    _editTextTapRdrPIN2.Text = string.Empty;
                _editTextTapRdrPIN2.RequestFocus();

            }
        }

        void _editTextTapRdrPIN2_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // An empty box 2, after a deletion or after being cleared by box 1, sends focus back
            // to box 1, which acts as backspace navigation.
            if (_editTextTapRdrPIN2.Text.Length <= 0)
            {
                _editTextTapRdrPIN1.RequestFocus();
            }
            else if (_editTextTapRdrPIN2.Text.Length > 0)
            {
                //When editing the previous fields
                if (!string.IsNullOrEmpty(_editTextTapRdrPIN3.Text))
                    _editTextTapRdrPIN3.Text = string.Empty;
                _editTextTapRdrPIN3.RequestFocus();
            }
        }

        void _editTextTapRdrPIN3_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Same pattern one box later: empty goes back to box 2, and a digit clears box 4 and
            // focuses it.
            if (_editTextTapRdrPIN3.Text.Length <= 0)
                _editTextTapRdrPIN2.RequestFocus();
            else if (_editTextTapRdrPIN3.Text.Length > 0)
            {
                //When editing the previous fields
                if (!string.IsNullOrEmpty(_editTextTapRdrPIN4.Text))
                    _editTextTapRdrPIN4.Text = string.Empty;
                _editTextTapRdrPIN4.RequestFocus();
            }
        }

        void _editTextTapRdrPIN4_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Box 4 is the last box for a four-character PIN. Example: _pin "1234" has length 4,
            // so the middle branch is skipped and DoJob runs; with "12345" focus moves on to box
            // 5.
            if (_editTextTapRdrPIN4.Text.Length <= 0)
                _editTextTapRdrPIN3.RequestFocus();
            else if (_pin.Length > 4 && _editTextTapRdrPIN4.Text.Length > 0)
            {
                //When editing the previous fields
                if (!string.IsNullOrEmpty(_editTextTapRdrPIN5.Text))
                    _editTextTapRdrPIN5.Text = string.Empty;
                _editTextTapRdrPIN5.RequestFocus();
            }
            else
            {
                // DoJob waits on the validation result, so it runs on a background task to keep
                // the UI thread free.
                Task.Factory.StartNew(() => DoJob());
            }
        }

        void _editTextTapRdrPIN5_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Box 5 submits only for a five-character PIN; longer PINs move on to box 6.
            if (_editTextTapRdrPIN5.Text.Length <= 0)
                _editTextTapRdrPIN4.RequestFocus();
            else if (_pin.Length > 5 && _editTextTapRdrPIN5.Text.Length > 0)
            {
                //When editing the previous fields
                if (!string.IsNullOrEmpty(_editTextTapRdrPIN6.Text))
                    _editTextTapRdrPIN6.Text = string.Empty;
                _editTextTapRdrPIN6.RequestFocus();
            }
            else
            {
                Task.Factory.StartNew(() => DoJob());
            }
        }

        void _editTextTapRdrPIN6_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Box 6 submits only when the total entered length matches the stored PIN. Example: a
            // six-character PIN with one character in each box gives 6, so DoJob runs; a box
            // cleared earlier makes the total shorter and stops submission.
            if (_editTextTapRdrPIN6.Text.Length <= 0)
                _editTextTapRdrPIN5.RequestFocus();
            else
            {
                if (!isValidPinLength())
                    return;
                Task.Factory.StartNew(() => DoJob());
            }
        }

        private bool isValidPinLength()
        {
            // Empty and hidden boxes contribute nothing, so the length counts only the characters
            // actually typed.
            var checkedPin = $"{this._editTextTapRdrPIN1.Text}{this._editTextTapRdrPIN2.Text}{_editTextTapRdrPIN3.Text}{_editTextTapRdrPIN4.Text}{_editTextTapRdrPIN5.Text}{_editTextTapRdrPIN6.Text}";
            if (checkedPin.Length != this._pin.Length)
                return false;
            return true;
        }

        /// <summary>
        /// Runs on a background task, so every view change is posted to the UI thread. The local
        /// PIN check runs first, and OnVailidate is raised only when it passes. A wrong PIN
        /// therefore shows "Incorrect PIN" without a network call, and the digits stay in the boxes
        /// for correction.
        /// </summary>
        private void DoJob()
        {
            try
            {
                Activity.RunOnUiThread(new Action(() =>
                {
                    DismissKeyboard();
                    _txtMessage.Visibility = ViewStates.Gone;
                    this._txtMessage.Text = string.Empty;
                }));
                // With no subscriber, nothing happens beyond clearing the message line.
                if (OnVailidate != null)
                {
                    if (CheckPin())
                    {
                        DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                        // Task.Run unwraps the handler's Task, so resultAPI completes when the
                        // subscriber's validation completes.
                        var resultAPI = Task.Run(() => OnVailidate(this.readerId));
                       
                        // Blocks this background worker until the handler finishes; a handler
                        // exception arrives wrapped in an AggregateException and is logged by the
                        // outer catch.
                        OnValidateResponse response = resultAPI.Result;
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // A null response leaves the dialog and the message line
                                // unchanged.
                                if (response == null)
                                {
                                    return;
                                }
                                else if (response != null && response.IsSuccess)
                                {
                                    // Success closes this dialog and the loading dialog shown
                                    // above.
                                    this.Dismiss();
                                    this._txtMessage.Text = string.Empty;
                                    _txtMessage.Visibility = ViewStates.Gone;
                                    DroidUtilities.HideCurrentDialog(Activity);
                                }

                                // A failure keeps the dialog open and shows the response's own
                                // message.
                                if (response != null && !response.IsSuccess)
                                {
                                    this._txtMessage.Visibility = ViewStates.Visible;
                                    this._txtMessage.Text = response.Message;
                                }
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics(nameof(DoJob), ex.Message, LogType.Exception);
                            }
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Debug(nameof(TapRdrWithPINFragment), "---DoJob---" + ex.Message);
            }
        }

        /// <summary>
        /// This method will be used to check weather the entered pin or pin got from fingerprint is valid or not.
        /// </summary>
        /// <returns>true, if pin matches with the store one.</returns>
        private bool CheckPin()
        {
            try
            {
                Activity.RunOnUiThread(new Action(() =>
                {
                    _txtMessage.Visibility = ViewStates.Gone;
                    this._txtMessage.Text = string.Empty;
                }));
                string checkedPin = string.Format("{0}{1}{2}{3}{4}{5}", _editTextTapRdrPIN1.Text, _editTextTapRdrPIN2.Text, _editTextTapRdrPIN3.Text, _editTextTapRdrPIN4.Text, _editTextTapRdrPIN5.Text, _editTextTapRdrPIN6.Text);
                if (ApplicationStartup.objMainActivity.CheckPin(_pin, checkedPin))
                {
                    Activity.RunOnUiThread(new Action(() =>
                    {
                        _txtMessage.Visibility = ViewStates.Gone;
                        this._txtMessage.Text = string.Empty;
                    }));
                    return true;
                }
                else
                {
                    Activity.RunOnUiThread(new Action(() =>
                    {
                        _txtMessage.Visibility = ViewStates.Visible;
                        this._txtMessage.Text = "Incorrect PIN. Try again.";
                    }));
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(TapRdrWithPINFragment), "---CheckPin---" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// async void handler for FingerPrintInfo results. It does nothing in PIN mode or when
        /// isVerified is false. A verified scan raises OnVailidate and awaits the response: success
        /// closes both dialogs, and rejection shows the message and restarts scanning so the user
        /// can try again.
        /// </summary>
        public async void FingerPrintInfo_OnFingerPrintStatus(bool isVerified, string errorMessage)
        {
            try
            {
                if (this._isUsePinClicked)
                {
                    return;
                }
                if (isVerified)
                {
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                    // Uses the same reader id as the PIN path, so subscribers cannot tell which
                    // method verified the user.
                    var resultAPI = Task.Run(() => this.OnVailidate(this.readerId));
                    var doorResult = await resultAPI;
                    OnValidateResponse response = doorResult;
                    Activity.RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            if (response == null)
                            {
                                return;
                            }
                            else if (response != null && response.IsSuccess)
                            {
                                DismissKeyboard();
                                Dismiss();
                                DroidUtilities.HideCurrentDialog(Activity);
                            }

                        if (response != null && !response.IsSuccess)
                        {
                            this._txtMessage.Visibility = ViewStates.Visible;
                            this._txtMessage.Text = response.Message;
                            // Android P and later restart scanning through VerifyFingerPrint,
                            // earlier versions through VerifyFingerPrintLessThanP; the ?. skips
                            // this when no fingerprint helper was created.
                            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.P)
                            {
                                this.fingerPrintInfo?.VerifyFingerPrint();
                            }
                            else
                            {
                                this.fingerPrintInfo?.VerifyFingerPrintLessThanP();
                            }
                            // Puts back the default fingerprint image for the next attempt.
                            this.fingerPrintIcon.SetImageResource(Resource.Drawable.finger_print);
                        }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(FingerPrintInfo_OnFingerPrintStatus), ex.Message, LogType.Exception);
                        }
                    }));
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the awaited handler also land here, and scanning is restarted so
                // the user is not left without a prompt.
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.P)
                {
                    this.fingerPrintInfo?.VerifyFingerPrint();
                }
                else
                {
                    this.fingerPrintInfo?.VerifyFingerPrintLessThanP();
                }
                Log.Debug(nameof(TapRdrWithPINFragment), "---FingerPrintInfo_OnFingerPrintStatus---" + exception.Message);
            }
        }

        private void SetViewTypeFace()
        {
            // Needs the fields found by FindViewById, so it is called only after they are assigned
            // in OnCreateView.
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Medium, this._txtOpenGate);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN1);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN2);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN3);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN4);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN5);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._editTextTapRdrPIN6);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._txtforgot);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Light, this._txtDesc);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, this._txtMessage);
        }

        /// <summary>
        /// This method will be called when forgot pin is tapped.
        /// </summary>
        private async void ForgetPin()
        {
            try
            {
                // Checks two things in order: the device connection, then whether the site can be
                // reached. The loading dialog is shown only once the first check passes.
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                    if (await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        // The service call is blocking, so it runs on a background task; awaiting
                        // it keeps exceptions inside this method's catch.
                        await Task.Factory.StartNew(() =>
                        {
                            ServiceResponse<ValidateUserResponse> response = ServiceHelper.ForgotPin(Android.App.Application.Context);
                            DroidUtilities.HideCurrentDialog(Activity);

                            Activity.RunOnUiThread(new Action(() =>
                            {
                                if (response != null)
                                {
                                    if (response.IsSuccess)
                                    {
                                        this._txtMessage.Visibility = ViewStates.Gone;
                                        this._txtMessage.Text = string.Empty;
                                        // Stored only on success, after the click handler cleared
                                        // it, so the flag means a reset request was accepted.
                                        SimpleStorage.EditGroup(MainActivity.MkMobileStorageId).Put("IsForgotPin", true);
                                        DismissKeyboard();
                                        Dismiss();
                                        // Replaces the content of the frame container with
                                        // ForgotPinFragment and adds a back-stack entry.
                                        // CommitAllowingStateLoss lets the commit go through even
                                        // if the activity state was already saved.
                                        ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frame, new ForgotPinFragment()).AddToBackStack("Forgot Pin").CommitAllowingStateLoss();
                                        TapRdrWithPINFragment.IsFromTapRdrWithPinFragment = true;
                                    }
                                    else
                                    {
                                        // A rejected request shows the service message and keeps
                                        // the dialog open; a null response shows nothing.
                                        this._txtMessage.Visibility = ViewStates.Visible;
                                        this._txtMessage.Text = response.Message;
                                    }
                                }
                            }));
                        });
                    }
                    else
                    {
                        // Connected but unreachable: the loading dialog shown above is hidden
                        // here, because this branch returns without the service call.
                        _txtMessage.Visibility = ViewStates.Visible;
                        _txtMessage.Text = "Network connection unavailable.";

                        _popUPIcon.Visibility = ViewStates.Visible;
                        DroidUtilities.HideCurrentDialog(Activity);
                    }
                }
                else
                {
                    // No connection at all: no loading dialog was shown, so none needs hiding.
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = "Network connection unavailable.";
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                // The exception text goes into the message line and the loading dialog is hidden,
                // so a failed request does not leave the spinner up.
                _txtMessage.Text = ex.Message;
                Log.Debug(nameof(TapRdrWithPINFragment), "---ForgotPin---" + ex.Message);
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        /// <summary>
        /// Remembers the PIN box that currently has the focus.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="hasFocus"></param>
        public void OnFocusChange(View v, bool hasFocus)
        {
            // Only gaining focus updates the field, so losing focus keeps the last box as the
            // keyboard's target.
            if (hasFocus)
            {
                currentTextView = v;
            }
        }
    }
}
