using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace quabeRa.Helper
{
    /// <summary>
    /// Asks the user to review the app in the store.
    /// </summary>
    public class StoreReviewImplementation
    {
        /// <summary>
        /// Opens the app's page in the store. In test mode the page opens too; there is no test
        /// store to send it to.
        /// </summary>
        public Task RequestReview(bool testMode)
        {
            var context = Application.Context;
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
