namespace quabeRa.Helper.Concrete
{
    using Android.App;
    using Android.Widget;
    using global::quabeRa.Fragments;
    using Galdarix.Ble.DataContracts;
    using System;
    using quabeRa.Adapters;
    using quabeRa.Helper.Interface;
    using System.Linq;
    using global::quabeRa.Model;
    using Square.Picasso;

    /// <summary>
    /// Live Update Fragment Platform specific helper class.
    /// </summary>
    /// <seealso cref="quabeRa.Helper.Interface.ILiveUpdateFraagmentHelper" />
    public class LiveUpdateFragmentHelper: ILiveUpdateFraagmentHelper
    {
        /// <summary>
        /// Sets the chat bot message.
        /// </summary>
        /// <param name="liveUpdatesFragment">The live updates fragment.</param>
        /// <param name="lastupdateTime">The lastupdate time.</param>
        /// <param name="defaultEmergencyTextMessage">The default emergency text message.</param>
        /// <param name="emergencyDetails">The emergency details.</param>
        public void SetChatBotMessage(LiveUpdatesFragment liveUpdatesFragment, string lastupdateTime, string defaultEmergencyTextMessage, EmergencyDetails emergencyDetails)
        {
            // An entry with a blank report id is the default message, so it is added at most once.
            if (MessagesAdapter._chatMessages.Any(chat => string.IsNullOrWhiteSpace(chat.EmergencyReportId)))
            {
                return;
            }

            liveUpdatesFragment.Activity.RunOnUiThread(() =>
            {
                try
                {
                    GetEmergencyReportInfo defaultChatMessage = new GetEmergencyReportInfo()
                    {
                        EcGuid = emergencyDetails.EcGuid,
                        EmergencyReportId = string.Empty,
                        TextMessage = defaultEmergencyTextMessage,
                        Status = EmergencyReportStatus.Sent,
                        FirstName = DroidUtilities.CheckForDrillMode() ? "** DRILL ONLY **" : DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType),
                        LastName = string.Empty
                    };

                    // The position passed is the new item's index, one less than Count after Add.
                    MessagesAdapter._chatMessages.Add(defaultChatMessage);
                    LiveUpdatesFragment.ChatAdapter.NotifyItemInserted(MessagesAdapter._chatMessages.Count() - 1);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SetChatBotMessage", ex.Message, Model.LogType.Exception);
                }
            });
        }



        /// <summary>
        /// Posts the status message.
        /// </summary>
        /// <param name="liveUpdatesFragment">The live updates fragment.</param>
        public void PostStatusMessage(LiveUpdatesFragment liveUpdatesFragment)
        {
        }


        public void DisplayImage(ImageView img, string imageName, MessagesAdapter messagesAdapter)
        {
            // Images are scaled to the adapter's max bounds, then resized to a size by size square
            // and fitted inside it.
            Picasso.Get().Load(imageName)
                .Placeholder(Resource.Drawable.loader_hdpi)
                .Transform(new BitmapTransform(MessagesAdapter.MAX_WIDTH, MessagesAdapter.MAX_HEIGHT))
                .Resize(messagesAdapter.size,messagesAdapter.size)
                .CenterInside()
                .Into(img, messagesAdapter.onSuccess, messagesAdapter.onError);
        }

        public string GetChatMessageDate()
        {
            // A fixed label, so outgoing messages show "Sending" rather than a timestamp.
            return "Sending";
        }
    }
}
