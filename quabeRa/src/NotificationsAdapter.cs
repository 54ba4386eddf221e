/*
 * Adapter for a RecyclerView of notifications, shown newest first. Each row has a title, a
 * formatted date, a description, and a play-video label shown only for incident notifications that
 * have a video URL. Tapping a row starts VideoActivity when that label applies, and always opens a
 * full-screen popup that copies the row's texts. UpdateNotificationList replaces the data, marks
 * every item read, saves the list to SimpleStorage, and cancels the app's system notifications.
 * The context, the list and the popup are static, so every adapter instance and view holder shares
 * them, and constructing a new adapter changes the data existing holders read on click.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;


namespace quabeRa
{
    public class NotificationsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Static and overwritten by each constructor call; the view holders and
        /// UpdateNotificationList read it from here.
        /// </summary>
        public static Context _context;
        /// <summary>
        /// Static so the nested view holder can index it on click without an adapter reference.
        /// </summary>
        public static List<NotificationData> _notificationData;
        public NotificationsAdapter(Context context, List<NotificationData> notificationList)
        {
            _context = context;
            _notificationData = new List<NotificationData>();
            // OrderByDescending on Date puts the newest first. ToList gives the adapter its own
            // list, but the items are the same objects as in notificationList. A null argument
            // throws from OrderByDescending.
            _notificationData = notificationList.OrderByDescending(x => x.Date).ToList(); ;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CardItemNotificationLayout, parent, false);

            NotificationsViewHolder _notificationlistView = new NotificationsViewHolder(itemView);
            // The holder is also stored as the row view's Tag.
            itemView.Tag = _notificationlistView;
            return _notificationlistView;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var cardadapterViewHolder = viewHolder as NotificationsViewHolder;

            DroidUtilities.OverrideFontsToAvenir(_context, AvenirFontSize.Heavy, cardadapterViewHolder._txtNotificationTitle);
            DroidUtilities.OverrideFontsToAvenir(_context, AvenirFontSize.Medium, cardadapterViewHolder._txtNotificationDate);

            // With an empty list, ItemCount is 0, so no binding is expected; this guard leaves the
            // row untouched anyway.
            if (_notificationData.Count > 0)
            {
                cardadapterViewHolder._txtNotificationTitle.Text = _notificationData[position].Title;
                // hh is a 12-hour clock with a leading zero, and tt is added separately and
                // uppercased. An afternoon time therefore ends like "02:07 PM". Month names follow
                // the current culture.
                cardadapterViewHolder._txtNotificationDate.Text = (_notificationData[position].Date.ToString("MMM dd, yyyy hh:mm ") + _notificationData[position].Date.ToString("tt").ToUpperInvariant());
                // The play label needs both conditions; a whitespace-only VideoUrl counts as
                // missing.
                if (_notificationData[position].IsIncidentNotification && !string.IsNullOrWhiteSpace(_notificationData[position].VideoUrl))
                {
                    cardadapterViewHolder._lblPlayVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    cardadapterViewHolder._lblPlayVideo.Visibility = ViewStates.Gone;
                }
                DroidUtilities.OverrideFontsToAvenir(_context, AvenirFontSize.Roman, cardadapterViewHolder._txtNotificationDescription);
                cardadapterViewHolder._txtNotificationDescription.Text = _notificationData[position].Description;
            }
        }
        public override int ItemCount
        {
            get
            {
                return _notificationData.Count;
            }
        }

        /// <summary>
        /// Ids are just positions, so they shift whenever the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public List<NotificationData> GetList()
        {
            return _notificationData;
        }

        /// <summary>
        /// A null or empty list changes nothing here: the old data stays, nothing is saved, and no
        /// notifications are cancelled.
        /// </summary>
        public void UpdateNotificationList(List<NotificationData> notificationList)
        {
            if (notificationList != null && notificationList.Count > 0)
            {
                _notificationData = notificationList;
                // The incoming list is re-sorted into a new list, newest first, like in the
                // constructor.
                _notificationData = notificationList.OrderByDescending(x => x.Date).ToList(); ;
                // ConvertAll is called only for the side effect of its lambda, which assigns
                // IsRead = true on every item. The list of booleans it returns is discarded.
                _notificationData.ConvertAll(x => x.IsRead = true);

                //update preferences
                SimpleStorage.EditGroup("MkMobileStorage").Put("NotificationList", _notificationData);

                // CancelAll removes every notification this app has posted, not just the ones in
                // this list.
                var manager = (Android.App.NotificationManager)_context.GetSystemService(Context.NotificationService);
                if (manager != null)
                {
                    manager.CancelAll();
                }
            }
        }

        /// <summary>
        /// The click handler is attached once per holder, in the constructor. Rebinding does not
        /// add more handlers.
        /// </summary>
        public class NotificationsViewHolder : RecyclerView.ViewHolder
        {
            public TextView _txtNotificationTitle { get; set; }
            public TextView _txtNotificationDate { get; set; }
            public TextView _txtNotificationDescription { get; set; }
            public View _mainView { get; set; }
            public TextView _lblPlayVideo;
            public NotificationsViewHolder notificationsView;

            public NotificationsViewHolder(View itemView) : base(itemView)
            {
                _txtNotificationTitle = itemView.FindViewById<TextView>(Resource.Id.txtNotificationTitle);
                _txtNotificationDate = itemView.FindViewById<TextView>(Resource.Id.txtNotificationDate);
                _txtNotificationDescription = itemView.FindViewById<TextView>(Resource.Id.txtNotificationDescription);
                _lblPlayVideo = itemView.FindViewById<TextView>(Resource.Id.lblPlayVideo);
                _mainView = itemView;
                _mainView.Click += (sender, e) =>
                {
                    // The position is read when the click happens, so a recycled holder uses the
                    // item currently bound to it.
                    var item = _notificationData[this.AbsoluteAdapterPosition];
                    if (item.IsIncidentNotification && !string.IsNullOrWhiteSpace(item.VideoUrl))
                    {
                        Intent newIntent = new Intent(Android.App.Application.Context, typeof(VideoActivity));
                        // NewTask is needed because the activity is started from the application
                        // context, not from an activity.
                        newIntent.SetFlags(ActivityFlags.NewTask);
                        newIntent.PutExtra("IncidentUrl", item.VideoUrl);
                        Android.App.Application.Context.StartActivity(newIntent);
                    }

                    // The popup opens even when a video was just started. Each click creates a new
                    // dialog and stores it in the static popupDialog.
                    popupDialog = new Android.App.Dialog(_context, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);
                    popupDialog.SetContentView(Resource.Layout.NotificationsPopup);
                    popupDialog.Window.SetSoftInputMode(global::Android.Views.SoftInput.AdjustResize);
                    // -1 is MATCH_PARENT for both width and height, which makes the popup
                    // full-screen.
                    popupDialog.Window.SetLayout(-1, -1); //Controlling width and height.
                    popupDialog.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.White);

                    var txttitle = popupDialog.FindViewById<TextView>(Resource.Id.textTitle);
                    var imgCancel = popupDialog.FindViewById<ImageView>(Resource.Id.cancel_new_label);
                    var _txt = popupDialog.FindViewById<TextView>(Resource.Id.txtNotificationTitle);
                    var _txttime = popupDialog.FindViewById<TextView>(Resource.Id.txtNotificationDate);
                    var _txtdris = popupDialog.FindViewById<TextView>(Resource.Id.txtNotificationDescription);

                    // Texts are copied from the row's views, not from the data item, so the popup
                    // shows the date exactly as formatted in the row.
                    _txt.Text = _txtNotificationTitle.Text;
                    txttitle.Text = _txtNotificationTitle.Text;
                    _txttime.Text = _txtNotificationDate.Text;
                    _txtdris.Text = _txtNotificationDescription.Text;


                    DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txttitle);
                    DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txt);
                    DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Light, _txttime);
                    DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Roman, _txtdris);

                    popupDialog.Show();
                    // Each dialog gets one cancel handler, because each click builds a new dialog.
                    imgCancel.Click += ToolbarIcon_Click;
                };
            }
            private void ToolbarIcon_Click(object sender, EventArgs e)
            {
                // This dismisses whichever dialog is currently held in the static field, which is
                // the most recently opened one.
                popupDialog?.Dismiss();
            }
        }
        /// <summary>
        /// Static, so only one popup is tracked at a time across all adapters and holders.
        /// </summary>
        public static Android.App.Dialog popupDialog;
    }
}
