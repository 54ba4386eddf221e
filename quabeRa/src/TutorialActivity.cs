/*
 * Hosts a three-page tutorial in a ViewPager2 and keeps its footer controls in step with the
 * visible page. The pager and footer views are held in static fields so that static methods can
 * drive them. Page fragments call SetFragment to move the pager, and the registered
 * OnPageChangeCallback passes every selected page to BtnAction, which switches the tutorial image
 * and the Skip, Back and Done controls. Skip and Back step the pager one page forward or back,
 * while End Tutorial and Done open MainActivity. A back press either resets to MainActivity when
 * the activity was launched from home, or needs a second press within two seconds to exit.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using quabeRa.Activities;
using quabeRa.Base;
using Square.Picasso;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using PerpetualEngine.Storage;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using Microsoft.AppCenter.Analytics;
using AndroidX.Core.View;
using iTextSharp.text;
using AndroidX.AppCompat.App;
using static Android.Speech.Tts.TextToSpeech;
using Android.Speech.Tts;
using Android.Provider;
using AndroidX.ViewPager2.Widget;

namespace quabeRa
{
    [Activity(Label = "Tutorial", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false)]
    public class TutorialActivity : BaseFragmentActivity
    {
        /// <summary>
        /// Only OnPageSelected does work: it passes the new page index to the static BtnAction.
        /// Scroll events are ignored, and the stored context is not read.
        /// </summary>
        public class OnPageChangeCallback : AndroidX.ViewPager2.Widget.ViewPager2.OnPageChangeCallback
        {
            private readonly Context context;
            public override void OnPageScrollStateChanged(int state) { }

            public override void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

            public override void OnPageSelected(int position) => BtnAction(position);

            public OnPageChangeCallback(Context context) => this.context = context;

        }

        #region UI Defined
        /// <summary>
        /// Static so the static SetFragment can reach it from page fragments; it holds the pager of
        /// the most recently created TutorialActivity.
        /// </summary>
        private static AndroidX.ViewPager2.Widget.ViewPager2 _viewPager;
        ViewPagerAdapter _adapter;

        static ImageView _imgIndicator1;
        static ImageView _imgIndicator2;
        static ImageView _imgIndicator3;
        static ImageView _imgIndicator4;
        static ImageView _imgIndicator5;
        static ImageView imgtut1;
        static ImageView imgtut2;
        static ImageView imgtut3;
        static TextView _txtEndTutorial;
        static TextView _txtSwipe;
        static TextView _txtDone;
        long _backPressed;
        FrameLayout _flbackground;
        static LinearLayout _llSkip;
        static LinearLayout _llDone;
        static LinearLayout _llBack;
        static TextView txtBack;
        #endregion

        /// <summary>
        /// Milliseconds allowed between two back presses for the second one to exit.
        /// </summary>
        private static int TIME_INTERVAL = 2000;

        static UserType _userType;

        OnPageChangeCallback monitorsViewPagerOnPageChangeCallback;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Tutorial);

            SetUpView();

        }




        private void SetUpView()
        {
            ApplicationStartup.IsShowPopUp = false;

            _txtEndTutorial = FindViewById<TextView>(Resource.Id.txtEndTutorial);
            _txtSwipe = FindViewById<TextView>(Resource.Id.txtSwipe);
            _txtDone = FindViewById<TextView>(Resource.Id.txtDone);
            txtBack = FindViewById<TextView>(Resource.Id.txtBack);
            _llSkip = FindViewById<LinearLayout>(Resource.Id.llSkip);
            _llDone = FindViewById<LinearLayout>(Resource.Id.llDone);
            _llBack = FindViewById<LinearLayout>(Resource.Id.llBack);
            _flbackground = FindViewById<FrameLayout>(Resource.Id.frameLayout1);
            _viewPager = FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.viewPager);
            _adapter = new ViewPagerAdapter(SupportFragmentManager, Lifecycle);
            // Keeps up to two pages on each side of the current one alive, which with three pages
            // holds all of them in memory.
            _viewPager.OffscreenPageLimit = 2;
            _viewPager.Adapter = _adapter;
            _viewPager.CurrentItem = 0;
            monitorsViewPagerOnPageChangeCallback = new OnPageChangeCallback(ApplicationContext);
            // BtnAction dereferences the tutorial images, so InitButton must find them before the
            // first page-selected callback arrives.
            _viewPager.RegisterOnPageChangeCallback(monitorsViewPagerOnPageChangeCallback);
            InitButton();

            _txtEndTutorial.Click += (sender, e) =>
            {
                DroidUtilities.StartActivity(this, typeof(MainActivity));
            };

            _llSkip.Click += (sender, e) =>
            {
                SetTab();
            };

            _llDone.Click += (sender, e) =>
            {
                DroidUtilities.StartActivity(this, typeof(MainActivity));
            };

            _llBack.Click += (sender, e) =>
            {
                SetBackTab();
            };

        }

        /// <summary>
        /// Steps back one page through SetFragment. On page 0 the index becomes -1, which matches
        /// no case, so the pager stays where it is.
        /// </summary>
        void SetBackTab()
        {
            AndroidX.Fragment.App.Fragment currFragment = new AndroidX.Fragment.App.Fragment();
            SetFragment(_viewPager.CurrentItem - 1);
        }

        /// <summary>
        /// Steps forward one page. From page 2 the index 3 is ignored by SetFragment, and Skip is
        /// hidden on that page anyway.
        /// </summary>
        void SetTab()
        {
            AndroidX.Fragment.App.Fragment currFragment = new AndroidX.Fragment.App.Fragment();
            SetFragment(_viewPager.CurrentItem + 1);
        }

        /// <summary>
        /// Moves the shared pager only for indexes 0, 1 and 2; any other value leaves the current
        /// page unchanged. Changing CurrentItem raises the page-selected callback, so the buttons
        /// follow the new page.
        /// </summary>
        public static void SetFragment(int fragmentPosition)
        {
            switch (fragmentPosition)
            {
                case 0:
                    _viewPager.CurrentItem = 0;
                    break;
                case 1:
                    _viewPager.CurrentItem = 1;
                    break;
                case 2:
                    _viewPager.CurrentItem = 2;
                    break;
            }
        }


        void InitButton()
        {

            imgtut1 = FindViewById<ImageView>(Resource.Id.imgtutorials1);
            imgtut2 = FindViewById<ImageView>(Resource.Id.imgtutorials2);
            imgtut3 = FindViewById<ImageView>(Resource.Id.imgtutorials3);

        }


        /// <summary>
        /// Page 0 shows image 1 with Skip only, page 1 shows image 2 with Skip and Back, and page 2
        /// shows image 3 with Back and Done. End Tutorial stays visible on every page. Gone removes
        /// hidden controls from the layout instead of leaving gaps.
        /// </summary>
        private static void BtnAction(int position)
        {
            switch (position)
            {
                case 0:
                    imgtut1.Visibility = ViewStates.Visible;
                    imgtut2.Visibility = ViewStates.Gone;
                    imgtut3.Visibility = ViewStates.Gone;
                    _txtEndTutorial.Visibility = ViewStates.Visible;
                    _llSkip.Visibility = ViewStates.Visible;
                    _llDone.Visibility = ViewStates.Gone;
                    _llBack.Visibility = ViewStates.Gone;
                    break;
                case 1:
                    imgtut1.Visibility = ViewStates.Gone;
                    imgtut2.Visibility = ViewStates.Visible;
                    imgtut3.Visibility = ViewStates.Gone;
                    _txtEndTutorial.Visibility = ViewStates.Visible;
                    _llSkip.Visibility = ViewStates.Visible;
                    _llBack.Visibility = ViewStates.Visible;
                    _llDone.Visibility = ViewStates.Gone;
                    break;

                case 2:
                    imgtut1.Visibility = ViewStates.Gone;
                    imgtut2.Visibility = ViewStates.Gone;
                    imgtut3.Visibility = ViewStates.Visible;
                    _txtEndTutorial.Visibility = ViewStates.Visible;
                    _llSkip.Visibility = ViewStates.Gone;
                    _llBack.Visibility = ViewStates.Visible;
                    _llDone.Visibility = ViewStates.Visible;
                    break;
            }
        }

        public override void OnBackPressed()
        {
            // When the isFromHome extra is true, back restarts MainActivity in a fresh task that
            // clears this one, and the two-press check is skipped.
            if (Intent.Extras.GetBoolean("isFromHome"))
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
                Finish();
                return;
            }


            // Two-press exit: _backPressed starts at 0, so the first press shows the toast and
            // records the time. With a first press at 10000 ms, a second press at 11500 satisfies
            // 10000 + 2000 > 11500 and exits. A second press at 12500 fails the check, shows the
            // toast again and restarts the window.
            if (_backPressed + TIME_INTERVAL > JavaSystem.CurrentTimeMillis())
            {
                base.OnBackPressed();
                return;
            }
            else
            {
                Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
            }
            _backPressed = JavaSystem.CurrentTimeMillis();
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetViewTypeFace();
            // The fonts, the app-state check through the stored main activity and the enterprise
            // background are all reapplied each time the activity returns to the foreground.
            ApplicationStartup.objMainActivity.ValidateAppState(this);

            EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);

        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unregistering stops the static pager from calling BtnAction after this activity has
            // gone.
            _viewPager.UnregisterOnPageChangeCallback(monitorsViewPagerOnPageChangeCallback);
        }

        void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtEndTutorial);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtSwipe);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtDone);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txtBack);
        }

        /// <summary>
        /// Static so that tutorial fragments can call it with their own header button. It reloads
        /// the stored UserType on each call. ValetConcierge makes the view Invisible while keeping
        /// its space, ValetPublicParking makes it Visible, and any other type leaves visibility as
        /// it is.
        /// </summary>
        public static void HideMyGaldarixIcon(View view)
        {
            SimpleStorage.SetContext(Android.App.Application.Context);
            _userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>("UserType");
            switch (_userType)
            {
                case UserType.ValetConcierge:
                    view.Visibility = ViewStates.Invisible;
                    break;
                case UserType.ValetPublicParking:
                    view.Visibility = ViewStates.Visible;
                    break;
            }
        }
    }
}
