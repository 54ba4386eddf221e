using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using quabeRa.Base;
using Essentials = Xamarin.Essentials;
using AndroidX.RecyclerView.Widget;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Activities
{
    [Activity(Label = "ImportantDocuments", Exported = false, ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class ImportantDocumentActivity : BaseActionBarActivity, View.IOnClickListener
    {
        AndroidX.RecyclerView.Widget.RecyclerView recyclerView;
        private TextView toolBarIcon;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_important_document);
                MainActivity.SetLightBg(true);

                AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.nav_action);
                toolBarIcon = FindViewById<TextView>(Resource.Id.nav_Icon);

                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, toolBarIcon);

                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;

                toolbar.SetNavigationOnClickListener(this);
                toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back);

                EnterpriseHelper.SetBackgroundResource(FindViewById<RelativeLayout>(Resource.Id.layout), this, EnterpriseHelper.LightBGDict);

                recyclerView = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerView);

                GridLayoutManager mLayoutManager = new GridLayoutManager(Android.App.Application.Context, 3);
               recyclerView.SetLayoutManager(mLayoutManager);
                recyclerView.HasFixedSize = true;

            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(nameof(ImportantDocumentActivity), e.Message, LogType.Exception);
            }

        }

        protected override void OnResume()
        {
            base.OnResume();
            ApplicationStartup.objImportantDocumentActivityHelper.GetDocuments(recyclerView);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OnBack();
        }

        private void OnBack()
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            intent.PutExtra("IsGaldarixService", false);
            StartActivity(intent);
            Finish();
        }

        public void OnClick(View v)
        {
            OnBack();
        }
    }
}
