// Stand-in for Mono.Android's Android.App.Dialog, AlertDialog(+Builder) and TimePickerDialog: a
// dialog shown is recorded in HostState.Dialogs (top last) until dismissed, so the host console can
// print its content view and tap it or press its buttons.
using System;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public partial class Dialog
    {
        private readonly Context context;
        private View content;
        private Window window;

        /// <summary>
        /// Creates a dialog for a context.
        /// </summary>
        public Dialog(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Creates a dialog for a context with a theme.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        /// <summary>
        /// The dialog's context.
        /// </summary>
        public Context Context => context;

        /// <summary>
        /// The dialog's window.
        /// </summary>
        public Window Window => window ?? (window = HostState.CreateWindow(context));

        /// <summary>
        /// Whether the dialog is on screen.
        /// </summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// Whether Back (or a touch outside) cancels the dialog.
        /// </summary>
        internal bool Cancelable { get; private set; } = true;

        /// <summary>
        /// The dialog's content.
        /// </summary>
        internal View Content => content;

        /// <summary>
        /// The DialogFragment that shows this dialog, removed when the dialog is dismissed.
        /// </summary>
        internal AndroidX.Fragment.App.DialogFragment Owner { get; set; }

        /// <summary>
        /// Inflates a layout as the dialog's content.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            content = LayoutInflater.From(context).Inflate(layoutResID, null);
        }

        /// <summary>
        /// Sets the dialog's content.
        /// </summary>
        public void SetContentView(View view)
        {
            content = view;
        }

        /// <summary>
        /// Finds a view of the content by id, or null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            return content?.FindViewById<T>(id);
        }

        /// <summary>
        /// Sets whether Back cancels the dialog.
        /// </summary>
        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        /// <summary>
        /// Sets whether a touch outside cancels the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public virtual void Show()
        {
            HostState.Run(() =>
            {
                OnPrepare();
                if (!IsShowing)
                {
                    IsShowing = true;
                    HostState.Dialogs.Add(this);
                }
            });
        }

        /// <summary>
        /// Hides the dialog without dismissing it.
        /// </summary>
        public void Hide()
        {
            HostState.Run(() =>
            {
                IsShowing = false;
                HostState.Dialogs.Remove(this);
            });
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        public virtual void Dismiss()
        {
            HostState.Run(() =>
            {
                HostState.Dialogs.Remove(this);
                IsShowing = false;
                var owner = Owner;
                Owner = null;
                owner?.DismissInternal();
            });
        }

        /// <summary>
        /// Cancels the dialog (as Back does).
        /// </summary>
        public virtual void Cancel()
        {
            Dismiss();
        }

        /// <summary>
        /// Called before the dialog is first shown.
        /// </summary>
        internal virtual void OnPrepare()
        {
        }

        /// <summary>
        /// Presses one of the dialog's buttons ("positive", "negative", "neutral"); false if it has
        /// no such button.
        /// </summary>
        internal virtual bool Press(string which)
        {
            return false;
        }

        /// <summary>
        /// The dialog's title and message for the host console.
        /// </summary>
        internal virtual string Describe()
        {
            return GetType().Name;
        }
    }

    /// <summary>
    /// A dialog with a title, a message, buttons or a custom view.
    /// </summary>
    public partial class AlertDialog : Dialog
    {
        /// <summary>
        /// Creates an alert dialog.
        /// </summary>
        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>
        /// The custom view set with Builder.SetView.
        /// </summary>
        internal View CustomView { get; set; }

        internal override void OnPrepare()
        {
            if (Content == null && CustomView != null)
            {
                SetContentView(CustomView);
            }
        }

        /// <summary>
        /// Builds an AlertDialog.
        /// </summary>
        public partial class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private View view;
            private bool cancelable = true;

            /// <summary>
            /// Starts a builder for a context.
            /// </summary>
            public Builder(Context context)
            {
                this.context = context;
            }

            /// <summary>
            /// Starts a builder for a context with a theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            /// <summary>
            /// Sets a custom view as the content.
            /// </summary>
            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            /// <summary>
            /// Sets whether Back cancels the dialog.
            /// </summary>
            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            /// <summary>
            /// Creates the dialog.
            /// </summary>
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { CustomView = view };
                dialog.SetCancelable(cancelable);
                return dialog;
            }

            /// <summary>
            /// Creates and shows the dialog.
            /// </summary>
            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>
    /// A dialog to pick a time of day.
    /// </summary>
    public partial class TimePickerDialog : AlertDialog
    {
        /// <summary>
        /// Told the time the user set.
        /// </summary>
        public partial interface IOnTimeSetListener : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// The user set the time.
            /// </summary>
            void OnTimeSet(Android.Widget.TimePicker view, int hourOfDay, int minute);
        }

        private readonly IOnTimeSetListener listener;
        private readonly Android.Widget.TimePicker picker;

        /// <summary>
        /// Creates a time picker starting at hourOfDay:minute; its content is the picker
        /// (Android.Resource.Id.TimePicker), whose time the user sets.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            this.listener = listener;
            picker = new Android.Widget.TimePicker(context) { Id = Android.Resource.Id.TimePicker, Hour = hourOfDay, Minute = minute };
            SetContentView(picker);
        }

        /// <summary>
        /// Sets the time shown.
        /// </summary>
        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            picker.Hour = hourOfDay;
            picker.Minute = minuteOfHour;
        }

        internal override bool Press(string which)
        {
            if (which == "positive")
            {
                listener?.OnTimeSet(picker, picker.Hour, picker.Minute);
            }
            else if (which != "negative")
            {
                return false;
            }
            Dismiss();
            return true;
        }

        internal override string Describe()
        {
            return "TimePicker " + picker.Hour.ToString("00") + ":" + picker.Minute.ToString("00");
        }
    }
}
