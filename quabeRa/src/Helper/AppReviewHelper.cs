using System;
using Android.App;
using alraVo.Common;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Helper;

/// <summary>
/// Stores the server's review-prompt settings and decides whether to ask for a store review.
/// </summary>
public class AppReviewHelper
{
    /// <summary>
    /// The storage group of the review settings and of the session count that the application
    /// class keeps in "MkMobileStorage".
    /// </summary>
    const string userStorage = StorageConstants.AlraVoStorage;

    /// <summary>
    /// Stores the app review settings to the device.
    /// </summary>
    /// <param name="appReviewApiResponse">The API response containing the app review settings.</param>
    public static void SetReviewSettings(Galdarix.Ble.DataContracts.AppReviewSetting appReviewApiResponse)
    {
        Galdarix.Ble.DataContracts.AppReviewSetting appReviewSetttings = appReviewApiResponse;
        AppReviewSettings reviewSettings = new AppReviewSettings();

        // A null response stores default settings, which turns the prompt off through the None
        // checks below.
        if (appReviewSetttings != null)
        {
            reviewSettings.InAppRatingFlag = appReviewSetttings.Flag;
            reviewSettings.InAppRatingFrequency = appReviewSetttings.Frequency;
        }

        SimpleStorage.EditGroup(userStorage).Put(nameof(AppReviewSettings), reviewSettings);
    }

    /// <summary>
    /// Evaluates whether the app is ready to show the in-app review prompt.
    /// </summary>
    /// <returns>Returns true if the app is ready to show the overlay for in-app review; otherwise, false.</returns>
    public static bool IsAppReadyToShowPrompt(AppRatingSettingFlag appRatingAction)
    {
        try
        {
            var appReviewSettings = SimpleStorage.EditGroup(userStorage).Get(nameof(AppReviewSettings), new AppReviewSettings());

            if (appReviewSettings == null || appReviewSettings.InAppRatingFlag == (int)AppRatingSettingFlag.None || appReviewSettings.InAppRatingFrequency == (int)AppRatingSettingFrequency.None)
            {
                DroidUtilities.LogAnalytics(nameof(IsAppReadyToShowPrompt), "No Review settings found.", LogType.Info);
                return false;
            }

            // Check the flag to see if the app is ready to show the overlay for Action such as Access, OoO etc
            if ((appReviewSettings.InAppRatingFlag & (int)appRatingAction) != (int)appRatingAction)

            {
                DroidUtilities.LogAnalytics(nameof(IsAppReadyToShowPrompt), "No flag were found for module: " + appRatingAction.ToString(), LogType.Info);
                return false;
            }

            // Check if frequency is set to day
            if ((appReviewSettings.InAppRatingFlag & (int)AppRatingSettingFlag.Day) == (int)AppRatingSettingFlag.Day)
            {
                // A missing time means no prompt has been shown yet, so the prompt is allowed at
                // once.
                DateTime lastPromptTime = SimpleStorage.EditGroup(userStorage).Get<DateTime>("LastInAppPromptOpenTime", DateTime.MinValue);

                if (lastPromptTime == DateTime.MinValue)
                {
                    return true;
                }

                // The stored value is UTC. For example, with a frequency of 3 and a last prompt on
                // day 1, the prompt is allowed from day 4.
                if (lastPromptTime.Date.AddDays((double)appReviewSettings.InAppRatingFrequency) <= DateTime.UtcNow.Date)
                {
                    return true;
                }
            }

            // Check if frequency is set to Times
            else if ((appReviewSettings.InAppRatingFlag & (int)AppRatingSettingFlag.Times) == (int)AppRatingSettingFlag.Times)
            {
                int appLaunchCount = SimpleStorage.EditGroup(userStorage).Get<int>("AppSessionCount", 0);
                // The prompt is shown at most once per session, and only after the launch count
                // reaches the frequency.
                if (!ApplicationStartup.IsPromptShownInSession && appLaunchCount >= appReviewSettings.InAppRatingFrequency)
                {
                    return true;
                }
            }
            else
            {
                DroidUtilities.LogAnalytics(nameof(IsAppReadyToShowPrompt), "No frequency type were found.", LogType.Info);
                return false;
            }
        }
        catch (Exception ex)
        {
            DroidUtilities.LogAnalytics(nameof(IsAppReadyToShowPrompt), "Error while evaluating app review configuration: " + ex?.Message, LogType.Exception);
            return false;
        }

        return false;
    }


    /// <summary>
    /// Displays the app rating prompt to the user.
    /// </summary>
    public static async void ShowAppRatingPrompt()
    {
        try
        {
            DroidUtilities.LogAnalytics("ShowAppRatingPrompt", "App rating prompt functionality started", LogType.Info);

            StoreReviewImplementation storeReviewImplementation = new StoreReviewImplementation();

            // The count and time are reset only after the request returns; if it throws, they stay
            // unchanged.
            await storeReviewImplementation.RequestReview(false);

            // Reset session count
            SimpleStorage.EditGroup(userStorage).Put("AppSessionCount", 0);

            // Saving the launch time
            SimpleStorage.EditGroup(userStorage).Put("LastInAppPromptOpenTime", DateTime.UtcNow);

            // Marking that prompt is shown so that will not be open again in the same session
            ApplicationStartup.IsPromptShownInSession = true;
        }
        catch (Exception ex)
        {
            DroidUtilities.LogAnalytics("ShowAppRatingPrompt", "error while opening review poup: " + ex?.Message, LogType.Exception);
        }
    }
}
