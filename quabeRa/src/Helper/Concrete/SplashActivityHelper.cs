namespace quabeRa.Helper.Concrete
{
    using System;
    using quabeRa.Activities;
    using quabeRa.Base;
    using quabeRa.Helper.Interface;
    using quabeRa.Model;

    public class SplashActivityHelper : ISplashActivityHelper
    {
        /// <summary>
        /// The splash screen's route for a user who is not validated or has no security token (a
        /// fresh install or an ended session): the user starts again by validating email and
        /// phone. The splash screen is finished, so back does not return to it.
        /// </summary>
        public void OnResume()
        {
            try
            {
                var splashActivity = ApplicationState.CurrentActivity;
                if (splashActivity == null)
                {
                    DroidUtilities.StartActivity(Android.App.Application.Context, typeof(ValidateUserActivity));
                    return;
                }
                DroidUtilities.StartActivity(splashActivity, typeof(ValidateUserActivity));
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SplashActivityHelper: OnResume", ex.Message, LogType.Exception);
            }
        }
    }
}
