// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.OS: the cancellation signal of a fingerprint
// authentication.
namespace AndroidX.Core.OS
{
    /// <summary>
    /// Cancels an operation in progress.
    /// </summary>
    public partial class CancellationSignal : Java.Lang.Object
    {
        /// <summary>
        /// A signal not yet cancelled.
        /// </summary>
        public CancellationSignal()
        {
        }

        /// <summary>
        /// Whether Cancel was called.
        /// </summary>
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Cancels the operation.
        /// </summary>
        public void Cancel()
        {
            IsCanceled = true;
        }
    }
}
