/*
 * Runs the reset-PIN screen, where the user types a six-character temporary PIN and submits it, or
 * asks for a new one. OnCreateView sets up the host activity's chrome, finds the views and sizes
 * them from the screen dimensions. Initialize runs on each resume and wires the input, button and
 * popup handlers. Both service methods follow the same steps: an offline check, a loading dialog,
 * a reachability check, then a blocking service call on a background task whose result is applied
 * on the UI thread. SetMessage is the shared way to show status text and error styling.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Helper;
using System.Runtime.CompilerServices;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using PerpetualEngine.Storage;
using static Android.Provider.ContactsContract.CommonDataKinds;
using quabeRa.Model;
using ServiceHelper = quabeRa.Helper.ServiceHelper;
using Android.Content.Res;

namespace quabeRa.Fragments
{
    /// <summary>
    /// A Fragment hosted by MainActivity; its code casts Activity to MainActivity and calls that
    /// class's static toolbar and footer helpers.
    /// </summary>
    public class ForgotPinFragment : Fragment
    {
        #region Private Fields

        /// <summary>
        /// Shown by the offline paths; tapping it opens a network notice alert.
        /// </summary>
        private ImageView _popUPIcon;
        private ImageView emailImage;
        /// <summary>
        /// Assigned only inside the popup icon's click handler, just before the alert is shown.
        /// </summary>
        private string popUpMsg;
        private TextView _txtTemp;
        private EditText _edittxtTempPin;
        private TextView _txtMessage;
        /// <summary>
        /// All of these except _editTextLayout get new LayoutParameters in SetViewTypeFace.
        /// _editTextLayout and editTextPinLayout also get their backgrounds swapped on focus
        /// changes and errors.
        /// </summary>
        private LinearLayout editTextPinLayout, _editTextLayout, lLayoutContainer, lLayoutMainImage, txtCurrentPinLayout, buttonLayout, linearLayoutOutside;
        private Button _btnContinue;
        private TextView _txtResendPin;
        private LinearLayout _llResendPin;
        private ImageView _mainImageViewRegister;
        private TextView txtHintMsg;
        #endregion

        #region Public Methods

        /// <summary>
        /// Inflates the layout without attaching it to the container, which is left to the fragment
        /// manager. SetViewTypeFace must run after every FindViewById below, because it reads the
        /// fields those calls fill.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_forgot_pin, container, false);
            MainActivity.SetLightBg(true);
            ((MainActivity)Activity)._textview.Text = "Reset PIN";
            MainActivity.SetIconToolbar(2);
            MainActivity.HomeOrServiceSelcetion(3);
            MainActivity.Toolbarcolor(false);
            MainActivity.Footervisibility(false);
            // Gives SimpleStorage a context before the success path writes its flags with
            // EditGroup.
            SimpleStorage.SetContext(Android.App.Application.Context);

            _edittxtTempPin = view.FindViewById<EditText>(Resource.Id.tempPin);
            _editTextLayout = view.FindViewById<LinearLayout>(Resource.Id.relLyt);
            _btnContinue = view.FindViewById<Button>(Resource.Id.btncontinue);
            _txtTemp = view.FindViewById<TextView>(Resource.Id.txtTemp);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);
            editTextPinLayout = view.FindViewById<LinearLayout>(Resource.Id.editTextPinLayout);
            _txtResendPin = view.FindViewById<TextView>(Resource.Id.txtResendPin);
            txtHintMsg = view.FindViewById<TextView>(Resource.Id._txtHintMsg);
            // Replaces the paint flags with underline only, so the resend text shows as a link.
            _txtResendPin.PaintFlags = PaintFlags.UnderlineText;
            lLayoutContainer = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutInside);
            txtCurrentPinLayout = view.FindViewById<LinearLayout>(Resource.Id.textviewLayout);
            lLayoutMainImage = view.FindViewById<LinearLayout>(Resource.Id.mainimagelayout);
            buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.buttonLayout);
            linearLayoutOutside = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);
            _popUPIcon = view.FindViewById<ImageView>(Resource.Id.popupIcon);
            _mainImageViewRegister = view.FindViewById<ImageView>(Resource.Id.mainImageView);

            // The logo and the heading come from per-enterprise resources rather than from the
            // layout.
            EnterpriseHelper.SetBackgroundResource(_mainImageViewRegister, Android.App.Application.Context, EnterpriseHelper.SmallLogoDict);
            EnterpriseHelper.Text(_txtTemp, Android.App.Application.Context, Resource.String.MyGaldarix_ForgotPin);
            _llResendPin = view.FindViewById<LinearLayout>(Resource.Id.resendPinCardHolderLayout);
            // Passes the layout's own text through the enterprise helper and writes the result
            // back.
            _txtMessage.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context,_txtMessage.Text);
            SetViewTypeFace();

            return view;
        }

        /// <summary>
        /// Initialize runs on every resume, not just the first, so the button state is recomputed
        /// from whatever text the PIN field still holds.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            Initialize();
        }
        #endregion
        #region Private Methods
        private void Initialize()
        {
            _edittxtTempPin.Enabled = true;
            // Sets the button from the text already in the field, so a restored six-character
            // entry is submittable at once.
            ToggleButtonEnable(_edittxtTempPin.Text);
            _edittxtTempPin.TextChanged += _edittxtTempPin_TextChanged;
            _edittxtTempPin.FocusChange += _edittxtTempPin_FocusChange;
            EnterpriseHelper.Text(_txtTemp, Activity, Resource.String.MyGaldarix_ForgotPin);

            // Click handlers are attached only once, so each tap runs the request once even after
            // the fragment resumes more than once.
            if (!_btnContinue.HasOnClickListeners)
            _btnContinue.Click += ((sender, e) =>
            {
                // ToggleButtonEnable counts the raw text, but the value sent is trimmed. For
                // example, " 12345" enables the button and "12345" is sent.
                var tempPin = _edittxtTempPin.Text.Trim();
                // Not awaited: the network and popup-icon check below runs as soon as the request
                // starts, before any response, so it only reacts to text already set by
                // SetMyGaldarixPin's synchronous network check or by an earlier attempt.
                SetMyGaldarixPin(tempPin);
                // Both conditions must hold for the red text and the icon. Being offline while
                // another message is showing hides the icon instead.
                if ((!ApplicationStartup.objNetworkHelper.IsNetworkConnected()) && (_txtMessage.Text.Contains("Network connection unavailable.")))
                {
                    _txtMessage.SetTextColor(Color.Red);
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;

                }
            });
            // The resend request is not awaited either; its results reach the screen later through
            // RunOnUiThread.
            if (!_llResendPin.HasOnClickListeners)
            _llResendPin.Click += ((sender, e) =>
            {
                ResendPinCardHolder();
            });
            // Like the click handlers above, this guard keeps the alert from being attached twice when
            // the fragment resumes again.
            if (!_popUPIcon.HasOnClickListeners)
            {
                // The alert body is the fixed network text, and its title is the
                // enterprise-specific notice string.
                _popUPIcon.Click += ((object sender, EventArgs e) =>
                {
                    popUpMsg = "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.";
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.MyGaldarix_Notice), popUpMsg);
                });

            }
        }
        /// <summary>
        /// Runs on each edit, so the button tracks the length as the user types or deletes.
        /// </summary>
        private void _edittxtTempPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToggleButtonEnable(_edittxtTempPin.Text);
        }
        /// <summary>
        /// The focused and unfocused states each set a matching pair of drawables on the two PIN
        /// layouts. This also clears any error styling left by SetMessage.
        /// </summary>
        private void _edittxtTempPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittxtTempPin.IsFocused)
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.errorShapeEdittext);
                _editTextLayout.SetBackgroundResource(Resource.Drawable.grayShapeEdittext);
            }
            else
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.grayShapeEdittextLine);
                _editTextLayout.SetBackgroundResource(Resource.Drawable.RoundedEdittext);
            }
        }
        /// <summary>
        /// Only a length of exactly six enables submitting. Lengths of 0, 5 or 7 all disable it.
        /// </summary>
        private void ToggleButtonEnable(string tempPin)
        {
            if ((tempPin.Length == 6))
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }
        /// <summary>
        /// Sets both Enabled and Clickable, and swaps the background, so the button looks and acts
        /// active together.
        /// </summary>
        private void EnableContinueButton()
        {
            _btnContinue.Enabled = true;
            _btnContinue.Clickable = true;
            _btnContinue.SetBackgroundResource(Resource.Drawable.Continueoff);
        }
        private void DisableContinueButton()
        {
            _btnContinue.Enabled = false;
            _btnContinue.Clickable = false;
            _btnContinue.SetBackgroundResource(Resource.Drawable.ContinueNewbuttondisable);
        }
        /// <summary>
        /// Sizes margins and views from fractions of the screen's pixel dimensions. Text sizes come
        /// from heightpixels, the height in dp. For example, 2400 px at density 3.0 gives 800 dp,
        /// and 0.0205 × 800 = 16.4 truncates to a text size of 16.
        /// </summary>
        private void SetViewTypeFace()
        {
            var heightpixels = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);

            LinearLayout.LayoutParams fparams = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent
            );
            // The side margins scale with screen width. On a 1080 px width, 0.044444 × 1080 =
            // 47.99, which the cast truncates to 47 px.
            fparams.LeftMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
            fparams.RightMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
            fparams.Gravity = GravityFlags.CenterVertical;
            lLayoutContainer.RequestLayout();
            lLayoutContainer.LayoutParameters = fparams;

            LinearLayout.LayoutParams mFrameParams = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent
            );
            // Vertical spacing uses raw pixel height. On 2400 px, the top margin is 73 px and the
            // bottom margin is 147 px.
            mFrameParams.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
            mFrameParams.BottomMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            lLayoutMainImage.RequestLayout();
            lLayoutMainImage.LayoutParameters = mFrameParams;

            LinearLayout.LayoutParams cParams = new LinearLayout.LayoutParams(
               ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent
            );
            cParams.TopMargin = (int)(0.0205 * Resources.DisplayMetrics.HeightPixels);
            cParams.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
            txtCurrentPinLayout.RequestLayout();
            txtCurrentPinLayout.LayoutParameters = cParams;

            // The TextSize setter takes scaled pixels, so these dp-derived values keep text
            // proportional to screen height across densities.
            txtHintMsg.TextSize = (int)(0.0192 * heightpixels);
            _mainImageViewRegister.RequestLayout();
            // Changes the existing LayoutParameters in place and makes the logo square. On 2400
            // px, each side is 307 px.
            _mainImageViewRegister.LayoutParameters.Width = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);
            _mainImageViewRegister.LayoutParameters.Height = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);

            LinearLayout.LayoutParams OutsideLayout = new LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
            linearLayoutOutside.RequestLayout();
            linearLayoutOutside.LayoutParameters = OutsideLayout;

            _edittxtTempPin.RequestLayout();

            // The PIN row is full width, and its height is 0.061 of the screen height. On 2400 px,
            // that is 146 px.
            LinearLayout.LayoutParams eParams = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, (int)(0.061 * Resources.DisplayMetrics.HeightPixels)
             );
            editTextPinLayout.RequestLayout();
            editTextPinLayout.LayoutParameters = eParams;

            _txtTemp.TextSize = (int)(0.0205 * heightpixels);
            _edittxtTempPin.TextSize = (int)(0.0205 * heightpixels);
            _txtMessage.TextSize = (int)(0.0179 * heightpixels);

            // The button row is 0.9111 of the width, with a height of 0.0615 of the screen height.
            // On 1080 × 2400, that gives 983 × 147 px.
            LinearLayout.LayoutParams bParams = new LinearLayout.LayoutParams(
              (int)(0.9111 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels)
            );
            bParams.TopMargin = (int)(0.0512 * Resources.DisplayMetrics.HeightPixels);
            buttonLayout.RequestLayout();
            buttonLayout.LayoutParameters = bParams;
            _btnContinue.TextSize = (int)(0.0179 * heightpixels);

            _txtResendPin.TextSize = (int)(0.0205 * heightpixels);
            LinearLayout.LayoutParams rParams = new LinearLayout.LayoutParams(
              ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent
            );
            rParams.TopMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            _llResendPin.RequestLayout();
            _llResendPin.LayoutParameters = rParams;

            // Fonts are applied after sizing, per view, with a different weight for labels, input
            // and actions.
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtTemp);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _edittxtTempPin);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnContinue);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtResendPin);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtHintMsg);
        }
        #endregion

        #region Services Methods

        /// <summary>
        /// Checks connectivity before showing the loading dialog, so the offline exit needs no
        /// dialog dismissal. The reachability exit comes after the dialog is shown, so it hides it.
        /// </summary>
        async Task SetMyGaldarixPin(string tempPin)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // The second argument shows the popup icon next to the offline message.
                    SetMessage(GetString(Resource.String.NoInternet), true);
                    return;
                }
                // Shows a loading dialog with a 10-second timespan. Every later exit, including
                // the exception path, hides it.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
               
                if(!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.NoInternet), true); DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }

                // The service call blocks, so it runs on a background task. Its view updates are
                // posted back to the UI thread.
                await Task.Factory.StartNew(() =>
                {
                    var request = new MyGaldarixPinRequest { TempPin = tempPin };

                    var response = ServiceHelper.SetMyGaldarixPin(Android.App.Application.Context, request);
                    // Hides the dialog before the response is examined, so it closes even when the
                    // response is null.
                    DroidUtilities.HideCurrentDialog(Activity);

                    // A null response leaves the screen unchanged: no message is shown and the
                    // field is not touched.
                    if (response == null) return;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Re-enables the PIN field before the branches, so only the last
                            // branch leaves it disabled.
                            _edittxtTempPin.Enabled = true;

                            if (response.IsSuccess)
                            {
                                // On success, two flags are written to the "MkMobileStorage"
                                // group, and this screen is replaced by the confirmation fragment
                                // under the back-stack name "forgotPin". CommitAllowingStateLoss
                                // lets the swap go through even if the activity state was already
                                // saved.
                                SimpleStorage.EditGroup("MkMobileStorage").Put("IsForgotPin", false);
                                SimpleStorage.EditGroup("MkMobileStorage").Put("IsSetNewForgotPin", true);
                                ParentFragmentManager.BeginTransaction().Replace(Resource.Id.main_content, new ForgotPinConfirmFragment()).AddToBackStack("forgotPin").CommitAllowingStateLoss();
                            }
                            else if (response.Message != null && response.Message.Contains("Please enter correct PIN."))
                            {
                                SetMessage(EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, GetString(Resource.String.PinMatch)), false, true);
                                _txtMessage.SetTextColor(Color.Red);
                                txtHintMsg.SetTextColor(Color.Red);
                            }
                            else
                            {
                                // For any other failure, the field stays disabled until the next
                                // resume, when Initialize enables it again. The server message is
                                // shown, or the fixed fallback text when it is empty.
                                _edittxtTempPin.Enabled = false;
                                SetMessage(EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, (!string.IsNullOrEmpty(response.Message) ? response.Message : "The request did not go through. Please try again.")), false, true);
                            }

                        }
                        catch (Exception ex)
                        {
                            // Exceptions inside the UI-thread callback are only logged, so they
                            // never reach the outer catch.
                            DroidUtilities.LogAnalytics("SetMyGaldarixPin", ex.Message, LogType.Exception);
                        }
                    });

                });
            }
            catch (Exception ex)
            {
                // Exceptions from the checks or the awaited task land here. The raw exception text
                // replaces the status message and the dialog is closed.
                _txtMessage.Text = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                Log.Debug("ForgotPinFragment", "--SetMyGaldaRixPin exception--" + ex.Message);
                DroidUtilities.LogAnalytics("SetMyGaldarixPin", ex.Message, LogType.Exception);

            }
        }

        /// <summary>
        /// Always makes the message visible and sets its text, but never changes its color, so
        /// callers set the color afterward. The icon flag can only show the popup icon, never hide
        /// it. The third flag applies the red error backgrounds to the PIN layouts.
        /// </summary>
        void SetMessage(string message, bool isVisiblePopUPIcon = false, bool isSetPinBackGround = false)
        {
            try
            {
                if (isSetPinBackGround)
                {
                    editTextPinLayout.SetBackgroundResource(Resource.Drawable.errorShapeEdittextLine);
                    _editTextLayout.SetBackgroundResource(Resource.Drawable.RedShapeEdittextLine);
                }

                _txtMessage.Visibility = ViewStates.Visible;

                _txtMessage.Text = message;
                if (isVisiblePopUPIcon)
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetMessage", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Asks the server for a new temporary PIN, with the same offline and reachability checks
        /// and dialog handling as SetMyGaldarixPin.
        /// </summary>
        async Task ResendPinCardHolder()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.NoInternet), true);
                    return;
                }
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.NoInternet), true); DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                await Task.Factory.StartNew(() =>
                {

                    // The request carries only the application context and no PIN data.
                    var response = ServiceHelper.GenerateTempPin(Android.App.Application.Context);
                    DroidUtilities.HideCurrentDialog(Activity);

                    // Success and failure differ only in the message text. Both show black text
                    // and reset the PIN backgrounds to the focused-style pair.
                    if ((response != null) && (response.IsSuccess))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            SetMessage("New temporary PIN generated successfully.", false);
                            _txtMessage.SetTextColor(Color.Black);
                            editTextPinLayout.SetBackgroundResource(Resource.Drawable.errorShapeEdittext);
                            _editTextLayout.SetBackgroundResource(Resource.Drawable.grayShapeEdittext);


                        });
                    }
                    else
                    {

                        Activity.RunOnUiThread(() =>
                        {

                            // Falls back to the fixed wait text when the response is null or its
                            // message is empty.
                            SetMessage(response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : "Please wait for 15 minutes before requesting a new temporary PIN.", false);
                            _txtMessage.SetTextColor(Color.Black);
                            editTextPinLayout.SetBackgroundResource(Resource.Drawable.errorShapeEdittext);
                            _editTextLayout.SetBackgroundResource(Resource.Drawable.grayShapeEdittext);

                        });
                    }


                });
            }
            catch (Exception ex)
            {
                // Shows the exception text in the status line and closes the loading dialog, which
                // may already be showing.
                _txtMessage.Text = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                Log.Debug("ForgotPinFragment", "--ResentPinCardHolder exception--" + ex.Message);



            }
        }
        #endregion
    }

}
