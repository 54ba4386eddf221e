// Stand-in for Mono.Android's Android.Media: sound/video playback, the ringer mode and photo EXIF
// data. Plain: nothing is heard; each playback started is recorded in HostState.Played (a
// non-looping sound ends at once, a looping one plays until stopped).
using System;
using System.Threading;
using Android.StandIn;

namespace Android.Media
{
    /// <summary>
    /// Plays a sound or video.
    /// </summary>
    public partial class MediaPlayer : Java.Lang.Object
    {
        private string source;

        private IOnPreparedListener onPrepared;

        /// <summary>
        /// An idle player.
        /// </summary>
        public MediaPlayer()
        {
        }

        /// <summary>
        /// Called when the player is ready to play.
        /// </summary>
        public partial interface IOnPreparedListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The player is prepared.
            /// </summary>
            void OnPrepared(MediaPlayer mp);
        }

        /// <summary>
        /// Whether the sound starts again when it ends.
        /// </summary>
        public bool Looping { get; set; }

        /// <summary>
        /// Whether the player is playing (only a looping sound keeps playing).
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// A prepared player for the raw resource <paramref name="resid"/>.
        /// </summary>
        public static MediaPlayer Create(Android.Content.Context context, int resid)
        {
            return new MediaPlayer { source = "raw:" + resid };
        }

        /// <summary>
        /// Plays the given slice of a file.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            source = fd.Path;
        }

        /// <summary>
        /// Plays the file or URL at <paramref name="path"/>.
        /// </summary>
        public void SetDataSource(string path)
        {
            source = path;
        }

        /// <summary>
        /// Shows video on <paramref name="sh"/>.
        /// </summary>
        public void SetDisplay(Android.Views.ISurfaceHolder sh)
        {
        }

        /// <summary>
        /// Sets the listener told when preparation ends.
        /// </summary>
        public void SetOnPreparedListener(IOnPreparedListener listener)
        {
            onPrepared = listener;
        }

        /// <summary>
        /// Prepares the player.
        /// </summary>
        public void Prepare()
        {
            if (source == null)
            {
                throw new Java.Lang.IllegalStateException("No data source set.");
            }
        }

        /// <summary>
        /// Prepares the player in the background, then tells the prepared listener (on the
        /// calling thread's synchronization context, i.e. the UI thread).
        /// </summary>
        public void PrepareAsync()
        {
            Prepare();
            var context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (context != null)
                {
                    context.Post(__ => onPrepared?.OnPrepared(this), null);
                }
                else
                {
                    onPrepared?.OnPrepared(this);
                }
            });
        }

        /// <summary>
        /// Starts playback.
        /// </summary>
        public void Start()
        {
            lock (HostState.Played)
            {
                HostState.Played.Add(source);
            }

            IsPlaying = Looping;
        }

        /// <summary>
        /// Stops playback.
        /// </summary>
        public void Stop()
        {
            IsPlaying = false;
        }

        /// <summary>
        /// Frees the player.
        /// </summary>
        public void Release()
        {
            IsPlaying = false;
            source = null;
        }
    }

    /// <summary>
    /// The phone's ringer setting.
    /// </summary>
    public enum RingerMode
    {
        /// <summary>No sound, no vibration.</summary>
        Silent = 0,

        /// <summary>Vibration only.</summary>
        Vibrate = 1,

        /// <summary>Sound.</summary>
        Normal = 2,
    }

    /// <summary>
    /// Volume and ringer settings (Context.AudioService).
    /// </summary>
    public partial class AudioManager : Java.Lang.Object
    {
        internal AudioManager()
        {
        }

        /// <summary>
        /// The ringer setting (HostState.RingerMode).
        /// </summary>
        public RingerMode RingerMode
        {
            get { return HostState.RingerMode; }
        }
    }

    /// <summary>
    /// EXIF orientation values.
    /// </summary>
    public enum Orientation
    {
        /// <summary>Not given.</summary>
        Undefined = 0,

        /// <summary>Upright.</summary>
        Normal = 1,

        /// <summary>Mirrored left to right.</summary>
        FlipHorizontal = 2,

        /// <summary>Upside down.</summary>
        Rotate180 = 3,

        /// <summary>Mirrored top to bottom.</summary>
        FlipVertical = 4,

        /// <summary>Mirrored and turned a quarter to the left.</summary>
        Transpose = 5,

        /// <summary>Turned a quarter to the right.</summary>
        Rotate90 = 6,

        /// <summary>Mirrored and turned a quarter to the right.</summary>
        Transverse = 7,

        /// <summary>Turned a quarter to the left.</summary>
        Rotate270 = 8,
    }

    /// <summary>
    /// The EXIF data of a JPEG file.
    /// </summary>
    public partial class ExifInterface : Java.Lang.Object
    {
        /// <summary>
        /// The orientation tag.
        /// </summary>
        public const string TagOrientation = "Orientation";

        private readonly string fileName;

        /// <summary>
        /// Reads the EXIF data of <paramref name="filename"/>.
        /// </summary>
        public ExifInterface(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                throw new Java.IO.IOException($"{filename}: open failed: ENOENT (No such file or directory)");
            }

            fileName = filename;
        }

        /// <summary>
        /// The integer value of <paramref name="tag"/>, or <paramref name="defaultValue"/> when the
        /// file has none.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue)
        {
            return tag == TagOrientation ? ExifOrientation.Read(fileName) ?? defaultValue : defaultValue;
        }
    }
}

namespace Android.Media.Audiofx
{
    /// <summary>
    /// Audio dynamics processing (named by the app only in a "using static").
    /// </summary>
    public sealed partial class DynamicsProcessing : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    /// <summary>
    /// Reads the orientation tag from a JPEG file's EXIF block.
    /// </summary>
    internal static class ExifOrientation
    {
        /// <summary>
        /// The orientation value, or null when the file has none.
        /// </summary>
        internal static int? Read(string fileName)
        {
            var data = System.IO.File.ReadAllBytes(fileName);
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return null;
            }

            var at = 2;
            while (at + 4 <= data.Length && data[at] == 0xFF)
            {
                var marker = data[at + 1];
                var length = (data[at + 2] << 8) | data[at + 3];
                if (marker == 0xE1 && at + 10 <= data.Length && System.Text.Encoding.ASCII.GetString(data, at + 4, 4) == "Exif")
                {
                    return ReadTiff(data, at + 10, Math.Min(data.Length, at + 2 + length));
                }

                if (marker == 0xDA)
                {
                    break;
                }

                at += 2 + length;
            }

            return null;
        }

        private static int? ReadTiff(byte[] data, int tiff, int end)
        {
            if (tiff + 8 > end)
            {
                return null;
            }

            var little = data[tiff] == (byte)'I';
            int U16(int i) => little ? data[i] | (data[i + 1] << 8) : (data[i] << 8) | data[i + 1];
            int U32(int i) => little
                ? data[i] | (data[i + 1] << 8) | (data[i + 2] << 16) | (data[i + 3] << 24)
                : (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];

            var ifd = tiff + U32(tiff + 4);
            if (ifd + 2 > end)
            {
                return null;
            }

            var count = U16(ifd);
            for (var n = 0; n < count; n++)
            {
                var entry = ifd + 2 + n * 12;
                if (entry + 12 > end)
                {
                    break;
                }

                if (U16(entry) == 0x0112)
                {
                    return U16(entry + 8);
                }
            }

            return null;
        }
    }
}
