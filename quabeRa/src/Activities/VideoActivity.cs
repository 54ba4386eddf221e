/*
 * Plays one of two bundled videos, or a video streamed from a URL, full screen, choosing it from
 * the launching intent. OnCreate reads "ItemPosition" (default 1), and an "IncidentUrl" extra
 * forces the stream case 2. OnResume releases any player and then calls PlayVideo. OnPause stops
 * the player, while OnBack and OnDestroy stop and release it. The MediaPlayer is a static field,
 * so every instance of the activity shares it. Each release path nulls it, which makes PlayVideo
 * build a new one. Leaving goes to the notification screen after a stream and to the how-to screen
 * otherwise.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Java.IO;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Activities
{
    [Activity(Label = "VideoActivity", ScreenOrientation = ScreenOrientation.Sensor, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, Exported = false)]
    public class VideoActivity : BaseActionBarActivity, ISurfaceHolderCallback, View.IOnClickListener
    {
        /// <summary>
        /// Null means there is no player; every release path sets it back to null, and PlayVideo
        /// creates a player only when it finds null.
        /// </summary>
        static MediaPlayer mediaPlayer;
        VideoView _videoView;
        TextView _toolbarTitle;
        /// <summary>
        /// 0 plays Scene1.mp4, 1 plays Scene2.mp4, 2 streams url; any other value plays nothing.
        /// OnBack also reads it to choose the next screen.
        /// </summary>
        int video;
        string url = string.Empty;
        const string HowToVideos = "How-To Videos";
        const string HandsFreeAccess = "Hands-Free Access";
        const string MobileIntentDoors = "Mobile Intent Doors";
        const string Scene1mp4 = "Scene1.mp4";
        const string Scene2mp4 = "Scene2.mp4";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_video_view);
                var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;
                _toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbar_title);

                ApplicationStartup.IsShowPopUp = false;
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, _toolbarTitle);
                toolbar.SetNavigationIcon(Resource.Drawable.ic_toolbar_back_android);
                toolbar.SetNavigationOnClickListener(this);

                EnterpriseHelper.SetBackgroundResource(FindViewById<RelativeLayout>(Resource.Id.mainLayout),this, EnterpriseHelper.DarkBGDict);

                // Without the extra this defaults to 1, so Scene2.mp4 plays.
                video = this.Intent.GetIntExtra("ItemPosition", 1);

                // Any non-null IncidentUrl overrides ItemPosition, for example ItemPosition 0 with
                // a URL still gives case 2, and OnBack then opens the notification screen.
                if (this.Intent.GetStringExtra("IncidentUrl") != null)
                {
                    url = this.Intent.GetStringExtra("IncidentUrl");
                    video = 2;
                }

                _videoView = FindViewById<VideoView>(Resource.Id.VideoViewDemo);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("VideoActivity", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Releases without stopping first and nulls the field, so the next PlayVideo builds a
        /// fresh player.
        /// </summary>
        public void ReleaseResource()
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Release();
                mediaPlayer = null;
            }
        }

        public override void OnBackPressed()
        {
            // The base call finishes the activity, then OnBack releases the player and starts the
            // next screen.
            base.OnBackPressed();
            OnBack();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A player kept from earlier playback already has a data source, and MediaPlayer
            // accepts SetDataSource only in its idle state, so it is released first to make
            // PlayVideo create a new one.
            ReleaseResource();
            PlayVideo(video, url);
        }

        /// <summary>
        /// Every video is stopped here; the next resume releases the player and plays it again.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            if (mediaPlayer != null)
            {
                 // Only stops; the player object stays until OnResume releases it and plays again
                 // from the start.
                 mediaPlayer.Stop();
            }
        }

        /// <summary>
        /// The player is released and the static field cleared, as on the other release paths. The
        /// HUD is dismissed so a loading dialog from a stream does not outlive the activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            try
            {
                if (mediaPlayer != null)
                {
                    mediaPlayer.Stop();
                    mediaPlayer.Release();
                    mediaPlayer = null;
                }

                if (AndroidHUD.AndHUD.Shared.CurrentDialog != null)
                {
                    if (AndroidHUD.AndHUD.Shared.CurrentDialog.IsShowing == true)
                    {
                        AndroidHUD.AndHUD.Shared.Dismiss(Android.App.Application.Context);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Debug("Error :", ex.Message);
            }
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            // Hands the surface to the player when one exists; with no player yet, nothing is
            // attached.
            mediaPlayer?.SetDisplay(holder);
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            DroidUtilities.LogAnalytics("SurfaceDestroyed", "SurfaceDestroyed", LogType.Exception);
        }
        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int w, int h)
        {
            DroidUtilities.LogAnalytics("SurfaceChanged", "SurfaceDestroyed", LogType.Exception);
        }

        public void OnClick(View v)
        {
            OnBack();
        }

        private void PlayVideo(int videoNum, string url = "")
        {
            // Registers the activity for surface events so that SurfaceCreated can give the holder
            // to the player.
            _videoView.Holder.AddCallback(this);
            switch (videoNum)
            {
                case 0:
                    try
                    {
                        _toolbarTitle.Text = HandsFreeAccess;
                        // The asset file descriptor gives the video's offset and length inside the
                        // package, and SetDataSource needs all three to read just that region.
                        var afd = Assets.OpenFd(Scene1mp4);
                        if (mediaPlayer == null)
                        {
                            mediaPlayer = new MediaPlayer();
                        }
                        mediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                        // Synchronous prepare of a local asset, so the player is ready before
                        // Start on the next lines.
                        mediaPlayer.Prepare();
                        mediaPlayer.Looping = false;
                        mediaPlayer.Start();
                    }
                    catch (System.Exception ex)
                    {
                        Log.Debug("VideoActivity", "Exception:" + ex.Message);
                    }
                    break;
                case 1:
                    try
                    {
                        _toolbarTitle.Text = MobileIntentDoors;
                        Android.Content.Res.AssetFileDescriptor afd = Assets.OpenFd(Scene2mp4);
                        if (mediaPlayer == null)
                        {
                            mediaPlayer = new MediaPlayer();
                        }
                        mediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                        mediaPlayer.Prepare();
                        mediaPlayer.Looping = false;
                        mediaPlayer.Start();
                    }
                    catch (System.Exception ex)
                    {
                        Log.Debug("Error", ex.Message);
                    }
                    break;
                // Streaming must not block the UI thread, so PrepareAsync returns at once and the
                // player is given to OnPreparedListener, which receives the prepared callback.
                case 2:
                    {
                        // The loading indicator is shown for up to 30 seconds while the stream
                        // prepares in the background.
                        DroidUtilities.ShowLoading(this, timeSpan: TimeSpan.FromSeconds(30));
                        _toolbarTitle.Text = "Video";
                        if (mediaPlayer == null)
                        {
                            mediaPlayer = new MediaPlayer();
                        }
                        mediaPlayer.SetDataSource(url);
                        mediaPlayer.PrepareAsync();
                        mediaPlayer.Looping = false;
                        mediaPlayer.SetOnPreparedListener(new OnPreparedListener(mediaPlayer));
                        break;
                    }
                // For any other position no player is created and only a log line is written.
                default:
                    Log.Debug("Information", "No Option");
                    break;
            }
        }

        /// <summary>
        /// Stop comes before Release, and the field is cleared so a later PlayVideo starts from
        /// null.
        /// </summary>
        void OnBack()
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
                mediaPlayer.Release();
                mediaPlayer = null;
            }
            // Case 2 came from a notification's URL, so back returns there; the bundled videos
            // return to the how-to list.
            if (video == 2)
            {
                DroidUtilities.StartActivity(this, typeof(NotificationActivity));
            }
            else
            {
                DroidUtilities.StartActivity(this, typeof(HowToActivity));
            }
        }
    }
}
