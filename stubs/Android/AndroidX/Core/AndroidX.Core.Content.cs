// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.Content: ContextCompat (permissions are
// granted; colours and drawables come from the app's resources) and FileProvider.
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    /// <summary>
    /// Context helpers that work on every Android version.
    /// </summary>
    public partial class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// Whether the app holds a permission: always granted in the stand-in.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Permission.Granted;
        }

        /// <summary>
        /// An executor that runs its work on the UI thread.
        /// </summary>
        public static Java.Util.Concurrent.IExecutor GetMainExecutor(Context context)
        {
            return MainExecutor.Instance;
        }

        private sealed class MainExecutor : Java.Lang.Object, Java.Util.Concurrent.IExecutor
        {
            public static readonly MainExecutor Instance = new MainExecutor();

            public void Execute(Java.Lang.IRunnable command)
            {
                Android.StandIn.HostState.Post(command.Run);
            }
        }

        /// <summary>
        /// A colour resource as ARGB.
        /// </summary>
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id).ToArgb();
        }

        /// <summary>
        /// A drawable resource.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id)
        {
            return context.Resources.GetDrawable(id);
        }
    }

    /// <summary>
    /// Shares the app's files with other apps through content URIs.
    /// </summary>
    public partial class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// A content URI for a file under the given authority.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
        }
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>
    /// Runs submitted work (ContextCompat.GetMainExecutor gives the UI thread's).
    /// </summary>
    public partial interface IExecutor : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Runs the command some time.
        /// </summary>
        void Execute(Java.Lang.IRunnable command);
    }
}
