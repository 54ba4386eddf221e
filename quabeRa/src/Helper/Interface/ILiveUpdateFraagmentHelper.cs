/*
 * Contract for the live-updates chat: setting a chat bot message from the last update time,
 * default text and emergency details, posting a status message, returning a chat message date as a
 * string, and showing a named image through an adapter.
 */
using Android.Widget;
using quabeRa.Adapters;
using quabeRa.Fragments;
using quabeRa.Model;

namespace quabeRa.Helper.Interface
{
    public interface ILiveUpdateFraagmentHelper
    {
        void SetChatBotMessage(LiveUpdatesFragment liveUpdatesFragment, string lastupdateTime, string defaultEmergencyTextMessage, EmergencyDetails emergencyDetails);
        string GetChatMessageDate();
        void PostStatusMessage(LiveUpdatesFragment liveUpdatesFragment);
        void DisplayImage(ImageView img,string imageName, MessagesAdapter messagesAdapter);
    }
}
