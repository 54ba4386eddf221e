/*
 * Verifies a phone number by one-time code. The verify button turns on only when exactly four
 * characters are typed. The code is then sent with the stored mobile number and the carrier name.
 * On success the number from UpdatePhoneFragment is saved and UpdatePhoneSuccessFragment is
 * swapped in; on failure the service message is shown. A resend link asks the service for a new
 * code. Both network actions check connectivity, show a loading dialog and check reachability,
 * then make a blocking service call on a background task that hides the dialog itself.
 */
using System;
using Android.Views;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Widget;
using PerpetualEngine.Storage;
using System.Threading.Tasks;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Enter Otp
    /// </summary>
    public class EnterOtpFragment : Fragment
    {
        #region Local Variables

        EditText _enterOTP;
        Button _btnVerify;
        TextView _txtError;
        TextView _txtResendPin;
        TextView _txtResendOtpMsg;
        TextView textCode;

        #endregion

        #region Override Methods

        /// <summary>
        /// Create View
        /// </summary>
        /// <returns>The create view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_enterotp, container, false);
            MainActivity.Footervisibility(false);
            ((MainActivity)Activity)._textview.Text = "Verify Number";
            MainActivity.SetIconToolbar(3);
            _txtResendPin = view.FindViewById<TextView>(Resource.Id.txtResendPin);
            _txtError = view.FindViewById<TextView>(Resource.Id.txtError);
            _enterOTP = view.FindViewById<EditText>(Resource.Id.enterOTP);
            // The field starts with the unfocused background, matching what _enterOTP_FocusChange
            // sets when focus leaves.
            _enterOTP.SetBackgroundResource(Resource.Drawable.HighlighBgUnfocused);
            _btnVerify = view.FindViewById<Button>(Resource.Id.btnVerify);
            // This uses the same id as _txtResendPin, so the resend result replaces the text of
            // the resend link itself.
            _txtResendOtpMsg = view.FindViewById<TextView>(Resource.Id.txtResendPin);
            textCode = view.FindViewById<TextView>(Resource.Id.textCode);
            // The code field starts enabled and clickable so the received code can be typed.
            _enterOTP.Enabled = true;
            _enterOTP.Clickable = true;
            // Until the first text change, the verify button keeps whatever enabled state the
            // layout gives it.
            _enterOTP.TextChanged += _enterOTP_TextChanged;
            _enterOTP.FocusChange += _enterOTP_FocusChange;

            InitializeEvents();
            return view;
        }

        private void _enterOTP_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // This runs on every edit, deletions included. Only a length of exactly 4 enables the
            // button: "1234" turns it on and green, while "123" or "12345" leave it disabled and
            // grey.
            if (_enterOTP.Text.Length == 4)
            {
                _btnVerify.Enabled = true;
                _btnVerify.Clickable = true;
                _btnVerify.SetBackgroundResource(Resource.Drawable.layout_green);
            }
            else
            {
                _btnVerify.Clickable = false;
                _btnVerify.Enabled = false;
                _btnVerify.SetBackgroundResource(Resource.Drawable.IgnitionGreyDrawable);
            }
        }
        #endregion

        private void InitializeEvents()
        {
            // Wiring is skipped when a listener is already attached, so a repeat call on the same
            // views cannot make one tap start two requests.
            if (!_btnVerify.HasOnClickListeners)
            {
                _btnVerify.Click += (object sender, EventArgs e) =>
                {
                    // The task is not awaited here; VerifyPin catches and logs its own exceptions.
                    VerifyPin();
                };
            }

            if (!_txtResendPin.HasOnClickListeners)
            {
                _txtResendPin.Click += (object sender, EventArgs e) =>
                {
                    ResendPin();
                };
            }
        }

        private void _enterOTP_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_enterOTP.IsFocused)
            {
                _enterOTP.SetBackgroundResource(Resource.Drawable.HighlightBgFocused);
            }
            else
            {
                _enterOTP.SetBackgroundResource(Resource.Drawable.HighlighBgUnfocused);
            }
        }

        private async Task VerifyPin()
        {
            try
            {
                // With no connection the method returns before any dialog appears, so the tap does
                // nothing visible.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                }
                // The dialog is given a ten-second span, and each later exit path calls
                // HideCurrentDialog so it does not stay up until then.
                Helper.DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                // ServiceHelper.VerifyOTP runs synchronously, so it is called inside a thread-pool
                // task, and the error text is set through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    var strProviderName = Helper.DroidUtilities.GetMobileCarrierName(Android.App.Application.Context);
                    SimpleStorage.SetContext(Activity);
                    // If nothing is stored under this key in the "MkMobileStorage" group, the
                    // request carries an empty number.
                    var mobileNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("MobileNumber", string.Empty);
                    var model = new VerifyOTPRequest();
                    // A null carrier name becomes an empty string.
                    model.MobileCarrier = strProviderName ?? string.Empty;
                    model.Pin = _enterOTP.Text;
                    model.MobileNumber = mobileNumber;
                    var response = Helper.ServiceHelper.VerifyOTP(Android.App.Application.Context, model);
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    if (response != null && response.IsSuccess)
                    {
                        SimpleStorage.SetContext(Activity);
                        // "MobileNumber" has no dash, so this writes to the same key read above,
                        // now holding UpdatePhoneFragment.MobileNumber.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("MobileNumber".Replace("-", ""), UpdatePhoneFragment.MobileNumber);
                        // CommitAllowingStateLoss lets the swap proceed even after the activity
                        // state is saved, and the "PhoneVerify" back stack entry lets Back return
                        // here.
                        ParentFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.container, new UpdatePhoneSuccessFragment())
                            .AddToBackStack("PhoneVerify")
                            .CommitAllowingStateLoss();

                    }
                    else
                    {
                        // A null response sets the text to null, which clears the error instead of
                        // showing one.
                        Activity.RunOnUiThread(() => _txtError.Text = response?.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // An exception can skip the hide calls inside the try block, so the dialog is
                // hidden here as well.
                Helper.DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("EnterOtpFragment", "--VerifyPin exception--" + ex.Message);
            }
        }

        private async Task ResendPin()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                }
                Helper.DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    Helper.DroidUtilities.HideCurrentDialog(Activity);

                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    // When the stored dial code is missing or empty, "+91" is used.
                    string CountryCode = SimpleStorage.EditGroup("MkMobileStorage").Get("CountryDialCode", string.Empty);
                    if (string.IsNullOrEmpty(CountryCode))
                    {
                        CountryCode = "+91";
                    }
                    var pinModel = new SendOTPRequest
                    {
                        DialingCode = CountryCode,
                        MobileNumber = Fragments.UpdatePhoneFragment.MobileNumber
                    };

                    var pinResponse = Helper.ServiceHelper.SendOTP(Android.App.Application.Context, pinModel);
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    // A null response leaves the message unchanged; a blank service message falls
                    // back to the MethodCall_Login_Failed_Empty_Details string.
                    if (pinResponse != null)
                    {
                        Activity.RunOnUiThread(() => _txtResendOtpMsg.Text = !String.IsNullOrWhiteSpace(pinResponse.Message) ? pinResponse.Message : GetString(Resource.String.MethodCall_Login_Failed_Empty_Details));
                    }

                });
            }
            catch (Exception ex)
            {
                Helper.DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("EnterOtpFragment", "--ResendPin exception--" + ex.Message);
            }

        }
    }
}
