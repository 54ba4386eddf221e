/*
 * Contract with a single OnResume member for the splash screen's resume work.
 */
namespace quabeRa.Helper.Interface
{
    public interface ISplashActivityHelper
    {
        void OnResume();
    }
}
