/*
 * Runs the daily screening questionnaire on the home screens, alongside a few stand-alone helpers:
 * a drill-mode check, caching the user's authorizer scope, and a dialog that restarts the process.
 * checkAndShowQuestionnaire refreshes the questionnaire on a background task when the server can
 * be reached, caches it, and passes it to QuestionnaireImplementation on the UI thread.
 * QuestionnaireImplementation opens displayQuestionnaire only when the stored answer predates
 * today's 4:30 cutoff and that cutoff has passed. The dialog's agree path goes through
 * onAgreeClick, which submits the answer, stores the agreed flag and response time, and redraws
 * the status with setAccessStatusData; that method picks its state through setAccessStatusTag. All
 * of these share the MkMobileStorage keys QuestionnaireDetails, isQuestionnaireAgreed,
 * QuestionnaireResponseTime and questionnaireInDisplay, plus the static field read by the reused
 * dialog's handlers.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Graphics;
using Android.Views;
using Android.Text.Method;
using PerpetualEngine.Storage;
using quabeRa.Base;
using System.Linq;
using Java.Lang;
using quabeRa.Fragments;
using quabeRa.Adapters;
using Java.Net;
using Android.Util;
using AndroidX.AppCompat.App;
using quabeRa.Model;
using System.Threading.Tasks;
using quabeRa.Activities;
using Galdarix.Ble.DataContracts;
using Newtonsoft.Json;

namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        /// <summary>
        /// Holds the questionnaire last passed to displayQuestionnaire. The dialog's click handlers
        /// are attached once and read this field when clicked, so later displays change what they
        /// submit without rewiring. It stays null until a questionnaire has been displayed.
        /// </summary>
        private static QuestionnaireDetails displayedQuestionnaireDetails;

        /// <summary>
        /// True only while the stored emergency is a drill and its status is not Resolved. When
        /// nothing is stored, a freshly constructed EmergencyDetails decides the result.
        /// </summary>
        public static bool CheckForDrillMode()
        {
            EmergencyDetails emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyDetails", new EmergencyDetails());

            return emergencyDetails.IsDrillMode && emergencyDetails.EmergencyStatus != (int)EmergencyStatus.Resolved;
        }
        /// <summary>
        /// Fetches the authorizer scope from the service and caches it under AuthorizerScope.
        /// Storage is written only when the call succeeds with non-null Data, so a failed or empty
        /// response leaves any earlier cached value in place. Exceptions are logged and swallowed,
        /// so callers get no signal of failure.
        /// </summary>
        public static void GetUserScope(Context context)
        {
            try
            {
                // The call returns its response directly, so this method blocks its calling thread
                // until the service answers.
                var response = ServiceHelper.AuthorizerScope(context);
                if (response != null && response.Data != null && response.IsSuccess == true)
                {
                    SimpleStorage.SetContext(context);
                    // What gets stored under AuthorizerScope is the scope returned in
                    // response.Data.
                    var scope = response.Data.AuthorizerScopeList;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("AuthorizerScope", scope);
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("GetUserScope", ex.Message, LogType.Exception);
            }

        }

        /// <summary>
        /// Used to show error popup and kill app on click
        /// </summary>
        public static void ShowProcessRestartAlert(Context context, string title, string message)
        {
            // Returns without showing anything when there is no context or the current activity is
            // finishing or destroyed. A null current activity does not block, because the
            // null-conditional checks only match true.
            if (context == null || ApplicationState.CurrentActivity?.IsFinishing == true || ApplicationState.CurrentActivity?.IsDestroyed == true) { return; }

            var builder = new Android.App.AlertDialog.Builder(context);
            var view = LayoutInflater.FromContext(context)?.Inflate(Resource.Layout.layout_error_alertdialog, null);
            builder.SetView(view);

            var tvTitle = view.FindViewById<TextView>(Resource.Id.error_title);
            var tvMessage = view.FindViewById<TextView>(Resource.Id.error_message);
            // The shared error layout is reused: its try-again button becomes the single OK
            // button, and its see-details button is hidden below.
            var btnOk = view.FindViewById<Button>(Resource.Id.ButtonTryAgain);
            var btnCancel = view.FindViewById<Button>(Resource.Id.buttonSeeDetails);

            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, tvTitle);
            OverrideFontsToAvenir(context, AvenirFontSize.Medium, tvMessage);
            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnOk);
            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, btnCancel);

            // The dialog is created before the click handler is attached, so the handler can
            // capture and dismiss it.
            Android.App.AlertDialog alertDialog = builder.Create();

            btnOk.Text = "Ok";
            btnOk.Click += (s, e) =>
            {
                try
                {
                    // Logs and dismisses before requesting the restart. An exception in this
                    // handler is written only to the debug log.
                    LogAnalytics("===ShowProcessRestartAlert(): On Ok click====", "Restarting Application", LogType.Info);
                    DismissAlertDialog(alertDialog);
                    KillProcessAndRestart(true);
                }
                catch (System.Exception er)
                {
                    Log.Debug("Error", er.Message);
                }
            };
            btnCancel.Visibility = ViewStates.Gone;

            tvTitle.Text = title;
            tvMessage.Text = message;
            alertDialog.Show();
        }

        /// <summary>
        /// Refreshes the questionnaire and shows it when due. It returns at once if the activity is
        /// gone or if either layout or the questionnaire is null; homeHeaderAccessLayout is only
        /// checked, not used. The work runs on a thread-pool task, and every UI call is marshalled
        /// back with RunOnUiThread. When offline, or when the site is unreachable outside Dev, the
        /// questionnaire passed in is shown as is.
        /// </summary>
        public static void checkAndShowQuestionnaire(Activity activity, QuestionnaireDetails questionnaireDetails,
                                    LinearLayout homeHeaderAccessLayout, LinearLayout accessBannerLayout, Dialog popupDialog, AndroidX.Fragment.App.Fragment fragment, int screenHeight)
        {
            if (activity == null || activity.IsFinishing || activity.IsDestroyed || homeHeaderAccessLayout == null || accessBannerLayout == null || questionnaireDetails == null) return;
            // Nothing awaits the task that StartNew returns, so exceptions thrown inside the async
            // lambda never reach the caller.
            Task.Factory.StartNew(async () =>
            {
                // IsSiteReachable is awaited even in Dev, because the left operand of || runs
                // first. Dev only overrides a false result.
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected() && ((await ApplicationStartup.objNetworkHelper.IsSiteReachable()) || CurrentEnvironment.GetCurrentEnvironment() == EnvironmentType.Dev))
                {
                    // Asks the server for the current questionnaire instead of submitting answers;
                    // the cached version is sent, so an unchanged one keeps its questions.
                    var current = ServiceHelper.GetQuestionnaireCOVID19(Application.Context, new Galdarix.Ble.DataContracts.Request.CovidQuestionnaireRequest { QuestionnaireID = questionnaireDetails.QuestionnaireID, VersionNumber = questionnaireDetails.VersionNumber });
                    // Wraps the raw result so that a null questionnaire counts as failure. No
                    // Message is assigned here.
                    var response = new ServiceResponse<QuestionnaireDetails> { IsSuccess = current != null, Data = current };
                    if (response != null && response.IsSuccess)
                    {
                        // A new questionnaire version resets the agreed flag below, so the access
                        // status stays Disagreed until the user agrees again.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("isDisagreementServiceCall", true);
                        // The fetched copy replaces the cached one before anything is shown, so
                        // homeHeaderAccess_Click and setAccessStatusData read the new version.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("QuestionnaireDetails", response.Data);
                        QuestionnaireDetails reportedDetails = response.Data;
                        if (reportedDetails != null)
                        {
                            // When Equals reports the fetched questionnaire equal to the one
                            // passed in, the passed instance is shown. Otherwise the fetched one
                            // is shown.
                            if (reportedDetails.Equals(questionnaireDetails))
                            {
                                activity.RunOnUiThread(() =>
                                {
                                    QuestionnaireImplementation(activity, questionnaireDetails, accessBannerLayout, popupDialog, fragment, screenHeight);
                                });
                            }
                            else
                            {
                                // Only a version change clears the stored agreement. Any other
                                // difference from the cached copy keeps the flag as it was.
                                if (reportedDetails.IsQuestionnaireVersionChanged)
                                {
                                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("isQuestionnaireAgreed", false);
                                }
                                activity.RunOnUiThread(() =>
                                {
                                    QuestionnaireImplementation(activity, reportedDetails, accessBannerLayout, popupDialog, fragment, screenHeight);
                                });
                            }
                        }
                    }
                    else
                    {
                        activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Application.Context, response?.Message == null ? activity.GetString(Resource.String.questionnaire_error) : response?.Message, ToastLength.Long).Show();
                        });
                    }
                }
                else
                {
                    activity.RunOnUiThread(() =>
                    {
                        QuestionnaireImplementation(activity, questionnaireDetails, accessBannerLayout, popupDialog, fragment, screenHeight);
                    });
                }
            });
        }

        /// <summary>
        /// Decides whether the questionnaire is due and, if so, shows it. The cutoff is 4:30 local
        /// time today. The questionnaire is due when no response time is stored (Get yields
        /// DateTime.MinValue), or when the last response predates the cutoff and the cutoff has
        /// passed. Because &amp;&amp; binds tighter than ||, MinValue alone is enough.
        /// </summary>
        public static void QuestionnaireImplementation(Activity activity, QuestionnaireDetails questionnaireDetails,
                                    LinearLayout accessBannerLayout, Dialog popupDialog, AndroidX.Fragment.App.Fragment fragment, int screenHeight)
        {
            try
            {
                var yesterDayQuestionnaireTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 4, 30, 0);
                var previousQuestionnaireResponseTime = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("QuestionnaireResponseTime");

                // Example: answered yesterday at 18:00. At 09:00 today that answer predates 4:30
                // today and the cutoff has passed, so the dialog opens. At 03:00 today the cutoff
                // has not passed, so yesterday's answer still counts. An answer given at 05:00
                // today is not before the cutoff, so nothing is shown until 4:30 tomorrow.
                if (previousQuestionnaireResponseTime == DateTime.MinValue ||
                    previousQuestionnaireResponseTime < yesterDayQuestionnaireTime && DateTime.Now >= yesterDayQuestionnaireTime)
                {
                    var covid19QuestionsList = questionnaireDetails?.CovidQuestionnaires;
                    var popupStatus = false;
                    if (popupDialog != null)
                    {
                        popupStatus = popupDialog.IsShowing;
                    }
                    // Skips an empty or absent question list and a dialog that is already on
                    // screen, so a repeated call cannot refill an open dialog.
                    if (covid19QuestionsList != null && covid19QuestionsList.Count > 0 && !popupStatus)
                    {
                        displayQuestionnaire(activity, questionnaireDetails, accessBannerLayout, popupDialog, fragment, screenHeight);
                    }
                    else
                    {
                        LogAnalytics("Droid Utilities : QuestionnaireImplementation", "covid19QuestionsList  is null.", LogType.Info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("Droid Utilities : QuestionnaireImplementation", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Subscribes a Click handler that reopens the questionnaire when the header is tapped.
        /// Each call adds one more handler to the layout. Unlike QuestionnaireImplementation there
        /// is no 4:30 check, so a tap shows the questions even after today's answer.
        /// </summary>
        public static void homeHeaderAccess_Click(Activity activity, LinearLayout homeHeaderAccessLayout, QuestionnaireDetails questionnaireDetails,
                                                    LinearLayout accessBannerLayout, Dialog popupDialog, AndroidX.Fragment.App.Fragment fragment, int screenHeight)
        {
            homeHeaderAccessLayout.Click += delegate
            {
                try
                {
                    // Prefers the cached questionnaire, so a version stored by
                    // checkAndShowQuestionnaire wins. The captured parameter is only the fallback,
                    // and it is overwritten here, so the next tap falls back to the last value
                    // read.
                    questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", questionnaireDetails);
                    // Offline taps show the no-network alert rather than the cached questions.
                    if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        if (questionnaireDetails == null) return;
                        // Unsubscribed or opted-out users have nothing to answer, so the else
                        // branch hides the header and dismisses any open dialog.
                        if (questionnaireDetails.IsQuestionnaireSubscribed == true && questionnaireDetails.IsOptOutEmployeeQuestionnaire != true)
                        {
                            var covid19QuestionsList = questionnaireDetails?.CovidQuestionnaires;
                            var popupStatus = false;
                            if (popupDialog != null)
                            {
                                popupStatus = popupDialog.IsShowing;
                            }
                            if (covid19QuestionsList != null && covid19QuestionsList.Count > 0 && !popupStatus)
                            {
                                displayQuestionnaire(activity, questionnaireDetails, accessBannerLayout, popupDialog, fragment, screenHeight);
                            }

                        }
                        else
                        {
                            homeHeaderAccessLayout.Visibility = ViewStates.Invisible;
                            popupDialog?.Dismiss();
                        }
                    }
                    else
                    {
                        activity?.RunOnUiThread(() =>
                        {
                            ShowAlertBox(activity, activity.GetTextForCurrentEnterprise(Resource.String.moduleTitle), activity.GetString(Resource.String.no_network_exception_message));
                        });
                    }
                }
                catch (System.Exception ex)
                {
                    LogAnalytics("homeHeaderAccess_Click", ex.Message, LogType.Exception);
                }
            };
        }

        /// <summary>
        /// Fills the shared popup with the question list and shows it. Views are reset to the
        /// question state first, because an earlier Disagree tap may have left the dialog in its
        /// disagree layout. Empty button and title texts fall back to built-in defaults.
        /// popupDialog and the questionnaire must be non-null. Any exception, including a view that
        /// is not found, is logged and swallowed.
        /// </summary>
        public static void displayQuestionnaire(Activity activity, QuestionnaireDetails questionnaireDetails, LinearLayout accessBannerLayout, Dialog popupDialog, AndroidX.Fragment.App.Fragment fragment, int screenHeight)
        {
            try
            {
                var OKButton = popupDialog.FindViewById<Button>(Resource.Id.dialogNChanges_OKButton);
                var cancelButton = popupDialog.FindViewById<Button>(Resource.Id.dialogNChanges_cancelButton);
                var tvTitle = popupDialog.FindViewById<TextView>(Resource.Id.tvTitle);
                var tvMessage = popupDialog.FindViewById<LinearLayout>(Resource.Id.message_frame);
                var buttonLayout1 = popupDialog.FindViewById<LinearLayout>(Resource.Id.buttonLayout1);
                var buttonLayout2 = popupDialog.FindViewById<LinearLayout>(Resource.Id.buttonLayout2);
                var okbutton = popupDialog.FindViewById<Button>(Resource.Id.dialogNChanges_OKButton1);
                var disagreeIcon = popupDialog.FindViewById<ImageView>(Resource.Id.disagreeIcon);
                var DisagreeResponse = popupDialog.FindViewById<TextView>(Resource.Id.DisagreeResponse);
                var DisagreeResponseScroll = popupDialog.FindViewById<ScrollView>(Resource.Id.DisagreeResponseScroll);
                var Point1 = popupDialog.FindViewById<ListView>(Resource.Id.point1);
                var headerLayout = popupDialog.FindViewById<RelativeLayout>(Resource.Id.headerLayout);
                Point1.SetScrollContainer(false);
                var questionsHeader = popupDialog.FindViewById<TextView>(Resource.Id.questionsHeader);

                Point1.Visibility = ViewStates.Visible;
                questionsHeader.Visibility = ViewStates.Gone;
                DisagreeResponse.Visibility = ViewStates.Gone;
                DisagreeResponseScroll.Visibility = ViewStates.Gone;
                buttonLayout1.Visibility = ViewStates.Visible;
                buttonLayout2.Visibility = ViewStates.Gone;
                disagreeIcon.Visibility = ViewStates.Gone;

                OKButton.Text = !string.IsNullOrEmpty(questionnaireDetails.AgreeButtonText) ? questionnaireDetails.AgreeButtonText : "Agree";
                cancelButton.Text = !string.IsNullOrEmpty(questionnaireDetails.DisagreeButtonText) ? questionnaireDetails.DisagreeButtonText : "Disagree";
                tvTitle.Text = !string.IsNullOrEmpty(questionnaireDetails.QuestionnaireHeaderText) ? questionnaireDetails.QuestionnaireHeaderText : "Daily Screening Survey";

                OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, tvTitle);
                OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, OKButton);
                OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, cancelButton);
                OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, questionsHeader);

                // questions and serialNumber are parallel lists that QuestionnaireAdapter reads by
                // index. Both are null when CovidQuestionnaires is null, and the Insert calls
                // below would then throw into the catch; callers check the list before calling.
                var questions = questionnaireDetails.CovidQuestionnaires?.Select(x => x.QuestionText)?.ToList();
                var serialNumber = questionnaireDetails.CovidQuestionnaires?.Select(x => x.SerialNo)?.ToList();
                // A non-empty Header becomes row zero with serial "0", which keeps both lists
                // aligned. Example: three questions with serials 1, 2 and 3 plus a header give
                // four rows with serials 0, 1, 2 and 3.
                if (!string.IsNullOrEmpty(questionnaireDetails.Header))
                {
                    questions.Insert(0, questionnaireDetails.Header);
                    serialNumber.Insert(0, "0");
                }

                var adapter = new QuestionnaireAdapter(activity, questions, serialNumber, screenHeight);
                Point1.Adapter = adapter;

                // Marks the questionnaire as on screen. onAgreeClick clears this flag.
                SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("questionnaireInDisplay", true);
                popupDialog.Show();
               
                // The dialog is reused, so handlers are only attached the first time. They submit
                // the questionnaire most recently displayed.
                displayedQuestionnaireDetails = questionnaireDetails;
                if (!OKButton.HasOnClickListeners)
                {
                    OKButton.Click += delegate {
                        onAgreeClick(activity, accessBannerLayout, displayedQuestionnaireDetails, popupDialog, fragment);                      
                    };
                }

                if (!cancelButton.HasOnClickListeners)
                {
                    // Disagree submits nothing. It only switches the dialog to its disagree
                    // layout, with a red title and the disagree text, and leaves
                    // isQuestionnaireAgreed and QuestionnaireResponseTime unchanged.
                    cancelButton.Click += delegate
                    {                       
                        questionsHeader.Visibility = ViewStates.Visible;
                        Point1.Visibility = ViewStates.Gone;
                        DisagreeResponse.Visibility = ViewStates.Visible;
                        DisagreeResponseScroll.Visibility = ViewStates.Visible;
                        buttonLayout1.Visibility = ViewStates.Gone;
                        buttonLayout2.Visibility = ViewStates.Visible;
                        disagreeIcon.Visibility = ViewStates.Visible;
                        tvTitle.Text = "Severe Health Risk";
                        tvTitle.SetTextColor(Color.ParseColor("#D53800"));
                        DisagreeResponse.SetTextColor(Color.ParseColor("#D53800"));
                        questionsHeader.SetTextColor(Color.ParseColor("#D53800"));
                        // Reads the field at click time, so the text matches the questionnaire
                        // currently displayed.
                        questionsHeader.Text = !string.IsNullOrEmpty(displayedQuestionnaireDetails.DisagreeResponseText) ? displayedQuestionnaireDetails.DisagreeResponseText :
                                                                                                                "Based on your responses, please stay home today, and seek medical care if necessary.\n\nYour photo ID badge/card will not grant you access to the people, equipment or places within the facility today.\n\nYou may re-take the screening questions tomorrow to see if you can return to work then.";
                    };

                    // This OK button belongs to the disagree layout. It is wired in the same
                    // first-time pass as the Disagree handler and runs the same onAgreeClick
                    // submission as Agree.
                    if (!okbutton.HasOnClickListeners)
                    {
                        okbutton.Click += delegate
                        {
                            onAgreeClick(activity, accessBannerLayout, displayedQuestionnaireDetails, popupDialog, fragment);
                        };
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("Droid Utilities : displayQuestionnaire", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Submits agreement for the given questionnaire. The questionnaireInDisplay flag is
        /// cleared at once, before any network check. On a thread-pool task, a loading indicator
        /// with a 10-second span is shown, and the request is sent only when the device is
        /// connected and the site is reachable. The indicator is hidden again in finally, whatever
        /// happens. UI work runs through ApplicationState.CurrentActivity rather than the activity
        /// passed in.
        /// </summary>
        public static void onAgreeClick(Activity activity, LinearLayout accessBannerLayout, QuestionnaireDetails questionnaireDetails, Dialog popupDialog, AndroidX.Fragment.App.Fragment fragment)
        {
            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("questionnaireInDisplay", false);

            Task.Run(async () =>
            {
                try
                {
                    ShowLoading(activity, new TimeSpan(0, 0, 10), null);

                    if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        if (await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                        {
                            // The third argument is fixed at true for every caller of this method.
                            var response = ServiceHelper.SetQuestionaireRequest(Application.Context, questionnaireDetails, true);
                            HideCurrentDialog(activity);
                            if (response != null && response.IsSuccess)
                            {
                                // Both values feed the daily window. QuestionnaireImplementation
                                // and setAccessStatusTag compare this local time with 4:30 today,
                                // so the answer counts until the next 4:30.
                                SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("isQuestionnaireAgreed", true);
                                SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("QuestionnaireResponseTime", DateTime.Now);

                                ApplicationState.CurrentActivity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // Opt-in users see the access banner for 2000 ms. The
                                        // delayed hide is posted to the main looper.
                                        if (questionnaireDetails.IsOptInQuestionnaireAccess)
                                        {
                                            accessBannerLayout.Visibility = ViewStates.Visible;
                                            new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(new Runnable(() =>
                                            {
                                                accessBannerLayout.Visibility = ViewStates.Gone;
                                            }), 2000);
                                        }

                                        // Picks the overload by user type. The as cast yields null
                                        // when the fragment is of the other type; the non-BLE
                                        // overload then throws on field access and logs it.
                                        if (IsNonBLEUser())
                                        {
                                            setAccessStatusData(fragment as HomeNonBLEFragment);
                                        }
                                        else
                                        {
                                            setAccessStatusData(fragment as HomeFragment);
                                        }

                                        // The dialog is dismissed only after the status has been
                                        // redrawn.
                                        if (popupDialog != null)
                                        {
                                            popupDialog.Dismiss();
                                        }

                                    }
                                    catch (System.Exception ex)
                                    {
                                        DroidUtilities.LogAnalytics("Droid Utilities : OnAgreeClick", ex.Message, LogType.Exception);
                                    }
                                });
                            }
                            else
                            {
                                ApplicationState.CurrentActivity.RunOnUiThread(() =>
                                {
                                    Toast.MakeText(Application.Context, !string.IsNullOrEmpty(response?.Message) ? response?.Message : ApplicationState.CurrentActivity.GetString(Resource.String.questionnaire_error), ToastLength.Short).Show();
                                });
                            }
                        }
                        else
                        {
                            // An unreachable site shows the same no-network alert as a
                            // disconnected device.
                            ApplicationState.CurrentActivity.RunOnUiThread(() =>
                            {
                                HideCurrentDialog(activity);
                                ShowAlertBox(activity, activity.GetTextForCurrentEnterprise(Resource.String.moduleTitle), Application.Context.GetString(Resource.String.no_network_exception_message));
                            });
                        }
                    }
                    else
                    {
                        ApplicationState.CurrentActivity.RunOnUiThread(() =>
                        {
                            HideCurrentDialog(activity);
                            ShowAlertBox(activity, activity.GetTextForCurrentEnterprise(Resource.String.moduleTitle), Application.Context.GetString(Resource.String.no_network_exception_message));
                        });
                    }
                }
                catch (System.Exception ex)
                {
                    LogAnalytics("Droid Utilities : OnAgreeClick", ex.Message, LogType.Exception);
                }
                finally
                {
                    HideCurrentDialog(activity);
                }
            });
        }

        /// <summary>
        /// Maps the questionnaire and the stored agreement to the home status tag. Exempted takes
        /// precedence over every other case. Not subscribed, opted out, or
        /// IsOptInQuestionnaireAccess false all count as Agreed without looking at any answer.
        /// Otherwise Agreed needs the stored flag plus a response inside the current window, which
        /// runs from one 4:30 to the next. Everything else is Disagreed. A null questionnaire fails
        /// every null-conditional test, so it is judged on the stored answer alone.
        /// </summary>
        public static TagUI setAccessStatusTag(QuestionnaireDetails questionnaireDetails)
        {
            SimpleStorage.SetContext(Application.Context);
            var yesterDayQuestionnaireTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 4, 30, 0);
            var previousQuestionnaireResponseTime = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("QuestionnaireResponseTime");
            var isQuestionnaireAgreed = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("isQuestionnaireAgreed");
            // This is 4:30 on the previous day, the start of the window that stays open until 4:30
            // today.
            var yesterday = yesterDayQuestionnaireTime.Subtract(TimeSpan.FromDays(1));

            if (questionnaireDetails?.ExemptQuestionnaire == true)
            {
                return TagUI.Exempted;
            }
            if (questionnaireDetails?.IsQuestionnaireSubscribed == false || questionnaireDetails?.IsOptOutEmployeeQuestionnaire == true || questionnaireDetails?.IsOptInQuestionnaireAccess == false)
            {
                return TagUI.Agreed;
            }
            else if ((isQuestionnaireAgreed == true && yesterday <= previousQuestionnaireResponseTime && previousQuestionnaireResponseTime < yesterDayQuestionnaireTime && DateTime.Now < yesterDayQuestionnaireTime) ||
                     (isQuestionnaireAgreed == true && previousQuestionnaireResponseTime >= yesterDayQuestionnaireTime))
            {
                // Example: agreed yesterday at 10:00. At 03:00 today the answer lies between
                // yesterday's and today's 4:30 and now is before 4:30, so the result is Agreed. At
                // 05:00 today neither clause holds and the result is Disagreed. An agreement given
                // at 05:00 today satisfies the second clause until 4:30 tomorrow.
                return TagUI.Agreed;
            }
            else
            {
                return TagUI.Disagreed;
            }
        }

        /// <summary>
        /// Redraws the non-BLE home screen's access status from the cached questionnaire. With no
        /// cached questionnaire, the header, message and icon are hidden and only the date text is
        /// set. Otherwise the branches are exempt, not subscribed or opted out, and agreed or
        /// disagreed styling. Field access on a null fragment throws and is logged by the outer
        /// catch.
        /// </summary>
        public static void setAccessStatusData(HomeNonBLEFragment fragment)
        {
            // This read sits outside the try, so a storage exception here propagates to the
            // caller.
            var questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<QuestionnaireDetails>("QuestionnaireDetails");

            try
            {
                if (questionnaireDetails == null)
                {
                    fragment.homeHeaderAccessLayout.Visibility = ViewStates.Invisible;
                    fragment.access_status_message_txtview.Visibility = ViewStates.Gone;
                    fragment.access_status_date_txtview.Text = getAccessStatusDateString();
                    fragment.access_status_img_view.Visibility = ViewStates.Gone;
                }
                else
                {
                    fragment.access_status_img_view.Visibility = ViewStates.Visible;

                    if (setAccessStatusTag(questionnaireDetails) == TagUI.Exempted)
                    {
                        fragment.homeHeaderAccessLayout.Visibility = ViewStates.Visible;
                        fragment.access_status_message_txtview.Visibility = ViewStates.Visible;
                        fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.LinearLayoutBorder);
                        fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                        fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.exemptTextColor));
                        fragment.home_header_access_textView.Text = "EXEMPT";
                        fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.exemptTextColor));
                        fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.Exempt_Access_Icon);
                        fragment.access_status_date_txtview.Text = getAccessStatusDateString();
                        fragment.access_status_message_txtview.Text = !string.IsNullOrEmpty(questionnaireDetails.AgreeResponseText) ? questionnaireDetails.AgreeResponseText : "Based on your response, you may come into the office today.";
                        fragment.access_status_img_view.SetImageResource(Resource.Drawable.Signet_grn_40x40);
                    }
                    else if (questionnaireDetails.IsQuestionnaireSubscribed == false || questionnaireDetails.IsOptOutEmployeeQuestionnaire == true)
                    {
                        // Covers users who are not subscribed or have opted out: shows the
                        // exclamation icon with the enterprise's status strings, centred, and
                        // hides the header. IsOptInQuestionnaireAccess false is not part of this
                        // test, so that case falls through to the final branch.
                        fragment.access_status_img_view.SetImageResource(Resource.Drawable.Exclamation_mark);
                        fragment.access_status_message_txtview.Visibility = ViewStates.Visible;
                        fragment.access_status_date_txtview.Text = Application.Context.GetTextForCurrentEnterprise(Resource.String.MyAccessStatus);
                        fragment.access_status_message_txtview.Text = Application.Context.GetTextForCurrentEnterprise(Resource.String.AccessStatusResponseDate);
                        fragment.access_status_date_txtview.TextAlignment = TextAlignment.Center;
                        fragment.homeHeaderAccessLayout.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        fragment.homeHeaderAccessLayout.Visibility = ViewStates.Visible;
                        fragment.access_status_message_txtview.Visibility = ViewStates.Visible;
                        // The agreed or disagreed styling is applied on the current activity's UI
                        // thread, and the stored flag is read again there.
                        ApplicationState.CurrentActivity.RunOnUiThread(() =>
                        {
                            try
                            {
                                var isQuestionnaireAgreed = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("isQuestionnaireAgreed");
                                // Both conditions must hold. The tag alone is Agreed when
                                // IsOptInQuestionnaireAccess is false, even with no stored
                                // agreement, and that case receives the disagreed styling here.
                                if (setAccessStatusTag(questionnaireDetails) == TagUI.Agreed && isQuestionnaireAgreed)
                                {
                                    fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.LinearLayoutBorder);
                                    fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                                    fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.exemptTextColor));
                                    fragment.home_header_access_textView.Text = Application.Context.GetString(Resource.String.agreed_home_header);
                                    fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.exemptTextColor));
                                    fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.Exempt_Access_Icon);
                                    fragment.access_status_date_txtview.Text = getAccessStatusDateString();
                                    fragment.access_status_message_txtview.Text = !string.IsNullOrEmpty(questionnaireDetails.AgreeResponseText) ? questionnaireDetails.AgreeResponseText : "Based on your response, you may come into the office today.";
                                    fragment.access_status_img_view.SetImageResource(Resource.Drawable.Signet_grn_40x40);

                                }
                                else
                                {
                                    // Applies the disagreed styling: red border, icon and text,
                                    // with the questionnaire's DisagreeResponseText or a built-in
                                    // message.
                                    fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.DisagreeBorder);
                                    fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                                    fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.disagreeInnerTextColor));
                                    fragment.home_header_access_textView.Text = Application.Context.GetString(Resource.String.disagreed_home_header);
                                    fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.disagreeInnerTextColor));
                                    fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.Warning_red_AFI_icon);
                                    fragment.access_status_date_txtview.Text = getAccessStatusDateString();
                                    fragment.access_status_message_txtview.Text = !string.IsNullOrEmpty(questionnaireDetails.DisagreeResponseText) ? questionnaireDetails.DisagreeResponseText : "Based on your response, please stay home today, and seek medical care if necessary.\r\n\r\nYour credential will not work to access your office space today.\r\n\r\nYou may re-take the screening questions tomorrow to see if you can come into the office at that time.";
                                    fragment.access_status_img_view.SetImageResource(Resource.Drawable.Warning_red_AFI_icon);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                DroidUtilities.LogAnalytics("Droid Utilities : setAccessStatusData NonBle", ex.Message, LogType.Exception);
                            }
                        });
                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("Droid Utilities : setAccessStatusData NonBle", ex.Message, LogType.Exception);
            }
        }

    }
}
