using quabeRa.Activities;
using quabeRa.Base;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    /// <summary>
    /// Demo mode starts every unvalidated launch at user validation, answered by the mock service.
    /// </summary>
    public class MockSplashActivityHelper : ISplashActivityHelper
    {
        public void OnResume()
        {
            DroidUtilities.StartActivity(ApplicationState.CurrentActivity ?? Android.App.Application.Context, typeof(ValidateUserActivity));
        }
    }
}
