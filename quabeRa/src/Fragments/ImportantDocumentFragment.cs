/*
 * Lists important documents in a four-column grid and opens PDFs. Creating the view sets the
 * activity chrome and the grid layout. Every resume asks
 * ApplicationStartup.objImportantDocumentActivityHelper to load the documents into the
 * RecyclerView. OpenPdf first checks that some installed app handles "application/pdf", then
 * launches a view intent for the given path; if no PDF handler exists, it shows a toast on the UI
 * thread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using quabeRa.Activities;
using quabeRa.Helper;
using System;

namespace quabeRa.Fragments
{
    public class ImportantDocumentFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// This is public and stays null until OnCreateView binds it; it is the list that
        /// GetDocuments fills.
        /// </summary>
        public AndroidX.RecyclerView.Widget.RecyclerView recyclerView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
         Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_important_document, container, false);
            // Exceptions are logged rather than thrown, so the inflated view is still returned
            // even if the grid setup failed partway.
            try
            {
                MainActivity.SetLightBg(false);
                MainActivity.SetIconToolbar(2);
                MainActivity.Footervisibility(false);
                MainActivity.Toolbarcolor(true);
                recyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerView);

                // A span count of 4 lays the documents out four per row.
                GridLayoutManager layoutManager = new GridLayoutManager(Android.App.Application.Context, 4);
                recyclerView.SetLayoutManager(layoutManager);
                // This tells RecyclerView that adapter changes do not alter its own size, so it
                // can skip re-measuring itself.
                recyclerView.HasFixedSize = true;



                // This lets the fragment contribute items to the activity's options menu.
                HasOptionsMenu = true;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ImportantDocumentFragment:CreateView", ex.Message, Model.LogType.Exception);
            }
            return view;

        }
        public override void OnResume()
        {
            // Loading on every resume refreshes the list whenever the user returns to this screen.
            ApplicationStartup.objImportantDocumentActivityHelper.GetDocuments(recyclerView);
            base.OnResume();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void OpenPdf(string filePath)
        {
            try
            {
                if (CanDisplayPdf(Android.App.Application.Context))
                {
                    var pm = Context.PackageManager;
                    Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionView, Android.Net.Uri.Parse(filePath));
                    // ResolveActivity returns null when no activity accepts this specific URI; in
                    // that case nothing is launched and no message is shown.
                    if (intent.ResolveActivity(pm) != null)
                    {
                        StartActivity(intent);
                    }
                }
                else
                {
                    // Posting to the UI thread lets OpenPdf be called from a background thread
                    // without failing on the Toast.
                    Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Android.App.Application.Context, "Please Install PDF viewer first.", ToastLength.Short).Show();
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Debug("ImpDocumentFragment", "---OpenPdf---" + ex.Message);
            }
        }

        public bool CanDisplayPdf(Android.Content.Context context)
        {
            try
            {
                var pm = context.PackageManager;

                Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionView);
                intent.SetType("application/pdf");
                // MatchDefaultOnly counts only activities with the default category, which are the
                // ones an implicit intent started with StartActivity can reach.
                if (pm.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ImportantDocumentFragment:CanDisplayPdf", ex.Message, Model.LogType.Exception);
            }
            // The method also returns false when the package query throws.
            return false;
        }
    }
}
