/*
 * Lets the user reject an emergency alert and requires a free-text reason. The argument
 * constructor supplies the initiator details and the emergency guid. When the fragment is built
 * without them, no header is set and RejectAlert returns at once. A text-changed handler keeps the
 * reject button enabled only while the text has non-whitespace characters. RejectAlert checks the
 * stored EmergencyDetails, then connectivity, then collects the stored user, card and BLE values.
 * It sends a Rejected EmergencyRequest on a background task and routes the user by the response
 * status or message.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

using Galdarix.Ble.DataContracts;

using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

namespace quabeRa.Fragments
{
	public class RejectAlertFragment : AndroidX.Fragment.App.Fragment
	{
		EditText prmEdtOthers;
		Button prmBtnRejectAlert;
		/// <summary>
		/// Null when the parameterless constructor is used. RejectAlert then exits without sending
		/// anything.
		/// </summary>
		EmergencyInitiatorDetailsResponse _emergencyInitiatorDetailsResponse;
		/// <summary>
		/// Sent as EcGuid in the reject request, and as EmergencyId when the initiator details are
		/// posted again.
		/// </summary>
		Guid _ecGuid;
		TextView _messageText;
		/// <summary>
		/// Android recreates fragments through the parameterless constructor, which leaves both
		/// fields unset.
		/// </summary>
		public RejectAlertFragment()
		{
		}
		public RejectAlertFragment(EmergencyInitiatorDetailsResponse emergencyInitiatorDetailsResponse, Guid ecGuid)
		{
			_emergencyInitiatorDetailsResponse = emergencyInitiatorDetailsResponse;
			_ecGuid = ecGuid;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			   Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.ActiveShooter_RejectAlertFragment, container, false);
			EmergencyReportApproval.SetEmergencyToolbarIcon(2);
			InitializeControls(v);
			if (_emergencyInitiatorDetailsResponse != null)
			{
				SetHeaderText(_emergencyInitiatorDetailsResponse.EmergencyType);
			}
			BindEvent();
			return v;
		}

		void InitializeControls(View prmView)
		{
			prmEdtOthers = prmView.FindViewById<EditText>(Resource.Id.edtOthers);
			prmBtnRejectAlert = prmView.FindViewById<Button>(Resource.Id.btnRejectAlert);
			_messageText = prmView.FindViewById<TextView>(Resource.Id.tvMessageText);

			//because of the container(framelayout), and viewpager, the focus has moved
			prmEdtOthers.RequestFocus();

			// Runs once before the handler is attached, so the button starts disabled while the
			// text box is empty.
			ToggleButton();
			prmEdtOthers.TextChanged += EditOthers_TextChanged;
			SetViewTypeFace();
		}

		private void SetViewTypeFace()
		{
			DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _messageText);
			DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, prmEdtOthers);
			DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, prmBtnRejectAlert);
		}

		private void EditOthers_TextChanged(object sender, TextChangedEventArgs e)
		{
			ToggleButton();

		}
		void ToggleButton()
		{
			// The Trim check also covers whitespace-only input: "   " disables the button just as
			// "" does.
			if (prmEdtOthers.Text.Length == 0 || prmEdtOthers.Text.Trim() == "")
			{
				prmBtnRejectAlert.Clickable = false;
				prmBtnRejectAlert.Enabled = false;
				prmBtnRejectAlert.SetBackgroundResource(Resource.Drawable.button_custom_disabled);
			}
			else
			{
				prmBtnRejectAlert.Clickable = true;
				prmBtnRejectAlert.Enabled = true;
				prmBtnRejectAlert.SetBackgroundResource(Resource.Drawable.button_custom_enabled);
			}
		}
		void BindEvent()
		{
			// The button stays enabled while the request runs. RejectAlert catches its own
			// exceptions, so none escape this handler.
			prmBtnRejectAlert.Click += async (a, b) => await RejectAlert();
		}

		private void SetHeaderText(EmergencyType emcType)
		{
			EmergencyReportApproval.SetEmergencyToolbarIcon(2);
			// In drill mode the title reads "DRILL in Progress" instead of "Reject Alert".
			if (DroidUtilities.CheckForDrillMode())
			{
				((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
			}
			else
			{
				((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Reject Alert";
			}
		}

		/// <summary>
		/// Passed as the callback to ShowAlertBox in RejectAlert. It always returns true.
		/// </summary>
		private bool StartMainActivity()
		{
			DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
			return true;
		}

		private bool StartActiveShooterActivity()
		{
			DroidUtilities.StartActivity(Android.App.Application.Context, typeof(ActiveShooterActivity));
			return true;
		}

		private async Task RejectAlert()
		{
			try
			{
				if (_emergencyInitiatorDetailsResponse == null)
				{
					return;
				}


				// The stored details decide whether the alert is still open. Status Notified shows
				// "already taken" and opens ActiveShooterActivity. Any other nonzero status opens
				// MainActivity. Null details or status 0 continue to the request.
				var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
				if (emergencyDetails != null)
				{
					if (emergencyDetails.EcGuid != null && emergencyDetails.EmergencyStatus != 0)
					{
						if (emergencyDetails.EmergencyStatus == (int)EmergencyStatus.Notified)
						{
							Activity.RunOnUiThread(() =>
							{
								DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), "Action has been already taken for this request", StartActiveShooterActivity);
							});
							return;
						}
						else
						{
							StartMainActivity();
							return;
						}
					}
				}


				// The loading dialog lasts up to 10 seconds, and every later exit path hides it.
				DroidUtilities.ShowLoading(Activity, timeSpan: TimeSpan.FromSeconds(10));

				if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
				{
					DroidUtilities.HideCurrentDialog(Activity);
					Activity.RunOnUiThread(() =>
					{
						DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), GetString(Resource.String.internet_error_retry));
					});
					return;
				}

				// A connected device can still fail to reach the site. Both checks show the same
				// retry message.
				if (!(await ApplicationStartup.objNetworkHelper.IsSiteReachable()))
				{
					DroidUtilities.HideCurrentDialog(Activity);
					Activity.RunOnUiThread(() =>
					{
						DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), GetString(Resource.String.internet_error_retry));
					});
					return;
				}

				// Missing stored keys fall back to an empty string, 0 or false, and are sent that
				// way.
				SimpleStorage.SetContext(Android.App.Application.Context);
				var FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
				var BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", string.Empty);
				var buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId", 0);
				var LastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
				var InstId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);
				var ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
				var CardID = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
				var VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);

				// The cast applies to TotalMinutes before negation. For example, UTC+5:30 gives
				// 330, so offset is -330; UTC-5 gives -300, so offset is 300.
				int offset = (int)System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
				string mobileNo = SimpleStorage.EditGroup("MobileNumber").Get<string>("MobileNumber", string.Empty);
				string emailId = SimpleStorage.EditGroup("MobileNumber").Get<string>("EmailId", string.Empty);
				var enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
				bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);

				// These BLE readings are copied before the background task starts, so the request
				// carries the values from the moment of the tap.
				var major = DroidBleService.Major;
				var minor = DroidBleService.Minor;
				var rssi = DroidBleService.RssiValue;

				// ServiceHelper.Emergency is called synchronously inside this task, which keeps it
				// off the UI thread. That is why the dialogs below go through RunOnUiThread.
				await Task.Factory.StartNew(() =>
				{
					CardDetails cardDetails = new CardDetails
					{
						CardID = CardID,
						ExternalNumber = ExternalNumber,
						VirtualCard = VirtualCard
					};

					CardholderDetails cardHolder = new CardholderDetails
					{
						FirstName = FirstName,
						LastName = LastName,
						CardholderInstId = InstId,
						BuildingNumber = BuildingNumber,
						BuildingId = buildingId,
						IsIc = IsIc,
						MobileNumber = mobileNo,
						EmailId = emailId
					};

					// DeviceTime is local wall-clock time, and TimezoneOffset is sent with it.
					// AdditionalInfo is the trimmed text from the reason box.
					EmergencyRequest emergencyRequest = new EmergencyRequest
					{
						EcGuid = _ecGuid,
						CardDetails = cardDetails,
						CardholderDetails = cardHolder,
						EnterpriseId = enterpriseId,
						BuildingId = DroidUtilities.BuildingIdForEmergency,
						EmergencyStatus = EmergencyStatus.Rejected,
						DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
						EntryLockoutCode = EntryLockoutCode.Normal,
						IsDrillMode = false,
						Minor = minor,
						Major = major,
						Rssi = rssi,
						TimezoneOffset = offset,
						AdditionalInfo = !string.IsNullOrEmpty(prmEdtOthers.Text) ? prmEdtOthers.Text.Trim() : string.Empty,
						EmergencyType = _emergencyInitiatorDetailsResponse.EmergencyType
					};


					ServiceResponse<EmergencyResponse> response = ServiceHelper.Emergency(Android.App.Application.Context, emergencyRequest);
					// The dialog is hidden before the response is inspected. A null response ends
					// the attempt without a message.
					DroidUtilities.HideCurrentDialog(Activity);
					if (response == null)
					{
						return;
					}

					// For suspended or deactivated accounts, the server message is shown, or a
					// default text when it is empty.
					if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
					{
						Activity.RunOnUiThread(() =>
						{
							EmergencyActivity.ShowAlert(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
						});
						return;
					}
					// On success, Rejected saves the response and opens MainActivity, and Notified
					// shows "already taken". Any other status leaves the screen unchanged.
					if (response.IsSuccess && response.Data != null)
					{
						if (response.Data.Status == EmergencyStatus.Rejected)
						{
							DroidUtilities.SetEmergencyResponceData(Android.App.Application.Context, response);
							StartMainActivity();
						}
						else if (response.Data.Status == EmergencyStatus.Notified)
						{
							Activity.RunOnUiThread(() =>
							{
								DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), "Action has been already taken for this request", StartActiveShooterActivity);
							});
						}
					}
					else
					{
						//Emergency Communication already notified by other user
						if (!response.IsSuccess && response.Message.Equals("Emergency Communication already notified by other user", StringComparison.OrdinalIgnoreCase))
						{
							// Marks the stored details as Notified so the next tap takes the early
							// branch at the top. It posts the initiator details again, then shows
							// the server message before opening ActiveShooterActivity. The finally
							// block hides the dialog even after the return.
							try
							{
								var emergencyInfo = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
								emergencyInfo.EmergencyStatus = (int)EmergencyStatus.Notified;
								SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", emergencyInfo);

								DroidUtilities.ShowLoading(Activity, timeSpan: TimeSpan.FromSeconds(10));
								EmergencyInitiatorDetailsRequest emergencyInitiatorRequest = new EmergencyInitiatorDetailsRequest
								{
									EmergencyId = _ecGuid
								};

								ServiceHelper.PostEmergencyInitiatorDetails(Android.App.Application.Context, emergencyInitiatorRequest);
								Activity.RunOnUiThread(() =>
								{
									DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), response.Message, StartActiveShooterActivity);
								});
								return;
							}
							catch (Exception ex)
							{
								DroidUtilities.LogAnalytics("", ex.Message, LogType.Exception);
							}
							finally
							{
								DroidUtilities.HideCurrentDialog(Activity);
							}
						}
						else if (!response.IsSuccess)
						{

							// These messages are matched case-sensitively, unlike the check above.
							// The stored details are replaced with a new EmergencyDetails
							// instance. Any other failure message shows nothing.
							if (response.Message.Equals("Emergency Communication has been restored.") ||
								response.Message.Equals("Emergency Communication has been Rejected."))
							{
								SimpleStorage.EditGroup("MkMobileStorage").Put("EmergencyDetails", new EmergencyDetails());
								Activity.RunOnUiThread(() =>
								{
									DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.galdarix_ms_App_Name), "Action has been already taken for this request", StartMainActivity);
								});
							}

						}
					}
				});

			}
			catch (Exception ex)
			{
				// Hides a dialog that may still be open, then logs the error.
				DroidUtilities.HideCurrentDialog(Activity);
				DroidUtilities.LogAnalytics("RejectAlert", ex.Message, LogType.Exception);
			}
		}
	}
}
