/*
 * Shows the terms-and-conditions screen and decides where the user goes after agreeing. The
 * bundled terms page loads into a WebView, and scrolling near its bottom unlocks the checkbox.
 * Checking the box unlocks the Agree button. Three flags read from the "MkMobileStorage" group in
 * OnCreate choose what Agree does: open MainActivity, validate the user against the service, or
 * hand off to TermsAndConditionsActivityNew. Validation checks the network, calls the service on a
 * background task, and either stores the user's settings and opens RegisterAuthorizerActivity or
 * returns to ValidateUserActivity with the server's message.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using System;
using System.Threading.Tasks;
using static Android.Widget.CompoundButton;
using static Android.Widget.TextView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace quabeRa.Activities
{
    /// <summary>
    /// Declaring ConfigChanges.Orientation keeps Android from recreating the activity on an
    /// orientation change, and the screen is locked to portrait anyway; Exported = false keeps
    /// other apps from starting it.
    /// </summary>
    [Activity(Label = "TermsAndConditionsActivity", Exported = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TermsAndConditionsActivity : Base.BaseActionBarActivity, View.IOnClickListener
    {
        #region UIComponent
        /// <summary>
        /// Static, so this field is shared by every instance of the activity and reassigned by each
        /// OnCreate.
        /// </summary>
        private static Toolbar _toolbar;
        private TextView _textview;
        /// <summary>
        /// The values from _email through CountryId come from the launching Intent and are only
        /// passed on, unchanged, to the next activity or the service call.
        /// </summary>
        private string _email;
        private string _phone;
        /// <summary>
        /// Defaults to 10 when the extra is absent and is saved as "PhoneNumberLength" after a
        /// successful validation.
        /// </summary>
        private int _phonenumLength;
        private string _ccode;
        private string comefrom;
        private string _cflag;
        private Button _btnAgree;
        private TextView txtPleaseReview;
        /// <summary>
        /// Defaults to 2 when the "CountryId" extra is absent.
        /// </summary>
        private int CountryId;
        private TextView txtIHaveRead;
        private CheckBox _chkTc;
        /// <summary>
        /// Read from the "IsChecked" extra with a default of true; it is only forwarded, never
        /// tested here.
        /// </summary>
        private bool _IsChecked;
        /// <summary>
        /// The four flags below are read once in OnCreate and not refreshed, so storage writes made
        /// later on this screen do not change its branching.
        /// </summary>
        private bool IsTermConditionReviewed;
        private bool isValidated;
        private bool isRegistered;
        private bool isNewPinSet;
        string termText;
        /// <summary>
        /// WebView that renders the bundled terms page; its scroll events gate the checkbox.
        /// </summary>
        private WebView txtTermsConditions;
        /// <summary>
        /// Container whose Alpha is set to 1 once the user has scrolled to the end of the terms.
        /// </summary>
        private LinearLayout linearLayout;
        #endregion

        #region ActivityLifecyle
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.TermsAndConditions);
                PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
                // Each flag defaults to false when it has never been stored, which is the state of
                // a new install.
                IsTermConditionReviewed = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsTermConditionReviewed", false);
                isValidated = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                isRegistered = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                isNewPinSet = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNewPinSet", false);

                _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                txtPleaseReview = FindViewById<TextView>(Resource.Id.txt_manage_pin_airport_reg);
                txtIHaveRead = FindViewById<TextView>(Resource.Id.txt_i_have_read);
                linearLayout = FindViewById<LinearLayout>(Resource.Id.topRelative);

                _chkTc = FindViewById<CheckBox>(Resource.Id.chkterms);
                // The checkbox stays disabled until Control_ScrollChange sees the bottom of the
                // terms.
                _chkTc.Enabled = false;
                _btnAgree = FindViewById<Button>(Resource.Id.btn_Agree);
                // Agree stays disabled until the checkbox is checked.
                DisableContinueButton();

                SetSupportActionBar(_toolbar);
                _toolbar.SetTitle(Resource.String.terms_and_conditions_title);

                // The back arrow is shown only when the user is neither registered nor validated,
                // which matches the cases in which OnClick and OnBackPressed navigate.
                if (!isRegistered && !isValidated)
                {
                    _toolbar.SetNavigationIcon(Resource.Drawable.header_back_icon);
                }
                _toolbar.SetNavigationOnClickListener(this);

                SupportActionBar.Title = null;

                Helper.DroidUtilities.OverrideFontsToAvenir(this, Helper.AvenirFontSize.Medium, txtPleaseReview);
                Helper.DroidUtilities.OverrideFontsToAvenir(this, Helper.AvenirFontSize.Medium, txtIHaveRead);
                Helper.DroidUtilities.OverrideFontsToAvenir(this, Helper.AvenirFontSize.Medium, _btnAgree);
                setHeader();

                txtTermsConditions = FindViewById<WebView>(Resource.Id.web_view_terms_and_condition);
                // Loads the page from the app's assets folder, so no network is needed to show the
                // terms.
                txtTermsConditions.LoadUrl("file:///android_asset/eula.html");
                txtTermsConditions.ScrollChange += Control_ScrollChange;
                
                _toolbar.SetNavigationOnClickListener(this);

                _email = Intent.GetStringExtra("Email");
                _phone = Intent.GetStringExtra("Phone");
                comefrom = Intent.GetStringExtra("Splash");
                _IsChecked = Intent.GetBooleanExtra("IsChecked", true);
                _ccode = Intent.GetStringExtra("CCode");
                _cflag = Intent.GetStringExtra("CFlag");
                _phonenumLength = Intent.GetIntExtra("PhoneNumlength", 10);

                CountryId = Intent.GetIntExtra("CountryId", 2);
                _chkTc.Click += _chkTc_Click;

            }
            catch (Exception ex)
            {
                // An exception here is only logged, and the Agree handler below is still attached.
                Helper.DroidUtilities.LogAnalytics("TermsAndConditionsActivity", ex.Message, Model.LogType.Exception);
            }
            // Three outcomes: a fully set-up user goes to MainActivity, a user who has already
            // reviewed the terms is validated, and anyone else is sent to
            // TermsAndConditionsActivityNew.
            _btnAgree.Click += (sender, e) =>
            {
                try
                {
                    // All three flags must be true; any one of them false falls through to the
                    // next branch.
                    if (isNewPinSet && isRegistered && isValidated)
                    {
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAgreeMentReviewed", true);
                        Helper.DroidUtilities.StartActivity(this, typeof(MainActivity));
                    }
                    else if (IsTermConditionReviewed)
                    {
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAgreeMentReviewed", true);
                        // The returned task is not awaited, so the handler returns at the first
                        // await inside ValidateUser, which reports its own failures through its
                        // catch blocks.
                        ValidateUser(_email, _phone);
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(TermsAndConditionsActivityNew));
                        // NewTask together with ClearTask empties the back stack, so Back from the
                        // next screen cannot return here.
                        intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                        intent.PutExtra("Email", _email);
                        intent.PutExtra("Phone", _phone);
                        intent.PutExtra("IsChecked", _IsChecked);
                        intent.PutExtra("CCode", _ccode);
                        intent.PutExtra("CFlag", _cflag);
                        intent.PutExtra("CountryId", CountryId);
                        intent.PutExtra("PhoneNumlength", _phonenumLength);
                        this.StartActivity(intent);
                        this.Finish();
                    }
                }
                catch (Exception ex)
                {
                    Helper.DroidUtilities.LogAnalytics("TermsAndConditionsActivity: Initialize", ex.Message, Model.LogType.Exception);
                }
            };

           
        }

        /// <summary>
        /// Treats the terms as read once the scroll position is within 8 pixels of the end.
        /// ContentHeight is in CSS pixels, so it is multiplied by Scale to get view pixels.
        /// Example: ContentHeight 1000 and Scale 2.0 give 2000; with a view Height of 800,
        /// bottomDetector is 2000 − 808 = 1192, so ScrollY ≥ 1192 unlocks the checkbox. Nothing
        /// disables it again, and any exception is ignored, leaving the checkbox as it was.
        /// </summary>
        private void Control_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            try
            {
                var client = sender as WebView;
                int contentHeight = (int)Math.Floor(client.ContentHeight * client.Scale);
                int scrollviewHeight = client.Height;
                int bottomDetector = contentHeight - (scrollviewHeight + 8);
                if (e.ScrollY >= bottomDetector)
                {
                    _chkTc.Clickable = true;
                    _chkTc.Enabled = true;
                    linearLayout.Alpha = 1;
                }
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// CompoundButton toggles its Checked state before raising Click, so Checked already holds
        /// the new value here.
        /// </summary>
        private void _chkTc_Click(object sender, EventArgs e)
        {
            if (_chkTc.Checked)
            {
                _chkTc.SetButtonDrawable(Resource.Drawable.yesCircle);
                EnableContinueButton();
            }
            else
            {
                _chkTc.SetButtonDrawable(Resource.Drawable.noRadio);
                DisableContinueButton();
            }
        }

        /// <summary>
        /// The network checks run on the calling thread. The blocking service call runs inside
        /// Task.Factory.StartNew, so every toast and navigation there goes through RunOnUiThread.
        /// </summary>
        async Task ValidateUser(string email, string phone)
        {
            try
            {
                // Resets dial code and length first; only a successful validation writes the real
                // values back, so a failed attempt leaves these defaults.
                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", string.Empty);
                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", 10);
                // Without a connection the method returns before the loading dialog is shown, so
                // no dialog needs hiding.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.InternerDown, ToastLength.Short).Show();
                    });
                    return;
                }
                RunOnUiThread(() =>
                {
                    // The loading dialog is given a 10-second duration; the paths below also hide
                    // it themselves.
                    Helper.DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));
                });

                var result = await ApplicationStartup.objNetworkHelper.IsSiteReachable();

                // The site is unreachable even though the device is connected; the dialog is
                // hidden after the toast is queued.
                if (!result)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, Resource.String.InternerDown, ToastLength.Short).Show();                         
                    });
                    Helper.DroidUtilities.HideCurrentDialog(this);
                    return;
                }


                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("MobileNumber", phone);
                // IsValidated is cleared before the call, so it becomes true again only on the
                // success path below.
                PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("IsValidated", false);
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var response = Helper.ServiceHelper.ValidateUser(Application.Context, new Galdarix.Ble.DataContracts.ValidateUserRequest { EmailId = email, CountryCode = _ccode, MobileNumber = phone });
                        // The dialog is hidden as soon as the call returns, before the response is
                        // examined.
                        Helper.DroidUtilities.HideCurrentDialog(this);
                        // A null response shows "Please Retry" and leaves the user on this screen.
                        if (response == null)
                        {
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "Please Retry", ToastLength.Short).Show();
                            });
                            return;
                        }
                        if (response.IsSuccess)
                        {
                            if (response.Data != null)
                            {
                                // A successful response with a null Data or an Invalid user type
                                // does nothing further: no message, no navigation, and IsValidated
                                // stays false.
                                if (response.Data.UserType != Galdarix.Ble.DataContracts.UserType.Invalid)
                                {
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", true);

                                    // A successful validation resets the failed-registration
                                    // counter to 0.
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);

                                    //Save CurrentEnterprise in app
                                    if(!email.Contains(Helper.DroidUtilities.GetIrvineDomainFromManifest(Application.Context)))
                                    {
                                        // An email that does not contain the domain read from the
                                        // manifest is stored as the Galdarix enterprise, and any
                                        // other as Irvine. A null email makes Contains throw,
                                        // which the task's catch block logs.
                                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", (int)alraVo.Common.Enterprises.Galdarix);
                                    }
                                    else
                                    {
                                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", (int)alraVo.Common.Enterprises.Irvine);
                                    }

                                    // Stores local device time, not UTC.
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("SuccesloginTime", DateTime.Now);


                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsDualPin", response.Data.IsDualPinSubscribed);
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", _ccode);
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", _phonenumLength);
                                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CountryId", CountryId);
                                    // Opens the next step only after all the values above have
                                    // been written.
                                    Helper.DroidUtilities.StartActivity(this, typeof(RegisterAuthorizerActivity));
                                }
                            }
                        }
                        else if (!response.IsSuccess)
                        {
                            #region Exceptional Data
                            // Messages are matched by case-insensitive substring in this order, so
                            // a message holding more than one phrase takes the first matching
                            // branch. A null Message throws here and is handled by the task's
                            // catch block.
                            if (response.Message.Contains("Invalid email ID", StringComparison.OrdinalIgnoreCase))
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {

                                        string s = "help@support.example";
                                        // The += writes the support address back into
                                        // response.Message itself, so the message passed to
                                        // OnButtonBackPressed below includes it.
                                        var msg = response.Message += " or " + s;
                                        SpannableString ss = new SpannableString(response.Message);
                                        MyClickableSpan clickableSpan = new MyClickableSpan();
                                        var emailIntent = new Intent(Intent.ActionSend);
                                        // The "message/rfc822" type asks the chooser to list email
                                        // apps.
                                        emailIntent.SetType("message/rfc822");
                                        emailIntent.PutExtra(Intent.ExtraEmail, new[] { s });
                                        try
                                        {
                                            // The chooser opens only when the span's Click
                                            // delegate fires; subscribing to the delegate here
                                            // does not start any activity.
                                            clickableSpan.Click += v => {
                                              
                                                StartActivity(Intent.CreateChooser(emailIntent, "Contact Client Services Team"));
                                            } ;
                                        }
                                        catch (Android.Content.ActivityNotFoundException ex)
                                        {
                                            Toast.MakeText(this, "There is no email client installed.", ToastLength.Short).Show();
                                            Helper.DroidUtilities.LogAnalytics("ValidateUser", ex.Message, Model.LogType.Exception);
                                        }

                                        // Like every failure branch, this returns to
                                        // ValidateUserActivity with the server message so it can
                                        // be shown there.
                                        OnButtonBackPressed(response.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        Helper.DroidUtilities.LogAnalytics("ValidateUser", ex.Message, Model.LogType.Exception);
                                    }
                                });
                            }
                            else if (response.Message.Contains("invalid phone number", StringComparison.OrdinalIgnoreCase))
                            {
                                // Sends the user back with the unmodified server message.
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        OnButtonBackPressed(response.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        Helper.DroidUtilities.LogAnalytics("ValidateUser", ex.Message, Model.LogType.Exception);
                                    }
                                });
                            }
                            else if (response.Message.Contains("does not match our records", StringComparison.OrdinalIgnoreCase))
                            {
                                // Unlike the two branches above, this call has no local try/catch.
                                RunOnUiThread(() =>
                                {
                                    OnButtonBackPressed(response.Message);
                                });

                            }
                            #endregion
                            else{
                                // Any other failure message is also sent back unchanged.
                                RunOnUiThread(() =>
                                {
                                    OnButtonBackPressed(response.Message);
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures inside the task hide the dialog and are logged, but the user
                        // sees no message.
                        Helper.DroidUtilities.HideCurrentDialog(this);
                        Helper.DroidUtilities.LogAnalytics("ValidateUser : Inside Task", ex.Message, Model.LogType.Exception);
                    }
                });

            }
            catch (Exception ex)
            {
                // Catches failures from the network checks, such as IsSiteReachable throwing,
                // before the task starts.
                Helper.DroidUtilities.HideCurrentDialog(this);
                Helper.DroidUtilities.LogAnalytics("ValidateUser", ex.Message, Model.LogType.Exception);
            }

        }
        protected override void OnResume()
        {
            base.OnResume();
            // Sets the storage context again on every resume, not only in OnCreate.
            PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Replaces the review prompt with the title text only for a fully set-up user, the same
        /// case in which Agree opens MainActivity.
        /// </summary>
        private void setHeader()
        {
            if (isNewPinSet && isRegistered && isValidated)
            {
                txtPleaseReview.SetText(Resource.String.terms_and_conditions_title);
            }
        }

        /// <summary>
        /// Grey background plus Enabled and Clickable set to false make the button look and act
        /// inactive; EnableContinueButton reverses all three.
        /// </summary>
        private void DisableContinueButton()
        {
            _btnAgree.Enabled = false;
            _btnAgree.Clickable = false;
            _btnAgree.SetBackgroundResource(Resource.Drawable.button_rounded_corners_grey);
        }
        #endregion
        #region EventHandler
        /// <summary>
        /// Handles taps on the toolbar's navigation icon; the condition needs all three flags
        /// false, so any set flag makes the tap do nothing.
        /// </summary>
        public void OnClick(View v)
        {
            if (!isNewPinSet && !isRegistered && !isValidated)
            {
                OnButtonBackPressed(null);
            }
        }
        /// <summary>
        /// base.OnBackPressed is never called, so the Back key closes nothing; it only navigates
        /// when all three flags are false.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!isNewPinSet && !isRegistered && !isValidated)
            {
                OnButtonBackPressed(null);
            }
        }
        private void EnableContinueButton()
        {
            _btnAgree.Enabled = true;
            _btnAgree.Clickable = true;
            // Restores the active button style set in the layout's usual look.
            _btnAgree.SetBackgroundResource(Resource.Drawable.rectangular_button);
        }
        #endregion
        /// <summary>
        /// Returns to ValidateUserActivity with the values the user entered, so they can be
        /// corrected and sent again. message is null for plain back navigation and carries the
        /// server's text after a failed validation. ClearTask removes this screen from the back
        /// stack, and Finish ends it.
        /// </summary>
        private void OnButtonBackPressed(string message)
        {
            var intent = new Intent(this, typeof(ValidateUserActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra("Email", _email);
            intent.PutExtra("Phone", _phone);
            intent.PutExtra("IsChecked", _IsChecked);
            intent.PutExtra("CCode", _ccode);
            intent.PutExtra("CFlag", _cflag);
            intent.PutExtra("Message", message);
            intent.PutExtra("PhoneNumlength", _phonenumLength);
            intent.PutExtra("CountryId", CountryId);
            this.StartActivity(intent);
            this.Finish();
        }
        /// <summary>
        /// ClickableSpan that forwards OnClick to the Click delegate and does nothing when no
        /// delegate is assigned.
        /// </summary>
        private class MyClickableSpan : ClickableSpan
        {
            public Action<View> Click;
            public override void OnClick(View widget)
            {
                if (Click != null)
                    Click(widget);
            }
        }
    }
}
