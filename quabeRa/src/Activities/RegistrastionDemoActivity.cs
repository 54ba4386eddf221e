using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using quabeRa.Helper;
using Android.Text;
using Android.Util;
using Storage = PerpetualEngine.Storage;

namespace quabeRa.Activities
{
    [Activity(Label = "RegistrastionDemoActivity", Exported = false, ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class RegistrastionDemoActivity : Activity
    {
        public static EditText editTxtFirstName;
        public static EditText editTxtLastName;
        Button btnContinue;
        public static SwitchCompat _switchIC;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_registration_demo);

                Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                editTxtFirstName = FindViewById<EditText>(Resource.Id.editTxtFirstName);
                editTxtLastName = FindViewById<EditText>(Resource.Id.editTxtLastName);
                btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                _switchIC = FindViewById<SwitchCompat>(Resource.Id.switchIC);

                checkForButton();

                editTxtFirstName.TextChanged += (a, b) =>
                {
                    try
                    {
                        checkForButton();
                    }
                    catch (Exception e)
                    {
                        Log.Debug("RegistrationDemoActivity", "Exception:" + e.Message);
                    }
                };
                editTxtLastName.TextChanged += (a, b) =>
                {
                    try
                    {
                        checkForButton();

                    }
                    catch (Exception e)
                    {
                        Log.Debug("RegistrationDemoActivity", "Exception:" + e.Message);
                    }
                };

                btnContinue.Click += (a, b) =>
                {
                    try
                    {
                        Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("UserFirstName", editTxtFirstName.Text);
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("UserLastName", editTxtLastName.Text);
                        Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("IsNameSavedForDemoUser", true);
                        DroidUtilities.StartActivity(this, typeof(ImageCaptureDemoActivity));
                    }
                    catch (Exception e)
                    {
                        Log.Debug("RegistrationDemoActivity", "Exception:" + e.Message);
                    }
                };
            }
            catch (Exception e)
            {
                Log.Debug("RegistrationDemoActivity", "Exception:" + e.Message);
            }
        }

        private void checkForButton()
        {
            if(!string.IsNullOrWhiteSpace(editTxtFirstName.Text) && !string.IsNullOrWhiteSpace(editTxtLastName.Text))
            {
                EnableButton(btnContinue, true);
            }
            else
            {
                EnableButton(btnContinue, false);
            }
        }

        private void EnableButton(Button btn, bool isEnable)
        {
            btn.Enabled = isEnable;
            btn.Clickable = isEnable;
            btn.SetBackgroundResource(isEnable ? Resource.Drawable.roundedbuttonnormal : Resource.Drawable.roundedbuttondisable);

        }
    }

}
