using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Threading.Tasks;
using View = Android.Views.View;

namespace quabeRa.Activities
{
    [Activity(Label = "AlertRegisterActivity", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class AlertRegisterActivity : BaseActionBarActivity
    {
        private TextView _toolbarTitle;
        private TextView _txtErrorMessage;
        private EditText _edittextAlertPin;
        private Button _btnRegister;
        private TextView _txtCancelAlert;
        private TextView _txtAlertMessage;
        private ImageView _imgCancel;
        private ImageView _mainImageViewRegister;
        private ImageButton _imgBtnClose;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.activity_alert_register);
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                AndroidX.AppCompat.Widget.Toolbar toolbar =FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;
                _toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.txtHomePageName);
                _imgBtnClose = toolbar.FindViewById<ImageButton>(Resource.Id.imgBtnClose);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AlertRegisterActivity", ex.Message);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            Initialize();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            DroidUtilities.StartActivity(this, typeof(MainActivity));
            Finish();
        }

        void Initialize()
        {
            _txtErrorMessage = FindViewById<TextView>(Resource.Id.txtErrorMsgAlert);
            _edittextAlertPin = FindViewById<EditText>(Resource.Id.edittext_register_alertpin);
            _btnRegister = FindViewById<Button>(Resource.Id.btnRegister);
            _txtCancelAlert = FindViewById<TextView>(Resource.Id.txtRegisterCancelAlert);
            _txtAlertMessage = FindViewById<TextView>(Resource.Id.txtAlertRegisterMessage);
            _imgCancel = FindViewById<ImageView>(Resource.Id.imgBtnClose);
            _mainImageViewRegister = FindViewById<ImageView>(Resource.Id.imgViewAlertRegisterMain);

            SetViewTypeFace();

            _imgCancel.Visibility = ViewStates.Visible;
            _mainImageViewRegister.SetBackgroundResource(Resource.Drawable.ic_alert_register);
            _txtCancelAlert.SetText(Resource.String.txt_register_and_cancel_alert);

            if (!_btnRegister.HasOnClickListeners)
            {
                _btnRegister.Click += delegate
                {
                    if (!ValidatePin())
                    {
                        RegisterUserForAlert();
                    }
                };
            }

            if (!_txtCancelAlert.HasOnClickListeners)
            {
                _txtCancelAlert.Click += delegate
                {
                    DroidUtilities.StartActivity(this, typeof(MainActivity));
                    Finish();
                };
            }

            if (!_imgBtnClose.HasOnClickListeners)
            {
                _imgBtnClose.Click += delegate
                {
                    DroidUtilities.StartActivity(this, typeof(MainActivity));
                    Finish();
                };
            }
        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _toolbarTitle);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtErrorMessage);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _edittextAlertPin);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _btnRegister);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtCancelAlert);
            DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _txtAlertMessage);
        }

        private bool ValidatePin()
        {
            bool err = false;
            string pwd = _edittextAlertPin.Text.Trim();

            if (pwd.Length == 0)
            {
                _edittextAlertPin.SetBackgroundResource(Resource.Drawable.edittext_missing);
                _edittextAlertPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.warning_icon_small, 0, 0, 0);
                _txtErrorMessage.Text = GetString(Resource.String.alertPinReq);
                err = true;
            }
            else if (pwd.Length < 4)
            {
                _edittextAlertPin.SetBackgroundResource(Resource.Drawable.edittext_missing);
                _edittextAlertPin.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.warning_icon_small, 0, 0, 0);
                _txtErrorMessage.Text = GetString(Resource.String.alertPinShort);
                err = true;
            }
            return err;
        }

        private async void RegisterUserForAlert()
        {
            try
            {
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10), null);

                    var isAlertServerReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    if (isAlertServerReachable)
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsAlertRegistered", false);

                        await Task.Factory.StartNew(() =>
                        {
                            var request = new RegisterUserForAlertRequest();
                            request.AlertPin = _edittextAlertPin.Text;
                            var response = ServiceHelper.RegisterUserForAlert(global::Android.App.Application.Context, request);

                            DroidUtilities.HideCurrentDialog(this);

                            if (response == null)
                            {
                                return;
                            }

                            RunOnUiThread(() =>
                            {
                                if (response.IsSuccess)
                                {
                                    SimpleStorage.EditGroup("MkMobileStorage").Put<string>("AlertPin", _edittextAlertPin.Text);
                                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsAlertAlreadyRegistered", true);
                                    SimpleStorage.EditGroup("MkMobileStorage").Put("IsAlertRegistered", true);

                                    if (HomeFragment.IsAlertIcon)
                                    {
                                        DroidUtilities.StartActivity(this, typeof(AlertSentActivity));
                                        Finish();
                                    }
                                    else if (!HomeFragment.IsAlertIcon)
                                    {
                                        DroidUtilities.StartActivity(this, typeof(MainActivity));
                                        Finish();
                                    }
                                }
                                else
                                {
                                    _txtErrorMessage.Text = response.Message.Contains("Please enter correct PIN.") ? "Please enter correct PIN." : response.Message;
                                }
                            });
                        });
                    }
                    else
                    {
                        _txtErrorMessage.Text = "Network Connection Unavailable";
                        DroidUtilities.HideCurrentDialog(this);
                    }
                }
                else
                {
                    _txtErrorMessage.Text = "Network Connection Unavailable";
                }
            }
            catch (Exception ex)
            {
                _txtErrorMessage.Text = ex.Message;
                DroidUtilities.LogAnalytics("AlertRegisterActivity RegisterUserForAlert", ex.Message, LogType.Info);
                DroidUtilities.HideCurrentDialog(this);
            }
        }
    }
}
