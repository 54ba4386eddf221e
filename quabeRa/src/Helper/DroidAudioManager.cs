/*
 * Provides one shared, lazily created object that exposes the ringer mode, the vibrator and a
 * MediaPlayer for each action type. Each player is created from a raw resource on its first
 * request and cached in a dictionary, so later requests for the same ActionType return the same
 * player.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using alraVo.Common;

namespace quabeRa.Helper
{
    public class DroidAudioManager
    {
        private AudioManager audioManager;
        private Vibrator vibrator;
        private static object audioLocker = new object();

        public RingerMode RingerMode
        {
            get
            {
                // The constructor already fetches the service, so this only fetches it again if
                // the field is null.
                if (audioManager == null)
                    audioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);

                return audioManager.RingerMode;
            }
        }

        public Vibrator Vibrator
        {
            get
            {
                // The as cast gives null rather than throwing when the service is not a Vibrator,
                // so this property can return null.
                if (vibrator == null)
                    vibrator = Application.Context.GetSystemService(Context.VibratorService)
                        as Vibrator;

                return vibrator;
            }
        }

        static DroidAudioManager droidAudioManager;
        Dictionary<ActionType, MediaPlayer> mediaPlayers;

        private DroidAudioManager()
        {
            audioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);
            vibrator = Application.Context.GetSystemService(Context.VibratorService) as Vibrator;
            mediaPlayers = new Dictionary<ActionType, MediaPlayer>();
        }

        private MediaPlayer addMediaPlayer(ActionType actionType)
        {
            MediaPlayer mediaPlayer = null;

            // EntryLocked and LockoutHeartbeat load the same raw resource but get separate
            // players. Any other ActionType leaves mediaPlayer null, returns null and caches
            // nothing, so each later request tries again.
            switch (actionType)
            {
                case ActionType.Failure:
                    mediaPlayer = MediaPlayer.Create(Application.Context, Resource.Raw.action_failure);
                    break;

                case ActionType.Lockout:
                    mediaPlayer = MediaPlayer.Create(Application.Context, Resource.Raw.action_lockout_hb);
                    break;

                case ActionType.LockoutHeartbeat:
                    mediaPlayer = MediaPlayer.Create(Application.Context, Resource.Raw.action_lockout);
                    break;

                case ActionType.EntryLocked:
                    mediaPlayer = MediaPlayer.Create(Application.Context, Resource.Raw.action_lockout);
                    break;

                case ActionType.Forced:
                    mediaPlayer = MediaPlayer.Create(Application.Context, Resource.Raw.action_forced);
                    break;
            }

            if (mediaPlayer == null)
                return null;

            if (mediaPlayers == null)
                mediaPlayers = new Dictionary<ActionType, MediaPlayer>();

            // Add throws if the key is already present; GetMediaPlayer calls this only after
            // finding no player for the type.
            mediaPlayers.Add(actionType, mediaPlayer);

            return mediaPlayer;
        }

        public MediaPlayer GetMediaPlayer(ActionType actionType)
        {
            // FirstOrDefault over the dictionary yields a default pair with a null Value when
            // nothing matches, which sends the call on to addMediaPlayer.
            var matchingPlayer = mediaPlayers?.FirstOrDefault(x => x.Key == actionType);

            if (matchingPlayer?.Value != null)
                return matchingPlayer?.Value;

            return addMediaPlayer(actionType);
        }

        public static DroidAudioManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both passed the outer one from each building an instance.
                if (droidAudioManager == null)
                {
                    lock (audioLocker)
                    {
                        if (droidAudioManager == null)
                            droidAudioManager = new DroidAudioManager();
                    }
                }

                return droidAudioManager;
            }
        }
    }
}
