/*
 * Shows the important documents as a four-column grid and opens a PDF path in an external viewer.
 * OnCreateView sets up the host ActiveShooterActivity's toolbar and the grid, while filling the
 * list is left to ApplicationStartup.objImportantDocumentActivityHelper on every OnResume. OpenPdf
 * first checks with CanDisplayPdf that some installed app can view PDFs before handing the path
 * off.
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
    public class ImpDocumentFragment : AndroidX.Fragment.App.Fragment
    {
        #region Variables
        private RelativeLayout rLayoutMain;
        public RecyclerView recyclerView;
        private RelativeLayout rlRV;
        #endregion


        #region Public Methods
        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="inflater">The inflater.</param>
        /// <param name="container">The container.</param>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.impDocument, container, false);
            ActiveShooterActivity.SetToolbarIcon((int)eToolbarImg.ImpDocument);
            ((ActiveShooterActivity)Activity)._textviewAs.Text = "Important Documents";
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, ((ActiveShooterActivity)Activity)._textviewAs);
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutMain);
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);
            rlRV = view.FindViewById<RelativeLayout>(Resource.Id.rlRV);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.my_recyclerview);
            GridLayoutManager gridLayoutManager = new GridLayoutManager(Application.Context,4);
            recyclerView.SetLayoutManager(gridLayoutManager);
            // Declares the grid's own size independent of its adapter contents, letting
            // RecyclerView skip relaying itself out when items change.
            recyclerView.HasFixedSize = true;
            return view;
        }


        public override void OnResume()
        {
            base.OnResume();
            // Documents are requested on each resume rather than once in OnCreateView, so
            // returning to the fragment reloads the list into the same RecyclerView.
            ApplicationStartup.objImportantDocumentActivityHelper.GetDocuments(recyclerView);
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region public Methods
        public void OpenPdf(string filePath)
        {
            try
            {
                // Without a PDF viewer the user gets a toast and nothing is started; the toast is
                // posted through RunOnUiThread so it reaches the UI thread whichever thread calls
                // OpenPdf.
                if (CanDisplayPdf(Application.Context))
                {
                    PackageManager packageManager = Context.PackageManager;
                    Intent testIntent = new Intent(Intent.ActionView);
                    testIntent.SetData(Android.Net.Uri.Parse(filePath));
                    // The view intent is started only if some activity resolves it, so a path that
                    // no app accepts is ignored without a message.
                    if (testIntent.ResolveActivity(packageManager) != null)
                    {
                        StartActivity(testIntent);
                    }
                }
                else
                {
                    Activity.RunOnUiThread(() => { Toast.MakeText(Application.Context, "Please Install PDF viewer first.", ToastLength.Short).Show(); });
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("ImpDocumentFragment", "---OpenPdf---" + ex.Message);
            }
        }

        public bool CanDisplayPdf(Context context)
        {
            PackageManager packageManager = context.PackageManager;

            Intent testIntent = new Intent(Intent.ActionView);
            testIntent.SetType("application/pdf");
            // MatchDefaultOnly counts only activities that accept the default category, the ones
            // an implicit start can reach; a single match is enough to return true.
            if (packageManager.QueryIntentActivities(testIntent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
