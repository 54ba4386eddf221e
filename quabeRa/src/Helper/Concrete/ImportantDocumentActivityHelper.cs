/*
 * Document helpers for the important-documents screens. GetDocuments hands loading into a recycler
 * view to DroidUtilities on a thread-pool task. OpenPdf opens a PDF path through a chooser intent
 * started from the current activity, and CanDisplayPdf asks the package manager whether any
 * activity handles PDF views. Failures in OpenPdf are caught and logged rather than thrown.
 */
using AndroidX.RecyclerView.Widget;
using quabeRa.Fragments;
using quabeRa.Helper.Interface;
using System.Threading.Tasks;

namespace quabeRa.Helper.Concrete
{
	public class ImportantDocumentActivityHelper : IImportantDocumentActivityHelper
	{
        public void GetDocuments(RecyclerView recyclerView)
        {
            // Fire and forget: the method returns before the documents load, and an exception from
            // the task is not observed here.
            Task.Run(async () =>
            {
                await DroidUtilities.GetDocuments(recyclerView);
            });
        }

        public void OpenPdf(string fileName, ToolsFragment toolsFragment = null, 
            ImportantDocumentFragment importantDocumentfragment = null, 
            ImpDocumentFragment impDocumentFragment = null)
        {
            try
            {
                Android.App.Activity activity = null;

                if (toolsFragment != null)
                {
                    activity = toolsFragment.Activity;
                }
                else if (impDocumentFragment != null)
                {
                    activity = impDocumentFragment.Activity;
                }
                else if (importantDocumentfragment != null)
                {
                    activity = importantDocumentfragment.Activity;
                }

                activity = quabeRa.Base.ApplicationState.CurrentActivity;


                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                // The path string is parsed as a URI and typed as PDF, so only apps that accept
                // PDF views are offered.
                intent.SetDataAndType(Android.Net.Uri.Parse(fileName), "application/pdf");
                // NoHistory keeps the viewer out of the back stack once the user leaves it.
                intent.SetFlags(Android.Content.ActivityFlags.NoHistory);

                // The chooser wraps the intent so the user picks a viewer each time.
                Android.Content.Intent newIntent = Android.Content.Intent.CreateChooser(intent, "Open File");
                try
                {
                    activity.StartActivity(newIntent);
                }
                catch (Android.Content.ActivityNotFoundException)
                {
                    // If no app handles the intent, a short toast asks for a PDF viewer. It is
                    // posted to the UI thread so it shows whichever thread reached this point.
                    activity.RunOnUiThread(() => {
                        try
                        {
                            Android.Widget.Toast.MakeText(Android.App.Application.Context, "Please Install PDF viewer first.", Android.Widget.ToastLength.Short).Show();
                        }
                        catch (System.Exception ef)
                        {
                            DroidUtilities.LogAnalytics("OpenPdf", ef.Message, Model.LogType.Exception);
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure, such as a null activity, is only written to the debug log.
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }


        public bool CanDisplayPdf(Android.Content.Context context)
        {
            Android.Content.PM.PackageManager packageManager = context.PackageManager;
            Android.Content.Intent testIntent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            testIntent.SetType("application/pdf");
            // MatchDefaultOnly counts only activities that accept the default category, which
            // implicit ActionView intents need. The method returns true when at least one matches.
            if (packageManager.QueryIntentActivities(testIntent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
