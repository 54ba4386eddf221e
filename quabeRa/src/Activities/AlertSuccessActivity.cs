using System;
using Android.App;
using Android.OS;
using Android.Text.Style;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using quabeRa.Base;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using static Android.Graphics.Bitmap;
using static Android.Graphics.Drawables.DrawableContainer;
using Android.Views;
using Android.Util;
using Android.Text;
using Android.Content;
using AndroidX.Core.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using quabeRa.Model;
using Microsoft.AppCenter.Analytics;

namespace quabeRa.Activities
{
    [Activity(Label = "AlertSuccessActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class AlertSuccessActivity : BaseActionBarActivity
    {
        TextView alertSentImage;
        TextView _toolbarTitle;
        ImageButton _imgBtnClose;
        TextView _txtAlertHasSent;
        static LinearLayout _lLinearLayout;
        LinearLayout _lLayoutScreenWrapper;
        TextView _txtLocationSentHeader, _txtAddress1;
        public static string Location { get; set; }
        public Context Context { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                Context = this;
                SetContentView(Resource.Layout.AlertSuccessLayout);

                var toolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.AlertSuccessToolbar);
                SetSupportActionBar(toolBar);
                SupportActionBar.Title = null;
                _toolbarTitle = toolBar.FindViewById<TextView>(Resource.Id.ab_back_toolbar_title);
                alertSentImage = FindViewById<TextView>(Resource.Id.alertSentImage);
                _imgBtnClose = toolBar.FindViewById<ImageButton>(Resource.Id.ab_back_imgBtnClose);
                _lLinearLayout = FindViewById<LinearLayout>(Resource.Id.lLinearLayout_id);
                _lLayoutScreenWrapper = FindViewById<LinearLayout>(Resource.Id.llayoutScreenWrapper);

                EnterpriseHelper.Text(_toolbarTitle, Android.App.Application.Context, Resource.String.txtEnt_galdarixPresence);
                try
                {
                    if (_toolbarTitle.Text == "GaldarixPresence" || _toolbarTitle.Text == "TORRAVIO SMITH")
                    {
                        SpannableString firstTitlePart = new SpannableString("Galdarix");
                        firstTitlePart.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.DarkRed), 0, firstTitlePart.Length(), SpanTypes.ExclusiveExclusive);
                        _toolbarTitle.SetText(firstTitlePart, TextView.BufferType.Normal);
                        SpannableString secondTitlePart = new SpannableString("Presence");
                        secondTitlePart.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), 0, secondTitlePart.Length(), SpanTypes.ExclusiveExclusive);
                        _toolbarTitle.Append(secondTitlePart);
                    }
                }
                catch (Exception ex)
                {
                    Log.Debug("Error", ex.Message);
                }
                EnterpriseHelper.SetBackgroundResource(_lLinearLayout, Android.App.Application.Context, EnterpriseHelper.LightBGDict);

                //toolbar back button event
                if (_imgBtnClose.HasOnClickListeners == false)
                {
                    _imgBtnClose.Click += (sender, e) =>
                    {
                        DroidUtilities.StartActivity(this, typeof(MainActivity));
                    };
                }
                //Start background color animation of linear layout(or any layout).
                // Edit to take effect faster or slower
                int fadeOutDuration = 700;
                // Colors, modify to your needs 
                ContextCompat.GetColor(Context, Resource.Color.purple_normal_essentialImagesBG);
                ColorDrawable colorDrawableFirst = new ColorDrawable(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.purple_normal_essentialImagesBG)));
                ColorDrawable colorDrawableSecond = new ColorDrawable(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.purple_normal_essentialImagesBG)));  //Purple

                AnimationDrawable animationDrawable = new AnimationDrawable();
                animationDrawable.AddFrame(colorDrawableFirst, fadeOutDuration);
                animationDrawable.AddFrame(colorDrawableSecond, fadeOutDuration);
                animationDrawable.OneShot = false;

                _lLayoutScreenWrapper.SetBackground(animationDrawable);
                animationDrawable.Start();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(AlertSuccessActivity), ex.Message, LogType.Exception);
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
            this.Finish();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Location = string.Empty;
        }

        private void Initialize()
        {
            _txtAlertHasSent = FindViewById<TextView>(Resource.Id.txtAlertHasSent);
            _txtLocationSentHeader = FindViewById<TextView>(Resource.Id.txtLocationSentHeader);
            _txtAddress1 = FindViewById<TextView>(Resource.Id.txtAddress1);

            if (string.IsNullOrEmpty(Location) == false)
            {
                _txtAddress1.Text = string.Empty;
                _txtAddress1.Text = Location;
            }
            else
            {
                _txtLocationSentHeader.Text = "No Location";
                this._txtAddress1.Visibility = ViewStates.Gone;
            }

            SetViewTypeFace();

            //Set context
            SimpleStorage.SetContext(Android.App.Application.Context);

            SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconList", new System.Collections.Generic.List<BeaconDetails>());
            //Reset the BeaconList to prevent duplicate add to BeaconList
            SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _toolbarTitle);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAlertHasSent);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, alertSentImage);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _txtLocationSentHeader);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAddress1);
        }
    }
}
