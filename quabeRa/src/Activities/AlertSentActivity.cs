/*
 * Runs the countdown screen shown after a help alert is raised. A one-second timer counts from 15
 * to 0, and when it ends the user is sent to a cancel or success screen chosen by the stored
 * "IsLockOutBegin" flag. The user can send at once with either send button, which restarts beacon
 * scanning. The user can also cancel by typing an alert PIN of at least four digits, which returns
 * to MainActivity and, when Wi-Fi or cellular transport is present, posts a ReApproved alert in
 * the background. The static members reach the latest instance through activity and read lifecycle
 * flags such as IsAppInBackground, so SendAlertResponse, DismissProgressDialog and
 * ShowActivityOnUi can navigate from worker threads; most other state lives in the
 * "MkMobileStorage" group of SimpleStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.InputMethodServices;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using alraVo.Common;
using PerpetualEngine.Storage;
using DoorAction = alraVo.Common.DoorAction;

namespace quabeRa.Activities
{
    /// <summary>
    /// Locked to portrait and declared as handling orientation changes itself, so a rotation does
    /// not recreate the activity and restart the countdown and its fields.
    /// </summary>
    [Activity(Label = "AlertSentActivity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation, Exported = false)]
    public class AlertSentActivity : BaseActionBarActivity
    {
        /// <summary>
        /// View references are filled in by Initialize on every resume; the timer callback, key
        /// handler and click handlers read them.
        /// </summary>
        TextView _txtAlertSending, _txtAlertTime, _txtSeconds, _OR, _txtErrorPinMessage, _enterPinInfo;
        Button _btnSendNow, _btnSendNowSecondary, _btnSendNowPosition, _btnCall, _btnCallPosition, _btnCancelAlert, _txtDone;
        EditText _edtTxttarget;
        /// <summary>
        /// Countdown timer started in OnCreate. DisposeTimer stops it and nulls it when a send
        /// button is pressed, a correct PIN is entered, the count reaches 0, or the activity is
        /// destroyed.
        /// </summary>
        System.Threading.Timer timer;
        KeyboardView _keyboardView;
        Keyboard _keyBoard;
        private LinearLayout _rLayoutKeypadView;
        RelativeLayout rLayoutDivider, _rLayoutAlert;
        /// <summary>
        /// Most recently created instance. The static methods below use it as their context for
        /// navigation, dialogs and system services, so they act on whichever AlertSentActivity last
        /// ran OnCreate.
        /// </summary>
        public static Activity activity { get; set; }
        /// <summary>
        /// Reset to false in OnCreate; DismissProgressDialog opens AlertSuccessActivity only while
        /// it stays false.
        /// </summary>
        public static bool IsBack { get; set; }
        /// <summary>
        /// True from OnStop until the next Initialize. While it is set, the countdown and the alert
        /// paths skip starting activities, and Initialize does the navigation on return instead.
        /// </summary>
        public static bool IsAppInBackground { get; set; }
        /// <summary>
        /// Set to true by a successful alert response or by DismissProgressDialog; reset in
        /// OnCreate.
        /// </summary>
        public static bool IsSuccess { get; set; } = false;
        /// <summary>
        /// Cleared in every Initialize. When the countdown ends, ShowTime navigates if this is
        /// false or the activity is paused.
        /// </summary>
        public static bool IsAlertCall { get; set; } = false;
        /// <summary>
        /// Refreshed on each resume from SetEmergencyNumber; used both for the call button label
        /// and for the dialer.
        /// </summary>
        string EmergencyNumber;
        /// <summary>
        /// Set in OnPause and cleared in Initialize; lets a paused but not stopped activity still
        /// navigate when the countdown ends.
        /// </summary>
        public static bool IsOnPause { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.fragment_alert_sent);
                // Stored before the timer starts, because ShowTime and the static helpers reach
                // the activity through this field.
                activity = this;
                IsAppInBackground = false;
                // Static flags outlive the activity, so values left by a previous instance are
                // cleared here.
                IsSuccess = false;
                IsBack = false;
                DroidUtilities.GetCardholder(this);
                // Due time 0 and period 1000 ms: the first tick runs at once and shows 15, then
                // one tick follows each second.
                timer = new System.Threading.Timer(ShowTime, null, 0, 1000);
                ApplicationStartup.objAlertSentActivity.SetLockOutBegin(this);
            }
            catch (Java.Lang.Exception ex)
            {
                // Only Java.Lang.Exception is caught and logged here; other exception types leave
                // OnCreate.
                DroidUtilities.LogAnalytics(nameof(AlertSentActivity), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Seconds left in the countdown. ShowTime shows 15 down to 0 and then moves it to -1,
        /// which makes later ticks do nothing. Initialize treats 0 or less as a finished countdown.
        /// </summary>
        private int time = 15;
        /// <summary>
        /// True while the PIN keypad panel is open. It keeps the cancel button from opening the
        /// panel twice and lets the R key close it only once.
        /// </summary>
        private bool IsCancelClick;
        protected override void OnResume()
        {
            base.OnResume();
            // Views, handlers and the keypad are set up on every resume rather than in OnCreate,
            // so a return from background also re-reads the emergency number.
            Initialize();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected override void OnDestroy()
        {
            SimpleStorage.SetContext(Application.Context);
            // Persists an "IsDestroyCall" value of true before teardown.
            SimpleStorage.EditGroup("MkMobileStorage").Put("IsDestroyCall", true);
            Log.Debug(nameof(AlertSentActivity), "--Ondestroy--" + DateTime.Now.ToString());
            // Stops the countdown so no further tick posts UI work to the destroyed activity.
            DisposeTimer();
            base.OnDestroy();
        }

        protected override void OnStop()
        {
            // Marks the app as backgrounded. ShowTime, SendAlert and SendAlertResponse skip
            // starting activities while this is set, and Initialize clears it on return.
            IsAppInBackground = true;
            base.OnStop();
        }

        protected override void OnPause()
        {
            // Read by ShowTime, where a paused activity that has not also stopped still navigates
            // when the countdown ends.
            IsOnPause = true;
          
            base.OnPause();
        }

        /// <summary>
        /// Set the emergency number based in the users building.
        /// </summary>      
        public string SetEmergencyNumber()
        {           
            // Getting the building list from the local storage
            SimpleStorage.SetContext(Application.Context);
            // A missing key yields an empty list, so the method returns "911" when nothing is
            // stored or no building matches.
            var buildingList = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations", new List<BuildingLocations>());

            // Only the first building whose id equals DroidUtilities.BuildingIdForEmergency is
            // used, and its EmergencyNo is returned as stored.
            var building = buildingList.FirstOrDefault(x => x.BuildingId == DroidUtilities.BuildingIdForEmergency);
            if (building != null)
            {
                return building.EmergencyNo;
            }

            return "911";
        }

        void Initialize()
        {
            // Hide existing dialog when app comes into foregorund.
            if (IsAppInBackground)
            {
                // On coming back from OnStop, any open dialog is dismissed. If the countdown
                // reached 0 while backgrounded, ShowTime skipped navigation, so the outcome screen
                // is opened here.
                DroidUtilities.HideCurrentDialog(activity);
                // On going count down is not done and app is in background then any more code will return. So this is the work around for that.
                if (time <= 0)
                {
                    ShowActivityOnUi();
                }
            }

            // Re-read on each resume so the call button shows the current building's number.
            EmergencyNumber = SetEmergencyNumber();

            IsAlertCall = false;

            // Cleared only after the background check above, which needs the previous value.
            IsAppInBackground = false;
            IsOnPause = false;

            _txtAlertSending = FindViewById<TextView>(Resource.Id.txtAlertSending);
            _txtAlertTime = FindViewById<TextView>(Resource.Id.txtAlertTime);
            _txtSeconds = FindViewById<TextView>(Resource.Id.txtSeconds);
            _btnSendNow = FindViewById<Button>(Resource.Id.btnSendNow);
            _btnSendNowSecondary = FindViewById<Button>(Resource.Id.btnSendNowSecondary);
            _edtTxttarget = FindViewById<EditText>(Resource.Id.edtTxttarget);
            _txtErrorPinMessage = FindViewById<TextView>(Resource.Id.txtErrorPinMessage);
            _enterPinInfo = FindViewById<TextView>(Resource.Id.enterPinInfo);
            _txtDone = FindViewById<Button>(Resource.Id.txtDone);
            _rLayoutKeypadView = FindViewById<LinearLayout>(Resource.Id.rLayoutKeypadView);
            _btnCancelAlert = FindViewById<Button>(Resource.Id.btnCancelAlert);
            _btnCall = FindViewById<Button>(Resource.Id.btnCall);
            // With no stored building the label reads "Call 911".
            _btnCall.Text = "Call " + EmergencyNumber;
            _btnSendNowPosition = FindViewById<Button>(Resource.Id.btnSendNowPosition);
            _btnCallPosition = FindViewById<Button>(Resource.Id.btnCallPosition);
            _OR = FindViewById<TextView>(Resource.Id.txtOR);
            var rlyt_alt_action = FindViewById<LinearLayout>(Resource.Id.rlyt_alt_action);
            _rLayoutAlert = FindViewById<RelativeLayout>(Resource.Id.rLayoutAlert);
            rLayoutDivider = FindViewById<RelativeLayout>(Resource.Id.rLayoutDivider);

            EnterpriseHelper.SetBackgroundResource(_rLayoutAlert, Application.Context, EnterpriseHelper.LightBGDict);
            SetViewTypeFace();

            // Makes the PIN field editable and focusable; the cancel handler later focuses it and
            // sets numeric input.
            _edtTxttarget.Clickable = true;
            _edtTxttarget.Focusable = true;
            _edtTxttarget.FocusableInTouchMode = true;
            _edtTxttarget.Enabled = true;
            _edtTxttarget.SetCursorVisible(true);
            // Must run after all FindViewById calls, because the handlers use these fields.
            InitilizeEventHandler();

            //Implementing keyboard logic and decide other view visiblkty
            MyKeyboardListner keyboardListner = new MyKeyboardListner(this);
            // The keypad and its listener are rebuilt on every resume. Each new listener's Key
            // event feeds keyboardListner_Key.
            _keyBoard = new Keyboard(this, Resource.Xml.pad_item);
            _keyboardView = FindViewById<KeyboardView>(Resource.Id.keyboard);
            _keyboardView.Keyboard = _keyBoard;
            keyboardListner.Key += keyboardListner_Key;
            _keyboardView.OnKeyboardActionListener = keyboardListner;
        }

        /// <summary>
        /// Initilize the Event Handler
        /// </summary>
        void InitilizeEventHandler()
        {
            // Initialize, and therefore this method, runs on every OnResume. Each
            // HasOnClickListeners check keeps a button from getting its handler attached a second
            // time.
            if (!_btnSendNow.HasOnClickListeners)
            {
                _btnSendNow.Click += delegate
                {
                    try
                    {
                        // Both send buttons run the same steps. They stop the countdown so it
                        // cannot also navigate, and reset the service's step, screen and low-power
                        // timestamps to now. They then reschedule the scan and door timers and
                        // clear the description flag, so a later DismissProgressDialog resolves a
                        // location again. BeaconScanning starts last.
                        DisposeTimer();
                        // Set the last step detected time to current date and time , When alert send click.
                        DroidBleService.lastStepDetectedAt = DateTime.Now;
                        DroidBleService.ScreenBrightTime = DateTime.Now;
                        DroidBleService.LowPowerModeStartScanTime = DateTime.Now;
                        DroidBleService.SetScanTimer(100, -1);
                        DroidBleService.SetDoorTimer(200, -1);
                        DroidUtilities.GetCardholder(this);
                        SimpleStorage.SetContext(Application.Context);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
                        ApplicationStartup.objAlertSentActivity.BeaconScanning(this);
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        // Failures are logged under the BeaconScanning name, whichever step threw.
                        DroidUtilities.LogAnalytics(nameof(ApplicationStartup.objAlertSentActivity.BeaconScanning), ex.Message, LogType.Exception);
                    }
                };
            }

            if (!_btnSendNowSecondary.HasOnClickListeners)
            {
                _btnSendNowSecondary.Click += delegate
                {
                    try
                    {
                        // Same sequence as the primary send button.
                        DisposeTimer();
                        // Set the last step detected time to current date and time , When alert send click.
                        DroidBleService.lastStepDetectedAt = DateTime.Now;
                        DroidBleService.ScreenBrightTime = DateTime.Now;
                        DroidBleService.LowPowerModeStartScanTime = DateTime.Now;
                        DroidBleService.SetScanTimer(100, -1);
                        DroidBleService.SetDoorTimer(200, -1);
                        DroidUtilities.GetCardholder(this);
                        SimpleStorage.SetContext(Application.Context);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
                        ApplicationStartup.objAlertSentActivity.BeaconScanning(this);
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        DroidUtilities.LogAnalytics(nameof(ApplicationStartup.objAlertSentActivity.BeaconScanning), ex.Message, LogType.Exception);
                    }
                };
            }

            if (!_btnCancelAlert.HasOnClickListeners)
            {
                _btnCancelAlert.Click += delegate
                {
                    // Ignored while the keypad is already open; the R key in keyboardListner_Key
                    // resets IsCancelClick.
                    if (!IsCancelClick)
                    {
                        IsCancelClick = true;
                        rLayoutDivider.Visibility = ViewStates.Gone;
                        _btnCall.Visibility = ViewStates.Gone;
                        int shiftValBtnCall = _btnSendNowPosition.Left;
                        int shiftValSenNow = _btnSendNow.Left;
                        int shiftValBtnCallPos = _btnSendNowPosition.Top;
                        int shiftValSenNowPos = _btnSendNow.Top;

                        // Invisible rather than Gone, so the button keeps its space in the layout
                        // while the keypad opens.
                        _btnCancelAlert.Visibility = ViewStates.Invisible;

                        Handler mHandler = new Handler()
                        {
                        };
                        // The keypad appears 250 ms later. The panel expands with the
                        // soft_expand_to_top animation, the PIN field gets focus and numeric
                        // input, and the system soft keyboard is forced open. The custom
                        // KeyboardView and the send button are then hidden, so the PIN is typed
                        // through the system keyboard.
                        mHandler.PostDelayed(() =>
                        {
                            Animation trans = AnimationUtils.LoadAnimation(this, Resource.Animation.soft_expand_to_top);
                            _rLayoutKeypadView.StartAnimation(trans);
                            _edtTxttarget.RequestFocus();
                            _edtTxttarget.InputType = InputTypes.ClassNumber;
                            InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            inputManager.ShowSoftInput(_edtTxttarget, ShowFlags.Forced);
                            _rLayoutKeypadView.Visibility = ViewStates.Visible;
                            _keyboardView.Visibility = ViewStates.Gone;
                            _btnSendNow.Visibility = ViewStates.Gone;
                        }, 250);

                    }

                };
            }

            if (!_btnCall.HasOnClickListeners)
            {
                _btnCall.Click += delegate
                {
                    try
                    {
                        // Dials the number resolved at the last resume; Java exceptions are only
                        // logged.
                        DroidUtilities.OpenPhoneDialer(this, EmergencyNumber, this);
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        Log.Debug("Error :", ex.Message);
                    }
                };
            }

            if (!_txtDone.HasOnClickListeners)
            {
                _txtDone.Click += delegate
                {
                    try
                    {
                        SimpleStorage.SetContext(Application.Context);
                        // A missing PIN key reads as an empty string, which is passed to CheckPin
                        // as is.
                        var strPin = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AlertPin", string.Empty);
                        var strPassword = _edtTxttarget.Text.Trim();
                        // Checks run in order: empty input, then fewer than 4 characters, then
                        // CheckPin. The first failing check shows its message and keeps the screen
                        // open. For example, "12" shows the minimum-length message without calling
                        // CheckPin.
                        if (strPassword.Length == 0)
                        {
                            _txtErrorPinMessage.Visibility = ViewStates.Visible;
                            _txtErrorPinMessage.Text = GetString(Resource.String.enter_alert_pin);
                            return;
                        }
                        else if (strPassword.Length < 4)
                        {
                            _txtErrorPinMessage.Visibility = ViewStates.Visible;
                            _txtErrorPinMessage.Text = GetString(Resource.String.alert_minmum_length_message_pin);
                            return;
                        }
                        else if (ApplicationStartup.objMainActivity.CheckPin(strPin, strPassword) != true)
                        {
                            _txtErrorPinMessage.Visibility = ViewStates.Visible;
                            _txtErrorPinMessage.Text = GetString(Resource.String.login_incorrect_pin);
                            return;
                        }
                        else
                        {
                            SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
                            Log.Debug(nameof(AlertSentActivity), "--Done Click--" + DateTime.Now.ToString());
                            _txtErrorPinMessage.Visibility = ViewStates.Invisible;
                            // A correct PIN stops the countdown first, so the timer can no longer
                            // open the cancel or success screen. HomeFragment is then told that a
                            // help request alert was sent.
                            DisposeTimer();
                            HomeFragment.doorAction = DoorAction.HelpRequest;
                            HomeFragment.IsAlertSend = true;
                            // The response is sent off the UI thread, and only when the active
                            // network has Wi-Fi or cellular transport; with no capabilities,
                            // nothing is sent. The 2000 ms wait here adds to the 500 ms inside
                            // SendAlertResponse. Because isShow is false, the response never
                            // navigates; MainActivity is opened right away below.
                            Task.Factory.StartNew(() =>
                            {
                                ConnectivityManager currentNetwork = (ConnectivityManager)activity.GetSystemService(Context.ConnectivityService);
                                Network netWork = currentNetwork.ActiveNetwork;
                                NetworkCapabilities nc = currentNetwork.GetNetworkCapabilities(netWork);
                                if(nc != null)
                                {
                                    if (nc.HasTransport(TransportType.Wifi) || nc.HasTransport(TransportType.Cellular))
                                    {
                                        Thread.Sleep(2000);
                                        SendAlertResponse(false, EntryLockoutCode.ReApproved);
                                    }
                                }
                            });
                            DroidUtilities.StartActivity(this, typeof(MainActivity));
                        }
                    }
                    catch(Java.Lang.Exception ex)
                    {
                        Log.Debug(nameof(AlertSentActivity), "-- _txtDone.Click exception--" + ex.Message);
                    }
                };
            }
        }

        private void SetViewTypeFace()
        {
            // Heavy Avenir goes on the countdown, headings and buttons; the regular font goes on
            // the PIN field, the done button and the PIN messages.
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAlertTime);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtSeconds);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAlertSending);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _btnSendNow);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _btnSendNowSecondary);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _btnCall);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _btnCancelAlert);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _OR);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _edtTxttarget);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtDone);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtErrorPinMessage);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _enterPinInfo);
        }

        /// <summary>
        /// Display the time.
        /// </summary>
        /// <param name="state">State.</param>
        void ShowTime(object state)
        {
            // Timer ticks arrive on a pool thread, so every read and write of time and the views
            // is posted to the UI thread.
            RunOnUiThread(() =>
            {
                // The range check turns ticks after 0 into no-ops. At 0 the timer is disposed and
                // time drops to -1, so any tick already queued skips this block.
                if (time <= 15 && time >= 0)
                {
                    _txtAlertTime.Text = time.ToString();
                    // Ticks show 15, 14, and so on down to 0, taking 15 seconds from the first
                    // tick; the tick that shows 0 ends the countdown.
                    if (time == 0)
                    {
                        DisposeTimer();
                        // While backgrounded nothing navigates here. Initialize opens the outcome
                        // screen on return, because time is then 0 or less.
                        if (!IsAppInBackground)
                        {
                            // If app is in background or phone is in lock state then send count will be done action will be done in onpause or onstop or onresume which function will call aautomatically
                            if (!IsAlertCall || IsOnPause == true)
                            {
                                // Opens AlertCancelActivity or AlertSuccessActivity according to
                                // the stored lockout flag.
                                ShowActivityOnUi();
                            }
                        }
                    }
                    time--;
                }
            });
        }

        /// <summary>
        /// Appends text on key`s event
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void keyboardListner_Key(object sender, KeyboardOnKeyEventArgs e)
        {
            // Keys are matched by the text of PrimaryCode. A name containing "Del" removes the
            // last character, and "R" closes the PIN keypad. A name containing "Num" appends
            // whatever is left after "Num" is removed. Any other key is ignored.
            if (e.PrimaryCode.ToString().Contains("Del"))
            {
                // On empty text this leaves an empty string instead of calling Substring with a
                // negative length.
                RunOnUiThread(() => _edtTxttarget.Text = _edtTxttarget.Text.Length >= 1 ? _edtTxttarget.Text.Substring(0, _edtTxttarget.Text.Length - 1) : string.Empty);
            }
            else if (e.PrimaryCode.ToString().Equals("R"))
            {
                RunOnUiThread(() =>
                {
                    // Closes only a keypad opened by the cancel button, and clears IsCancelClick
                    // so that cancel can open it again.
                    if (IsCancelClick)
                    {
                        IsCancelClick = false;
                        Animation trans = AnimationUtils.LoadAnimation(this, Resource.Animation.soft_collapse_to_top);
                        _rLayoutKeypadView.StartAnimation(trans);
                        _rLayoutKeypadView.Visibility = ViewStates.Gone;
                        Handler mHandler = new Handler();
                        // The cancel button is shown again 250 ms later, after the collapse
                        // animation has started.
                        mHandler.PostDelayed(() =>
                        {
                            int shiftValSenNow = _btnSendNow.Left;
                            int shiftValBtnCallPos = _btnSendNowPosition.Left;
                            int shiftValSenNowPos = _btnSendNow.Top;
                            int shiftValBtnCallPosTop = _btnSendNowPosition.Top;
                            int shiftValBtnCall = _btnCall.Right;
                            int shiftValBtnCallPosition = _btnCallPosition.Right;
                            int shiftValBtnCallLeft = _btnCall.Top;
                            int shiftValBtnCallPositionNow = _btnCallPosition.Top;
                            _btnCancelAlert.Visibility = ViewStates.Visible;
                        }, 250);
                    }
                });
            }
            else
            {
                // Appending is allowed while the text has at most 5 characters. With one-character
                // digit names the PIN stops at 6: at length 5, "Num3" makes 6, and further digits
                // are ignored.
                if (_edtTxttarget.Text.Length <= 5)
                {
                    if (e.PrimaryCode.ToString().Contains("Num"))
                    {
                        RunOnUiThread(() => _edtTxttarget.Text += e.PrimaryCode.ToString().
                                          Replace("Num", string.Empty));
                    }
                }
            }
        }

        /// <summary>
        /// Send alert.
        /// </summary>
        public async Task SendAlert()
        {
            // There are three outcomes. If connected and the site is reachable, the alert is sent
            // on a worker task with isShow true and the Enter code. If connected but unreachable,
            // or not connected, nothing is sent; unless HomeFragment.IsAlertOrPresence is set, the
            // dialog is hidden and the outcome screen opens when in the foreground.
            try
            {
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    if (await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        // Send the alert response to server in time of data connected
                        await Task.Factory.StartNew(() =>
                        {
                            // Awaited, so SendAlert completes only after SendAlertResponse
                            // returns, including its 500 ms wait.
                            SendAlertResponse(true, EntryLockoutCode.Enter);
                        });
                    }
                    else
                    {
                        if (!HomeFragment.IsAlertOrPresence)
                        {
                            Log.Debug(nameof(AlertSentActivity), "--SendAlert isReachable IsAlertOrPresence--" + HomeFragment.IsAlertOrPresence.ToString());
                            DroidUtilities.HideCurrentDialog(activity);
                            if (!IsAppInBackground)
                            {
                                ShowActivityOnUi();
                            }
                        }
                    }
                }
                else
                {
                    if (!HomeFragment.IsAlertOrPresence)
                    {
                        Log.Debug(nameof(AlertSentActivity), "--SendAlert connected IsAlertOrPresence--" + HomeFragment.IsAlertOrPresence.ToString());
                        DroidUtilities.HideCurrentDialog(activity);
                        if (!IsAppInBackground)
                        {
                            ShowActivityOnUi();
                        }
                    }
                }
            }
            catch (Java.Lang.Exception ex)
            {
                // The dialog is also hidden on failure, so it does not stay on screen.
                DroidUtilities.HideCurrentDialog(activity);
                Log.Debug(nameof(AlertSentActivity), "--SendAlert exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Dismisses the progress dialog.
        /// </summary>
        public static void DismissProgressDialog(string description)
        {
            try
            {
                // Success is marked before any lookup, so IsSuccess is true even if a later step
                // throws.
                IsSuccess = true;
                SimpleStorage.SetContext(Application.Context);
                // Sorting by RSSIValue descending and taking one leaves at most the strongest
                // stored beacon; the default is an empty list when nothing is stored.
                var beacondetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BeaconDetails>>("BeaconList", new List<BeaconDetails>()).OrderByDescending(x => x.RSSIValue).Take(1).ToList();
                if (beacondetails != null && beacondetails.Count > 0)
                {
                    var beacationDescription = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsBeaconOrReaderDescription", false);
                    Log.Debug(nameof(AlertSentActivity), "--IsBeaconOrReaderDescription-----" + beacationDescription.ToString());
                    // Skipped when SendAlertResponse has already requested the description,
                    // because it sets this flag to true.
                    if (!beacationDescription)
                    {
                        // With isBeacon false, GetBeaconDescription may use the given description
                        // directly when the beacon is weaker than the reader.
                        GetBeaconDescription(activity, description, false, beacondetails[0].Major, beacondetails[0].Minor, beacondetails[0].RSSIValue);
                    }
                }
                else if (!string.IsNullOrEmpty(description))
                {
                    // With no stored beacon, the given text becomes the location directly when it
                    // is not empty.
                    AlertSuccessActivity.Location = description;
                }
                // Cleared so that the next alert resolves its description again.
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
                // Only a BleAccess door action leads from here to the success screen, and only
                // when the user has not gone back and the app is in the foreground.
                if (HomeFragment.doorAction == DoorAction.BleAccess)
                {
                    DroidUtilities.HideCurrentDialog(activity);
                    if (!IsBack && !IsAppInBackground)
                    {
                        DroidUtilities.StartActivity(activity, typeof(AlertSuccessActivity));
                    }
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Log.Debug(nameof(AlertSentActivity), "--DismissProgressDialog exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Disposes the timer.
        /// </summary>
        public void DisposeTimer()
        {
            // After the first call the field is null, so repeated calls from the send buttons, the
            // PIN, the countdown and OnDestroy do nothing.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Builds the alert request and posts it synchronously, so callers run it on worker
        /// threads. isShow decides whether it may open another screen. LockOutCode goes into the
        /// request and decides how IsLockOutBegin is updated.
        /// </summary>
        public static void SendAlertResponse(bool isShow,EntryLockoutCode LockOutCode)
        {
            try
            {
                System.Threading.Thread.Sleep(500);
                Log.Debug(nameof(AlertSentActivity), "--SendAlertResponse--" + DateTime.Now.ToString());
                SimpleStorage.SetContext(Application.Context);
                var sendAlert = new ServiceResponse<SendAlertResponse>();
                var sortedBeacondetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BeaconDetails>>("BeaconList", new List<BeaconDetails>()).OrderByDescending(x => x.RSSIValue).Take(1).ToList();
                ushort major = 0, minor = 0;
                int rssiValue = 0;

                var readerRssi = DroidBleService.RssiValue;
                // Source choice: the stored beacon is used if the reader RSSI is 0, or if the
                // beacon is stronger and the reader's last read was within 4 seconds. Otherwise,
                // and whenever no beacon is stored, the reader's RSSI, Major and Minor are used.
                // For example, a beacon at -60 and a reader at -75 read 2 s ago gives the beacon;
                // the same values with the read 5 s ago give the reader.
                if (sortedBeacondetails != null && sortedBeacondetails.Count > 0)
                {
                    Log.Debug(nameof(AlertSentActivity), "--SendAlertResponse--" + DateTime.Now.ToString() + "----Rssi---(" + sortedBeacondetails[0].RSSIValue.ToString() + "--ReaderRssi-(" + DroidBleService.RssiValue.ToString());
                    if (readerRssi == 0 || (sortedBeacondetails[0].RSSIValue > readerRssi && DroidBleService.LastReadTime.AddSeconds(4) > DateTime.Now))
                    {
                        // Taking Br beacon value if reader response is 0.
                        rssiValue = sortedBeacondetails[0].RSSIValue;
                        major = sortedBeacondetails[0].Major;
                        minor = sortedBeacondetails[0].Minor;
                    }
                    else
                    {
                        rssiValue = readerRssi;
                        major = DroidBleService.Major;
                        minor = DroidBleService.Minor;
                    }
                }
                else
                {
                    rssiValue = readerRssi;
                    major = DroidBleService.Major;
                    minor = DroidBleService.Minor;
                }

                SimpleStorage.SetContext(Application.Context);
                var objExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
                var objCardId = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
                var strVirtualCardNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);
                var strFirstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                var objBuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", string.Empty);
                var objBuildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("DefaultBuildingId", 0);
                var strLastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                var intCardHolderInstId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);
                // The offset is in minutes with the sign flipped: UTC+05:30 gives 330 minutes,
                // which is sent as -330.
                var offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;

                // Each storage read above has a default, so missing values go in as empty strings
                // or 0. DeviceTime is local time in year-month-day, 24-hour format.
                var objSendAlertRequest = new AlertRequest()
                {
                    Major = major,
                    Minor = minor,
                    Rssi = rssiValue,
                    TimezoneOffset = offsetMinutes,
                    EntryLockoutCode = LockOutCode,
                    CardholderDetails = new CardholderDetails()
                    {
                        FirstName = strFirstName,
                        LastName = strLastName,
                        BuildingNumber = objBuildingNumber,
                        BuildingId = objBuildingId,
                        CardholderInstId = intCardHolderInstId
                    },
                    CardDetails = new CardDetails()
                    {
                        VirtualCard = strVirtualCardNumber,
                        ExternalNumber = objExternalNumber,
                        CardID = objCardId
                    },
                    DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                // The request is posted only when major and minor are both nonzero. Otherwise
                // nothing is sent, and only the foreground UI path below runs.
                if (major != 0 && minor != 0)
                {
                    // The stored counter cycles from 0 to 3 through BeaconSequenceNumber and is
                    // cast to short for the request.
                    objSendAlertRequest.SequenceNumber = (short)SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BeaconSequenceNumber", 0);
                    sendAlert = ServiceHelper.SendAlert(Application.Context, objSendAlertRequest);
                    // Set before the lookup so that DismissProgressDialog does not resolve the
                    // description a second time.
                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", true);
                    // Called with isBeacon true, so the reader-versus-beacon shortcut in
                    // GetBeaconDescription is skipped.
                    GetBeaconDescription(activity, string.Empty, true, major, minor, rssiValue);
                    SimpleStorage.SetContext(activity);
                    Log.Debug(nameof(AlertSentActivity), "--Success-----" + DateTime.Now.ToString() + "----" + LockOutCode.ToString() + "-----" + objSendAlertRequest.SequenceNumber.ToString());
                    if (sendAlert == null)
                    {
                        // A null response ends here, leaving the lockout flag and the dialog as
                        // they were.
                        return;
                    }
                    // A suspended or deactivated account gets an alert box on the UI thread, with
                    // the server message when present, and nothing else happens.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(sendAlert))
                    {
                        activity.RunOnUiThread(() => {
                            DroidUtilities.ShowAlertBox(activity, EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.deactivated_title),  !string.IsNullOrEmpty(sendAlert.Message) ? sendAlert.Message : "Your account is no longer active, please contact your authorizer for more information.");
                        });
                        return;
                    }
                    // For EnterPin, the lockout flag always takes the response's IsSuccess. For
                    // other codes it is written only while it is false, so a later failed response
                    // does not clear a true flag.
                    if (LockOutCode == EntryLockoutCode.EnterPin && sendAlert != null)
                    {   // This is to check called alert response after enter pin,pin send alert response will return a new lockcode.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsLockOutBegin", sendAlert.IsSuccess);
                    }
                    else if (sendAlert != null && !SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsLockOutBegin", false))
                    {   //This is to check the lock out time still valid after the any scenario the app request for alert response  and exceed the lockout in the response.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsLockOutBegin", sendAlert.IsSuccess);
                    }
                    DroidUtilities.HideCurrentDialog(activity);
                    // On success, the service records that help was started and when, and the
                    // sequence number advances. The success screen opens only when isShow is true,
                    // the app is in the foreground and HomeFragment.IsAlertOrPresence is false.
                    if (sendAlert != null && sendAlert.IsSuccess)
                    {
                        DroidBleService.IsNeedHelpInitiated = true;
                        DroidBleService.NeedHelpInitiationTime = DateTime.Now;
                        BeaconSequenceNumber();
                        IsSuccess = true;
                        if (isShow && !IsAppInBackground && !HomeFragment.IsAlertOrPresence)
                        {
                            DroidUtilities.StartActivity(activity, typeof(AlertSuccessActivity));
                        }
                    }
                    else
                    {
                        // On failure under the same conditions, ReApproved returns without
                        // navigating. Other codes go to ShowActivityOnUi, which picks the screen
                        // from the stored lockout flag.
                        if (isShow && !IsAppInBackground && !HomeFragment.IsAlertOrPresence)
                        {
                            if (LockOutCode == EntryLockoutCode.ReApproved)
                                return;
                            ShowActivityOnUi();
                        }
                    }
                }
                else
                {
                    // With no usable major and minor, the same conditions apply: the dialog is
                    // hidden, ReApproved returns, and other codes navigate through
                    // ShowActivityOnUi.
                    if (isShow && !IsAppInBackground && !HomeFragment.IsAlertOrPresence)
                    {
                        DroidUtilities.HideCurrentDialog(activity);
                        if (LockOutCode == EntryLockoutCode.ReApproved)
                            return;
                        ShowActivityOnUi();
                    }
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Log.Debug(nameof(AlertSentActivity), "--SendAlertResponse exception--" + ex.Message);
                // On a Java exception, the stored beacon list is replaced with an empty one, so
                // the next send uses the reader values.
                DroidUtilities.HideCurrentDialog(activity);
                SimpleStorage.SetContext(Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconList", new List<BeaconDetails>());
            }
        }

        /// <summary>
        /// Sets AlertSuccessActivity.Location for the given major and minor, checking the cached
        /// AuthorizedBeacons before asking the server. Location keeps its previous value when no
        /// lookup matches and no fallback description applies.
        /// </summary>
        public static void GetBeaconDescription(Context context, string description, bool isBeacon, ushort major, ushort minor, int rssi)
        {
            Log.Debug(nameof(AlertSentActivity), "--GetBeaconDescription--" + DateTime.Now.ToString() + "---isBeacon---" + isBeacon.ToString());
            try
            {
                SimpleStorage.SetContext(Application.Context);
                // For a call with isBeacon false, a beacon RSSI below the reader's RSSI means the
                // reader is stronger. In that case the given description is used and no lookup
                // happens.
                if (!isBeacon)
                {
                    var readerRssi = DroidBleService.RssiValue;
                    if (rssi < readerRssi && !string.IsNullOrEmpty(description))
                    {
                        AlertSuccessActivity.Location = description;
                        return;
                    }
                }

                // Packs the two 16-bit values into one id, with major in the high half and minor
                // in the low. For example, major 2 and minor 5 give 2 << 16 = 131072, plus 5 =
                // 131077.
                uint vObjectId = ((uint)major << 16) | (uint)minor;
                // A zero major or minor skips the lookup entirely.
                if (major != 0 && minor != 0)
                {
                    var beaconDescription = DroidBleService.AuthorizedBeacons;

                    // A cache hit sets the location without any network call.
                    if (beaconDescription.Exists(x => x.VObjectID == (long)vObjectId))
                    {
                        var descriptionLocal = beaconDescription.FirstOrDefault(x => x.VObjectID == (long)vObjectId);
                        AlertSuccessActivity.Location = descriptionLocal.Description;
                        return;
                    }
                    ConnectivityManager currentNetwork = (ConnectivityManager)activity.GetSystemService(Context.ConnectivityService);
                    Network netWork = currentNetwork.ActiveNetwork;
                    NetworkCapabilities nc = currentNetwork.GetNetworkCapabilities(netWork);
                    // The server is asked only with Wi-Fi or cellular transport. Without it, a
                    // call with isBeacon false falls back to the given description.
                    if (nc != null && (nc.HasTransport(TransportType.Wifi) || nc.HasTransport(TransportType.Cellular)))
                    {
                        var objBeaconDescriptionResponse = ServiceHelper.PostBeaconDescription(context, new BeaconDetail
                        {
                            RSSIValue = rssi,
                            Major = major,
                            Minor = minor
                        });

                        // Every returned beacon is appended to the cached list, and the list is
                        // then searched again for this id; with no match, Location keeps its
                        // previous value. The enlarged list is stored in the service and in
                        // storage under "BeaconDescription".
                        if (objBeaconDescriptionResponse != null && objBeaconDescriptionResponse.IsSuccess && objBeaconDescriptionResponse.Data != null && objBeaconDescriptionResponse.Data.Beacons != null && objBeaconDescriptionResponse.Data.Beacons.Count > 0)
                        {
                            foreach (var item in objBeaconDescriptionResponse.Data.Beacons)
                            {
                                beaconDescription.Add(new quabeRa.Helper.BeaconDescription
                                {
                                    Description = item.Description,
                                    VObjectID = item.VObjectID,
                                    HotSpotId = item.HotSpotId
                                });
                            }
                            var matchedDescription = beaconDescription.FirstOrDefault(x => x.VObjectID == (long)vObjectId);
                            AlertSuccessActivity.Location = matchedDescription != null ? matchedDescription.Description : AlertSuccessActivity.Location;
                            DroidBleService.AuthorizedBeacons = beaconDescription;
                            SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconDescription", beaconDescription);

                        }
                    }
                    else if (!isBeacon && !string.IsNullOrEmpty(description))
                    {
                        AlertSuccessActivity.Location = description;
                    }

                }
            }
            catch (Java.Lang.Exception ex)
            {
                // Java exceptions are only logged, so any Location already set stays.
                Android.Util.Log.Debug("GetBeaconDescription ", ex.Message);
            }
        }

        /// <summary>
        /// Represents the activity based in the lock out code.
        /// </summary>
        public static void ShowActivityOnUi()
        {
            SimpleStorage.SetContext(Application.Context);
            // A false stored lockout flag leads to AlertCancelActivity; a flag that was never
            // written reads as false too. A true flag leads to AlertSuccessActivity.
            if (!SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsLockOutBegin", false))
            {
                DroidUtilities.StartActivity(activity, typeof(AlertCancelActivity));
            }
            else
            {
                DroidUtilities.StartActivity(activity, typeof(AlertSuccessActivity));
            }
        }

        /// <summary>
        /// Advances the stored sequence number and wraps after 3, going 0, 1, 2, 3, then 0 again.
        /// It is called after each successful alert response, so the next request carries the next
        /// value.
        /// </summary>
        public static void BeaconSequenceNumber()
        {
            SimpleStorage.SetContext(Application.Context);
            var pre = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BeaconSequenceNumber", 0);
            if (pre == 3)
            {
                SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconSequenceNumber", 0);
            }
            else
            {
                pre++;
                SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconSequenceNumber", pre);
            }
        }
    }
}
