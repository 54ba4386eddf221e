// Stand-in for AndHUD (AndroidHUD), the progress overlay. Showing it shows a dialog
// (AndHUD.Shared.CurrentDialog) and records its message in HostState.Progress for the host console;
// dismissing it (or its timeout) clears both.
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.StandIn;

namespace AndroidHUD
{
    /// <summary>
    /// How the screen behind the overlay is covered.
    /// </summary>
    public enum MaskType
    {
        /// <summary>Touches pass through.</summary>
        None = 1,

        /// <summary>Touches are blocked; the screen is not dimmed.</summary>
        Clear = 2,

        /// <summary>Touches are blocked and the screen is dimmed.</summary>
        Black = 3,
    }

    /// <summary>
    /// The progress overlay.
    /// </summary>
    public partial class AndHUD
    {
        private readonly object gate = new object();

        private Timer timeoutTimer;

        /// <summary>
        /// The shared overlay.
        /// </summary>
        public static AndHUD Shared { get; } = new AndHUD();

        /// <summary>
        /// The dialog of the overlay being shown, or null.
        /// </summary>
        public Dialog CurrentDialog { get; private set; }

        /// <summary>
        /// Shows the overlay with <paramref name="status"/>, replacing any shown one; it closes
        /// itself after <paramref name="timeout"/> when one is given.
        /// </summary>
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null, Action<Dialog> prepareDialogCallback = null, Action<Dialog> dialogShownCallback = null)
        {
            Dismiss(context);
            var dialog = new Dialog(context);
            lock (gate)
            {
                CurrentDialog = dialog;
                HostState.Progress = status ?? string.Empty;
                if (timeout.HasValue)
                {
                    timeoutTimer = new Timer(_ => DismissIfCurrent(dialog), null, timeout.Value, Timeout.InfiniteTimeSpan);
                }
            }

            prepareDialogCallback?.Invoke(dialog);
            dialog.Show();
            dialogShownCallback?.Invoke(dialog);
        }

        /// <summary>
        /// Closes the overlay.
        /// </summary>
        public void Dismiss(Context context = null)
        {
            Dialog dialog;
            lock (gate)
            {
                dialog = CurrentDialog;
                CurrentDialog = null;
                HostState.Progress = null;
                timeoutTimer?.Dispose();
                timeoutTimer = null;
            }

            dialog?.Dismiss();
        }

        private void DismissIfCurrent(Dialog dialog)
        {
            if (CurrentDialog == dialog)
            {
                Dismiss();
            }
        }
    }
}
