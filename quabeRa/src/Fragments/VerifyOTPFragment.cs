/*
 * Runs the screen where the user enters a one-time code sent to a phone number, either to verify
 * the stored number or to confirm a new one chosen on the update screen. VerifyNumber asks the
 * service to send a code. UpdatePhoneNumber sends the typed code back and, on success, saves the
 * number as verified and moves to the success fragment. Three wrong codes start a four-minute
 * lockout: the time is saved under FailedRegisterTime, a Timer drives Failure to count down and
 * unlock, and OnResume restores the lockout from storage. Service calls run in background tasks
 * and update the views through SetMessage or RunOnUiThread.
 */
using System;
using System.Threading;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using PerpetualEngine.Storage;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using static Android.Widget.LinearLayout;
using Android.Text;
using quabeRa.Helper;
using System.Threading.Tasks;
using Android.Util;
using AndroidX.Core.Content;
using Android.Provider;
using Android.Graphics;
using quabeRa.Model;
using Android.Content;

namespace quabeRa.Fragments
{
    /// <summary>
    /// State is held per instance, except failedTimeValue, which is static and so shared by every
    /// instance of this fragment.
    /// </summary>
    public class VerifyOTPFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// DateTime.MinValue means no lockout; otherwise it is the moment of the third wrong code,
        /// and the lockout lasts until four minutes after it. ToggleButtonEnable, OnResume and
        /// Failure all compare against this value.
        /// </summary>
        DateTime _failedTime = DateTime.MinValue;
        private EditText _editTxtEnterOtp;
        private Button _btnContinue;
        private LinearLayout _layoutContinue;
        private LinearLayout _layoutCancel;
        private TextView _txtMessage;
        /// <summary>
        /// Minutes figure shown in the lockout message. Failure lowers it before each display, so
        /// the first tick shows 4, and sets it back to 5 on unlock.
        /// </summary>
        private static int failedTimeValue = 5;
        private ImageView _popUPIcon;
        private TextView _txtResendPin;
        private TextView txtCancelVerification;
        /// <summary>
        /// Drives Failure during a lockout. It is null when no countdown runs, so the ?? checks in
        /// OnResume and UpdatePhoneNumber reuse a timer that is already running.
        /// </summary>
        private Timer _failedAttemptTimer;
        private RelativeLayout _rLayoutStatusUpdate;
        private RelativeLayout _rLayoutStatusVerify;
        private DateTime PinGeneratedTime;
        private TextView _txtLeftStatus;
        private TextView _txtCenterStatus;
        private TextView _txtRightStatus;
        private TextView _txtNotReceiveOtp;
        private TextView _txtUpdatePhoneMsg;
        private TextView _txtRightStatusVerify;
        private TextView _txtleftStatusVerify;
        private TextView _textCode;
        private RelativeLayout _parentLayout;
        private EditText _editTxtNewNo;
        /// <summary>
        /// Wrong codes since the last unlock. Reaching 3 starts the lockout, and Failure resets it
        /// to 0.
        /// </summary>
        private int _failedVerifiedCount;
        /// <summary>
        /// Read from MobileVerified in OnCreateView. Together with FromUpdatePhoneScreen, it
        /// decides whether the number comes from storage or from UpdatePhoneFragment.
        /// </summary>
        private bool IsVerified;
        /// <summary>
        /// Sent as ResendOtpFlag. Only the resend link sets it and nothing in this class clears it,
        /// so it stays true for every later send request of this instance.
        /// </summary>
        private bool resendFlag;
        private string popUpMsg;
        /// <summary>
        /// Plural and singular words put into the remaining-attempts message.
        /// </summary>
        private const string aTempts = "attempts";
        private const string aTempt = "attempt";
        /// <summary>
        /// Matched as a substring of the service reply to count a wrong code.
        /// </summary>
        private const string invalidOTP = "Invalid OTP";
        private const string updateNumber = "Update Number";
        private const string verifyNumber = "Verify Number";
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_verify_otp_status, container, false);
            UpdatePhoneActivity.SetToolbarIcon((int)NavigationType.CrossIcon);
            SimpleStorage.SetContext(Activity);
            // IsVerified is read only here, so a later change to MobileVerified is not seen until
            // the view is created again.
            var mobileStorageGroup = SimpleStorage.EditGroup("MkMobileStorage");
            IsVerified = mobileStorageGroup.Get<bool>("MobileVerified", false);
            MainActivity.SetLightBg(true);
            // Screen height in dp, used to scale text. A 1920 px screen at density 3 gives 640 dp,
            // and 0.0205 × 640 = 13.12, so the message text gets size 13.
            int screenHeightDp = (int)((Resources.DisplayMetrics.HeightPixels) / Resources.DisplayMetrics.Density);
            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.parentRLayout);
            _parentLayout.SetBackgroundResource(Resource.Color.OtpScreenBackground);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.message);
            _popUPIcon = view.FindViewById<ImageView>(Resource.Id.img_info_lock);
            _editTxtEnterOtp = view.FindViewById<EditText>(Resource.Id.editTxtEnterOtp);
            _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.OTPBackground);
            _txtResendPin=view.FindViewById<TextView>(Resource.Id.txtResendPin);
            _editTxtNewNo = view.FindViewById<EditText>(Resource.Id.edittxtEnterNewNo);
            txtCancelVerification=view.FindViewById<TextView>(Resource.Id.txt_cancel_verification);
            _txtLeftStatus = view.FindViewById<TextView>(Resource.Id.text_left_status);
            _txtCenterStatus=view.FindViewById<TextView>(Resource.Id.text_center_status);
            _txtRightStatus=view.FindViewById<TextView>(Resource.Id.text_right_status);
            _textCode=view.FindViewById<TextView>(Resource.Id.text_number);
            _textCode.SetTextColor(Android.Graphics.Color.Black);
            _txtUpdatePhoneMsg=view.FindViewById<TextView>(Resource.Id.txtUpdatePhoneMsg);
            _txtUpdatePhoneMsg.TextSize = (int)(0.0205 * screenHeightDp);
            _txtNotReceiveOtp=view.FindViewById<TextView>(Resource.Id.txtNotReceiveOtp);
            _txtRightStatusVerify=view.FindViewById<TextView>(Resource.Id.text_right_status_verify);
            _txtleftStatusVerify=view.FindViewById<TextView>(Resource.Id.text_left_status_verify);
            _layoutCancel=view.FindViewById<LinearLayout>(Resource.Id.layout_cancel);
            _layoutContinue=view.FindViewById<LinearLayout>(Resource.Id.layout_continue);
            _btnContinue= view.FindViewById<Button>(Resource.Id.btn_continue);
            _rLayoutStatusUpdate=view.FindViewById<RelativeLayout>(Resource.Id.update_phone_layout);
            _rLayoutStatusVerify=view.FindViewById<RelativeLayout>(Resource.Id.verify_phone_layout);
            // The title and the status panel follow the entry path. The update path shows the
            // update panel and "Update Number"; the verify path shows the verify panel and "Verify
            // Number". Invisible keeps the hidden panel's space in the layout.
            if (UpdatePhoneFragment.FromUpdatePhoneScreen)
            {
                // OnCreateView runs on the UI thread, so this runs at once. If the host is not an
                // UpdatePhoneActivity, the as cast yields null, and the resulting exception is
                // logged instead of crashing.
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        (this.Activity as UpdatePhoneActivity)._textview.Text = updateNumber;
                        _rLayoutStatusUpdate.Visibility = ViewStates.Visible;
                        _rLayoutStatusVerify.Visibility = ViewStates.Invisible;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("OnCreateView", ex.Message, LogType.Exception);
                    }
                });
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        (this.Activity as UpdatePhoneActivity)._textview.Text = verifyNumber;
                        _rLayoutStatusUpdate.Visibility = ViewStates.Invisible;
                        _rLayoutStatusVerify.Visibility = ViewStates.Visible;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("OnCreateView", ex.Message, LogType.Exception);
                    }
                });
            }
            // Both calls use the views found above, so they must come after the lookups.
            SetViewTypeFace();
            Initialize();
            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            // Lockout state is read back from storage rather than trusted from _failedTime alone,
            // so it holds when the fragment is created anew.
            SimpleStorage.SetContext(Android.App.Application.Context);
            var mobileStorageGroup = SimpleStorage.EditGroup("MkMobileStorage");
            _failedTime = mobileStorageGroup.Get<DateTime>("FailedRegisterTime", DateTime.MinValue);
            if (_failedTime != DateTime.MinValue)
            {
                // The lockout is already over, so a fresh code is requested and the controls are
                // re-enabled. The new timer ticks at once, and Failure, finding the four minutes
                // passed, resets the counters and disposes the timer.
                if (DateTime.Now > _failedTime.AddMinutes(4))
                {
                    VerifyNumber();
                    Activity.RunOnUiThread(() => {
                        try
                        {
                            _btnContinue.Enabled = true;
                            _btnContinue.Clickable = true;
                            _btnContinue.SetBackgroundResource(Resource.Drawable.submit);
                            _txtResendPin.Enabled = true;
                            _txtResendPin.Clickable = true;
                            _txtMessage.Text = string.Empty;
                            _popUPIcon.Visibility = ViewStates.Gone;
                            _failedAttemptTimer = new Timer(
                        Failure, null, 0, 60000);
                        }
                        catch(Exception ex)
                        {
                            DroidUtilities.LogAnalytics("OnResume", ex.Message, LogType.Exception);
                        }
                    });
                }
                else
                {
                    // Still inside the four minutes, so the red lockout look and the disabled
                    // Continue and resend controls are restored.
                    Activity.RunOnUiThread(() => {
                        try
                        {
                            _txtMessage.Text = GetString(Resource.String.string_too_many_requests_message);
                            _txtMessage.SetTextColor(Android.Graphics.Color.Red);
                            _textCode.SetTextColor(Android.Graphics.Color.Red);
                            _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_red);
                            _btnContinue.Enabled = false;
                            _btnContinue.Clickable = false;
                            _btnContinue.SetBackgroundResource(Resource.Drawable.disabled);
                            _txtResendPin.Enabled = false;
                            _txtResendPin.Clickable = false;
                            // The minute countdown unlocks the controls once the four minutes
                            // have passed, as after the third wrong code.
                            _failedAttemptTimer = _failedAttemptTimer ?? new Timer(Failure, null, 0, 60000);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("OnResume", ex.Message, LogType.Exception);
                        }
                    });
                }
            }
            else
            {
                // No lockout is recorded. On the verify path every resume asks the service for a
                // code; on the update path no code is requested from here.
                if (!UpdatePhoneFragment.FromUpdatePhoneScreen)
                {
                    VerifyNumber();
                }
            }
        }

        /// <summary>
        /// Sets the button state for whatever text is already in the field, then attaches the
        /// handlers.
        /// </summary>
        private void Initialize()
        {
            ToggleButtonEnable(_editTxtEnterOtp.Text);
            _editTxtEnterOtp.TextChanged += _editTxtEnterOtp_TextChanged;
            _editTxtEnterOtp.FocusChange += _editTxtEnterOtp_FocusChange;
            // HasOnClickListeners keeps a second Click handler from being added if Initialize runs
            // again on the same views.
            if (!_btnContinue.HasOnClickListeners)
            {
                _btnContinue.Click += (sender, e) => {
                    PinGeneratedTime = DateTime.Now;
                    // This call is not awaited, so the check below runs as soon as
                    // UpdatePhoneNumber reaches its first await or returns. When offline, the
                    // connection message is already set by then, because RunOnUiThread runs at
                    // once on the UI thread, so the icon stays visible.
                    UpdatePhoneNumber();
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() && _txtMessage.Text.Contains(GetString(Resource.String.connection_error_message)))
                    {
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
                _txtResendPin.Click += (sender, e) => {
                    resendFlag = true;
                    VerifyNumber();
                };
            }
            if (!txtCancelVerification.HasOnClickListeners)
            {
                txtCancelVerification.Click += (sender, e) => {
                    // Returns to MainActivity with IsEditProfile set. ClearTask together with
                    // NewTask empties the task first, so Back cannot lead to this screen again.
                    Intent intent = new Intent(this.Activity, typeof(MainActivity));
                    intent.PutExtra("IsEditProfile", true);
                    intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    this.Activity.StartActivity(intent);
                    this.Activity.Finish();
                };
             }
            if (!_popUPIcon.HasOnClickListeners)
            {
                _popUPIcon.Click += (sender, e) =>
                {
                    // Shows the popup text, with the current enterprise's app text as the title.
                    popUpMsg = GetString(Resource.String.phone_number_popup_message);
                    DroidUtilities.ShowAlertBox(this.Activity, EnterpriseHelper.GetTextForCurrentEnterprise(this.Activity,Resource.String.app_text), popUpMsg);

                };
            }
        }
        /// <summary>
        /// Sends the typed code, with the country and the carrier, for checking and acts on the
        /// reply. The network checks run on the calling thread and the request runs in a background
        /// task. An exception thrown in that task surfaces at the await and is logged by the outer
        /// catch.
        /// </summary>
        private async Task UpdatePhoneNumber()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.connection_error_message), true);
                    return;
                }
                // The loading dialog is hidden on the unreachable path, and right after the
                // service call returns, before the reply is handled.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.connection_error_message), true);
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }

                await Task.Factory.StartNew(() =>
                {
                    SimpleStorage.SetContext(Activity);
                    // The country id falls back to 2 when none is stored.
                    var countryId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("CountryId", 2);
                    // The verify path (not yet verified and not from the update screen) uses the
                    // stored number; otherwise the number entered on the update screen is used.
                    var mobileNumber = !IsVerified && !UpdatePhoneFragment.FromUpdatePhoneScreen
                                        ? SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber", string.Empty)
                                        : UpdatePhoneFragment.MobileNumber;
                    var request = new VerifyOTPRequest
                    {
                        CountryId = countryId,
                        MobileCarrier = DroidUtilities.GetMobileCarrierName(Android.App.Application.Context),
                        MobileNumber = mobileNumber,
                        Pin = _editTxtEnterOtp.Text
                    };

                    // The reply comes back directly rather than as a task, so this blocks the
                    // background thread, not the UI.
                    var response = Helper.ServiceHelper.VerifyOTP(Android.App.Application.Context, request);

                    DroidUtilities.HideCurrentDialog(Activity);
                    // A null reply ends here with no message; the dialog is already hidden.
                    if (response == null)
                    {
                        return;
                    }
                    else
                    {
                        // Suspended or deactivated accounts get the server text or a fixed text.
                        // IsSuccess is still checked afterwards.
                        if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            SetMessage(!string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.", false);
                        }
                        // On success, the number, the verified flag and the dial code are saved
                        // before the switch, so later screens and the next OnCreateView see the
                        // new values.
                        if (response.IsSuccess)
                        {

                            SimpleStorage.SetContext(this.Activity);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("MobileNumber".Replace("-", ""), mobileNumber);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("MobileVerified", true);
                            // The dial code is taken from where the number came from, so the verify path
                            // keeps the stored one.
                            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", !IsVerified && !UpdatePhoneFragment.FromUpdatePhoneScreen ? SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CountryDialCode", string.Empty) : UpdatePhoneFragment.CountryDialCode);

                            // CommitAllowingStateLoss lets the switch go through even if the
                            // activity has already saved its state, which can happen while the
                            // network call runs.
                            this.ParentFragmentManager.BeginTransaction().Replace(Resource.Id.main_fragment_container, new UpdatePhoneSuccessFragment())
                                .AddToBackStack("VerifySuccess").CommitAllowingStateLoss();
                        }
                        else
                        {

                            // Only replies containing "Invalid OTP" count toward the lockout;
                            // expired codes and other errors do not.
                            if (response.Message.Contains(invalidOTP))
                            {
                                Activity.RunOnUiThread(() => {
                                    _txtMessage.SetTextColor(Android.Graphics.Color.Red);
                                    _textCode.SetTextColor(Android.Graphics.Color.Red);
                                    _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_red);
                                });
                                _failedVerifiedCount++;
                                if (_failedVerifiedCount > 0 && _failedVerifiedCount < 3)
                                {
                                    // Attempts left is 3 minus the count. After one wrong code it
                                    // shows 2 with "attempts"; after two, it shows 1 with
                                    // "attempt".
                                    string message = string.Format(GetString(Resource.String.otp_failed_message), (3 - _failedVerifiedCount), _failedVerifiedCount < 2 ? aTempts : aTempt);
                                    SetMessage(message, false);
                                }
                                if (_failedVerifiedCount == 3)
                                {
                                    // _failedTime is set before the UI work, so ToggleButtonEnable
                                    // keeps Continue off if the code is edited during the lockout.
                                    // Nearly the same moment is saved as FailedRegisterTime for
                                    // OnResume.
                                    _failedTime = DateTime.Now;
                                    Activity.RunOnUiThread(() => {
                                        try
                                        {
                                            _btnContinue.Enabled = false;
                                            _btnContinue.Clickable = false;
                                            _btnContinue.SetBackgroundResource(Resource.Drawable.disabled);
                                            _txtResendPin.Enabled = false;
                                            _txtResendPin.Clickable = false;
                                            _txtMessage.Text = GetString(Resource.String.string_too_many_requests_message);
                                            SimpleStorage.SetContext(Android.App.Application.Context);
                                            var mobileStorageGroup = SimpleStorage.EditGroup("MkMobileStorage");
                                            mobileStorageGroup.Put<DateTime>("FailedRegisterTime", DateTime.Now);
                                        }
                                        catch (Exception ex)
                                        {
                                            DroidUtilities.LogAnalytics("UpdatePhoneNumber", ex.Message, LogType.Exception);
                                        }
                                    });
                                    // On the third wrong code, re-times the one-minute countdown
                                    // timer (made here when none runs) to fire at once and then
                                    // every 241 seconds, so Failure sees four minutes passed on its
                                    // second tick.
                                    _failedAttemptTimer = _failedAttemptTimer ?? new Timer(Failure);
                                    _failedAttemptTimer.Change(0, 241000);
                                }

                            }
                            else if (response.Message.Contains("OTP you entered has expired"))
                            {

                                // An expired code gets the red look and the expired message but
                                // does not add to the wrong-code count.
                                Activity.RunOnUiThread(() => {
                                    _txtMessage.SetTextColor(Android.Graphics.Color.Red);
                                    _textCode.SetTextColor(Android.Graphics.Color.Red);
                                    _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_red);
                                });
                                SetMessage(GetString(Resource.String.pin_expired_message), false);
                            }
                            else if (response.Message.Contains("The request did not go through. Please try again."))
                            {
                                // This reply is shown as is. Any other failure text matches none
                                // of these branches, so it leaves the screen as it was.
                                SetMessage("The request did not go through. Please try again.", false);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdatePhoneNumber", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Timer callback, so it runs on a thread-pool thread and changes views only through
        /// RunOnUiThread. Each tick lowers failedTimeValue and puts it in the lockout message; 5
        /// becomes 4 on the first tick. Once four minutes have passed since _failedTime, it
        /// re-enables Continue and resend, clears the message, resets the counters and stops the
        /// timer.
        /// </summary>
        void Failure(object state)
        {
            try
            {
                failedTimeValue--;
                Activity.RunOnUiThread(() => {
                    _txtMessage.SetTextColor(Android.Graphics.Color.Red);
                    _textCode.SetTextColor(Android.Graphics.Color.Red);
                    _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_red);
                    _txtMessage.Text = string.Format(GetString(Resource.String.string_too_many_requests_message), failedTimeValue);
                });
                // The >= comparison lets the 241-second tick set in UpdatePhoneNumber, one second
                // past four minutes, unlock the screen.
                if (DateTime.Now >= _failedTime.AddMinutes(4))
                {
                    Activity.RunOnUiThread(() => {
                        try
                        {
                            _btnContinue.Enabled = true;
                            _btnContinue.Clickable = true;
                            _btnContinue.SetBackgroundResource(Resource.Drawable.submit);
                            _txtResendPin.Enabled = true;
                            _txtResendPin.Clickable = true;
                            _txtMessage.Text = string.Empty;
                            _popUPIcon.Visibility = ViewStates.Gone;
                        }
                        catch(Exception ex)
                        {
                            DroidUtilities.LogAnalytics("Failure", ex.Message, LogType.Exception);
                        }
                    });
              
                    // Restores the starting values, so the next lockout counts from 5 again and
                    // three more wrong codes are allowed before it.
                    failedTimeValue = 5;
                    _failedVerifiedCount = 0;
                    if (_failedAttemptTimer != null)
                    {
                        // Change(-1, -1) stops further ticks before Dispose. Setting the field to
                        // null lets the next lockout create a new timer.
                        _failedAttemptTimer.Change(-1, -1);
                        _failedAttemptTimer.Dispose();
                        _failedAttemptTimer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Failure", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Asks the service to send a code to the chosen number, passing resendFlag along. It runs
        /// from OnResume and from the resend link, and the result is shown through SetMessage.
        /// </summary>
        private async Task VerifyNumber()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.connection_error_message), true);
                    return;
                }

                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.connection_error_message), true);
                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    SimpleStorage.SetContext(Activity);
                    var mobileStorageGroup = SimpleStorage.EditGroup("MkMobileStorage");
                    // Same number rule as UpdatePhoneNumber. The dial code, though, comes from
                    // storage on both paths here.
                    var mobileNumber = !IsVerified && !UpdatePhoneFragment.FromUpdatePhoneScreen
                                        ? mobileStorageGroup.Get<string>("MobileNumber", string.Empty)
                                        : UpdatePhoneFragment.MobileNumber;
                    string dialCode = SimpleStorage.EditGroup("MkMobileStorage").Get<string>
                        ("CountryDialCode", string.Empty);
                    if (string.IsNullOrEmpty(dialCode))
                        dialCode = "+1";
                    
                    var request = new SendOTPRequest
                    {
                        //Send OTP Request
                        DialingCode = dialCode,
                        MobileNumber = mobileNumber,
                        ResendOtpFlag = resendFlag
                    };
                    //Call Send Otp service
                    var response = ServiceHelper.SendOTP(Android.App.Application.Context,request);
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (response == null)
                    {
                        return;
                    }
                    else
                    {
                        // On success, the server's own text is shown without the red look.
                        if (response.IsSuccess)
                        {
                            SetMessage(response.Message, false);
                        }
                        // This exact reply is replaced by a local message and returns before the
                        // red look is applied.
                        if (!response.IsSuccess && response.Message== "Valid OTP already exists. Try again after 15 minutes.")
                        {
                            SetMessage(GetString(Resource.String.otp_failed_message_applicable), false);
                            return;
                        }
                        // Other failures turn the code fields red and show the server text, or a
                        // generic error when that text is empty.
                        if (!response.IsSuccess)
                        {
                            Activity.RunOnUiThread(() => {
                                _txtMessage.SetTextColor(Android.Graphics.Color.Red);
                                _textCode.SetTextColor(Android.Graphics.Color.Red);
                                _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_red);
                            });
                            if (!string.IsNullOrEmpty(response.Message))
                            {
                                SetMessage(response.Message, false);
                            }
                            else
                            {
                                SetMessage(GetString(Resource.String.error_message), false);
                            }
                        }
                    }
                   
                });
            }
            catch(Exception ex)
            {
                // Any exception, including one from the background task, hides the dialog and goes
                // to the debug log only.
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("VerifyOTPFragment", "--VerifyNumber exception--" + ex.Message);
            }
        }
        /// <summary>
        /// Posts to the UI thread, so background tasks can call it. It shows the message and shows
        /// or hides the info icon, whose tap opens the popup text.
        /// </summary>
        private void SetMessage(string message, bool isShowPopUPIcon)
        {
            Activity.RunOnUiThread(() => {
                try {
                    _txtMessage.Text = message;
                    _txtMessage.Visibility = ViewStates.Visible;
                    if (isShowPopUPIcon)
                    {
                        _popUPIcon.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _popUPIcon.Visibility = ViewStates.Gone;
                    }
            } catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetMessage", ex.Message, LogType.Exception);
            }
        });
        }

        /// <summary>
        /// Focus clears the red code label and uses the normal background. Leaving focus sets the
        /// default OTP background, so a red error background is replaced either way.
        /// </summary>
        private void _editTxtEnterOtp_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_editTxtEnterOtp.IsFocused)
            {
                _textCode.SetTextColor(Android.Graphics.Color.Black);
                _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.background_normal);
            }
            else
            {
                _editTxtEnterOtp.SetBackgroundResource(Resource.Drawable.OTPBackground);
            }
            
        }

        private void _editTxtEnterOtp_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every edit, so Continue follows the length of the code typed, subject to the
            // lockout check.
            ToggleButtonEnable(_editTxtEnterOtp.Text);
        }
        /// <summary>
        /// Change continue button enable/disable on editbox text change
        /// </summary>
        /// <param name="otp"></param>
        private void ToggleButtonEnable(string otp)
        {
            // Continue is enabled once four or more characters are entered, and not during the
            // four minutes of a lockout.
            if(otp.Length >= 4 && DateTime.Now >= _failedTime.AddMinutes(4))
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
            _btnContinue.SetBackgroundResource(Resource.Drawable.submit);
        }

        private void DisableContinueButton()
        {
            _btnContinue.Enabled = false;
            _btnContinue.Clickable = false;
            _btnContinue.SetBackgroundResource(Resource.Drawable.disabled);
        }

        /// <summary>
        /// Sizes the Cancel and Continue boxes from the screen's pixels and sets the fonts. On a
        /// 1080 × 1920 px screen, each box is 467 × 118 px with 47 px margins. Cancel has both
        /// margins and Continue only a right one, so the row takes 1075 px.
        /// </summary>
        void SetViewTypeFace()
        {
            int screenHeightDp = (int)((Resources.DisplayMetrics.HeightPixels) / Resources.DisplayMetrics.Density);
            //set layout size
            LayoutParams parmscancel = new LayoutParams((int)(0.4333 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
            parmscancel.LeftMargin = (int)(0.0444 * Resources.DisplayMetrics.WidthPixels);
            parmscancel.RightMargin = (int)(0.0444 * Resources.DisplayMetrics.WidthPixels);
            _layoutCancel.RequestLayout();
            _layoutCancel.LayoutParameters = parmscancel;

            LayoutParams parmscontinue = new LayoutParams((int)(0.4333 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
            parmscontinue.RightMargin = (int)(0.0444 * Resources.DisplayMetrics.WidthPixels);
            _layoutContinue.RequestLayout();
            _layoutContinue.LayoutParameters = parmscontinue;

            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtRightStatusVerify);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtleftStatusVerify);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtResendPin);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtCancelVerification);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnContinue);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtLeftStatus);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtCenterStatus);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtRightStatus);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtUpdatePhoneMsg);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtNotReceiveOtp);

            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _editTxtEnterOtp);
            // Text sizes are in sp, scaled from the dp height. At 640 dp the code field gets 13,
            // and the code label gets 12.29, which truncates to 12.
            _editTxtEnterOtp.TextSize = (int)(0.0205 * screenHeightDp);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _textCode);
            _textCode.TextSize = (int)(0.0192 * screenHeightDp);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _editTxtNewNo);
        }
    }
}
