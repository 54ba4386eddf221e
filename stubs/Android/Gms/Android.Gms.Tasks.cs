// Stand-in for Google Play services Tasks (Android.Gms.Tasks): the result of a Play services call.
// Stand-in calls complete at once, so listeners are called as soon as they are added.

namespace Android.Gms.Tasks
{
    /// <summary>
    /// Called when a task completes.
    /// </summary>
    public partial interface IOnCompleteListener : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The task completed (successfully or not).
        /// </summary>
        void OnComplete(Task task);
    }

    /// <summary>
    /// The result of an asynchronous Play services call.
    /// </summary>
    public partial class Task : Java.Lang.Object
    {
        private readonly Java.Lang.Object result;

        internal Task(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            this.result = result;
            Exception = exception;
        }

        /// <summary>
        /// Whether the task has completed (always, for the stand-in).
        /// </summary>
        public bool IsComplete
        {
            get { return true; }
        }

        /// <summary>
        /// Whether it completed without an exception.
        /// </summary>
        public bool IsSuccessful
        {
            get { return Exception == null; }
        }

        /// <summary>
        /// Whether it was cancelled.
        /// </summary>
        public bool IsCanceled
        {
            get { return false; }
        }

        /// <summary>
        /// Why it failed, or null.
        /// </summary>
        public Java.Lang.Exception Exception { get; }

        /// <summary>
        /// The result; throws if the task failed.
        /// </summary>
        public Java.Lang.Object Result
        {
            get
            {
                if (Exception != null)
                {
                    throw new Java.Lang.RuntimeException("Task failed: " + Exception.Message);
                }
                return result;
            }
        }

        /// <summary>
        /// Calls the listener with this (completed) task.
        /// </summary>
        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            listener.OnComplete(this);
            return this;
        }
    }
}
