using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Graphics;
using quabeRa.Base;
using Xamarin.Essentials;
using Android.Webkit;
using System.Threading.Tasks;
using quabeRa.Helper;
using Galdarix.Ble.DataContracts;
using quabeRa.Model;
using Android.Print;
using Android.Text;
using Android.Text.Style;
using Java.Lang.Reflect;
using Storage = PerpetualEngine.Storage;

namespace quabeRa.Activities
{
    [Activity(Label = "TermsAndConditionsActivityNew", Exported = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class TermsAndConditionsActivityNew : BaseActionBarActivity, View.IOnClickListener
    {
        static AndroidX.AppCompat.Widget.Toolbar _toolbar;
        TextView _textview;
        string _email;
        string _phone;
        int _phonenumLength;
        string _ccode;
        string comefrom;
        string _cflag;
        Button _btnAgree;
        TextView txtPleaseReview;
        private int CountryId;
        TextView txtIHaveRead;
        CheckBox _chkTc;
        Boolean _IsChecked;

        bool IsTermConditionReviewed;
        bool isValidated;
        bool isRegistered;
        bool isNewPinSet;
        string termText;
        WebView txtTermsConditions;
        LinearLayout linearLayout;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.activity_terms_conditions_new);

                Storage.SimpleStorage.SetContext(Android.App.Application.Context);

                IsTermConditionReviewed = Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsTermConditionReviewed", false);

                isValidated = Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                isRegistered = Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                isNewPinSet = Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsNewPinSet", false);

                _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.nav_action);

                txtPleaseReview = FindViewById<TextView>(Resource.Id.pleaseReview);
                txtIHaveRead = FindViewById<TextView>(Resource.Id.iHaveRead);

                txtIHaveRead.SetText(Resource.String.Accept_T_C_TextID);

                linearLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout);

                _chkTc = FindViewById<CheckBox>(Resource.Id.IsAgree);
                _chkTc.Clickable = false;
                _chkTc.Enabled = false;

                _btnAgree = FindViewById<Button>(Resource.Id.btnContinue);
                DisableContinueButton();

                SetSupportActionBar(_toolbar);
                _toolbar.SetTitle(Resource.String.SelectaPINToBeAdded_TitleID);

                _toolbar.SetNavigationIcon(Resource.Drawable.ic_close);
                _toolbar.SetNavigationOnClickListener(this);


                SupportActionBar.Title = null;
                _textview = _toolbar.FindViewById<TextView>(Resource.Id.nav_title);

                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _textview);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, txtPleaseReview);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, txtIHaveRead);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _btnAgree);

                txtTermsConditions = FindViewById<WebView>(Resource.Id.webview);
                txtTermsConditions.ScrollChange += Control_ScrollChange;

                _textview.Text = "Terms & Conditions";

                txtTermsConditions.LoadUrl("file:///android_asset/termAndConditions.html");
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
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(TermsAndConditionsActivityNew), e.Message, LogType.Exception);
            }
            _btnAgree.Click += (sender, e) =>
            {
                try
                {
                    if (isNewPinSet && isRegistered && isValidated)
                    {
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAgreeMentReviewed", true);
                        DroidUtilities.StartActivity(this, typeof(MainActivity));
                    }
                    else
                        if (IsTermConditionReviewed)
                    {
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAgreeMentReviewed", true);
                        ValidateUser(_email, _phone);
                    }
                    else
                    {
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsTermConditionReviewed", true);
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsAgreeMentReviewed", true);
                        ValidateUser(_email, _phone);
                    }


                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(TermsAndConditionsActivityNew) + ": Initialize", ex.Message, LogType.Exception);
                }
            };
        }

        private void _chkTc_Click(object sender, EventArgs e)
        {
            if (_chkTc.Checked)
            {
                _chkTc.SetButtonDrawable(Resource.Drawable.ic_blue_circle_with_check);
                EnableContinueButton();
            }
            else
            {
                _chkTc.SetButtonDrawable(Resource.Drawable.circle);
                DisableContinueButton();
            }

        }

        private async Task ValidateUser(string email, string phone)
        {
            try
            {
                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", string.Empty);
                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", 10);

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    RunOnUiThread(() =>
                    {
                        Android.Widget.Toast.MakeText(this, Resource.String.nonetwork_available, ToastLength.Short).Show();
                    });

                    return;
                }

                RunOnUiThread(() =>
                {
                    DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10));
                });

                if (!(await ApplicationStartup.objNetworkHelper.IsSiteReachable()))
                {
                    RunOnUiThread(() =>
                    {
                        Android.Widget.Toast.MakeText(this, Resource.String.nonetwork_available, ToastLength.Short).Show();
                    });
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }


                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("MobileNumber", phone);
                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", false);

                await Task.Factory.StartNew(() =>
                {
                    try
                    {

                        var response = ServiceHelper.ValidateUser(Android.App.Application.Context, new ValidateUserRequest()
                        {
                            EmailId = email,
                            CountryCode = _ccode,
                            MobileNumber = phone
                        });

                        DroidUtilities.HideCurrentDialog(this);

                        if (response == null)
                        {
                            RunOnUiThread(() =>
                            {
                                Android.Widget.Toast.MakeText(this, "Please Retry", ToastLength.Short).Show();
                            });
                            return;
                        }

                        if (response.IsSuccess)
                        {
                            if (response?.Data != null && response.Data.UserType != UserType.NotFound)
                            {
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", true);
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);

                                if (!email.Contains((DroidUtilities.GetObvemexDomainFromManifest(Android.App.Application.Context))))
                                {
                                    Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", 1);
                                }
                                else
                                {
                                    Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", 2);
                                }

                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("SuccesloginTime", DateTime.Now);
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsDualPin", response.Data.IsDualPinSubscribed);
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", _ccode);
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", _phonenumLength);
                                Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CountryId", CountryId);
                                DroidUtilities.StartActivity(this, typeof(RegisterAuthorizerActivity));
                            }
                        }
                        else if (!response.IsSuccess)
                        {

                            if (response.Message.Contains("Invalid email ID", StringComparison.OrdinalIgnoreCase))
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        string clientServicesEmail = @"client-services@support.example";
                                        response.Message = response.Message + " or " + clientServicesEmail;

                                        var mySpannableString = new SpannableString(response.Message);

                                        MyClickableSpan MyClickableSpan = new MyClickableSpan();

                                        Intent emailIntent = new Intent(Intent.ActionSend);
                                        emailIntent.SetType("message/rfc822");
                                        //to
                                        emailIntent.PutExtra(Intent.ExtraEmail, new string[] { clientServicesEmail });

                                        try
                                        {
                                            MyClickableSpan.Click += v =>
                                            {
                                                StartActivity(Intent.CreateChooser(emailIntent, "Contact Client Services Team"));
                                            };
                                        }
                                        catch (ActivityNotFoundException ex)
                                        {
                                            Toast.MakeText(this, "There is no email client installed.", ToastLength.Short).Show();
                                            DroidUtilities.LogAnalytics(nameof(ValidateUser), ex.Message, LogType.Exception);
                                        }

                                        OnButtonBackPressed(response.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        DroidUtilities.LogAnalytics(nameof(ValidateUser), e.Message, LogType.Exception);
                                    }

                                });
                            }
                            else if (response.Message.Contains("invalid phone number", StringComparison.OrdinalIgnoreCase))
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        OnButtonBackPressed(response.Message);

                                    }
                                    catch (Exception e)
                                    {
                                        DroidUtilities.LogAnalytics(nameof(ValidateUser), e.Message, LogType.Exception);
                                    }

                                });
                            }
                            else if (response.Message.Contains("does not match our records", StringComparison.OrdinalIgnoreCase))
                            {
                                RunOnUiThread(() =>
                                {
                                    OnButtonBackPressed(response.Message);

                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    OnButtonBackPressed(response.Message);

                                });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        DroidUtilities.HideCurrentDialog(this);
                        DroidUtilities.LogAnalytics(nameof(ValidateUser) + $" : Inside Task", e.Message, LogType.Exception);
                    }

                });
            }
            catch (Exception e)
            {
                DroidUtilities.HideCurrentDialog(this);
                DroidUtilities.LogAnalytics(nameof(ValidateUser), e.Message, LogType.Exception);

            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            Storage.SimpleStorage.SetContext(Android.App.Application.Context);
        }

        private void setHeader()
        {
            if (isNewPinSet && isRegistered && isValidated)//logged In
            {
                _textview.Text = "We’ve Updated Our End User \nLicense Agreement";
                _toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back);
            }
        }

        private void DisableContinueButton()
        {
            _btnAgree.Enabled = false;
            _btnAgree.Clickable = false;
            _btnAgree.SetBackgroundResource(Resource.Drawable.roundedbuttondisable);
        }

        public void OnClick(View v)
        {
            if (!isNewPinSet && !isRegistered && !isValidated)
            {
                OnButtonBackPressed(null);
            }
        }

        public override void OnBackPressed()
        {
            if (!isNewPinSet && !isRegistered && !isValidated)
            {
                OnButtonBackPressed(null);
            }
        }

        private void Control_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            try
            {
                var wv = sender as WebView;
                var contentHeighScaled = Math.Floor(wv.ContentHeight * wv.Scale);
                var  scrolledHeight = wv.Height;
                var ScrollThreshold = contentHeighScaled - (scrolledHeight + 8);
                if (e.ScrollY >= ScrollThreshold)
                {
                    ///Here user has reached bottom
                    _chkTc.Clickable = true;
                    _chkTc.Enabled = true;
                    linearLayout.Alpha = 1.0f;
                }
            }
            catch (Exception exception)
            {
            }
        }

        private void EnableContinueButton()
        {
            _btnAgree.Enabled = true;
            _btnAgree.Clickable = true;
            _btnAgree.SetBackgroundResource(Resource.Drawable.roundedbuttonnormal);
        }

        private void OnButtonBackPressed(string message)
        {
            Intent intent = new Intent(this, typeof(ValidateUserActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra("Email", _email);
            intent.PutExtra("Phone", _phone);
            intent.PutExtra("IsChecked", _IsChecked);
            intent.PutExtra("CCode", _ccode);
            intent.PutExtra("CFlag", _cflag);
            intent.PutExtra("Message", message);
            intent.PutExtra("PhoneNumlength", _phonenumLength);
            intent.PutExtra("CountryId", CountryId);
            StartActivity(intent);
            Finish();
        }

        private class MyClickableSpan: ClickableSpan
        {
            public Action<View> Click;

            public override void OnClick(View widget)
            {
                Click?.Invoke(widget);
            }
        }
    }
}
