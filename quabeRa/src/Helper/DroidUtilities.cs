/*
 * Builds and dismisses the app's custom Android alert dialogs, and answers emergency lookups from
 * local storage and the BLE service. Each dialog method inflates a layout, sets fonts and text,
 * and marks the dialog non-cancelable so back presses and outside taps leave it open. Most of them
 * route button taps to optional Func<bool> callbacks and hand the dialog back through a ref
 * parameter so those callbacks can close it. Dismissal goes through DismissAlertDialog, which runs
 * on the UI thread of a given or current activity and does nothing for one that is finishing or
 * destroyed. BuildingIdForEmergency and GetReaderDesignatorForEmc prefer the last reader seen by
 * DroidBleService over stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;
using alraVo.Common;
using quabeRa.Base;
using quabeRa.BleHelper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Square.Picasso;
using static Android.Views.ViewGroup;
using static quabeRa.Helper.Constants;

namespace quabeRa.Helper
{
    public static partial class DroidUtilities
	{
		const string Tag = "DroidUtilities";

		static object android;
        
        /// <summary>
        /// Package Name for Galdarix Alert
        /// </summary>
		public const string ALERT_PACKAGE_NAME = "com.galdarix.galdarixAlert";
		/// <summary>
		/// Dismisses whatever the non-local alertDialog currently holds. The ShowAlertBox overload
		/// that takes onOkClick assigns it, so this closes the latest dialog from that overload.
		/// Nothing happens if activity is null, finishing or destroyed.
		/// </summary>
		public static void HideAlertDialog(Activity activity)
		{
			DismissAlertDialog(alertDialog,activity);
		}
        public static bool IsRestart { get; set; }
        /// <summary>
        /// Check weather Alert Application is Installed on this Device or Not.
        /// </summary>
        public static bool isAlertPackageInstalledOnThisDevice(string packageName, Context context)
        {
            // GetPackageInfo with flags 0 throws NameNotFoundException when the PackageManager
            // cannot see the package, and that case maps to false. Any other exception type is not
            // caught and reaches the caller.
            try
            {
                context.PackageManager.GetPackageInfo(packageName, 0);
                return true;
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Displays the Popup for Install Galdarix Alert Application when the alert feature is enabled.
        /// </summary>
        public static void GaldarixAlertInstallPopup(Context context)
        {
            // The whole build runs in one try, so a failed inflation, a missing view id or a
            // storage read error is only logged and no popup appears.
            try
            {
                // Missing storage keys fall back to false for both toggles, an empty feature list
                // and enterprise id 0, which together keep the popup hidden unless the data is
                // present.
                bool isAICEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsInstAlertEnabled", false);
                bool isEMCEnabled = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("EmcEnabled", false);
                var getAllFeatures = SimpleStorage.EditGroup("MkMobileStorage").Get<List<alraVo.Common.Feature>>("SupportedFeatures", new List<alraVo.Common.Feature>());
                var entId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                // The feature flag is evaluated against the stored supported-feature list for the
                // stored enterprise id.
                var isFeatureFlagActive = Utilities.EvaluateFeatureFlag(getAllFeatures, Galdarix.Ble.DataContracts.FeatureFlagName.GaldarixAlert, entId);
                // The popup shows only when the flag is active and at least one of the two toggles
                // is on. With EmcEnabled true, IsInstAlertEnabled false and an active flag, it
                // shows. With both toggles false, it returns at once whatever the flag says.
                if (!(isEMCEnabled || isAICEnabled) || !isFeatureFlagActive)
                {
                    return;
                }
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(context);
                var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.installalert, null);
                alertDialog.SetView(view);
                var alertContainerLayout = view.FindViewById<LinearLayout>(Resource.Id.llPopupContainer) as View;
                var tvergenyText = view.FindViewById<TextView>(Resource.Id.tvSorryAboutThat);
                var ivClose = view.FindViewById<ImageView>(Resource.Id.ivClose);
                var tvPopup1 = view.FindViewById<TextView>(Resource.Id.tvPopUpDescriptionPart1);
                var ivAlert = view.FindViewById<ImageView>(Resource.Id.ivAlertImage);
                var alertDialog1 = alertDialog.Create();
                var displayMetrics = context.Resources.DisplayMetrics;
                // The container is sized from the screen, and the int casts truncate. On a 1080 x
                // 2400 screen the width is 887 (0.8222 x 1080 = 887.98) and the height is 953
                // (0.3974 x 2400 = 953.76). Each vertical margin below is 723 (0.30128 x 2400 =
                // 723.07), so height plus both margins nearly fills the screen and centres the
                // box.
                var layoutParams = new LinearLayout.LayoutParams((int)((.8222) * displayMetrics.WidthPixels), (int)(.3974 * displayMetrics.HeightPixels));
                layoutParams.TopMargin = (int)(.30128 * displayMetrics.HeightPixels);
                layoutParams.BottomMargin = (int)(.30128 * displayMetrics.HeightPixels);
                alertContainerLayout.RequestLayout();
                alertContainerLayout.LayoutParameters = layoutParams;
                // Heavy weight for the heading and Medium for the description, matching the other
                // dialogs in this class.
                DroidUtilities.OverrideFontsToAvenir(context, Constants.AvenirFontSize.Heavy, tvergenyText);
                DroidUtilities.OverrideFontsToAvenir(context, Constants.AvenirFontSize.Medium, tvPopup1);
                // Non-cancelable, so the close icon is the only control in this popup that closes
                // it.
                alertDialog1.SetCancelable(false);
                ivClose.Click += delegate
                {
                    // This overload checks ApplicationState.CurrentActivity, not the context the
                    // dialog was built with. If no current activity is set, or it is finishing or
                    // destroyed, the tap leaves the popup open.
                    DroidUtilities.DismissAlertDialog(alertDialog1);
                };
                // Tapping the image opens the store listing for the alert package. The popup
                // itself stays open behind it.
                ivAlert.Click += delegate
                {
                    string appPackageName = DroidUtilities.ALERT_PACKAGE_NAME;
                    Intent intent = new Intent(Intent.ActionView);
                    // A market: URI opens the store listing. Without an app that handles it,
                    // StartActivity throws; that is caught and logged inside the click handler.
                    intent.SetData(Android.Net.Uri.Parse("market://details?id=" + appPackageName));
                    try
                    {
                        context.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException ex)
                    {
                        Android.Util.Log.Debug("HomeFragment", "--GaldarixAlertInstallPopUp--" + ex.Message);
                    }
                };
                // Shown only after every handler is attached, so no tap can reach an unwired
                // control.
                alertDialog1.Show();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("HomeFragment", "--GaldarixAlertInstallPopUp--" + ex.Message);
            }
        }
        /// <summary>
        /// Opens a link that carries a digital signature, its nonce and the stored card holder
        /// GUID. Nothing here catches exceptions, so a failure to get the signature, or no activity
        /// that handles the link, reaches the caller.
        /// </summary>
        public static void DeepLinkingtoGaldarixAlert(Context context)
        {
            // The signature and nonce both come from one GetDigitalSignature call, so they form a
            // single pair from the helper singleton.
            var digitalDetails = PlatformEncryptionKeyHelper.Instance.GetDigitalSignature();
            var digitalSignature = digitalDetails.DigitalSignature;
            var bytes = digitalDetails.Nonce;
            // If no GUID was ever stored, the link is still built, with an empty chguid value.
            var cardHolderGuid = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardHolderGUID", string.Empty);

            Intent intent = new Intent(Intent.ActionView);
            // ActionView on an https URI lets Android choose the browser or app that handles the
            // link.
            intent.SetData(Android.Net.Uri.Parse($"https://redirect.example/redirect/navigatetoalertapp?chguid={cardHolderGuid}&DS={digitalSignature}&nonce={bytes}"));
            context.StartActivity(intent);
        }
        /// <summary>
        /// This Method is Responsible to to show unexpeceted Error Popup With title and message and Ok Button.
        /// </summary>
        public static AlertDialog ShowAlertBox(this Context context, string title, string message)
        {
            // Stays null and is returned as null when the guard below fails or an exception is
            // thrown before Create.
            AlertDialog alertDialog = null;
            try
            {
                // A null CurrentActivity counts as usable, because the ?? false makes both state
                // checks pass. Only a non-null activity that is finishing or destroyed blocks the
                // dialog.
                if (context != null && !(ApplicationState.CurrentActivity?.IsFinishing ?? false) && !(ApplicationState.CurrentActivity?.IsDestroyed ?? false))
                {
                    AlertDialog.Builder alertDialog1 = new AlertDialog.Builder(context);
                    var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_box_new, null);
                    alertDialog1.SetView(view);

                    TextView tvTitle = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                    TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);
                    Button okBtn = view.FindViewById<Button>(Resource.Id.btnPositive);
                    // The shared layout has a negative button. This dialog hides it further down
                    // and shows OK alone.
                    Button cancelBtn = view.FindViewById<Button>(Resource.Id.btnNegative);

                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvTitle);
                    OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);
                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, okBtn);
                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, cancelBtn);

                    alertDialog = alertDialog1.Create();
                    // Non-cancelable, so OK is the only way the user can close it.
                    alertDialog.SetCancelable(false);
                    okBtn.Text = "Ok";
                    // OK gets the rounded-corner background here. The callback overload below
                    // leaves the layout's default.
                    okBtn.SetBackgroundResource(Resource.Drawable.alert_rounded_corners_curve);

                    okBtn.Click += delegate
                    {
                        // Dismissal goes through the current-activity overload, so it is skipped
                        // when that activity is missing or closing.
                        DismissAlertDialog(alertDialog);
                    };
                    cancelBtn.Visibility = ViewStates.Gone;
                    tvTitle.Text = title;
                    tvMessage.Text = message;
                    alertDialog.Show();
                }

            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
            // The caller gets the dialog and can dismiss it from code.
            return alertDialog;
        }

        /// <summary>
        /// This Method is Responsible to to show unexpeceted Error Popup With title and message and Ok Button.
        /// </summary>
        public static AlertDialog ShowAlertBox(Context context, string title, string message, Func<bool> onOkClick= null)
        {
            // A three-argument call binds to the extension overload above, because C# prefers the
            // candidate that needs no default argument. Pass onOkClick to reach this overload.
            try
            {
                if (context != null && !(ApplicationState.CurrentActivity?.IsFinishing ?? false) && !(ApplicationState.CurrentActivity?.IsDestroyed ?? false))
                {
                    AlertDialog.Builder alertDialog1 = new AlertDialog.Builder(context);
                    var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_box_new, null);
                    alertDialog1.SetView(view);

                    TextView tvTitle = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                    TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);
                    Button okBtn = view.FindViewById<Button>(Resource.Id.btnPositive);
                    Button cancelBtn = view.FindViewById<Button>(Resource.Id.btnNegative);

                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvTitle);
                    OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);
                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, okBtn);
                    OverrideFontsToAvenir(context, AvenirFontSize.Heavy, cancelBtn);

                    // The assignment goes to the non-local alertDialog shared with
                    // HideAlertDialog, not to a local, so each call replaces the dialog that
                    // HideAlertDialog will close.
                    alertDialog = alertDialog1.Create();
                    alertDialog.SetCancelable(false);
                    // Kept in a local so this OK button always dismisses its own dialog, even
                    // after a later call has put another dialog in the shared alertDialog.
                    var shownDialog = alertDialog;
                    okBtn.Text = "Ok";

                    okBtn.Click += delegate
                    {
                        // The dialog is dismissed before the callback runs. An exception from the
                        // callback is logged, and its bool result is ignored.
                        DismissAlertDialog(shownDialog);
                        if (onOkClick != null)
                        {
                            if(onOkClick.GetType() == typeof(Func<bool>))
                            {
                                try
                                {
                                    onOkClick();
                                }catch(Exception ex)
                                {
                                    Log.Debug("Error", ex.Message);
                                }
                            }
                        }
                    };
                    // As in the extension overload, only OK stays visible.
                    cancelBtn.Visibility = ViewStates.Gone;
                    tvTitle.Text = title;
                    tvMessage.Text = message;
                    alertDialog.Show();
                }

            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
            // When the guard fails nothing is assigned, so this returns whatever the shared
            // alertDialog already held: null, or a dialog from an earlier call.
            return alertDialog;
        }
        /// <summary>
        /// Shows a Popup with a Yes and a No Button.
        /// </summary>
        public static void ShowYesNoAlert(Context context, string title, string message, string yesButtonText, string noButtonText, ref AlertDialog ad, Func<bool> onYesClick = null, Func<bool> onNoClick = null)
        {
            // Unlike ShowAlertBox, there is no check on the activity's state. Any failure while
            // building or showing is logged to analytics under the "ShowExitAlert" name.
            try
            {
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(context);
                var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_box_new, null);
                alertDialog.SetView(view);
                var tvAlert = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                tvAlert.Text = title;
                TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvAlert);
                OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);

                Button okBtn = view.FindViewById<Button>(Resource.Id.btnPositive);
                Button cancelBtn = view.FindViewById<Button>(Resource.Id.btnNegative);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, okBtn);
                okBtn.SetBackgroundResource(Resource.Drawable.alert_rounded_corners_curve);
                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, cancelBtn);

                var alertDialog1 = alertDialog.Create();
                alertDialog1.SetCancelable(false);
                // ad is set before Show, so the caller holds the dialog even if a later step
                // throws.
                ad = alertDialog1;

                okBtn.Text = yesButtonText;
                // The Yes button never dismisses the dialog itself. The callback must close it,
                // for example through ad, and without a callback the tap does nothing. Callback
                // exceptions are logged.
                okBtn.Click += delegate
                {
                    if (onYesClick != null)
                    {
                        if (onYesClick.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onYesClick();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                cancelBtn.Visibility = ViewStates.Visible;
                cancelBtn.Text = noButtonText;
                // With a callback, No calls it and returns without dismissing, so the callback
                // owns closing. The callback is not wrapped in a try here, so an exception from it
                // leaves the click handler.
                cancelBtn.Click += delegate
                {
                    if (onNoClick != null)
                    {
                        if (onNoClick.GetType() == typeof(Func<bool>))
                        {
                            onNoClick();
                            return;
                        }
                    }
                    // Without a callback, No just closes the dialog.
                    DismissAlertDialog(alertDialog1);
                };
                tvMessage.Text = message;
                // A transparent window background lets the layout's own shape show without the
                // default dialog frame.
                alertDialog1.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                alertDialog1.Show();
            }
            catch (Exception ex)
            {
                LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Show 2 Buttons Alert dialog
        /// </summary>
        public static void ShowAlertDialogWith2Choices(Context context, string title, string message, string Button1Text, string Button2Text, ref AlertDialog ad, Func<bool> onButton1Click = null, Func<bool> onButton2Click = null)
        {
            // Same flow as ShowYesNoAlert but with a different layout, and neither button ever
            // dismisses. Both callbacks must close the dialog through ad, or it stays on screen.
            try
            {
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(context);
                var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_box_New1, null);
                alertDialog.SetView(view);
                var tvAlert = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                tvAlert.Text = title;
                TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvAlert);
                OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);

                Button okBtn = view.FindViewById<Button>(Resource.Id.btnPositive);
                Button cancelBtn = view.FindViewById<Button>(Resource.Id.btnNegative);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, okBtn);
                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, cancelBtn);

                var alertDialog1 = alertDialog.Create();
                alertDialog1.SetCancelable(false);
                // Given to the caller before Show, so callbacks that capture the caller's variable
                // can dismiss it.
                ad = alertDialog1;

                okBtn.Text = Button1Text;
                okBtn.Click += delegate
                {
                    if (onButton1Click != null)
                    {
                        if (onButton1Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onButton1Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                cancelBtn.Visibility = ViewStates.Visible;
                cancelBtn.Text = Button2Text;
                // The second button's callback has no try, unlike the first, so an exception from
                // it leaves the click handler.
                cancelBtn.Click += delegate
                {
                    if (onButton2Click != null)
                    {
                        if (onButton2Click.GetType() == typeof(Func<bool>))
                        {
                            onButton2Click();
                        }
                    }
                };
                tvMessage.Text = message;
                // The transparent background lets the layout's rounded shape show.
                alertDialog1.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                alertDialog1.Show();
            }
            catch (Exception ex)
            {
                LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Show Alert Dialog with 3 choices
        /// </summary>
        public static void Show3ChoicesAlert(Context context, string title, string message, string Choice1, string Choice2, string Choice3, ref AlertDialog ad, Func<bool> onChoice1Click = null, Func<bool> onChoice2Click = null, Func<bool> onChoice3Click = null)
        {
            // Three buttons, each tied to its own callback. No button dismisses the dialog, so
            // callbacks must close it through ad. The text uses OverrideFonts with the Regular
            // face instead of Avenir, and the window background is left as it is.
            try
            {
                AlertDialog alertDialog = null;
                AlertDialog.Builder alertDialog1 = new AlertDialog.Builder(context);
                var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.alert_box_new_3_button, null);
                alertDialog1.SetView(view);
                var tvAlert = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                tvAlert.Text = title;
                TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);

                OverrideFonts(context, FontNameEnum.Regular, tvAlert);
                OverrideFonts(context, FontNameEnum.Regular, tvMessage);

                Button Choice1ToTurnOffBtn = view.FindViewById<Button>(Resource.Id.btnChoice1);
                Button Choice2ToRetryBtn = view.FindViewById<Button>(Resource.Id.btnChoice2);
                Button Choice3ToDismissBtn = view.FindViewById<Button>(Resource.Id.btnChoice3);

                OverrideFonts(context, FontNameEnum.Regular, Choice1ToTurnOffBtn);
                OverrideFonts(context, FontNameEnum.Regular, Choice2ToRetryBtn);
                OverrideFonts(context, FontNameEnum.Regular, Choice3ToDismissBtn);

                alertDialog = alertDialog1.Create();
                alertDialog.SetCancelable(false);
                // ad is set before any handler can fire, so callbacks reading it see this dialog.
                ad = alertDialog;
                Choice1ToTurnOffBtn.Text = Choice1;
                Choice1ToTurnOffBtn.Click += delegate
                {
                    if (onChoice1Click != null)
                    {
                        if (onChoice1Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice1Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }

                        }
                    }
                };
                // Choices two and three are made visible explicitly, so they show whatever the
                // layout's defaults are.
                Choice2ToRetryBtn.Visibility = ViewStates.Visible;
                Choice2ToRetryBtn.Text = Choice2;
                Choice2ToRetryBtn.Click += delegate
                {
                    if (onChoice2Click != null)
                    {
                        if (onChoice2Click.GetType() == typeof(Func<bool>))
                        {
                           
                            try
                            {
                                onChoice2Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                Choice3ToDismissBtn.Visibility = ViewStates.Visible;
                Choice3ToDismissBtn.Text = Choice3;
                Choice3ToDismissBtn.Click += delegate
                {
                    if (onChoice3Click != null)
                    {
                        if (onChoice3Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice3Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                tvMessage.Text = message;
                alertDialog.Show();
            }
            catch (Exception ex)
            {
                LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Show Custom Alert With Image
        /// </summary>
        public static void ShowAlertWithImage(Context context, string title, string message, string Choice1, string Choice2, PopupType popupType, ref AlertDialog ad, Func<bool> onChoice1Click = null, Func<bool> onChoice2Click = null, Func<bool> onChoice3Click = null)
        {
            // An image dialog whose picture and button rows depend on popupType. It has a TOP and
            // a BOTTOM pair for choices one and two, with the same texts and callbacks, so
            // whichever row is visible behaves the same. No control dismisses the dialog, so
            // callbacks must close it through ad.
            try
            {
                AlertDialog alertDialog = null;
                AlertDialog.Builder alertDialog1 = new AlertDialog.Builder(context);
                var view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.Alertbox_Withimage, null);
                alertDialog1.SetView(view);
                var tvAlert = view.FindViewById<TextView>(Resource.Id.dialogTitleMessage);
                var decButtonOkMessage = view.FindViewById<TextView>(Resource.Id.tvDECclose);
                tvAlert.Text = title;
                TextView tvMessage = view.FindViewById<TextView>(Resource.Id.dialogMessage);
                LinearLayout DoubleButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.llchoice1choice2);
                LinearLayout SingleButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.llchoice1ToTurnOffBtn);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvAlert);
                Button btnChoice1ToTurnOffBtnTOP = view.FindViewById<Button>(Resource.Id.btnChoice1ToTurnOffBtnTOP);
                Button btnChoice2ToRetryBtnTOP = view.FindViewById<Button>(Resource.Id.btnChoice2ToRetryBtnTOP);

                Button btnChoice1ToTurnOffBtnBOTTOM = view.FindViewById<Button>(Resource.Id.btnChoice1ToTurnOffBtnBOTTOM);
                Button btnChoice2ToRetryBtnBOTTOM = view.FindViewById<Button>(Resource.Id.btnChoice2ToRetryBtnBOTTOM);

                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnChoice1ToTurnOffBtnTOP);
                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnChoice2ToRetryBtnTOP);
                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnChoice1ToTurnOffBtnBOTTOM);
                OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnChoice2ToRetryBtnBOTTOM);
                // The message is parsed as HTML with flag 0, the legacy mode, so markup such as
                // bold or line breaks renders in the text view.
                tvMessage.SetText(HtmlCompat.FromHtml(message, 0), TextView.BufferType.Spannable);
                OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);
                alertDialog = alertDialog1.Create();
                alertDialog.SetCancelable(false);
                btnChoice2ToRetryBtnTOP.SetBackgroundResource(Resource.Drawable.alert_rounded_corners_curve);
                btnChoice2ToRetryBtnBOTTOM.SetBackgroundResource(Resource.Drawable.alert_rounded_corners_curve);
                // ad is set before the switch and before Show, so the caller holds the dialog even
                // if a later step throws.
                ad = alertDialog;
                var iv = view.FindViewById<ImageView>(Resource.Id.ivPopupImage);
                // Popup types not listed keep the layout's default image and visibilities.
                switch (popupType)
                {
                    // Of the listed cases, only ActionRequired shows the extra close text, so
                    // onChoice3Click can only fire for this type.
                    case PopupType.ActionRequired:
                        iv.SetImageResource(Resource.Drawable.IvRealeaseAckImg);
                        decButtonOkMessage.Visibility = ViewStates.Visible;
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        break;
                    case PopupType.NoInformation:
                        iv.SetImageResource(Resource.Drawable.alert_box_3rd_btn_image);
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        break;
                    case PopupType.NotPermittedToAccess:
                        iv.SetImageResource(Resource.Drawable.alert_box_4th_btn_image);
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        break;
                    // BuildingFloors is the only listed case that hides the two-button row and
                    // shows the single-button row.
                    case PopupType.BuildingFloors:
                        DoubleButtonLayout.Visibility = ViewStates.Gone;
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        SingleButtonLayout.Visibility = ViewStates.Visible;
                        iv.SetImageResource(Resource.Drawable.crowd_status_building_tile);
                        break;
                    case PopupType.InformationOutageSystemMaintenance:
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        iv.SetImageResource(Resource.Drawable.alert_box_first_btn_image);
                        break;
                    case PopupType.ExtendedEmergencyMode:
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        iv.SetImageResource(Resource.Drawable.emc_mode_enabled);
                        break;
                    case PopupType.PlannedEmergenyDrill:
                        DoubleButtonLayout.Visibility = ViewStates.Visible;
                        SingleButtonLayout.Visibility = ViewStates.Gone;
                        decButtonOkMessage.Visibility = ViewStates.Gone;
                        iv.SetImageResource(Resource.Drawable.emc_mode_enabled_new);
                        break;
                }
                // The chained assignment gives both choice-one buttons the same label.
                btnChoice1ToTurnOffBtnTOP.Text = btnChoice1ToTurnOffBtnBOTTOM.Text = Choice1;
                btnChoice1ToTurnOffBtnTOP.Click += delegate
                {
                    if (onChoice1Click != null)
                    {
                        if (onChoice1Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice1Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                // onChoice3Click is tied to the extra close text, not to a button.
                decButtonOkMessage.Click += delegate
                {
                    if (onChoice3Click != null)
                    {
                        if (onChoice3Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice3Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                // The BOTTOM choice-one button runs the same callback as TOP, so the result does
                // not depend on which row the popup type shows.
                btnChoice1ToTurnOffBtnBOTTOM.Click += delegate
                {
                    if (onChoice1Click != null)
                    {
                        if (onChoice1Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice1Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                btnChoice2ToRetryBtnTOP.Visibility = ViewStates.Visible;
                btnChoice2ToRetryBtnTOP.Text = btnChoice2ToRetryBtnBOTTOM.Text = Choice2;
                // Both choice-two buttons call onChoice2Click and log any exception it throws.
                btnChoice2ToRetryBtnTOP.Click += delegate
                {
                    if (onChoice2Click != null)
                    {
                        if (onChoice2Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice2Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                btnChoice2ToRetryBtnBOTTOM.Click += delegate
                {
                    if (onChoice2Click != null)
                    {
                        if (onChoice2Click.GetType() == typeof(Func<bool>))
                        {
                            try
                            {
                                onChoice2Click();
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("Error", ex.Message);
                            }
                        }
                    }
                };
                // The transparent background lets the layout's own shape show.
                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                alertDialog.Show();
            }
            catch (Exception ex)
            {
                LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Dismiss the Alert Popup Based on Activity on which we are Displaying the alert popup.
        /// </summary>
        /// <param name="alertDialog"></param>
        /// <param name="activity"></param>
        public static void DismissAlertDialog(AlertDialog alertDialog, Activity activity)
        {
            try
            {
                // Without a live activity there is no UI thread to post to, so the call returns
                // quietly.
                if (activity == null)
                {
                    return;
                }
                if (activity.IsDestroyed || activity.IsFinishing)
                {
                    return;
                }
                // RunOnUiThread runs at once when called on the UI thread and queues otherwise, so
                // the dismissal may happen after this method returns.
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        // A null dialog, or one already closed, is skipped, so repeated calls do
                        // nothing harmful.
                        if (alertDialog != null && alertDialog.IsShowing == true)
                        {
                            alertDialog.Dismiss();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogAnalytics("Error Error while dismiss alert dialog.", ex.Message, LogType.Info);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Debug("Error Error while dismiss alert dialog.", ex.Message);
            }
        }
        /// <summary>
        /// This Method is Responsible To Dismiss the Alert Popup.
        /// </summary>
        /// <param name="alertDialog"></param>
        public static void DismissAlertDialog(AlertDialog alertDialog)
        {
            try
            {
                // The activity used here is the current one, which may not be the one that created
                // the dialog. It only supplies the UI thread and the liveness check.
                if (ApplicationState.CurrentActivity == null)
                {
                    return;
                }
                if (ApplicationState.CurrentActivity.IsDestroyed || ApplicationState.CurrentActivity.IsFinishing)
                {
                    return;
                }
                ApplicationState.CurrentActivity?.RunOnUiThread(() =>
                {
                    try
                    {
                        if (alertDialog != null && alertDialog.IsShowing == true)
                        {
                            alertDialog.Dismiss();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed dismissal is logged to analytics as an exception. The activity
                        // overload logs it as info.
                        LogAnalytics("DismissAlertDialog", ex.Message, LogType.Exception);
                    }
                });

            }
            catch (Exception ex)
            {
                Log.Debug("Error Error while dismiss alert dialog.", ex.Message);
            }
        }

        public static string GetEmergenyNumber()
        {
            try
            {
                // The storage context is set to the application context first, so the lookup does
                // not depend on an earlier caller having done it.
                PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                // Picks the stored building whose id equals BuildingIdForEmergency. For example,
                // with the last reader in building 5 and building 5 stored with EmergencyNo "555",
                // the result is "555".
                var buildingsList = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations", new List<BuildingLocations>()).FirstOrDefault(x => x.BuildingId == BuildingIdForEmergency);
                if (buildingsList != null && !string.IsNullOrWhiteSpace(buildingsList.EmergencyNo))
                {
                    return buildingsList.EmergencyNo;
                }
                else
                {
                    // "911" is returned when no building matches, when the match has a blank
                    // number, or, below, when anything throws.
                    return "911";
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DroidUtilities EMCPresence", "--GetEmergencyNumber--" + ex.Message);
                return "911";
            }
        }
        /// <summary>
        /// Read from its own storage key with "911" as the default, separate from the per-building
        /// numbers that GetEmergenyNumber uses.
        /// </summary>
        public static string EmergencyNumber
        {
            get
            {
                return SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmergencyContactNumber", "911");
            }
        }
        public static int BuildingIdForEmergency
        {
            get
            {
                // The building of the last reader seen over BLE wins over any stored value.
                if (DroidBleService.LastFoundReader != null)
                {
                    return DroidBleService.LastFoundReader.BuildingId;
                }
                else
                {
                    int buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId");
                    // A stored BuildingId of zero or less falls back to DefaultBuildingId. For
                    // example, with no reader, BuildingId 0 and DefaultBuildingId 12, the result
                    // is 12.
                    if (buildingId <= 0)
                    {
                        buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("DefaultBuildingId");
                    }
                    return buildingId;
                }
            }
        }
        /// <summary>
        /// Returns the BuildingNumber of the stored building with the given id. It returns an empty
        /// string when the list is empty, no id matches, or the read throws.
        /// </summary>
        public static string GetBuildingNumber(int buildingId)
        {
            var BuildingNumber = string.Empty;
            try
            {
                var buildingsList = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations", new List<BuildingLocations>());
                if (buildingsList == null || !buildingsList.Any())
                    return BuildingNumber;

                var getBuildingNumber = buildingsList.FirstOrDefault(x => x.BuildingId == buildingId);
                return getBuildingNumber != null ? getBuildingNumber.BuildingNumber : string.Empty;
            }
            catch (Exception ex)
            {
                LogAnalytics("GetBuildingNumber", ex.Message, LogType.Exception);
                return string.Empty;
            }
        }
        public static string GetReaderDesignatorForEmc(int buildingId)
        {
            // Building id 0 means any building: the last reader's designator is returned whatever
            // building it is in, or an empty string if no reader has been seen.
            if (buildingId == 0)
            {
                if (DroidBleService.LastFoundReader != null)
                {
                    return DroidBleService.LastFoundReader.ReaderDesignator;
                }
                else
                {
                    return string.Empty;
                }
            }
            // The last reader is used only if it sits in the requested building. Otherwise the
            // first whitelist entry for that building is used. For example, with the last reader
            // in building 3 and a request for building 7, the whitelist entry for 7 answers, or an
            // empty string is returned if there is none.
            if (DroidBleService.LastFoundReader != null && DroidBleService.LastFoundReader.BuildingId == buildingId)
            {
                return DroidBleService.LastFoundReader.ReaderDesignator;
            }
            else if (DroidBleService.CustomReaderWhiteList != null && DroidBleService.CustomReaderWhiteList.Any(x => x.BuildingId == buildingId))
            {
                // FirstOrDefault cannot return null here, because the Any check above found a
                // matching entry.
                return DroidBleService.CustomReaderWhiteList.FirstOrDefault(x => x.BuildingId == buildingId).ReaderDesignator;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
