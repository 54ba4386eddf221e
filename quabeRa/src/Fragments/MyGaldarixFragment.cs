/*
 * Drives the PIN entry screen that opens the myGaldarix web view. On create it inflates the
 * layout, sets the shared toolbar and footer state on MainActivity, styles the views and wires
 * three handlers: Confirm validates the PIN and calls GetMyGaldarixToken, the forgot-PIN row calls
 * ForgetPin, and a successful fingerprint scan resubmits a stored PIN. Both server calls pass the
 * same gates in order: device network, then site reachability behind a loading dialog, then a
 * background service call whose result is applied on the UI thread. _txtMessage is the shared
 * error line that these paths write to.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PerpetualEngine.Storage;
using Android.App;
using System;
using quabeRa.Activities;
using Android.Content;

namespace quabeRa.Fragments
{

    public class MyGaldarixFragment : Android.Support.V4.App.Fragment
    {
        TextView _txtLoginmykastle;
        EditText _editTxtMkMobilePin;
        Button _btnConfirm;

        LinearLayout _txtForgotPin;
        TextView _txtforgot;
        TextView _txtMessage;
        ImageView _popUPIcon;
        /// <summary>
        /// Filled only when the info icon is tapped, from the localized pop-up message.
        /// </summary>
        string popUpMsg;

        ImageView _mainImageViewRegister;
        quabeRa.Helper.FingerPrintInfo fingerPrintInfo;
        /// <summary>
        /// True when the device reports fingerprint hardware; a scan is started only then.
        /// </summary>
        bool _canScan;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MyGaldarix, container, false);
            // Sets the shared MainActivity chrome for this screen: light background, toolbar icon
            // 3, visible footer and selection 4.
            MainActivity.SetLightBg(true);
            MainActivity.SetIconToolbar(3);
            MainActivity.Footervisibility(true);


            MainActivity.HomeOrServiceSelcetion(4);
            ((MainActivity)Activity)._textview.Text = "myGaldarix";


            // SimpleStorage needs a context before any group read or write below.
            SimpleStorage.SetContext(Application.Context);

            string SecurityToken = SimpleStorage.EditGroup(Helper.Constants.STORAGE_GROUP_NAME).Get("SecurityToken", string.Empty);
            string EmailID = SimpleStorage.EditGroup(Helper.Constants.STORAGE_GROUP_NAME).Get("EmailId", string.Empty);


            _txtLoginmykastle = view.FindViewById<TextView>(Resource.Id.tvMyGaldarixCaption);
            _editTxtMkMobilePin = view.FindViewById<EditText>(Resource.Id.etEnterPin);

            _txtForgotPin = view.FindViewById<LinearLayout>(Resource.Id.txtForgotPin);
            _txtforgot = view.FindViewById<TextView>(Resource.Id.tvtxtforgot);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);
            _btnConfirm = view.FindViewById<Button>(Resource.Id.btnConfirm);

            _mainImageViewRegister = view.FindViewById<ImageView>(Resource.Id.MainImageViewRegister);

            quabeRa.Helper.EnterpriseHelper.SetBackgroundResource(_mainImageViewRegister, Android.App.Application.Context, quabeRa.Helper.EnterpriseHelper.SmallLogoDict);

            // The caption text from the layout is passed through the enterprise text lookup, so
            // the current enterprise's wording replaces it.
            _txtLoginmykastle.Text = Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, _txtLoginmykastle.Text);
            // The error line starts hidden; each failure path below makes it visible again.
            _txtMessage.Visibility = ViewStates.Gone;

            SetViewTypeFace();

            _popUPIcon = view.FindViewById<ImageView>(Resource.Id.ivPOPUPicon);
            // The alert handler is attached only if the icon has no click listener yet, so a
            // second one is not stacked on it.
            if (!_popUPIcon.HasOnClickListeners)
            {
                _popUPIcon.Click += (sender, e) =>
                {
                    popUpMsg = GetString(Resource.String.MyGaldarix_Message);
                    Helper.DroidUtilities.ShowAlertBox(Activity, Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.MyGaldarix_Title),
                                popUpMsg);
                };
            }

            _btnConfirm.Click += (sender, e) =>
            {

                // Surrounding whitespace is trimmed before validation, so " 1234 " counts as a
                // four-character PIN.
                var mKMobilePin = _editTxtMkMobilePin.Text.Trim();
                // An empty PIN marks the field red with an error icon and shows the enter-PIN
                // prompt without contacting the server.
                if (mKMobilePin.Length == 0)
                {
                    _editTxtMkMobilePin.SetBackgroundResource(Resource.Drawable.redrectangle);
                    _editTxtMkMobilePin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Error_red, 0, 0, 0);
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = mKMobilePin.Length == 0 ? GetString(Resource.String.mkMobile_EnterPin) : GetString(Resource.String.mkMobile_EnterPin);
                    _txtMessage.Text = Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, _txtMessage.Text);
                }


                else
                {
                    // Only PINs of 4 to 6 characters go to the server; "123" (3) or "1234567" (7)
                    // fall to the error branch and get the same red field and prompt.
                    if (mKMobilePin.Length >= 4 && mKMobilePin.Length <= 6)
                    {
                        // The returned task is not awaited, so the handler goes on to the icon
                        // check at once; the offline branch of GetMyGaldarixToken runs before its
                        // first await, so its message is already set by then.
                        GetMyGaldarixToken(mKMobilePin);
                    }
                    else
                    {
                        _editTxtMkMobilePin.SetBackgroundResource(Resource.Drawable.redrectangle);
                        _editTxtMkMobilePin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Error_red, 0, 0, 0);
                        _txtMessage.Visibility = ViewStates.Visible;
                        quabeRa.Helper.EnterpriseHelper.Text(_txtMessage, Application.Context, Resource.String.mkMobile_EnterPin);
                    }
                }
                // The info icon is shown only when the device is offline and the error line holds
                // the internet error text; any other outcome hides it.
                if ((ApplicationStartup.objNetworkHelper.IsNetworkConnected() == false) && (_txtMessage.Text.Contains(Resources.GetString(Resource.String.MKMobile_InternetError))))
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;
                }
            };

            _txtForgotPin.Click += (sender, e) =>
            {
                // The flag is cleared before the request; ForgetPin sets it back to true only
                // after the server accepts the reset.
                SimpleStorage.EditGroup(Helper.Constants.STORAGE_GROUP_NAME).Put("IsForgotPin", false);
                ForgetPin();

                // Unlike the confirm handler, this shows the icon on any offline state, whatever
                // the message says.
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected() == false)
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;
                }
            };

            var fingerPrintInfo = new quabeRa.Helper.FingerPrintInfo();

            // A scan is started only on devices that report fingerprint hardware; its result
            // arrives through OnFingerPrintStatus.
            _canScan = fingerPrintInfo.CheckHardwareExists();
            if (_canScan)
            {
                fingerPrintInfo.VerifyFingerPrint();
            }

            fingerPrintInfo.OnFingerPrintStatus += FingerPrintInfo_OnFingerPrintStatus;

            return view;
        }

        /// <summary>
        /// A mismatch shows a fixed message; a match hides the error and submits the PIN saved
        /// under AlertPin through the same token path as a typed PIN, without the 4-to-6 length
        /// check.
        /// </summary>
        void FingerPrintInfo_OnFingerPrintStatus(bool isVerified, string errorMessage)
        {
           
            if (!isVerified)
            {
                _txtMessage.Visibility = ViewStates.Visible;
                _txtMessage.Text = "Finger print doesn't match.";
            }
            else
            {
                _txtMessage.Visibility = ViewStates.Gone;
                string pin = SimpleStorage.EditGroup(Helper.Constants.STORAGE_GROUP_NAME).Get("AlertPin", string.Empty);
                GetMyGaldarixToken(pin);
            }
        }
        /// <summary>
        /// Applies the regular font to the caption, PIN field, button and message, and the light
        /// font to the forgot text.
        /// </summary>
        private void SetViewTypeFace()
        {
            Helper.DroidUtilities.OverrideFonts(Application.Context, Helper.FontNameEnum.Regular, _txtLoginmykastle);
            Helper.DroidUtilities.OverrideFonts(Application.Context, Helper.FontNameEnum.Regular, _editTxtMkMobilePin);
            Helper.DroidUtilities.OverrideFonts(Application.Context, Helper.FontNameEnum.Regular, _btnConfirm);
            Helper.DroidUtilities.OverrideFonts(Application.Context, Helper.FontNameEnum.Light, _txtforgot);
            Helper.DroidUtilities.OverrideFonts(Application.Context, Helper.FontNameEnum.Regular, _txtMessage);
        }
        /// <summary>
        /// Exchanges the PIN for a token and opens the web view with it. A missing device
        /// connection fails fast with the internet error and no loading dialog; the reachability
        /// check runs behind a loading dialog limited to ten seconds, and each later exit hides
        /// that dialog.
        /// </summary>
        async System.Threading.Tasks.Task GetMyGaldarixToken(string mkMobilePin)
        {
            try
            {

                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected() == false)
                {
                    _txtMessage.Text = GetString(Resource.String.MKMobile_InternetError);
                    _txtMessage.Visibility = ViewStates.Visible;
                    return;
                }

                quabeRa.Helper.DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = GetString(Resource.String.MKMobile_InternetError);
                    _popUPIcon.Visibility = ViewStates.Visible;
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }

                // The blocking service call runs off the UI thread; its outcome is applied through
                // RunOnUiThread because view changes must happen on the UI thread.
                await System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    var response = Helper.ServiceHelper.MyGaldarixToken(Application.Context, mkMobilePin);
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        // A null response ends the attempt with no message; the loading dialog has
                        // already been hidden.
                        if (response == null)
                        {
                            return;
                        }
                        if (response.IsSuccess)
                        {
                            string encryptedToken = response.Data;
                            if (!string.IsNullOrEmpty(encryptedToken))
                            {
                                // The token is handed to the web view fragment, which replaces the
                                // main container; the back stack entry lets Back return here, and
                                // CommitAllowingStateLoss lets the commit go through even after
                                // the activity has saved its state.
                                FragmentManager.BeginTransaction().Replace(Resource.Id.fl_main_container, new MyGaldarixWebviewFragment(encryptedToken)).AddToBackStack("Webview").CommitAllowingStateLoss();
                                System.Threading.Thread.Sleep(500);
                                _txtMessage.Visibility = ViewStates.Gone;

                            }
                            else
                            {
                                Helper.DroidUtilities.ShowAlertBox(Activity, "Error", Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, "My Galdarix token not found."));
                            }
                        }
                        else
                        {
                            // A rejected PIN shows the server's message through the enterprise
                            // text lookup and marks the field red.
                            _txtMessage.Visibility = ViewStates.Visible;
                            _txtMessage.Text = Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, response.Message);
                            _editTxtMkMobilePin.SetBackgroundResource(Resource.Drawable.redrectangle);
                            _editTxtMkMobilePin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Error_red, 0, 0, 0);
                        }

                    });
                });
            }
            catch (Exception ex)
            {

                // An exception from the gates or the service call is shown as raw text and the
                // loading dialog is closed.
                _txtMessage.Text = ex.Message;
                Helper.DroidUtilities.HideCurrentDialog(Activity);
            }
        }
        /// <summary>
        /// Uses the same network and reachability gates as GetMyGaldarixToken before requesting a
        /// PIN reset.
        /// </summary>
        async System.Threading.Tasks.Task ForgetPin()
        {
            try
            {

                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected() == false)
                {
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = GetString(Resource.String.MKMobile_InternetError);
                    _popUPIcon.Visibility = ViewStates.Visible;
                    return;
                }

                quabeRa.Helper.DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    _txtMessage.Visibility = ViewStates.Visible;
                    _txtMessage.Text = GetString(Resource.String.MKMobile_InternetError);
                    _popUPIcon.Visibility = ViewStates.Visible;
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                await System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The reset request carries no PIN; only the context is passed to the service.
                    var forgotPinResp = Helper.ServiceHelper.ForgotPin(Application.Context);
                    Helper.DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        if (forgotPinResp == null)
                        {
                            return;
                        }
                        if (forgotPinResp.IsSuccess)
                        {
                            _txtMessage.Visibility = ViewStates.Gone;
                            // Setting IsForgotPin to true records the accepted reset before
                            // ForgotPinFragment takes over the main container.
                            SimpleStorage.EditGroup(Helper.Constants.STORAGE_GROUP_NAME).Put("IsForgotPin", true);
                            FragmentManager.BeginTransaction().Replace(Resource.Id.fl_main_container, new ForgotPinFragment()).AddToBackStack("Forgot Pin").CommitAllowingStateLoss();
                        }
                        else
                        {
                            // A refused reset shows the server's message and leaves IsForgotPin
                            // false.
                            _txtMessage.Visibility = ViewStates.Visible;
                            _txtMessage.Text = Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, forgotPinResp.Message);
                        }
                    });
                });
            }
            catch (Exception ex)
            {

                _txtMessage.Text = ex.Message;
                Helper.DroidUtilities.HideCurrentDialog(Activity);
            }
        }
    }
}
