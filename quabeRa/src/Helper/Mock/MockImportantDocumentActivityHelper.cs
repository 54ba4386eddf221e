/*
 * Holds a fixed list of three documents, each a title with a PDF file name, and opens a named PDF
 * from the app's assets. OpenPdf takes its activity from whichever fragment argument is given,
 * copies the asset into that activity's files directory the first time, and offers the copy
 * through a FileProvider content URI to a chooser of apps that can view PDFs. Any failure shows a
 * short toast instead.
 */
using Android.Content;
using Android.Net;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using quabeRa.Fragments;
using quabeRa.Helper.Interface;
using Galdarix.Ble.DataContracts;
using System;
using System.Collections.Generic;
using System.IO;
using Java.IO;
using Android.OS;

namespace quabeRa.Helper.Mock
{
    public class MockImportantDocumentActivityHelper : IImportantDocumentActivityHelper
    {
        /// <summary>
        /// Get the demo docs detail.
        /// </summary>
        /// <param name="recyclerView"></param>
        public void GetDocuments(RecyclerView recyclerView)
        {
            List<EmergencyDoc> docs = GetDocuments();
            int count = 1;
            foreach (var item in docs)
            {
                count++;
            }
        }

        /// <summary>
        /// Builds a new list on each call. Url holds a bare PDF file name, not a web address.
        /// </summary>
        private static List<EmergencyDoc> GetDocuments()
        {
            List<EmergencyDoc> docs = new List<EmergencyDoc>();
            EmergencyDoc emergencyDoc = new EmergencyDoc() { EmergencyDocType = "Galdarix Alert", Url = "GaldarixAlert.pdf" };
            docs.Add(emergencyDoc);
            emergencyDoc = new EmergencyDoc() { EmergencyDocType = "Evacuation Plan", Url = "GaldarixEvacuation.pdf" };
            docs.Add(emergencyDoc);
            emergencyDoc = new EmergencyDoc() { EmergencyDocType = "Quick Reference User Guide", Url = "QuickReferenceUserGuide.pdf" };
            docs.Add(emergencyDoc);
            return docs;
        }

        public void GetDocumentsForToolFragment(ToolsFragment toolsFragment)
        {
            List<EmergencyDoc> docs = GetDocuments();
            int count = 1;
            foreach (var item in docs)
            {
                count++;
            }
        }

        /// <summary>
        /// Copy the pdf from the app assets and open it.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="toolsFragment"></param>
        /// <param name="importantDocumentfragment"></param>
        /// <param name="impDocumentFragment"></param>
        public void OpenPdf(string fileName, ToolsFragment toolsFragment = null, ImportantDocumentFragment importantDocumentfragment = null, ImpDocumentFragment impDocumentFragment = null)
        {
            Android.App.Activity currentActivity = null;

            // Fragments are checked in the order tools, ImpDocument, ImportantDocument, which
            // differs from the parameter order; the first one that is not null supplies the
            // activity.
            if (toolsFragment != null)
            {
                currentActivity = toolsFragment.Activity;
            }
            else if (impDocumentFragment != null)
            {
                currentActivity = impDocumentFragment.Activity;
            }
            else if (importantDocumentfragment != null)
            {
                currentActivity = importantDocumentfragment.Activity;
            }
            try
            {
                // This authority must match the FileProvider the app declares, or GetUriForFile
                // throws and the toast is shown.
                string package = $"com.galdarix.galdarixPresence.fileprovider";
                string pdfName = $"{fileName}"; 
                string fileNameAsPath = System.IO.Path.Combine(currentActivity.FilesDir.Path, pdfName);
                Java.IO.File file = new Java.IO.File(currentActivity.FilesDir, pdfName);
                // The asset is copied only when no file of that name exists yet, so later opens
                // reuse the copy.
                if (!file.Exists())
                {
                    using Stream asset = Android.App.Application.Context.Assets.Open(pdfName);
                    {
                        using var fs = new FileStream(fileNameAsPath, FileMode.Create, FileAccess.Write);
                        byte[] byteData = new byte[1024];
                        int bytesRead = 0;
                        // Copies in chunks of up to 1024 bytes until Read returns 0. For example,
                        // a 2500-byte asset may be read as 1024, 1024 and 452 bytes, and the final
                        // pass writes 0 bytes.
                        do
                        {
                            bytesRead = asset.Read(byteData, 0, byteData.Length);
                            fs.Write(byteData, 0, bytesRead);
                        }
                        while (bytesRead > 0);
                    }
                }

                Intent intent = new Intent(Intent.ActionView);
                // A content URI is passed instead of a file path, so the viewing app reads the
                // file through the provider, with access granted by the read-permission flag.
                Android.Net.Uri pathuri = FileProvider.GetUriForFile(Android.App.Application.Context, package, file);
                intent.SetDataAndType(pathuri, "application/pdf");
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);

                Intent chooser = Intent.CreateChooser(intent, "Open File");
                // The chooser is started in a new task, and any existing activities in that task
                // are cleared.
                chooser.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                currentActivity.StartActivity(chooser);
            }
            catch (Exception ex)
            {
                // The error text is dropped; the user only sees a short toast, posted to the
                // activity's UI thread.
                string error = ex.Message;
                currentActivity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, "Unable to open document.", ToastLength.Short).Show();
                });
            }
        }

        public void GetDocumentsForImpDocFragment(ImpDocumentFragment impDocumentFragment)
        {
            List<EmergencyDoc> docs = GetDocuments();
            int count = 1;
            foreach (var item in docs)
            {
                count++;
            }
        }
    }
}
