/*
 * Runs the screen where a cardholder enters a temporary PIN to register this device, asks for a
 * new PIN, or cancels back to user validation. Settings and failure state live in the
 * "MkMobileStorage" group of SimpleStorage, which OnCreate binds to the application context before
 * reading from it. OnResume sets up the views and starts a one-minute timer whose callback reads
 * the stored failed-attempt count and time. That callback shows the attempts left, locks the
 * Register button after three wrong PINs, or clears the lock. Network calls run on a background
 * task and post their results back through RunOnUiThread, and RegisterCardholder raises the shared
 * failure count that the timer later reads.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galdarix.Ble.DataContracts;
using Microsoft.AppCenter.Analytics;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Activities
{
    /// <summary>
    /// Locked to portrait; listing Orientation in ConfigurationChanges keeps Android from
    /// recreating the activity on a rotation, so fields such as the timer and counters survive it.
    /// </summary>
    [Activity(Label = "RegisterCardholderActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class RegisterCardholderActivity : BaseActionBarActivity
    {
        private const int TimeInterval = 2000; // # milliseconds, desired time passed between two back presses.
        /// <summary>
        /// Milliseconds since the epoch of the last back press that showed the exit toast; it
        /// starts at 0, so the first press never passes the two-second check.
        /// </summary>
        private long _backPressed;

        /// <summary>
        /// True once an error or status message has been written to _txtMessage; the timer callback
        /// then only keeps that message visible instead of overwriting it with its own text.
        /// </summary>
        private bool _isShowMessage = false;

        #region Private Members

        /// <summary>
        /// Set to 1 by Initialize on the non-other-device path; the timer callback reads it to keep
        /// the message visible for a user whose status is NotAssociated.
        /// </summary>
        private int count;
        private string _emailId;
        /// <summary>
        /// Local copy of the stored "FailedRegisterCount"; storage is the source of truth and is
        /// reread before each use.
        /// </summary>
        private int _failedRegisterCount;
        /// <summary>
        /// When the third wrong PIN was recorded; DateTime.MinValue means no lockout is in
        /// progress.
        /// </summary>
        private DateTime _failedRegisterTime;
        private EditText _edittextTempPin;
        private TextView _txttemporaryPin, _txtCancel, _txtMessage, _txtResendPin, _toolbarTitle;
        private Button _btnRegister;
        private View _horizontalSeperator;
        private ImageView _imgRegister;
        private UserType _userType;
        private UserStatus _userStatus;
        /// <summary>
        /// Runs ValidateRegistrationFailure on a thread-pool thread every minute; it is disposed
        /// and set to null once no lockout remains.
        /// </summary>
        private System.Threading.Timer _failedAttemptTimer;

        #endregion

        #region Event
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.RegisterCardholderLayout);
                // The storage context must be set before any EditGroup call below, or the reads
                // have no backing store.
                SimpleStorage.SetContext(Application.Context);

                var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;
                _toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbartitle);
                _edittextTempPin = FindViewById<EditText>(Resource.Id.edittext_temppin);
                _txttemporaryPin = FindViewById<TextView>(Resource.Id.txttemporarypin);
                _txtMessage = FindViewById<TextView>(Resource.Id.txtMessage);
                _imgRegister = FindViewById<ImageView>(Resource.Id.imgRegister);
                _btnRegister = FindViewById<Button>(Resource.Id.btn_register);
                _txtResendPin = FindViewById<TextView>(Resource.Id.txt_resendpin);
                _horizontalSeperator = FindViewById<View>(Resource.Id.horizontalline);
                _txtCancel = FindViewById<TextView>(Resource.Id.txt_cancel);

                _txtMessage.Visibility = ViewStates.Gone;
                // Each read supplies a default, so a first launch with nothing stored yields a BLE
                // cardholder who is not associated, no email and zero failures.
                _userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType", UserType.BleCardholder);
                _userStatus = SimpleStorage.EditGroup("MkMobileStorage").Get<UserStatus>("UserStatus", UserStatus.NotAssociated);
                var token = SimpleStorage.EditGroup("MkMobileStorage").Get("SecurityToken", string.Empty);
                _emailId = SimpleStorage.EditGroup("MkMobileStorage").Get("EmailId", string.Empty);
                _failedRegisterCount = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("FailedRegisterCount", 0);
                _failedRegisterTime = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("FailedRegisterTime", DateTime.MinValue);
                // Fonts are applied here, after every view field above has been found.
                SetViewTypeFace();
            }
            catch (Exception ex)
            {
                // Failures during setup are only logged, so the activity may stay open with some
                // view fields still null.
                DroidUtilities.LogAnalytics("RegisterCardholderActivity", ex.Message, LogType.Exception);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Initialize must run before the timer starts because it sets _userStatus and count,
            // which the first tick reads.
            Initialize();
            // A due time of 0 makes the first check run at once, so a lockout stored earlier shows
            // as soon as the screen resumes; after that it repeats every 60000 ms.
            _failedAttemptTimer = new System.Threading.Timer(ValidateRegistrationFailure, null, 0, 60000); //1 min
        }

        /// <summary>
        /// Exits only on a second press within TimeInterval: a press 1500 ms after the toast gives
        /// _backPressed + 2000 greater than now and calls base; a press 2500 ms later just shows
        /// the toast again and restarts the window.
        /// </summary>
        public override void OnBackPressed()
        {
            // Check if back was presses less than TimeInterval milliseconds ago
            if (_backPressed + TimeInterval > Java.Lang.JavaSystem.CurrentTimeMillis())
            {
                // Close the Activity and exit the app
                base.OnBackPressed();
                return;
            }
            // Otherwise, ask user if he/she wants to exit and give them a corresponding Toast message
            Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
            // Remember when the back button was pressed for the first time
            _backPressed = Java.Lang.JavaSystem.CurrentTimeMillis();
        }

            #endregion

            #region Methods

            /// <summary>
            /// Initialize the view
            /// </summary>
            private void Initialize()
        {
            // Runs the main activity's app-state check against this screen before the views are
            // configured.
            ApplicationStartup.objMainActivity.ValidateAppState(this);

            // Status is reread on each resume, so a value another screen stored while this one was
            // paused changes the text and flow used here.
            _userStatus = SimpleStorage.EditGroup("MkMobileStorage").Get<UserStatus>("UserStatus", UserStatus.NotAssociated);
            if (_userStatus == UserStatus.AssociatedWithOtherDevice)
            {
                // A device already tied to another phone gets the re-registration wording and a
                // visible Cancel link with its separator line.
                _txttemporaryPin.Text = GetString(Resource.String.deviceregister_select_descripton);
                _horizontalSeperator.Visibility = ViewStates.Visible;
                _txtCancel.Visibility = ViewStates.Visible;
                _toolbarTitle.Text = "New Device Registration";
                _txtMessage.Visibility = ViewStates.Visible;
            }
            else
            {
                _txttemporaryPin.Text = GetString(Resource.String.deviceregister_descripton);
                _horizontalSeperator.Visibility = ViewStates.Gone;
                _txtCancel.Visibility = ViewStates.Gone;
                _toolbarTitle.Text = "Register";
                _txtMessage.Visibility = ViewStates.Visible;
                if (_txtMessage.Visibility == ViewStates.Visible)
                {
                    // The surrounding condition holds right after the message was made visible, so
                    // count is always 1 on this path.
                    this.count = 1;
                }
            }
            // Initialize runs on every resume; checking for an existing listener keeps repeated
            // resumes from stacking Click handlers that would each send a request.
            if (!_btnRegister.HasOnClickListeners)
            {
                _btnRegister.Click += (sender, e) =>
                {
                    // Validation uses the trimmed text, so "123 45 " counts as five characters and
                    // takes the too-short branch.
                    var temporaryPin = _edittextTempPin.Text.Trim();
                    if (temporaryPin.Length == 0)
                    {
                        _edittextTempPin.SetBackgroundResource(Resource.Drawable.deselectarrow_red);
                        _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_red, 0, 0, 0);
                        _txtMessage.Visibility = ViewStates.Visible;
                        _txtMessage.Text = GetString(Resource.String.temporayPin_empty);
                        // Marks the message as user-facing so the next timer tick does not replace
                        // this validation text.
                        _isShowMessage = true;
                        return;
                    }
                    else if (temporaryPin.Length < 6)
                    {
                        _edittextTempPin.SetBackgroundResource(Resource.Drawable.deselectarrow_red);
                        _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_red, 0, 0, 0);
                        _txtMessage.Visibility = ViewStates.Visible;
                        _txtMessage.Text = GetString(Resource.String.deviceregister_tempinpin_error);
                        _isShowMessage = true;
                        return;
                    }
                    _txtMessage.Visibility = ViewStates.Gone;

                    // Re-registering a device associated elsewhere asks for confirmation first;
                    // ShowAlertDialog calls RegisterCardholder only when Yes is tapped.
                    if (_userStatus == UserStatus.AssociatedWithOtherDevice)
                    {
                        ShowAlertDialog();
                    }
                    else
                    {
                        RegisterCardholder();
                    }
                };
            }

            // click on resend pin
            if (!_txtResendPin.HasOnClickListeners)
            {
                _txtResendPin.Click += (sender, e) =>
                {
                    // The resend request runs asynchronously and shows its own loading dialog and
                    // result message.
                    ResendPinCardHolder();
                };
            }

            //click on cancel
            if (!_txtCancel.HasOnClickListeners)
            {
                _txtCancel.Click += (sender, e) =>
                {
                    // Cancelling clears the failure count, the lockout time and the validated flag
                    // in storage, so the validation screen starts fresh and a later return here
                    // shows no lockout.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("FailedRegisterTime", DateTime.MinValue);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", false);
                    RunOnUiThread(() =>
                    {
                        _btnRegister.Enabled = true;
                        _btnRegister.Clickable = true;
                        _btnRegister.SetBackgroundResource(Resource.Drawable.bg_rounded_orange);
                        _txtMessage.Text = string.Empty;
                        // Stopping the timer here keeps a later tick from locking the button again
                        // or rewriting the message after the reset.
                        if (_failedAttemptTimer != null)
                            _failedAttemptTimer.Dispose();
                        _failedAttemptTimer = null;
                        _txtMessage.Visibility = ViewStates.Gone;
                        _edittextTempPin.SetBackgroundResource(Resource.Drawable.bg_rounded_outline_edittext);
                        _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_gold, 0, 0, 0);
                    });
                    // Navigation starts from the handler thread; the posted UI reset runs
                    // separately through RunOnUiThread.
                    DroidUtilities.StartActivity(this, typeof(ValidateUserActivity));
                };
            }

        }

        private void SetViewTypeFace()
        {
            // Each view gets its font through the shared helper; the resend and cancel links use
            // the light weight, the other views the regular one.
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _edittextTempPin);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txttemporaryPin);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtMessage);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Light, _txtResendPin);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _btnRegister);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Light, _txtCancel);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _toolbarTitle);
        }

        /// <summary>
        /// Timer callback that runs on a thread-pool thread, so all view changes are posted through
        /// RunOnUiThread. It takes one of three branches each tick: any positive count other than 3
        /// shows the attempts left, a count of 3 within ten minutes of the stored time keeps the
        /// lockout, and anything else resets the state.
        /// </summary>
        private void ValidateRegistrationFailure(object state)
        {
            RunOnUiThread(() =>
            {
                // Both values are reread so that changes made by RegisterCardholder, Cancel or a
                // resend since the last tick are seen.
                _failedRegisterCount = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("FailedRegisterCount", 0);
                _failedRegisterTime = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("FailedRegisterTime", DateTime.MinValue);

                // With one stored failure the text reports 3 - 1 = 2 attempts left; the timer is
                // left running, so this branch repeats every minute.
                if ((_failedRegisterCount > 0) && (_failedRegisterCount != 3))
                {
                    if (!_isShowMessage)
                    {
                        _txtMessage.Visibility = ViewStates.Visible;
                        // The format string supplies the remaining-attempt number; the red
                        // drawables mark the PIN field as wrong.
                        _txtMessage.Text = string.Format(GetString(Resource.String.deviceregister_tempinpin_error_multi), (3 - _failedRegisterCount));
                        _edittextTempPin.SetBackgroundResource(Resource.Drawable.deselectarrow_red);
                        _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_red, 0, 0, 0);
                    }
                    else
                    {
                        _txtMessage.Visibility = ViewStates.Visible;
                    }
                    return;
                }
                else if (DateTime.Now < _failedRegisterTime.AddMinutes(10) && _failedRegisterCount > 2)
                {
                    if (!_isShowMessage)
                    {
                        // The wait shown is measured to 15 minutes 10 seconds after the failure: a
                        // tick four minutes after it gives a span of 11 min 10 s, shown as "11
                        // minutes".
                        TimeSpan span = (_failedRegisterTime.AddMinutes(15).AddSeconds(10)).Subtract(DateTime.Now);
                        // Both Enabled and Clickable are turned off and the background set to
                        // gray, so the button looks and acts inactive until a later tick or Cancel
                        // turns it back on.
                        _btnRegister.Enabled = false;
                        _btnRegister.Clickable = false;
                        _btnRegister.SetBackgroundResource(Resource.Drawable.bg_rounded_gray);
                        // A span under one whole minute still shows "1 minute", and exactly one
                        // minute also uses the singular.
                        _txtMessage.Text = string.Format("Too many incorrect attempts.Please  wait {0} {1}, then request a new temporary PIN and try again.", (span.Minutes > 0 ? span.Minutes : 1), (span.Minutes > 1 ? "minutes" : "minute"));
                        _txtMessage.Visibility = ViewStates.Visible;
                        _edittextTempPin.SetBackgroundResource(Resource.Drawable.deselectarrow_red);
                        _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_red, 0, 0, 0);
                    }
                    else
                    {
                        _txtMessage.Visibility = ViewStates.Visible;
                    }
                    return;
                }
                else
                {
                    // Reached with no failures or once the ten-minute window is over; clearing
                    // storage here also makes later resumes take this branch at once.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("FailedRegisterTime", DateTime.MinValue);
                    _btnRegister.Enabled = true;
                    _btnRegister.Clickable = true;
                    _btnRegister.SetBackgroundResource(Resource.Drawable.bg_rounded_orange);
                    // With no lockout left the timer is no longer needed, so on a clean start the
                    // first tick disposes it.
                    if (_failedAttemptTimer != null)
                    {
                        _failedAttemptTimer.Dispose();
                        _failedAttemptTimer = null;
                    }
                    if (_isShowMessage)
                    {
                        _txtMessage.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // Without a pending message, a NotAssociated user on the standard path
                        // keeps the message view visible; otherwise the PIN field returns to its
                        // normal gold style.
                        if (count == 1 && _userStatus == UserStatus.NotAssociated)
                            _txtMessage.Visibility = ViewStates.Visible;
                        else
                        {
                            _edittextTempPin.SetBackgroundResource(Resource.Drawable.bg_rounded_outline_edittext);
                            _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_gold, 0, 0, 0);
                        }
                    }
                    return;
                }
            });
        }

        /// <summary>
        /// Registers the device with the entered temporary PIN. It checks connectivity, shows a
        /// loading dialog of up to 10 seconds, confirms the site is reachable, then calls the
        /// service on a background task and handles the reply on the UI thread.
        /// </summary>
        private async Task RegisterCardholder()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // Without a connection no loading dialog has been shown yet; hiding is still
                    // called so any dialog left from an earlier step is closed.
                    SetMessage(GetString(Resource.String.Message_Error_Connection));
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }

                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.Message_Error_Connection));
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }

                // IsRegistered is cleared before the request, so a failed or interrupted call
                // leaves the device marked as not registered.
                SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsRegistered", false);

                await Task.Factory.StartNew(() =>
                {
                    // The stored phone number and dial code are read inside the task and sent with
                    // the stored email and user type.
                    var phoneNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber");
                    var countryCode = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CountryDialCode", string.Empty);

                    RegisterRequest request = new RegisterRequest
                    {
                        EmailId = _emailId,
                        MobileNumber = phoneNumber,
                        CountryCode = countryCode,
                        NewPin = string.Empty,
                        TemporaryPin = _edittextTempPin.Text,
                        UserType = _userType.ToString()
                    };
                    // The service call is synchronous, which is why it runs inside
                    // Task.Factory.StartNew rather than on the UI thread.
                    var response = ServiceHelper.RegisterUser(Application.Context, request);

                    // The loading dialog is hidden from the background thread before the reply is
                    // handled on the UI thread.
                    DroidUtilities.HideCurrentDialog(this);
                    RunOnUiThread(() =>
                    {
                        if (response.IsSuccess)
                        {
                            // A successful registration resets the failure count and sets both
                            // registered flags.
                            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsRegistered", true);
                            SimpleStorage.SetContext(Application.Context);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAlertRegistered", true);
                            // When the non-BLE flag is set, the app goes to MainActivity as a new,
                            // cleared task after the reader list is fetched; otherwise it goes to
                            // the success screen.
                            if (SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNoneBleEnabled"))
                            {
                                try
                                {
                                    Intent taskSuccess = new Intent(this, typeof(MainActivity));
                                    taskSuccess.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                                    // GetReadersWhiteList starts this intent and finishes the
                                    // activity once the reader request ends, whether or not it
                                    // succeeded.
                                    GetReadersWhiteList(taskSuccess);
                                    MainActivity.GetContactDetails();
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics("RegisterCardholder", ex.Message, LogType.Exception);
                                }
                            }
                            else
                            {
                                DroidUtilities.StartActivity(this, typeof(RegisterationSuccessActivity));
                                Finish();
                                return;
                            }

                        }
                        else if (response.Message.Contains("Please enter correct PIN."))
                        {
                            _failedRegisterCount = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("FailedRegisterCount", 0);
                            // The stored count is incremented rather than the field, so failures
                            // add up across restarts: stored 1 becomes 2, leaving 3 - 2 = 1
                            // attempt.
                            _failedRegisterCount = _failedRegisterCount + 1;
                            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", _failedRegisterCount);
                            var attempts = 3 - _failedRegisterCount;

                            // Clearing the flag lets the timer's later ticks rewrite the message
                            // with their own attempt or lockout text.
                            _isShowMessage = false;
                            if (attempts > 0)
                            {
                                _txtMessage.Visibility = ViewStates.Visible;
                                // The wording depends on PIN length, but the earlier click check
                                // has already ruled out fewer than six characters after trimming.
                                if (_edittextTempPin.Text.Length < 6)
                                {
                                    _txtMessage.Text = "Please enter 6-digit temporary PIN.\n You have " + attempts.ToString() + " attempts remaining.";
                                }
                                else
                                {
                                    _txtMessage.Text = string.Format(GetString(Resource.String.deviceregister_tempinpin_error_multi), attempts);
                                }
                                _edittextTempPin.SetBackgroundResource(Resource.Drawable.deselectarrow_red);
                                _edittextTempPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.key24px_red, 0, 0, 0);
                            }
                            // The third failure leaves zero attempts, so no text is set above;
                            // instead the lockout time is stored and a timer starts whose
                            // immediate tick shows the wait and disables the button.
                            if (_failedRegisterCount == 3)
                            {
                                SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("FailedRegisterTime", DateTime.Now);
                                _failedAttemptTimer = new System.Threading.Timer(ValidateRegistrationFailure, null, 0, 60000); //1 min
                                return;
                            }
                        }
                        else
                        {
                            // Any other failure shows the service's own message and marks it as
                            // shown, so timer ticks leave it in place.
                            SetMessage(response.Message);
                            DroidUtilities.HideCurrentDialog(this);
                        }
                        return;
                    });
                });
            }
            catch (Exception ex)
            {
                // An exception anywhere in the flow stores NotAssociated as the user status before
                // the error text is shown.
                SimpleStorage.EditGroup("MkMobileStorage").Put<UserStatus>("UserStatus", UserStatus.NotAssociated);
                SetMessage(ex.Message);
                DroidUtilities.HideCurrentDialog(this);
            }
        }

        /// <summary>
        /// Fetches the authorized reader list and then opens the intent passed in and finishes this
        /// activity. A failed reachability check, a failed service call or an outer exception still
        /// navigate, and only a missing network connection returns without leaving this screen.
        /// </summary>
        private async Task GetReadersWhiteList(Intent intent)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                }
                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(this);
                    // An unreachable site skips the reader request but still moves on to the main
                    // screen.
                    StartActivity(intent);
                    Finish();
                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The reader request's result is not used here; the call runs on a
                        // background task and navigation follows it on the UI thread.
                        ServiceHelper.GetAuthorizedReaders(Application.Context);
                        DroidUtilities.HideCurrentDialog(this);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                StartActivity(intent);
                                Finish();
                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("GetReadersWhiteList",ex.Message, LogType.Exception);
                            }
                            return;
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failed reader request is logged and the flow still navigates, so
                        // registration never stays on this screen because of the reader list.
                        DroidUtilities.LogAnalytics("GetReadersWhiteList", ex.Message, LogType.Exception);
                        DroidUtilities.HideCurrentDialog(this);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                StartActivity(intent);
                                Finish();
                            }
                            catch (Exception ex1)
                            {
                                DroidUtilities.LogAnalytics("GetReadersWhiteList", ex1.Message, LogType.Exception);
                            }
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                try
                {
                    // If even navigation fails in this outer handler, the inner catch only logs it
                    // and the activity stays open.
                    Android.Util.Log.Debug("Error", ex.Message);
                    DroidUtilities.HideCurrentDialog(this);
                    StartActivity(intent);
                    Finish();
                    return;
                }
                catch (Exception ex1)
                {
                    DroidUtilities.LogAnalytics("GetReadersWhiteList", ex1.Message, LogType.Exception);
                    return;
                }
            }
        }

        /// <summary>
        /// Asks the service for a new temporary PIN, using the same connectivity, loading and
        /// reachability checks as registration.
        /// </summary>
        private async Task ResendPinCardHolder()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.Message_Error_Connection));
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }

                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.Message_Error_Connection));
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    // No PIN or email is passed; the service call only receives the application
                    // context.
                    var response = ServiceHelper.GenerateTempPin(Application.Context);

                    DroidUtilities.HideCurrentDialog(this);
                    RunOnUiThread(() =>
                    {
                        if (response.IsSuccess)
                        {
                            // A successful resend resets the stored failure count to zero, so the
                            // next timer tick takes the reset branch and re-enables the button.
                            SetMessage(GetString(Resource.String.Message_TempPin_Sent));
                            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);
                        }
                        else
                        {
                            if ((response != null) && (!response.IsSuccess))
                            {
                                SetMessage(response.Message);
                                DroidUtilities.HideCurrentDialog(this);
                            }
                        }
                        return;
                    });
                });
            }
            catch (Exception ex)
            {
                SetMessage(ex.Message);
                DroidUtilities.HideCurrentDialog(this);
            }
        }

        /// <summary>
        /// Shows a message and sets _isShowMessage, so ValidateRegistrationFailure keeps this text
        /// visible instead of replacing it.
        /// </summary>
        private void SetMessage(string message)
        {
            _txtMessage.Text = message;
            _txtMessage.Visibility = ViewStates.Visible;
            _isShowMessage = true;
        }

        /// <summary>
        /// Show alert dialog if user register again with another device
        /// </summary>
        private void ShowAlertDialog()
        {
            // Reuses the loading layout as a confirmation dialog with its header hidden and Yes
            // and No buttons shown.
            var alertDialogBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.FromContext(this).Inflate(Resource.Layout.LoadingLayout, null);

            alertDialogBuilder.SetView(view);

            var txtHeader = view.FindViewById<TextView>(Resource.Id.txt_header);
            txtHeader.Visibility = ViewStates.Gone;
            var txtMessage = view.FindViewById<TextView>(Resource.Id.txt_positivebuttonmsg);
            var btnYes = view.FindViewById<Button>(Resource.Id.btn_yes);
            var btnNo = view.FindViewById<Button>(Resource.Id.btn_no);

            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, txtHeader);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, txtMessage);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, btnYes);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, btnNo);
            btnYes.Text = "Yes";
            var alertDialog = alertDialogBuilder.Create();
            // Yes closes the dialog, disposes the builder and then starts registration; No only
            // closes the dialog, so the PIN stays entered and nothing is sent.
            btnYes.Click += (a, b) =>
            {
                DroidUtilities.DismissAlertDialog(alertDialog);
                alertDialogBuilder.Dispose();
                RegisterCardholder();
            };
            btnNo.Visibility = ViewStates.Visible;
            btnNo.Text = "No";
            btnNo.Click += (a, b) =>
            {
                DroidUtilities.DismissAlertDialog(alertDialog);
            };
            // The message and the button handlers are set up before Show, so the dialog appears
            // complete.
            txtMessage.Text = GetString(Resource.String.Message_AssociatedWithOtherDevice);
            alertDialog.Show();
        }

        #endregion
    }
}
