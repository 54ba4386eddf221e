/*
 * Lets the user pick a new four-or-more character PIN and confirm it by typing it twice, then
 * sends it to the server and routes the user back to the screen they came from. OnCreateView
 * inflates the layout, sets the toolbar title from static flags on other fragments, and sizes the
 * views to the screen, and OnResume wires the input handlers. Each text change re-checks whether
 * Continue can be enabled. Continue runs SetGaldarixPin, which checks the network, compares the
 * two entries, calls ServiceHelper.SetNewPin off the UI thread, and on success updates
 * SimpleStorage and replaces the fragment in HomeContainer. Errors are shown through SetMessage,
 * which outlines the fields in red.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Hosted only inside MainActivity: several members cast Activity to MainActivity to reach its
    /// _textview title, so another host activity would throw InvalidCastException.
    /// </summary>
    public class ForgotPinConfirmFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// _newPin and _confirmPin are the labels above the two fields; SetMessage turns them red
        /// and SetViewTypeFace sizes them.
        /// </summary>
        TextView _txttemporary_PIN, _confirmPin, _newPin;
        ImageView _popUPIcon;
        /// <summary>
        /// Set just before the info dialog opens, so it always holds the Confirming_pin_popup text
        /// when shown.
        /// </summary>
        string popUpMsg;
        /// <summary>
        /// _edittxtNewPin holds the PIN that is sent to the server and stored; _edittxtConfirmPin
        /// is only compared against it.
        /// </summary>
        EditText _edittxtConfirmPin, _edittxtNewPin;
        TextView _txtMessage;
        Button _btnContinue;
        /// <summary>
        /// Refers to the same view as editTextSecondPinLayout, since both are looked up by one id.
        /// </summary>
        LinearLayout _editTextLayoutSecondary;
        ImageView _mainImageViewRegister;
        LinearLayout lLayoutContainer,
            lLayoutMainImage,
            linearLayoutOutside, editTextPinLayout, editTextSecondPinLayout, buttonLayout;
        /// <summary>
        /// _edittxtLayout refers to the same view as editTextPinLayout, since both are looked up by
        /// one id.
        /// </summary>
        LinearLayout _txtEnterPin, _txtConfirmPin, _edittxtLayout;
        /// <summary>
        /// Back stack name given to every fragment transaction this screen commits.
        /// </summary>
        string forgotPinConfirm = "forgotPinConfirm";

        /// <summary>
        /// Runs before OnResume, so every view field is assigned before Initialize attaches
        /// handlers to them.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.activity_forgot_pin_confirm, container, false);
            MainActivity.SetLightBg(true);
            MainActivity.Toolbarcolor(false);
            // Static flags set by other fragments decide the title, and CurrentPinFragment's flag
            // wins when both flags are true.
            if (CurrentPinFragment.isFromEditProfileFragment)
            {
                ((MainActivity)Activity)._textview.Text = GetString(Resource.String.Current_Pin);
            }
            else if (EditProfileFragment.IsFromEditProfileFragment)
            {
                ((MainActivity)Activity)._textview.Text = GetString(Resource.String.CREATE_NEW_CONTACT);
            }
            else
            {
                ((MainActivity)Activity)._textview.Text = GetString(Resource.String.Forget_PIN);
            }
            MainActivity.SetIconToolbar(2);
            MainActivity.HomeOrServiceSelcetion(3);
            MainActivity.Footervisibility(false);
            // SimpleStorage needs a context before SetGaldarixPin writes to the MkMobileStorage
            // group.
            SimpleStorage.SetContext(Android.App.Application.Context);
            _edittxtNewPin = view.FindViewById<EditText>(Resource.Id.edit_txt_new_pin);
            _confirmPin = view.FindViewById<TextView>(Resource.Id.txt_temporary_confirm_pin_alert);
            _txtEnterPin = view.FindViewById<LinearLayout>(Resource.Id.txt_enter_pin);
            _txtConfirmPin = view.FindViewById<LinearLayout>(Resource.Id.txt_confirm_pin);
            _newPin = view.FindViewById<TextView>(Resource.Id.txt_temporary_alert);
            _edittxtConfirmPin = view.FindViewById<EditText>(Resource.Id.edit_txt_confirm_pin);

            // _edittxtLayout and editTextPinLayout get the same id here, as do
            // _editTextLayoutSecondary and editTextSecondPinLayout, so each pair names one view.
            _edittxtLayout = view.FindViewById<LinearLayout>(Resource.Id.editTextPinLayout);
            _editTextLayoutSecondary = view.FindViewById<LinearLayout>(Resource.Id.editTextSecondPinLayout);
            _popUPIcon = view.FindViewById<ImageView>(Resource.Id.popUpIcon);
            lLayoutContainer = view.FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);
            lLayoutMainImage = view.FindViewById<LinearLayout>(Resource.Id.lLayoutMainImage);
            editTextPinLayout = view.FindViewById<LinearLayout>(Resource.Id.editTextPinLayout);
            buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.buttonLayout);
            editTextSecondPinLayout = view.FindViewById<LinearLayout>(Resource.Id.editTextSecondPinLayout);
            linearLayoutOutside = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);
            _btnContinue = view.FindViewById<Button>(Resource.Id.btn_continue);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.txt_message);
            _txttemporary_PIN = view.FindViewById<TextView>(Resource.Id.txt_temporary_PIN);
            _mainImageViewRegister = view.FindViewById<ImageView>(Resource.Id.mainbg1);
            EnterpriseHelper.SetBackgroundResource(_mainImageViewRegister, Android.App.Application.Context,
                EnterpriseHelper.SmallLogoDict);
            // Must come after all FindViewById calls, because it sets layout parameters and fonts
            // on those fields.
            SetViewTypeFace();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached here rather than in OnCreateView, so this runs again each time
            // the fragment resumes.
            Initialize();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        void Initialize()
        {
            EnterpriseHelper.Text(_txttemporary_PIN, this.Activity, Resource.String.Enter_4Digit_PIN);
            // Sets the button state from any text already in the fields, such as text restored by
            // the system, before any TextChanged event fires.
            ToggleButtonEnable(_edittxtNewPin.Text, _edittxtConfirmPin.Text);
            _edittxtNewPin.TextChanged += _edittxtNewPin_TextChanged;
            _edittxtConfirmPin.TextChanged += _edittxtConfirmPin_TextChanged;
            _edittxtNewPin.TransformationMethod = new PasswordTransformationManager();
            _edittxtConfirmPin.TransformationMethod = new PasswordTransformationManager();
            _edittxtNewPin.FocusChange += _edittxtNewPin_FocusChange;
            _edittxtConfirmPin.FocusChange += _edittxtConfirmPin_FocusChange;
            // Once a Click handler is attached the button reports a listener, so later resumes
            // skip this block and a second submit handler is not added.
            if (!_btnContinue.HasOnClickListeners)
            _btnContinue.Click += (object sender, EventArgs e) =>
            {
                // The task is not awaited. The offline branch of SetGaldarixPin runs before its
                // first await, so its message is already in _txtMessage when the check below reads
                // it.
                SetGaldarixPin(_edittxtNewPin.Text);
                // Matches the literal English wording, so the info icon stays only for the offline
                // message; any other text hides it until SetMessage shows it again.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() &&
                    _txtMessage.Text.Contains("Network connection unavailable."))
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;
                }
            };
            // Same guard as for Continue: the icon's tap handler is attached only once across
            // resumes.
            if (!_popUPIcon.HasOnClickListeners)
            {
                _popUPIcon.Click += (object sender, EventArgs e) =>
                {
                    popUpMsg = GetString(Resource.String.Confirming_pin_popup);
                    DroidUtilities.ShowAlertBox(Activity,
                        EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.New_Pin), popUpMsg);
                };
            }
        }

        /// <summary>
        /// The outer layout and the inner right-rounded layout are one view here, so the second
        /// SetBackgroundResource call decides what is drawn.
        /// </summary>
        void _edittxtConfirmPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittxtConfirmPin.IsFocused)
            {
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.background_selected);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.right_rounded_background_selected);
            }
            else
            {
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.background_white_outlined);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.right_rounded_background_default);
            }
        }

        /// <summary>
        /// Same focus styling as the confirm field, applied to the new-PIN field's shared layout.
        /// </summary>
        void _edittxtNewPin_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittxtNewPin.IsFocused)
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.background_selected);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.right_rounded_background_selected);
            }
            else
            {
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.background_white_outlined);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.right_rounded_background_default);
            }
        }

        #region setJalbevikPin Method

        /// <summary>
        /// Checks the network in two steps: a cheap connectivity test with no await, then an
        /// awaited reachability probe. Only after both pass does the background work start. newPin
        /// is not read; the body reads _edittxtNewPin.Text directly.
        /// </summary>
        async Task SetGaldarixPin(string newPin)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(GetString(Resource.String.Network_connection_unavailable), true);
                    return;
                }

                // Hides any loading dialog still showing, as the reachability probe can take time.
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    SetMessage(GetString(Resource.String.Network_connection_unavailable), true);
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }

                // Everything in here runs on a pool thread, so each UI update goes through
                // RunOnUiThread. Exceptions thrown here come back through the await and reach the
                // catch below.
                await Task.Factory.StartNew(() =>
                {
                    // Compares the exact strings, so "1234" and "1234 " count as different. Only
                    // the lengths were checked before the button was enabled.
                    if (!_edittxtConfirmPin.Text.Equals(_edittxtNewPin.Text))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            SetMessage(GetString(Resource.String.Pin_did_not_match), false);
                        });
                        return;
                    }

                    // The loading dialog has a 10-second limit, and it is hidden right after the
                    // blocking SetNewPin call returns.
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);
                    var response = ServiceHelper.SetNewPin(Android.App.Application.Context, _edittxtNewPin.Text);
                    DroidUtilities.HideCurrentDialog(Activity);
                    // A null response leaves the screen as it was, with no message.
                    if (response == null)
                    {
                        return;
                    }

                    Activity.RunOnUiThread(() =>
                    {
                        if (!response.IsSuccess)
                        {
                            SetMessage(response.Message, false);
                        }
                        else
                        {
                            // Clears both forgot-PIN flags and stores the new PIN under
                            // "AlertPin", before navigating away.
                            SimpleStorage.EditGroup("MkMobileStorage").Put("IsForgotPin", false);
                            SimpleStorage.EditGroup("MkMobileStorage").Put("IsSetNewForgotPin", false);
                            SimpleStorage.EditGroup("MkMobileStorage").Put("AlertPin", _edittxtNewPin.Text);
                            // The route back is picked from the same static flags as the title.
                            // The flag that is used is reset after the transaction, so the next
                            // visit falls through to the home fragment.
                            if (CurrentPinFragment.isFromEditProfileFragment || CurrentPinFragment.isFromEditForgot)
                            {
                                // CommitAllowingStateLoss lets the replace go through even if
                                // state has already been saved, since this runs after an async
                                // network call.
                                ParentFragmentManager.BeginTransaction()
                                    .Replace(Resource.Id.HomeContainer, new EditProfileFragment())
                                    .AddToBackStack(forgotPinConfirm).CommitAllowingStateLoss();
                                CurrentPinFragment.isFromEditProfileFragment = false;
                                CurrentPinFragment.isFromEditForgot = false;
                            }
                            else if (UnlatchDoorFragment.isFromRemoteUnlockFragment)
                            {
                                ParentFragmentManager.BeginTransaction()
                                    .Replace(Resource.Id.HomeContainer, new UnlatchDoorFragment())
                                    .AddToBackStack(forgotPinConfirm).CommitAllowingStateLoss();
                                UnlatchDoorFragment.isFromRemoteUnlockFragment = false;
                            }
                            else
                            {
                                ParentFragmentManager.BeginTransaction()
                                    .Replace(Resource.Id.HomeContainer, DroidUtilities.GetHomeFragmentInstance())
                                    .AddToBackStack(forgotPinConfirm).CommitAllowingStateLoss();
                                // Only the home route resets the toolbar title and icon; the other
                                // destinations set their own.
                                EnterpriseHelper.Text(((MainActivity)Activity)._textview, Android.App.Application.Context,
                                    Resource.String.app_name);
                                MainActivity.SetIconToolbar(3);
                            }
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                // On any exception the stored UserStatus is set to Active, the raw exception text
                // is shown, and the loading dialog is hidden.
                SimpleStorage.EditGroup("MkMobileStorage").Put<UserStatus>("UserStatus", UserStatus.Active);
                _txtMessage.Text = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("ForgotPinFragment", "--SetGaldarixPin exception--" + ex.Message);
            }
        }

        #endregion

        public static void onContinueClick(Android.App.Activity activity, LinearLayout accessBannerLayout,
            AndroidX.Fragment.App.Fragment fragment)
        {
        }

        #region Alert Dialog

        /// <summary>
        /// Builds an alert from the alertview layout with only an OK button. OK dismisses the
        /// dialog, then does the same flag-based navigation and flag reset as a successful PIN
        /// change.
        /// </summary>
        public void ShowAlert(Context context, string title, string message)
        {
            try
            {
                AlertDialog.Builder dialog = new AlertDialog.Builder(context);
                View customView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alertview, null);
                dialog.SetView(customView);
                TextView txtAlertHeading = customView.FindViewById<TextView>(Resource.Id.txtDialogMsg1);
                TextView txtAlertMsg = customView.FindViewById<TextView>(Resource.Id.txtDialogMsg);
                Button btnOK = customView.FindViewById<Button>(Resource.Id.btn1);
                Button btnCancel = customView.FindViewById<Button>(Resource.Id.btn2);
                DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, txtAlertHeading);
                DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Medium, txtAlertMsg);
                DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnOK);
                DroidUtilities.OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnCancel);
                var alertDialog = dialog.Create();
                btnOK.Text = "Ok";
                // The layout has two buttons; Cancel is hidden, so OK is the only way out of this
                // dialog.
                btnCancel.Visibility = ViewStates.Gone;
                btnOK.Click += (object sender, EventArgs e) =>
                {
                    DroidUtilities.DismissAlertDialog(alertDialog);
                    if (CurrentPinFragment.isFromEditProfileFragment || CurrentPinFragment.isFromEditForgot)
                    {
                        ParentFragmentManager.BeginTransaction()
                            .Replace(Resource.Id.HomeContainer, new EditProfileFragment())
                            .AddToBackStack(forgotPinConfirm).CommitAllowingStateLoss();
                        CurrentPinFragment.isFromEditProfileFragment = false;
                        CurrentPinFragment.isFromEditForgot = false;
                    }
                    else if (UnlatchDoorFragment.isFromRemoteUnlockFragment)
                    {
                        ParentFragmentManager.BeginTransaction()
                            .Replace(Resource.Id.HomeContainer, new UnlatchDoorFragment()).AddToBackStack(forgotPinConfirm)
                            .CommitAllowingStateLoss();
                        UnlatchDoorFragment.isFromRemoteUnlockFragment = false;
                    }
                    else
                    {
                        ParentFragmentManager.BeginTransaction()
                            .Replace(Resource.Id.HomeContainer, DroidUtilities.GetHomeFragmentInstance())
                            .AddToBackStack(forgotPinConfirm).CommitAllowingStateLoss();
                        EnterpriseHelper.Text(((MainActivity)Activity)._textview, Android.App.Application.Context,
                            Resource.String.app_name);
                        MainActivity.SetIconToolbar(3);
                    }
                };
                // Title and message are set after the OK handler is attached but before Show, so
                // the dialog opens with its text in place.
                txtAlertHeading.Text = title;
                txtAlertMsg.Text = message;
                alertDialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ForgetPinShowAlert", ex.Message, LogType.Exception);
            }
        }

        #endregion

        #region Set Message According to Status
        /// <summary>
        /// Marks both fields as invalid by giving them red outlines and red labels, then shows the
        /// message. The message goes through the enterprise text lookup first, so an enterprise can
        /// reword it.
        /// </summary>
        void SetMessage(string message, bool isShowPUIcon)
        {
            try
            {
                // These drawables stay until a focus change puts back the normal or selected
                // background.
                editTextPinLayout.SetBackgroundResource(Resource.Drawable.background_red_outlined);
                editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.background_red_outlined);
                _editTextLayoutSecondary.SetBackgroundResource(Resource.Drawable.right_rounded_background_red_default);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.right_rounded_background_red_default);
                _txtMessage.SetTextColor(Color.Red);
                _newPin.SetTextColor(Color.Red);
                _confirmPin.SetTextColor(Color.Red);
                _txtMessage.Visibility = ViewStates.Visible;
                _txtMessage.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, message);
                // Can only show the icon, never hide it, so an icon shown by an earlier offline
                // error stays visible when a mismatch message replaces it.
                if (isShowPUIcon)
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetMessage", ex.Message, LogType.Exception);
            }
        }

        #endregion
        #region Text Changed

        /// <summary>
        /// Widens letter spacing to 1.5 while the focused field holds text, and resets it to 0 when
        /// the field is cleared. Changes made while the field is not focused leave the spacing as
        /// it was.
        /// </summary>
        void _edittxtConfirmPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_edittxtConfirmPin.IsFocused && !string.IsNullOrEmpty(_edittxtConfirmPin.Text))
            {
                _edittxtConfirmPin.LetterSpacing = (float)1.5;
            }
            else if (_edittxtConfirmPin.IsFocused && string.IsNullOrEmpty(_edittxtConfirmPin.Text))
            {
                _edittxtConfirmPin.LetterSpacing = 0;
            }
            // Runs after every edit, whatever the focus, so the button always follows both current
            // lengths.
            ToggleButtonEnable(_edittxtNewPin.Text, _edittxtConfirmPin.Text);
        }

        /// <summary>
        /// Same logic as the confirm field, applied to the new-PIN field.
        /// </summary>
        void _edittxtNewPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_edittxtNewPin.IsFocused && !string.IsNullOrEmpty(_edittxtNewPin.Text))
            {
                _edittxtNewPin.LetterSpacing = (float)1.5;
            }
            else if (_edittxtNewPin.IsFocused && string.IsNullOrEmpty(_edittxtNewPin.Text))
            {
                _edittxtNewPin.LetterSpacing = 0;
            }
            ToggleButtonEnable(_edittxtNewPin.Text, _edittxtConfirmPin.Text);
        }

        #endregion
        #region TypeFaces and heght and width
        /// <summary>
        /// Sizes the screen in proportion to the display: margins and heights use raw pixels, and
        /// text sizes use the height in dp.
        /// </summary>
        void SetViewTypeFace()
        {
            // For example, 1920 px height at density 3 gives 640 dp.
            int heightInDp = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            //Set Container LinearLayout
            var lLayoutContainerParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // On a 1080 px wide screen each side margin is (int)(0.044444*1080) = 47 px.
            lLayoutContainerParams.LeftMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
            lLayoutContainerParams.RightMargin = (int)(0.044444 * Resources.DisplayMetrics.WidthPixels);
            lLayoutContainerParams.Gravity = GravityFlags.CenterVertical;
            lLayoutContainer.RequestLayout();
            lLayoutContainer.LayoutParameters = lLayoutContainerParams;
            //Set MainImage LinearLayout
            var lLayoutMainImageParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lLayoutMainImageParams.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
            lLayoutMainImageParams.BottomMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            lLayoutMainImage.RequestLayout();
            lLayoutMainImage.LayoutParameters = lLayoutMainImageParams;
            //Set Size of MainImage (Key Logo)
            _mainImageViewRegister.RequestLayout();
            // A square logo: on a 1920 px tall screen each side is (int)(0.1282*1920) = 246 px.
            _mainImageViewRegister.LayoutParameters.Width = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);
            _mainImageViewRegister.LayoutParameters.Height = (int)(0.1282 * Resources.DisplayMetrics.HeightPixels);

            var linearlayoutOutsideParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            linearLayoutOutside.RequestLayout();
            linearLayoutOutside.LayoutParameters = linearlayoutOutsideParams;

            var txtEnterPinParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            txtEnterPinParams.TopMargin = (int)(0.0205 * Resources.DisplayMetrics.HeightPixels);
            txtEnterPinParams.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
            _txtEnterPin.RequestLayout();
            _txtEnterPin.LayoutParameters = txtEnterPinParams;
            // TextSize is in sp. With 640 dp the label gets (int)(0.0192*640) = 12.
            _newPin.TextSize = ((int)((0.0192) * heightInDp));
            _edittxtNewPin.RequestLayout();

            var txtConfirmPinParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            txtConfirmPinParams.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
            txtConfirmPinParams.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
            _txtConfirmPin.RequestLayout();
            _txtConfirmPin.LayoutParameters = txtConfirmPinParams;
            _confirmPin.TextSize = ((int)((0.0192) * heightInDp));
            _edittxtConfirmPin.RequestLayout();

            // Gives the starting background of both field layouts. The focus handlers and
            // SetMessage later replace it.
            editTextPinLayout.SetBackgroundResource(Resource.Drawable.background_white_outlined_with_hand_cursor);
            editTextSecondPinLayout.SetBackgroundResource(Resource.Drawable.background_white_outlined_with_hand_cursor);

            // One params object is shared by both field layouts, so they get the same height, for
            // example (int)(0.061*1920) = 117 px.
            var txtConfirmPinLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
            editTextPinLayout.RequestLayout();
            editTextPinLayout.LayoutParameters = txtConfirmPinLayoutParams;
            editTextSecondPinLayout.RequestLayout();
            editTextSecondPinLayout.LayoutParameters = txtConfirmPinLayoutParams;
            // With 640 dp the fields and prompt get (int)(0.0205*640) = 13 sp, and the message
            // below gets (int)(0.0179*640) = 11 sp.
            _txttemporary_PIN.TextSize = ((int)((0.0205) * heightInDp));
            _edittxtNewPin.TextSize = ((int)((0.0205) * heightInDp));
            _edittxtConfirmPin.TextSize = ((int)((0.0205) * heightInDp));
            _txtMessage.TextSize = ((int)((0.0179) * heightInDp));

            // For example, 1080x1920 px gives a button area (int)(0.911*1080) = 983 px wide and
            // (int)(0.0615*1920) = 118 px tall, placed 118 px below the fields.
            var buttonLayoutParams = new LinearLayout.LayoutParams((int)(0.911 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
            buttonLayoutParams.TopMargin = (int)(0.0615 * Resources.DisplayMetrics.HeightPixels);
            buttonLayout.RequestLayout();
            buttonLayout.LayoutParameters = buttonLayoutParams;

            buttonLayout.LayoutParameters = buttonLayoutParams;
            _btnContinue.TextSize = ((int)((0.0179) * heightInDp));
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _edittxtConfirmPin);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _edittxtNewPin);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txttemporary_PIN);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnContinue);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _newPin);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _confirmPin);
        }

        #endregion
        #region Set Button State
        /// <summary>
        /// Only lengths are checked. For example, "1234" and "5678" enable the button, while "123"
        /// and "1234" do not. Whether the two entries match is checked later in SetGaldarixPin.
        /// </summary>
        void ToggleButtonEnable(string newPin, string confirmPin)
        {
            if (confirmPin.Length >= 4 && newPin.Length >= 4)
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }
        /// <summary>
        /// Setting both Enabled and Clickable to false, plus the grey background, stops taps and
        /// shows that the button is inactive.
        /// </summary>
        void DisableContinueButton()
        {
            _btnContinue.Enabled = false;
            _btnContinue.Clickable = false;
            _btnContinue.SetBackgroundResource(Resource.Drawable.background_disable);
        }

        /// <summary>
        /// Undoes DisableContinueButton by setting both flags and the rounded active background.
        /// </summary>
        void EnableContinueButton()
        {
            _btnContinue.Enabled = true;
            _btnContinue.Clickable = true;
            _btnContinue.SetBackgroundResource(Resource.Drawable.background_round_corner);
        }
        #endregion
    }
}
