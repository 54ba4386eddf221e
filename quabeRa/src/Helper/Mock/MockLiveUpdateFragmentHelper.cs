/*
 * Demo chat messages are appended to the static MessagesAdapter._chatMessages list, and
 * LiveUpdatesFragment.ChatAdapter is told of each insert on the UI thread. SetChatBotMessage adds
 * a bot entry built from the passed emergency details, and PostStatusMessage adds a fixed status
 * question from the stored emergency details and then refreshes the received-message counters.
 * DisplayImage loads a local image file into a chat view with the adapter's size and callbacks.
 * All state is shared through static fields of MessagesAdapter and LiveUpdatesFragment, so those
 * views and lists must be set before these methods are called.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Adapters;
using quabeRa.Fragments;
using quabeRa.Helper.Interface;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Square.Picasso;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace quabeRa.Helper.Mock
{
    /// <summary>
    /// Demo live-chat helper that fills the chat with sample emergency messages.
    /// </summary>
    public class MockLiveUpdateFragmentHelper : ILiveUpdateFraagmentHelper
    {
        /// <summary>
        /// DateTime.ToString() with no format uses the current culture, so the text varies by
        /// device locale.
        /// </summary>
        public string GetChatMessageDate()
        {
            return DateTime.UtcNow.ToString();
        }

        /// <summary>
        /// The text falls back to AdditionalInfo when the default message is null or empty. In
        /// drill mode the sender name is a fixed drill marker instead of the emergency type name.
        /// </summary>
        public void SetChatBotMessage(LiveUpdatesFragment liveUpdatesFragment, string lastupdateTime, string defaultEmergencyTextMessage, EmergencyDetails emergencyDetails)
        {
            // An entry with an empty report id marks the bot message, so at most one is ever
            // added.
            if (MessagesAdapter._chatMessages.Any(chat => string.IsNullOrWhiteSpace(chat.EmergencyReportId)))
                return;

            bool isIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
            liveUpdatesFragment.Activity.RunOnUiThread(() =>
            {
                try
                {
                    GetEmergencyReportInfo chatMessage1 = new GetEmergencyReportInfo()
                    {
                        EcGuid = emergencyDetails.EcGuid,
                        EmergencyReportId = string.Empty,
                        TextMessage = string.IsNullOrEmpty(defaultEmergencyTextMessage) ? emergencyDetails.AdditionalInfo : defaultEmergencyTextMessage,
                        Status = EmergencyReportStatus.Active,
                        FirstName = DroidUtilities.CheckForDrillMode() ? "** DRILL ONLY **" : DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType),
                        LastName = string.Empty
                    };

                    MessagesAdapter._chatMessages.Add(chatMessage1);
                    // Count - 1 is the index of the entry just added; for example, a list that
                    // grows to 3 items notifies position 2.
                    LiveUpdatesFragment.ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count() - 1);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SetChatBotMessage", ex.Message, LogType.Exception);
                }
            });
        }

        public void PostStatusMessage(LiveUpdatesFragment liveUpdatesFragment)
        {
            // Get returns null when nothing is stored, and reading EcGuid below then throws, with
            // no catch in this method.
            var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
            // Overwritten inside the UI-thread action before use.
            var count = MessagesAdapter._chatMessages.Count() - 1;
            // A fresh Guid as the report id, with IsSender false, makes this a received, non-bot
            // message for the counters below.
            GetEmergencyReportInfo chatMessage1 = new GetEmergencyReportInfo()
            {
                EcGuid = emergencyDetails.EcGuid,
                EmergencyReportId = Guid.NewGuid().ToString(),
                FirstName = "Jordan",
                LastName = "",
                TextMessage = "What's your status?",
                IsSender = false,
                Status = EmergencyReportStatus.PostStatus,
                LastUpdateDate = DateTime.UtcNow.ToString(),
            };

            // The returned task is not awaited, so this adds no delay.
            Task.Delay(500);
            liveUpdatesFragment.Activity.RunOnUiThread(() =>
            {
                MessagesAdapter._chatMessages.Add(chatMessage1);
                LiveUpdatesFragment.ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count() - 1);
                // The count is recomputed after the add, so the scroll targets the new last item.
                count = MessagesAdapter._chatMessages.Count() - 1;
                LiveUpdatesFragment._layoutManager.ScrollToPosition(count);
                LiveUpdatesFragment._editTxtSendMsg.Text = string.Empty;
            });

            // These counts run before the queued UI action, so the new message may not be counted
            // yet.
            if (MessagesAdapter._chatMessages.Count(a => a.IsIc && !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)) > 0)
            {
                // The official badge counts only received IC messages with a report id, which
                // leaves out the bot entry.
                LiveUpdatesFragment.txtViewCountOfficial.Visibility = ViewStates.Visible;
                LiveUpdatesFragment.txtViewCountOfficial.Text = Convert.ToString(MessagesAdapter._chatMessages.Count(a => a.IsIc && !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)));
            }

            // The all badge counts every received message with a report id, IC or not.
            if (MessagesAdapter._chatMessages.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)) > 0)
            {
                LiveUpdatesFragment.txtViewCountAll.Visibility = ViewStates.Visible;
                LiveUpdatesFragment.txtViewCountAll.Text = Convert.ToString(MessagesAdapter._chatMessages.Count(a => !a.IsSender && !string.IsNullOrEmpty(a.EmergencyReportId)));
            }
        }

        /// <summary>
        /// Resize to a size-by-size square with CenterInside keeps the aspect ratio inside that
        /// square. The adapter's onSuccess and onError are called when the load finishes.
        /// </summary>
        public void DisplayImage(ImageView img, string imageName, MessagesAdapter messagesAdapter)
        {
            // NoStore and NoCache make each bind read the file fresh rather than use cached
            // bitmaps.
            Picasso.Get()
              .Load(new Java.IO.File(imageName))
              .MemoryPolicy(MemoryPolicy.NoStore)
              .Placeholder(Resource.Drawable.ic_noimage)
              .NetworkPolicy(NetworkPolicy.NoCache, NetworkPolicy.NoStore)
              .Transform(new BitmapTransform(MessagesAdapter.MAX_WIDTH, MessagesAdapter.MAX_HEIGHT))
              .Resize(messagesAdapter.size, messagesAdapter.size)
              .CenterInside()
              .Into(img, messagesAdapter.onSuccess, messagesAdapter.onError);
        }
    }
}
