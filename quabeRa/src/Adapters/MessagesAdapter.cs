/*
 * Binds a shared, static list of emergency report messages to chat-style rows in a RecyclerView,
 * and handles taps on those rows. Each bind sets the date, text, sender name, image, alignment and
 * visibility from one message. The bind also swaps the click handlers for repost, name and image
 * taps. The repost tap has two paths. An image-only report is approved through a background
 * service call, and its row shows "Approving" until the result is posted back to the main thread.
 * Any other report has its text copied into the fragment's send box for editing. The image tap
 * opens a full-screen popup on the activity, but only after an image load has reported success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeRa.Activities;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using quabeRa.Helper;
using quabeRa.Model;
using Square.Picasso;
using Android.Widget;
using Java.IO;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Response;
using Android.OS;
using Android.Util;
using Android.Content;
using alraVo.Common;
using quabeRa.Fragments;

namespace quabeRa.Adapters
{
    ///<Summary>
    ///Adapter class for set live updates messages
    ///</summary>
    public class MessagesAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Static, so one value applies to every adapter instance. When true, bind collapses rows
        /// that are not from an IC and that carry a report id.
        /// </summary>
        public static bool IsOffical = true;
        /// <summary>
        /// Set to true only when a repost goes down the text path. Being static, it lasts after the
        /// click handler returns.
        /// </summary>
        public static bool IsMessageRepost = false;
        public int _position;

        public Context _context;
        /// <summary>
        /// Static copy of the report last picked for a text repost. It is filled field by field in
        /// ImgRepost_Click.
        /// </summary>
        public static GetEmergencyReportInfo? getEmergencyReportInfo;
        EmergencyReportApprovalRequest? emergencyReportApproval;
        /// <summary>
        /// Static, so each new adapter's constructor replaces the list that every instance reads.
        /// Both ItemCount and bind index into it.
        /// </summary>
        public static List<GetEmergencyReportInfo> _chatMessages;
        public Picasso Picasso;
        public static Dictionary<string, Bitmap> mBitmapCache = new Dictionary<string, Bitmap>();
        private WeakReference<ImageView> imageViewReference;
        private WeakReference<ImageView> imageViewReferenceRepost;
        EmergencyType emergencyType;
        List<string> BindedMessageIds = new List<string>();
        private RecyclerView recyclerView;
        /// <summary>
        /// Holds a report's real date while its row shows "Approving". MessageRepost writes it back
        /// once the approval result arrives.
        /// </summary>
        string lastUpdateTime = string.Empty;
        private LiveUpdatesFragment liveUpdatesFragment;
        private string firstName = string.Empty;
        private string lastName = string.Empty;
        private bool isIC;
        public static int MAX_WIDTH = 1024;
        public static int MAX_HEIGHT = 1024;        
        /// <summary>
        /// Square side for Picasso's resize. Here it is Ceiling(Sqrt(1024 * 1024)) = Ceiling(1024)
        /// = 1024.
        /// </summary>
        public int size = (int)Math.Ceiling(Math.Sqrt(MAX_WIDTH * MAX_HEIGHT));
        /// <summary>
        /// Gates ViewImg_Click. Each image bind resets it to false, and only the Picasso success
        /// callback sets it to true.
        /// </summary>
        private bool isImageLoaded;

        /// <summary>
        /// Live updates list Adapter constructor
        /// </summary>
        /// <param name="context">Activity context</param>
        /// <param name="chatMessages">List of chat messages</param>
        /// <param name="_emergencyType">Emergency Type</param>
        /// <param name="messageContainer">Messages Inflator</param>
        public MessagesAdapter(Context context, List<GetEmergencyReportInfo> chatMessages, EmergencyType _emergencyType, RecyclerView messageContainer, LiveUpdatesFragment _liveUpdatesFragment, bool isICUSer)
        {
            _context = context;
            _chatMessages = chatMessages;
            Picasso = Picasso.Get();
            emergencyType = _emergencyType;
            recyclerView = messageContainer;
            liveUpdatesFragment = _liveUpdatesFragment;
            isIC = isICUSer;
            // SimpleStorage needs a context before any group is read. That is why this call comes
            // before the two reads below.
            PerpetualEngine.Storage.SimpleStorage.SetContext(_context);
            // The stored user names are the fallback test isSender uses when a message is not
            // already flagged as sent by this user. An absent key yields an empty string.
            firstName = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
            lastName = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
        }

        /// <summary>
        /// Item count
        /// </summary>
        public override int ItemCount
        {
            get
            {
                // Reads the static list, so the count follows whichever list the latest
                // constructor assigned.
                return _chatMessages.Count;
            }
        }

        /// <summary>
        /// holder class to shave views
        /// </summary>
        public class MessageViewHolder : RecyclerView.ViewHolder
        {
            public TextView TxtName;
            public TextView TxtMessage;
            public ImageView Image;
            public TextView TxtDate;
            public LinearLayout ContentWithBG;
            public ImageView LeftPointer;
            public ImageView RightPointer;
            public View MainView;
            public string ImageUrl;
            public ImageView ImgRepost;
            public ImageView ImgBotChat;
            /// <summary>
            /// The click handlers of the last bind, taken off before the next bind adds its own.
            /// </summary>
            public EventHandler RepostClick, NameClick, ImageClick;
            /// <summary>
            /// Stores only the root view. The child views are filled in by the object initializer
            /// in OnCreateViewHolder.
            /// </summary>
            public MessageViewHolder(View view) : base(view)
            {
                MainView = view;
            }
        }

        /// <summary>
        /// Returns a view to inflate in a given position
        /// </summary>
        /// <param name="parent">Parent view</param>
        /// <param name="viewType">View type</param>
        /// <returns>A new View</returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            // Inflates with no parent, so the root's layout parameters are set later by bind,
            // through SetMessageAlignment and the visibility block.
            LayoutInflater li = (LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService);
            View view = li.Inflate(Resource.Layout.live_updates_append_messages, null);            
            MessageViewHolder messageViewHolder = new MessageViewHolder(view)
            {
                ContentWithBG = view.FindViewById<LinearLayout>(Resource.Id.contentWithBG),
                TxtName = view.FindViewById<TextView>(Resource.Id.txtName),
                TxtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage),
                TxtDate = view.FindViewById<TextView>(Resource.Id.txtDate),
                LeftPointer = view.FindViewById<ImageView>(Resource.Id.imgLeftPoint),
                RightPointer = view.FindViewById<ImageView>(Resource.Id.imgRightPoint),
                Image = view.FindViewById<ImageView>(Resource.Id.imgSharedMedia),
                ImgRepost = view.FindViewById<ImageView>(Resource.Id.imgreloadSend),
                ImgBotChat = view.FindViewById<ImageView>(Resource.Id.imgBotChat),
            };
            // Stores the holder on the view's tag as well, so the holder can be reached from the
            // view itself.
            view.Tag = messageViewHolder;
            // The name is set in the heavy weight, while the message and date below use medium.
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, messageViewHolder.TxtName);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, messageViewHolder.TxtMessage);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, messageViewHolder.TxtDate);
            var messageVH = new MessageViewHolder(view);
            return messageViewHolder;
        }

        private void MainView_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
		/// Get position of view
		/// </summary>
        public override int GetItemViewType(int position)
        {
            // Returning the position makes every row its own view type, so RecyclerView never
            // recycles a holder across positions.
            return position;
        }

        /// <summary>
        /// Replace item id with position 
        /// </summary>
		public override long GetItemId(int position)
        {
            // Ids equal positions, so an id names a slot in the list, not a particular message.
            return position;
        }

        #region Methods

        /// <summary>
        /// Bind the view with the messages
        /// </summary>
        /// <param name="holder">Holder class</param>
        /// <param name="position">Position of the message</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast succeeds because OnCreateViewHolder only ever creates MessageViewHolder
            // instances.
            MessageViewHolder miewholder = holder as MessageViewHolder;
            GetEmergencyReportInfo currentMessage = _chatMessages[position];
            // The "Sending" and "Approving" markers are shown as they are. Any other value is
            // treated as a timestamp and converted by Utilities.GetLocalTime.
            miewholder.TxtDate.Text = currentMessage.LastUpdateDate == "Sending" ? currentMessage.LastUpdateDate : currentMessage.LastUpdateDate == "Approving" ? currentMessage.LastUpdateDate : Utilities.GetLocalTime(currentMessage.LastUpdateDate);
            if (string.IsNullOrEmpty(currentMessage.TextMessage))
            {
                miewholder.TxtMessage.Visibility = ViewStates.Gone;
            }
            else
            {
                miewholder.TxtMessage.Visibility = ViewStates.Visible;
                miewholder.TxtMessage.Text = currentMessage.TextMessage;
            }

            // The repost button appears only when three things hold: the adapter's user is an IC,
            // the report is still Created, and the report was not itself posted by an IC.
            if (isIC && (currentMessage.Status == EmergencyReportStatus.Created) && !currentMessage.IsIc)
            {
                miewholder.ImgRepost.Visibility = ViewStates.Visible;
                imageViewReferenceRepost = new WeakReference<ImageView>(miewholder.ImgRepost);
                if (imageViewReferenceRepost.TryGetTarget(out ImageView imageViewRepost))
                {
                    // A rebind replaces the handler of the last bind, so one tap sends one
                    // request. The captured currentMessage is the one bound at that time.
                    imageViewRepost.Click -= miewholder.RepostClick;
                    miewholder.RepostClick = (sender, e) => ImgRepost_Click(sender, e, currentMessage);
                    imageViewRepost.Click += miewholder.RepostClick;
                }
            }
            else
            {
                miewholder.ImgRepost.Visibility = ViewStates.Gone;
            }

            // The old name handler is taken off before the new one is added, so one tap reaches
            // the fragment once, with the ReportedBy of the latest bind.
            miewholder.TxtName.Click -= miewholder.NameClick;
            miewholder.NameClick = (sender, e) => liveUpdatesFragment.ChatItemClicked(sender, e, currentMessage.ReportedBy);
            miewholder.TxtName.Click += miewholder.NameClick;
            // Example: with stored names "ann" and "lee", a message from "Ann LEE" shows as "You".
            // The comparison ignores case.
            string text = isSender(currentMessage) ? "You" : $"{currentMessage.FirstName} {currentMessage.LastName}";
            miewholder.TxtName.Text = text;

            if (string.IsNullOrEmpty(currentMessage.ImageName))
            {
                miewholder.Image.Visibility = ViewStates.Gone;
            }
            else
            {
                miewholder.Image.Visibility = ViewStates.Visible;
                imageViewReference = new WeakReference<ImageView>(miewholder.Image);
                if (imageViewReference.TryGetTarget(out ImageView miewholderImage))
                {
                    // Resets the flag before the new load, so the image stays unopenable until
                    // that load reports success.
                    isImageLoaded = false;
                    miewholderImage.Click -= miewholder.ImageClick;
                    // The closure captures this row's ImageView. ViewImg_Click then reads that
                    // view's Drawable to get the bitmap it shows.
                    miewholder.ImageClick = (s, e) => ViewImg_Click(s, e, miewholderImage);
                    miewholderImage.Click += miewholder.ImageClick;
                    // "#00000000" has an alpha of zero, so the image background becomes fully
                    // transparent.
                    miewholderImage.SetBackgroundColor(Color.ParseColor("#00000000"));
                    // While the marker reads "Sending", ImageName is treated as a path to a local
                    // file.
                    if (currentMessage.LastUpdateDate == "Sending")
                    {
                        // Skips storing in the memory cache and in the network caches. It resizes
                        // into a 1024 by 1024 box with CenterInside, so the image keeps its aspect
                        // ratio and fits inside. The success and error callbacks set
                        // isImageLoaded.
                        Picasso.Get().Load(new Java.IO.File(currentMessage.ImageName))
                        .MemoryPolicy(MemoryPolicy.NoStore)
                        .Placeholder(Resource.Drawable.place_holder)
                        .NetworkPolicy(NetworkPolicy.NoCache, NetworkPolicy.NoStore)
                        .Transform(new quabeRa.Helper.BitmapTransform(MAX_WIDTH, MAX_HEIGHT))
                        .Resize(size, size)
                        .CenterInside()
                        .Into(miewholderImage, onSuccess, onError);
                    }
                    else
                    {

                        // Images that have been sent are handed to the shared helper. The helper
                        // is given this adapter, so it can reach the adapter's members.
                        ApplicationStartup.objLiveUpdateFraagmentHelper.DisplayImage(miewholderImage, currentMessage.ImageName, this);
                    }

                }
            }

            // Red names mark IC messages from other users. setChatBotMessage runs later and may
            // still override this colour.
            if (currentMessage.IsIc && !currentMessage.IsSender)
            {
                miewholder.TxtName.SetTextColor(Color.Rgb(235, 28, 36));
            }
            else
            {
                miewholder.TxtName.SetTextColor(Color.Rgb(94, 94, 94));
            }

            // A message with no report id is styled as a bot message.
            if (!string.IsNullOrWhiteSpace(currentMessage.EmergencyReportId))
            {
                miewholder.ImgBotChat.Visibility = ViewStates.Gone;
            }
            else
            {
                setChatBotMessage(miewholder);
            }

            SetMessageAlignment(position, miewholder);

            // Both the visibility and the size are set in each branch. A collapsed row gets zero
            // size here, and a row shown again gets full width and wrap-content height.
            if (!currentMessage.IsIc && IsOffical && !string.IsNullOrWhiteSpace(currentMessage.EmergencyReportId))
            {
                miewholder.MainView.Visibility = ViewStates.Gone;
                miewholder.MainView.LayoutParameters = new ViewGroup.LayoutParams(0, 0);
            }
            else
            {
                miewholder.MainView.Visibility = ViewStates.Visible;
                miewholder.MainView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.WrapContent);
            }

        }
        
        /// <summary>
        /// Picasso success callback from the "Sending" load. It lets ViewImg_Click open the image.
        /// </summary>
        public void onSuccess()
        {
            isImageLoaded=true;
        }

        
        /// <summary>
        /// Failure callback that takes the exception. The exception is ignored, and the flag is
        /// cleared.
        /// </summary>
        public void onError(Java.Lang.Exception obj)
        {
            isImageLoaded=false;
        }
        
        public void onError()
        {
            isImageLoaded=false;
        }


        /// <summary>
        /// A message already flagged IsSender returns true at once. Otherwise both names must match
        /// the stored names, ignoring case. A null name makes the comparison false through the ??
        /// operator. On a match, the flag is written back onto the message, so later binds skip the
        /// comparison.
        /// </summary>
        bool isSender(GetEmergencyReportInfo currentMessage)
        {
            if (currentMessage.IsSender)
            { return true; }

            if (currentMessage.FirstName?.Equals(firstName, StringComparison.OrdinalIgnoreCase) ?? false)
            {
                if (currentMessage.LastName?.Equals(lastName, StringComparison.OrdinalIgnoreCase) ?? false)
                {
                    currentMessage.IsSender = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// To set chat bot messages
        /// </summary>
        /// <param name="view">Message View Holder</param>
        private void setChatBotMessage(MessageViewHolder view)
        {
            // Bot rows show the icon and give the message text margins of 12 and 8 pixels. They
            // also force a red name.
            view.ImgBotChat.Visibility = ViewStates.Visible;
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.SetMargins(12, 8, 12, 8);
            view.TxtMessage.LayoutParameters = layoutParams;
            view.TxtName.SetTextColor(Color.Rgb(235, 28, 36));

            // Only the listed emergency types set an icon. Any other type leaves the icon the
            // image view already has. The Email case also replaces the sender name with "Alert".
            switch (emergencyType)
            {
                case EmergencyType.Fire:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.icon_fire);
                    break;
                case EmergencyType.ExplosionImminent:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.icon_explosion);
                    break;
                case EmergencyType.DuressPanic:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.icon_duress);
                    break;
                case EmergencyType.ActiveShooter:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.active_shooter_message);
                    break;
                case EmergencyType.Lockdown:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.lockdown);
                    break;
                case EmergencyType.MedicalEmergency:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.medical_chat_bot);
                    break;
                case EmergencyType.PoliceUnitRequest:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.police_chat_bot);
                    break;
                case EmergencyType.Evacuation:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.evacuations);
                    break;
                case EmergencyType.Email:
                    view.ImgBotChat.SetImageResource(Resource.Drawable.icon_official_mail);
                    view.TxtName.Text = "Alert";
                    break;
            }
        }

        /// <summary>
        /// Show the Soft keyboard
        /// </summary>
        public void ShowKeyboard()
        {
            // Uses the focused view of the fragment's activity. ShowSoftInput with Forced is
            // followed by a toggle.
            View view = liveUpdatesFragment.Activity.CurrentFocus;
            var imm = Android.App.Application.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            imm.ShowSoftInput(view, ShowFlags.Forced);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        /// <summary>
        /// Repost button click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguments</param>
        /// <param name="emergencyReportInfo">Emergency Report</param>
        private void ImgRepost_Click(object sender, EventArgs e, GetEmergencyReportInfo emergencyReportInfo)
        {
            try
            {
                // Only an image-only report is approved directly. A report that has any text goes
                // to the else branch for editing.
                if (!string.IsNullOrEmpty(emergencyReportInfo.ImageName) && string.IsNullOrEmpty(emergencyReportInfo.TextMessage))
                {
                    // The real date is saved before the posted runnable replaces it with
                    // "Approving". MessageRepost restores it from this field.
                    lastUpdateTime = emergencyReportInfo.LastUpdateDate;
                    emergencyReportApproval = new EmergencyReportApprovalRequest
                    {
                        EmergencyId = emergencyReportInfo.EcGuid,
                        EmergencyReportId = emergencyReportInfo.EmergencyReportId,
                        EmergencyTextMessage = emergencyReportInfo.TextMessage,
                        IsStatus = true, 
                    };
                    // Queued on the main looper before MessageRepost starts, so the "Approving"
                    // state is queued first and normally shown before the result arrives.
                    new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                    {
                        // The index is looked up in _chatMessages, then used to update
                        // LiveUpdatesFragment.messageListData.
                        int index = _chatMessages.FindIndex(x => x.EmergencyReportId == emergencyReportInfo.EmergencyReportId);
                        LiveUpdatesFragment.messageListData[index].Status = EmergencyReportStatus.Approved;
                        LiveUpdatesFragment.messageListData[index].LastUpdateDate = "Approving";
                        NotifyItemChanged(index);
                    }));

                    MessageRepost(emergencyReportApproval, emergencyReportInfo);
                }
                else
                {
                    // Fills the fragment's static send box with the report text and moves the
                    // cursor to the end, so the user can edit it before sending.
                    LiveUpdatesFragment._editTxtSendMsg.Text = emergencyReportInfo.TextMessage;
                    LiveUpdatesFragment._editTxtSendMsg.SetSelection(LiveUpdatesFragment._editTxtSendMsg.Length());
                    var imm = (InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                    imm.ShowSoftInput(LiveUpdatesFragment._editTxtSendMsg, ShowFlags.Implicit);

                    // Records the pending repost in static state. The copy holds each field listed
                    // below, read from the tapped report.
                    IsMessageRepost = true;
                    getEmergencyReportInfo = new GetEmergencyReportInfo();
                    getEmergencyReportInfo.EcGuid = emergencyReportInfo.EcGuid;
                    getEmergencyReportInfo.EmergencyReportId = emergencyReportInfo.EmergencyReportId;
                    getEmergencyReportInfo.FirstName = emergencyReportInfo.FirstName;
                    getEmergencyReportInfo.ImageName = emergencyReportInfo.ImageName;
                    getEmergencyReportInfo.IsIc = emergencyReportInfo.IsIc;
                    getEmergencyReportInfo.Status = emergencyReportInfo.Status;
                    getEmergencyReportInfo.TextMessage = emergencyReportInfo.TextMessage;
                    getEmergencyReportInfo.IsSender = emergencyReportInfo.IsSender;
                    getEmergencyReportInfo.LastName = emergencyReportInfo.LastName;
                    getEmergencyReportInfo.LastUpdateDate = emergencyReportInfo.LastUpdateDate;
                    getEmergencyReportInfo.ReportedBy = emergencyReportInfo.ReportedBy;
                    getEmergencyReportInfo.Url = emergencyReportInfo.Url;
                    // Focus is requested before ShowKeyboard, which uses the activity's currently
                    // focused view.
                    LiveUpdatesFragment._editTxtSendMsg.RequestFocus();
                    ShowKeyboard();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: nameof(ImgRepost_Click), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Images click to show in full screen
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Arguments</param>
        /// <param name="parms">ImageView</param>
        private void ViewImg_Click(object sender, EventArgs e, ImageView parms)
        {
            // Returns early when the last image load has not succeeded. It also returns while user
            // details are open or when the image view has no drawable.
            if (!isImageLoaded)
                return;

            try
            {
                if (ActiveShooterActivity.IsUserDetailsClicked)
                    return;

                if (parms.Drawable == null)
                    return;

                // Hides the main layout before the popup is shown on the UI thread.
                ActiveShooterActivity.MainLayout.Visibility = ViewStates.Invisible;
                ((Android.App.Activity)_context).RunOnUiThread(() =>
                {
                    try
                    {
                        // If the keyboard is active, it is hidden using the popup view's window
                        // token, so it does not cover the popup.
                        InputMethodManager inputManager = (InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                        if (inputManager.IsActive)
                            inputManager.HideSoftInputFromWindow(ActiveShooterActivity.ImagePopView.WindowToken, 0);

                        // The cast expects a BitmapDrawable. Any exception raised here is logged
                        // by the inner catch rather than the outer one.
                        Bitmap bitmap = ((Android.Graphics.Drawables.BitmapDrawable)parms.Drawable).Bitmap;
                        ActiveShooterActivity.ImagePopView.SetImageBitmap((bitmap));
                        ActiveShooterActivity.ImageViewMainLayout.Visibility = ViewStates.Visible;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics(methodName: nameof(ViewImg_Click)+ "-RunOnUIThread", ex.Message, LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Debug("Error :", ex.Message);
                DroidUtilities.LogAnalytics(methodName: nameof(ViewImg_Click), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Set message layout
        /// </summary>
        /// <param name="position">Message Position</param>
        /// <param name="view">Message view holder</param>
        private void SetMessageAlignment(int position, MessageViewHolder view)
        {
            try
            {
                // Three styles apply. Messages from this user go right with the gradient bubble.
                // IC messages from others go left with a red border and pointer. Everything else
                // goes left with the default bubble.
                if (_chatMessages[position].IsSender)
                {
                    // Each branch adds one alignment rule and removes the other, so a row bound
                    // again never keeps both rules. The cast requires a RelativeLayout parent, and
                    // a failure is caught and logged.
                    RelativeLayout.LayoutParams LeftPointerlayoutParams = (RelativeLayout.LayoutParams)view.ContentWithBG.LayoutParameters;
                    LeftPointerlayoutParams.AddRule(LayoutRules.AlignParentRight);
                    LeftPointerlayoutParams.RemoveRule(LayoutRules.AlignParentLeft);
                    view.ContentWithBG.LayoutParameters = LeftPointerlayoutParams;
                    view.ContentWithBG.SetBackgroundResource(Resource.Drawable.rap_message_gradient);
                    view.LeftPointer.SetBackgroundResource(Resource.Drawable.message_bubble_right);
                }
                else if (_chatMessages[position].IsIc && !_chatMessages[position].IsSender)
                {
                    RelativeLayout.LayoutParams LeftPointerlayoutParams = (RelativeLayout.LayoutParams)view.ContentWithBG.LayoutParameters;
                    LeftPointerlayoutParams.RemoveRule(LayoutRules.AlignParentRight);
                    LeftPointerlayoutParams.AddRule(LayoutRules.AlignParentLeft);
                    view.ContentWithBG.LayoutParameters = LeftPointerlayoutParams;
                    view.ContentWithBG.SetBackgroundResource(Resource.Drawable.layout_ic_border_redness);
                    view.LeftPointer.SetBackgroundResource(Resource.Drawable.message_bubble_left_red);
                }
                else
                {
                    RelativeLayout.LayoutParams LeftPointerlayoutParams = (RelativeLayout.LayoutParams)view.ContentWithBG.LayoutParameters;
                    LeftPointerlayoutParams.RemoveRule(LayoutRules.AlignParentRight);
                    LeftPointerlayoutParams.AddRule(LayoutRules.AlignParentLeft);
                    view.ContentWithBG.LayoutParameters = LeftPointerlayoutParams;
                    view.ContentWithBG.SetBackgroundResource(Resource.Drawable.message_recipient_background);
                    view.LeftPointer.SetBackgroundResource(Resource.Drawable.message_bubble_left);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: nameof(SetMessageAlignment), ex.Message, LogType.Exception);
            }
        }

     

        /// <summary>
        /// Message Repost
        /// </summary>
        /// <param name="emergencyReportApprovalRequest">EmergencyReportApproval Object</param>
        /// <param name="emergencyReportInfo">GetEmergencyReportInfo Object</param>
        public async void MessageRepost(EmergencyReportApprovalRequest emergencyReportApprovalRequest, GetEmergencyReportInfo emergencyReportInfo)
        {
            // An exception thrown inside the task comes back through await and is logged here.
            // That includes a failed service call.
            try
            {
                // Runs the service call off the UI thread. Row changes are posted back to the main
                // looper, since views may only be touched there.
                await Task.Factory.StartNew(() =>
                {
                    if (emergencyReportApprovalRequest != null)
                    {
                        var emergencyReportApprovalResponse = ServiceHelper.GetEmergencyReportApproval(Android.App.Application.Context, emergencyReportApprovalRequest);
                        // True only when a response exists and its IsSuccess is true. Example: a
                        // null response gives null == true, which is false.
                        bool isApproved = emergencyReportApprovalResponse?.IsSuccess == true;
                        new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                        {

                            // The index is looked up again on the main thread, because the list
                            // may have changed while the request ran.
                            int index = _chatMessages.FindIndex(x => x.EmergencyReportId == emergencyReportInfo.EmergencyReportId);
                            // The "Approving" marker is replaced with the saved original time. The
                            // saved value is a shared field, so overlapping reposts can overwrite
                            // it. A null response or a failed approval also puts the report back
                            // to not approved, with its repost button.
                            if (!isApproved)
                            {
                                _chatMessages[index].Status = EmergencyReportStatus.Created;
                            }
                            // Runs whether or not the approval succeeded, so the "Approving"
                            // marker is always replaced by the saved date.
                            _chatMessages[index].LastUpdateDate = lastUpdateTime;
                            NotifyItemChanged(index);
                        }));
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(methodName: nameof(MessageRepost), ex.Message, LogType.Exception);
            }
        }


        #endregion
    }
}
