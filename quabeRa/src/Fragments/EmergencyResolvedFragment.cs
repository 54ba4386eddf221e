/*
 * Shows the confirmation that an emergency is resolved and goes back to the main screen when OK is
 * pressed. Creating the view first updates the host ActiveShooterActivity: its footer, toolbar
 * icon and title are set, and its static resolution flags are cleared. It then fills the headline
 * from the EmergencyDetails kept in local storage and sets the fonts.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    public class EmergencyResolvedFragment : AndroidX.Fragment.App.Fragment
    {
        TextView _txtEmergencyResolvedTop;
        TextView _txtBottomMsg1;
        TextView _txtBottomMsg2;
        TextView _txtBottomMsg3;
        TextView _txtBottomMsg4;
        Button _btnResolveEmergencyOk;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.emergency_resolved, container, false);
            ActiveShooterActivity.SetFooter(ToolBarType.EmergencyReadOnlyFooter);
            ActiveShooterActivity.SetToolbarIcon(2);
            ((ActiveShooterActivity)Activity)._textviewAs.Text = "Resolve Emergency";
            ActiveShooterActivity.IsEmergencyResolution = false;
            _txtEmergencyResolvedTop = view.FindViewById<TextView>(Resource.Id.txtview_emergency_resolved_top);
            _txtBottomMsg1 = view.FindViewById<TextView>(Resource.Id.textview_testing_emergency_bottom1);
            _txtBottomMsg2 = view.FindViewById<TextView>(Resource.Id.textview_testing_emergency_bottom2);
            _txtBottomMsg3 = view.FindViewById<TextView>(Resource.Id.textview_testing_emergency_bottom3);
            _txtBottomMsg4 = view.FindViewById<TextView>(Resource.Id.textview_testing_emergency_bottom4);
            _btnResolveEmergencyOk = view.FindViewById<Button>(Resource.Id.button_resolve_emergency_ok);
            InitializeEvent();
            SetViewTypeFace();
            return view;
        }
        private void InitializeEvent()
        {
            // Storage needs a context before a group can be opened, so SetContext must come before
            // EditGroup reads the saved details.
            SimpleStorage.SetContext(Android.App.Application.Context);
            var emregencyInitiateDetail = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
            _txtEmergencyResolvedTop.Text = DroidUtilities.GetNotificationResolvedTitle(emregencyInitiateDetail, Activity);
            _txtBottomMsg1.Text = Helper.EnterpriseHelper.GetTextForCurrentEnterprise(Activity, "The emergency is resolved now. You may resume normal activities. Thank you for your cooperation.");
            ActiveShooterActivity.IsEmergencyResolved = false;
            // The guard stops a second handler from being attached when a listener is already set,
            // so one tap starts MainActivity only once.
            if (!_btnResolveEmergencyOk.HasOnClickListeners)
            {
                _btnResolveEmergencyOk.Click += (sender, e) =>
                {
                    DroidUtilities.StartActivity(Activity, typeof(MainActivity));
                };
            }
        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtEmergencyResolvedTop);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txtBottomMsg1);
            // The three lower messages only get a font here; their text is not set by this class.
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtBottomMsg2);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtBottomMsg3);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, _txtBottomMsg4);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _btnResolveEmergencyOk);
        }
    }
}
