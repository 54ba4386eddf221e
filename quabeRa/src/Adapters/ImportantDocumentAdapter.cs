/*
 * Lists important documents by name in a RecyclerView and opens a document's URL when its row is
 * tapped. Taps go through OpenDocument, which maps the row view to its position and hands that
 * entry's URL to the PDF helper held by ApplicationStartup. The document list is a static
 * property, so every instance reads the list given to the most recent constructor.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using quabeRa.Activities;
using quabeRa.Helper;
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AndroidX.ViewPager.Widget;
using quabeRa.Fragments;
using PerpetualEngine.Storage;
using quabeRa.Model;
using System.Security.Cryptography;
using Android.App;
using AndroidX.Core.Widget;
using Java.Security;

namespace quabeRa.Adapters
{
    public class ImportantDocumentsAdapter : RecyclerView.Adapter
    {
        public static List<EmergencyDoc> _emergencyDocs { get; set; }
        Context context; RecyclerView recyclerView;
        public ImportantDocumentsAdapter(Context context, List<EmergencyDoc> data, RecyclerView _recyclerView)
        {
            this.context = context;
            _emergencyDocs = data;
            recyclerView = _recyclerView;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflating with the parent but with attachToRoot false applies the RecyclerView's
            // layout parameters without attaching the row yet.
            View itemview = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ImportantDocumentsItem, parent, false);
            
            EmergencyDocHolder vh = new EmergencyDocHolder(itemview);
            // Wired once per created holder, so recycled holders keep a single handler.
            vh.MainView.Click += MainView_Click;
            return vh;
        }

        /// <summary>
        /// Performs the same action as a row tap, through OpenDocument.
        /// </summary>
        void ImageName_Click(object sender, EventArgs e)
        {
            OpenDocument(sender);
        }

        void MainView_Click(object sender, EventArgs e)
        {
            OpenDocument(sender);            
        }

        void OpenDocument(object sender)
        {
            // GetChildLayoutPosition gives the row's position in the latest layout pass, and that
            // position indexes the static list.
            int poistion = recyclerView.GetChildLayoutPosition((View)sender);
            EmergencyDoc emergencyDoc = _emergencyDocs[poistion];
            // Only the URL is passed; the three further arguments are null.
            ApplicationStartup.objImportantDocumentActivityHelper.OpenPdf(emergencyDoc.EmergencyDocURL, null, null, null);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            try
            {
                // Binding sets only the name; the holder's image and layout fields keep their
                // layout defaults.
                EmergencyDoc item = _emergencyDocs[position];
                EmergencyDocHolder vh = viewHolder as EmergencyDocHolder;

                if (vh != null)
                {
                    vh.EmergencyName.Text = item.EmergencyDocName; 
                }

            }
            catch (Exception e)
            {
                // Failures, such as a position outside the list, are logged and leave the row
                // unchanged.
                DroidUtilities.LogAnalytics("Important document adapter", e.Message, Model.LogType.Exception);
            }

        }

        public override int ItemCount => _emergencyDocs.Count;

    }

    public class EmergencyDocHolder : RecyclerView.ViewHolder
    {
        public TextView EmergencyName { get; set; }

        public ImageView ImageName { get; set; }

        public View MainView { get; set; }

        public int EmergencyTypeId { get; set; }

        public RelativeLayout linearEmergency;

        public EmergencyDocHolder(View itemView) : base(itemView)
        {
            EmergencyName = (TextView)itemView.FindViewById(Resource.Id.important_emergency_title);
            ImageName = itemView.FindViewById<ImageView>(Resource.Id.img_important_emergency);
            linearEmergency = itemView.FindViewById<RelativeLayout>(Resource.Id.linear_important_emergency);            
            MainView = itemView;
        }
    }

    [Serializable]
    public class EmergencyDoc
    {
        public string EmergencyDocName { get; set; }

        public string EmergencyDocURL { get; set; }
       
    }
}
