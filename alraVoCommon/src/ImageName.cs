/*
 * Collects fixed asset names. ImgName holds image file names for the header, menu, per-enterprise
 * backgrounds and alert titles, and Label holds screen names and display titles. Both classes hold
 * only const strings, so callers compile the values in.
 */
namespace alraVo.Common
{
    public static class ImgName
    {
        public const string imgHeaderLogo = "logo_header.png";
        /// <summary>
        /// This is the Obvemex header logo; imgHeaderLogo above is the general one.
        /// </summary>
        public const string imgIrvinHeaderLogo = "Obvemex_logo_header.png";

        public const string imgMenu = "ic_burger.png";
        public const string imgClose = "close_icon.png";
        public const string imgMenuNotification = "ic_newmenu_notification.png";
        public const string imgBack = "ic_back.png";

        /// <summary>
        /// Backgrounds come in header and footer pairs for each enterprise, and each pair has a
        /// Black variant.
        /// </summary>
        public const string imgBackgroundHeaderGaldarix = "bg_kp_header.png";
        public const string imgBackgroundHeaderBlack = null;
        public const string imgBackgroundFooterGaldarix = "bg_kp_footer.png";
        public const string imgBackgroundFooterBlack = null;
        public const string imgBackgroundHeaderObvemex = "bg_header.png";
        public const string imgBackgroundHeaderObvemexBlack = null;
        public const string imgBackgroundFooterObvemex = "bg_footer.png";
        public const string imgBackgroundFooterObvemexBlack = null;

        /// <summary>
        /// These are icons for the Galdarix home, MyGaldarix and Glimpse entries.
        /// </summary>
        public const string imgGaldarixHome = "ic_home.png";
        public const string imgMyGaldarix = "ic_myGaldarix.png";
        public const string imgGlimpse = "ic_glimpse.png";
        
        public const string imgGaldarixAlertTitle = "ic_kastlealert.png";
        public const string imgObvemexAlertTitle = "";
        
        /// <summary>
        /// This is the app bar logo for the TORRAVIO SMITH title that Label.Presence holds.
        /// </summary>
        public const string imgHeaderTORRAVIOSmith = "torravio_logo_appbar.png";
    }


    /// <summary>
    /// Label for Activities
    /// </summary>
    public static class Label
    {
        /// <summary>
        /// Each Activity label below has the same text as its member name.
        /// </summary>
        public const string VideoActivity = "VideoActivity";
        public const string TermsAndConditionsActivity = "TermsAndConditionsActivity";
        public const string TermsAndConditionsActivityNew = "TermsAndConditionsActivityNew";
        public const string RegisterCardholderActivity = "RegisterCardholderActivity";
        public const string RegisterAuthorizerActivity = "RegisterAuthorizerActivity";
        /// <summary>
        /// Unlike the activity labels, this is a display phrase, and its text has a space.
        /// </summary>
        public const string RegisterationSuccessful = "Registeration Successful";
        /// <summary>
        /// Presence and GaldarixPresence hold different texts; choose by value, not by member name.
        /// </summary>
        public const string Presence = "TORRAVIO SMITH";
        public const string GaldarixPresence = "Presence";
        public const string PINConfirmationActivity = "PINConfirmationActivity";
        public const string Notification = "Notification";
        public const string HowToActivity = "HowToActivity";
        public const string Home = "Home";
        public const string GlimpseActivity = "GlimpseActivity";
        /// <summary>
        /// EmergencyReportApproval matches the report approval call of IEmergencyManager by name
        /// only.
        /// </summary>
        public const string EmergencyReportApproval = "EmergencyReportApproval";
        public const string BleLogActivity = "BleLogActivity";
        public const string ASAlertInitiateActivity = "ASAlertInitiateActivity";
        public const string ASAlertActivity = "ASAlertActivity";
        public const string AlertSuccessActivity = "AlertSuccessActivity";
        public const string AlertSentActivity = "AlertSentActivity";
        public const string AlertRegisterActivity = "AlertRegisterActivity";
        public const string AlertInitiateActivity = "AlertInitiateActivity";
        /// <summary>
        /// The Alert labels name the screens of the alert flow: register, initiate, sent, success
        /// and cancel.
        /// </summary>
        public const string AlertCancelActivity = "AlertCancelActivity";


    }
}
