/*
 * Shows a captured photo with a caption box and posts it as a chat message to an emergency
 * live-updates feed. OnCreateView wires the views and displays the bitmap left on
 * LiveUpdatesFragment.App. The Send handler builds a GetEmergencyReportInfo from stored user and
 * emergency details, appends it to the shared MessagesAdapter list on the UI thread, switches back
 * to the live-updates fragment and starts SendMessage to post it. When the server reply says
 * communication is restored, SendMessage clears the stored emergency and shows an alert whose OK
 * returns to MainActivity. Cancel only clears the caption and switches back.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Widget;
using Android.Content;
using AndroidX.Lifecycle;
using Android.App;
using Android.Views.InputMethods;
using Android.Provider;
using static AndroidX.RecyclerView.Widget.ItemTouchHelper;
using System.Collections.Generic;
using quabeRa.Adapters;
using alraVo.Common;
using Android.Text;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System.Security.Cryptography;

namespace quabeRa.Fragments
{
    public class CapturedImageFragment : AndroidX.Fragment.App.Fragment
    {

        #region Field Initilization
        /// <summary>
        /// Static so the static ShowImage can reach it; it holds the image view of the most
        /// recently created instance.
        /// </summary>
        public static ImageView _imageView;
        TextView _txtSend, _txtCancel;
        EditText _editCaption;
        View view;
        /// <summary>
        /// This and emergencyResolvedMessage are filled in by the Send handler before SendMessage
        /// starts, and are read later from SendMessage's background task when the emergency turns
        /// out to be resolved.
        /// </summary>
        string notificationTitle = string.Empty;
        string emergencyResolvedMessage = string.Empty;


        #endregion
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.captured_image_fragment_layout, container, false);
            // Footer 2 is used while this preview is shown; both exit paths set footer 1 again.
            ActiveShooterActivity.SetToolbarIcon(1);
            ActiveShooterActivity.SetFooter(2);
            ActiveShooterActivity.SetLightBg(false);
            _imageView = view.FindViewById<ImageView>(Resource.Id.image);
            _txtSend = view.FindViewById<TextView>(Resource.Id.txtsend_arrow);
            _txtCancel = view.FindViewById<TextView>(Resource.Id.txtcancel_arrow);
            _editCaption = view.FindViewById<EditText>(Resource.Id.edtCaption);
            // Clears the caption so a recreated view does not keep text from an earlier capture.
            _editCaption.Text = string.Empty;
            // Must run after _imageView is assigned above, since ShowImage writes into it.
            ShowImage();
            InitilizeEvent();

            return view;
        }

        private void InitilizeEvent()
        {
            // The listener check stops a second handler from being attached when events are wired
            // again, which would post the message twice per tap.
            if (!_txtSend.HasOnClickListeners)
            {
                _txtSend.Click += _txtSend_Click;              
            }

            if (!_txtCancel.HasOnClickListeners)
            {
                _txtCancel.Click += _txtCancel_Click;               
            }
        }
        private void _txtSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The path of the captured file on LiveUpdatesFragment.App; an empty path makes
                // the tap do nothing.
                var imagePath = LiveUpdatesFragment.App._file.Path;
                if (!string.IsNullOrEmpty(imagePath))
                {
                    var textMessage = _editCaption.Text;
                    var firstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
                    var lastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
                    EmergencyDetails emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                    var isIC = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                    // A new GUID per send, passed both to the local message and to SendMessage, so
                    // the displayed entry and the posted report share one id.
                    var emergencyReportId = System.Guid.NewGuid().ToString();
                    // Example: with a stored non-None type the title becomes "<emergency name>
                    // Resolved."; with no details or type None it is the enterprise app name.
                    if (emergencyDetails != null && emergencyDetails.EmergencyType != (int)EmergencyType.None)
                    {
                        notificationTitle = string.Format("{0} Resolved.", emergencyDetails.EmergencyType.GetEmergencyName());
                    }
                    else
                    {
                        notificationTitle = EnterpriseHelper.GetTextForCurrentEnterprise(this.Activity, Resource.String.app_name);
                    }
                    // With no stored details, a fixed fallback message is used. The object
                    // initializer below reads EcGuid only when emergencyDetails is not null, and
                    // uses the default value otherwise.
                    if (emergencyDetails == null)
                    {
                        emergencyResolvedMessage = "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode.";

                    }
                    else
                    {
                        emergencyResolvedMessage = emergencyDetails.EmergencyType.GetEmergencyResolvedMessage();
                    }
                    // The local entry is flagged IsSender and carries the local image path as
                    // ImageName, so the feed can show it before any server round trip.
                    GetEmergencyReportInfo chatMessage = new GetEmergencyReportInfo
                    {
                        EcGuid = emergencyDetails != null ? emergencyDetails.EcGuid : default,
                        EmergencyReportId = emergencyReportId,
                        FirstName = firstName,
                        LastName = lastName,
                        TextMessage = textMessage,
                        IsIc = isIC,
                        IsSender = true,
                        LastUpdateDate = ApplicationStartup.objLiveUpdateFraagmentHelper.GetChatMessageDate(),
                        ImageName = imagePath
                    };

                    // Runs on the UI thread to hide this fragment, show the live-updates fragment
                    // and insert the message. Example: with 4 messages already listed, the new one
                    // lands at position 4, the adapter is told about that index and the list
                    // scrolls to it.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            ActiveShooterActivity.SetFooter(1);
                            if (ActiveShooterActivity.liveUpdateFragment == null)
                            {
                                ActiveShooterActivity.liveUpdateFragment = new LiveUpdatesFragment();
                            }
                            var transaction1 = ParentFragmentManager.BeginTransaction();
                            transaction1.Hide(ActiveShooterActivity.mcurrentFragment);
                            transaction1.Show(ActiveShooterActivity.liveUpdateFragment);
                            transaction1.AddToBackStack(null);
                            transaction1.CommitAllowingStateLoss();
                            ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.liveUpdateFragment;
                            // The shared list is created lazily here, so the first message can be
                            // added even if the feed never loaded one.
                            if (MessagesAdapter._chatMessages == null)
                            {
                                MessagesAdapter._chatMessages = new List<GetEmergencyReportInfo>();
                            }
                            MessagesAdapter._chatMessages.Add(chatMessage);
                            int position = MessagesAdapter._chatMessages.Count - 1;
                            LiveUpdatesFragment.ChatAdapter.NotifyItemInserted(position);
                            if (LiveUpdatesFragment._layoutManager != null)
                            {
                                LiveUpdatesFragment._layoutManager.ScrollToPosition(position);
                            }
                            _editCaption.Text = string.Empty;
                        }
                        catch (System.Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(InitilizeEvent), ex.Message, Model.LogType.Exception);
                        }
                    });
                    // Send stays disabled until SendMessage's finally sets it back. SendMessage is
                    // started without awaiting, so this handler returns while the post is still
                    // running.
                    _txtSend.Clickable = false;
                    SendMessage(textMessage, imagePath, emergencyReportId);                
                    // Despite its name, this hides the soft keyboard.
                    showSoftKeyboard();
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  Cancel text clicked
        /// </summary>
        /// <param name="sender"> cancel button </param>
        /// <param name="e"> event args</param>
        private void _txtCancel_Click(object sender, EventArgs e)
        {
            // Creates the live-updates fragment on demand so the Show call below always has a
            // target.
            if (ActiveShooterActivity.liveUpdateFragment == null)
            {
                ActiveShooterActivity.liveUpdateFragment = new LiveUpdatesFragment();
            }
            _editCaption.Text = string.Empty;
            var transaction1 = ParentFragmentManager.BeginTransaction();
            transaction1.Hide(ActiveShooterActivity.mcurrentFragment);
            transaction1.Show(ActiveShooterActivity.liveUpdateFragment);
            transaction1.AddToBackStack(null);
            transaction1.CommitAllowingStateLoss();
            ActiveShooterActivity.mcurrentFragment = ActiveShooterActivity.liveUpdateFragment;
            ActiveShooterActivity.SetFooter(1);
        }
        /// <summary>
        /// Hides the soft keyboard for the view that has focus; with no focused view it does
        /// nothing.
        /// </summary>
        private void showSoftKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
            View view = Activity.CurrentFocus;
            if (view != null)
            {
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }
        /// <summary>
        /// Returns early with an alert when there is no network, and silently when the site is
        /// unreachable. Otherwise it posts on a worker task, so every UI change inside is
        /// marshalled with RunOnUiThread. A null response gives a toast. A suspended or deactivated
        /// user gets an alert with the server message or a default text. A failed response whose
        /// message contains the restored phrase ends emergency mode.
        /// </summary>
        private async Task SendMessage(string textMessage, string imagePath, string emergencyReportId)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    this.Activity.HideCurrentDialog();
                    this.Activity.ShowAlertBox(EnterpriseHelper.GetTextForCurrentEnterprise(this.Activity, Resource.String.app_name), GetString(Resource.String.loaderTextMessage2));
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    this.Activity.HideCurrentDialog();
                    return;
                }
               
                await Task.Factory.StartNew(() =>
                {
                    var response = ServiceHelper.PostEmergencyReportInfo(Android.App.Application.Context, textMessage, imagePath, emergencyReportId);
                    this.Activity.HideCurrentDialog();
                    if (response == null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(this.Activity, "The request did not go through. Please try again.", ToastLength.Short).Show();
                            return;
                        });
                    }
                    else if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            string errorMessage =
                                                     (!string.IsNullOrEmpty(response.Message)) ? response.Message : "The request did not go through. Please try again.";
                            Activity.ShowAlertBox(EnterpriseHelper.GetTextForCurrentEnterprise(this.Activity, Resource.String.app_name), errorMessage);
                            return;
                        });
                    }
                    else
                    {
                        // Only this case-insensitive match on the failure message ends emergency
                        // mode; any other failed response is ignored here.
                        if (!response.IsSuccess && !response.IsSuccess && response.Message.Contains("Emergency Communication has been restored.", StringComparison.OrdinalIgnoreCase))
                        {
                            // Dropping the cached message list means the feed has no stale data to
                            // reuse after the emergency ends.
                            if (LiveUpdatesFragment.messageListData!=null)
                            {
                                LiveUpdatesFragment.messageListData = null;
                            }
                            // Sets the storage context from the activity before the write below.
                            SimpleStorage.SetContext(Activity);
                            Activity.RunOnUiThread(() =>
                            {
                                ShowAlert(Activity, notificationTitle, emergencyResolvedMessage);
                            });
                            // Stores a fresh EmergencyDetails object, not null, so later reads of
                            // "EmergencyDetails" return an instance.
                            SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", new EmergencyDetails());

                        }
                    }

                });

            }
            catch (System.Exception ex)
            {
                // Any exception, including one from the worker task surfacing through the await,
                // is logged, the dialog is hidden and the same retry toast is shown.
                DroidUtilities.LogAnalytics(nameof(SendMessage), ex.Message, Model.LogType.Exception);
                this.Activity.HideCurrentDialog();
                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(this.Activity, "The request did not go through. Please try again.", ToastLength.Short).Show();
                    return;
                });
            }
            finally
            {
                // Runs on every path, including the two early returns, so the Send button is made
                // clickable again.
                _txtSend.Clickable = true;
            }
        }
        /// <summary>
        /// Builds a one-button dialog from custom_alert and hides its cancel button. OK resets the
        /// report timer, starts MainActivity and then dismisses the dialog. Failures are only
        /// logged.
        /// </summary>
        private void ShowAlert(Context context, string title, string message)
        {
            try
            {
                View mView;
                AlertDialog alertDialog;
                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                mView = LayoutInflater.FromContext(context).Inflate(Resource.Layout.custom_alert, null);
                builder.SetView(mView);
                var txt_Title = mView.FindViewById<TextView>(Resource.Id.txtTitle);
                var txtMessage = mView.FindViewById<TextView>(Resource.Id.txtMessage);
                var btnOK = mView.FindViewById<Button>(Resource.Id.btnOk);
                var btnCancel = mView.FindViewById<Button>(Resource.Id.btnCancel);
                alertDialog = builder.Create();
                btnOK.Text = "Ok";
                btnOK.Click += (a, b) =>
                {
                    LiveUpdatesFragment.ResetEMCReportInfoTimer();
                    DroidUtilities.StartActivity(context, typeof(MainActivity));
                    DroidUtilities.DismissAlertDialog(alertDialog);
                };
                btnCancel.Visibility = ViewStates.Gone;
                txt_Title.Text = title;
                txtMessage.Text = message;
                alertDialog.Show();
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(ShowAlert), ex.Message, Model.LogType.Exception);
            }
        }
        /// <summary>
        /// After handing the bitmap to the image view, it disposes and clears the shared reference.
        /// A later call with no new capture leaves the view unchanged.
        /// </summary>
        public static void ShowImage()
        {
            if (LiveUpdatesFragment.App.bitmap != null)
            {
                _imageView.SetImageBitmap(LiveUpdatesFragment.App.bitmap);
                LiveUpdatesFragment.App.bitmap.Dispose();
                LiveUpdatesFragment.App.bitmap = null;
            }
            System.GC.Collect();
        }
    }
}
