/*
 * Simulates the home screen's reader tile without Bluetooth. It loads the stored reader details
 * and assigns each a mode of operation. A timer then picks a random reader half a second after
 * start and every four seconds after that, and pushes it to the tile on the UI thread. A tap on
 * the tile pauses the timer, then either sets the reader's zone to SureShot at once, with optional
 * sound and vibration, or shows a tap dialog whose validate callback does the same. The tick, the
 * click handler and the callback share the timer, the whitelist and the current reader, so
 * UpdateUiAsPerBtState must run before SetReaderTileClick, since it loads the list and creates the
 * timer; StopDemoTimer ends the cycle.
 */
using Android.Media;
using Android.OS;
using AndroidX.Fragment.App;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Fragments;
using quabeRa.Helper.Interface;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace quabeRa.Helper.Mock
{
    public class MockHomeFragmentHelper : IHomeFragmentHelper
    {
        /// <summary>
        /// Instance given to UpdateUiAsPerBtState. Its Activity is used to reach the UI thread and
        /// its ParentFragmentManager to show dialogs and fragments, while the tile views are
        /// reached through HomeFragment's static members.
        /// </summary>
        public HomeFragment homeFragment;
        /// <summary>
        /// Reader chosen by the latest tick; the UI-thread action posted by that tick reads this
        /// field when it runs.
        /// </summary>
        private BleReaderDetails currentReader;
        public Timer TileChangeTimer { get; set; }
        /// <summary>
        /// Readers loaded by InitializeReaderData with their modes and zones set. The tick draws
        /// from this list and the validate callback looks readers up in it by ID. It stays null
        /// until InitializeReaderData runs.
        /// </summary>
        private List<BleReaderDetails> ReaderWhiteList;
        /// <summary>
        /// Static, so the last PIN dialog shown is shared by every instance of this helper.
        /// </summary>
        private static DialogFragment dialogFragment;

        /// <summary>
        /// This method sets the home fragment bar in a different states for testing purposes.
        /// </summary>
        /// <param name="_homeFragment"></param>
        public void UpdateUiAsPerBtState(HomeFragment _homeFragment)
        {
            homeFragment = _homeFragment;
            InitializeReaderData();
            ShowNoDoorTile();
            // The timer is created stopped and then started with a 500 ms first delay and a 4000
            // ms period, so the first random reader replaces the no-door tile after half a second.
            TileChangeTimer = new Timer(TileChangeTimerTick, null, Timeout.Infinite, Timeout.Infinite);
            if (TileChangeTimer != null)
                TileChangeTimer.Change(500, 4000);
        }

        /// <summary>
        /// Method to change reader timer on each tick.
        /// </summary>
        /// <param name="o"></param>
        private void TileChangeTimerTick(object o)
        {
            // Runs on a timer thread. The reader is chosen here, and only the view changes are
            // posted to the UI thread.
            try
            {
                if (ReaderWhiteList == null)
                {
                    UpdateReaderData(null);
                    return;
                }
                // Next(Count) returns an index from 0 up to Count minus one; with five readers,
                // Next(5) yields 0 to 4.
                int randomIndex = new Random().Next(ReaderWhiteList.Count);
                currentReader = ReaderWhiteList[randomIndex];

                // A null entry maps to 0 and takes the default branch. Each listed ID finds the
                // same reader again and resets its zone: one becomes Presence, which the click
                // handler does not act on, and the rest FastScan. Any other ID shows the reader
                // with ID 500004391 in its place, so a reader set to SureShot by a tap returns to
                // its starting zone on the next tick.
                switch (currentReader == null ? 0 : currentReader.ReaderId)
                {
                    case 500004393:
                        currentReader = ReaderWhiteList.FirstOrDefault(a => a.ReaderId == 500004393);
                        currentReader.ReaderZone = ReaderZone.Presence;
                        break;
                    case 500001203:
                        currentReader = ReaderWhiteList.FirstOrDefault(a => a.ReaderId == 500001203);
                        currentReader.ReaderZone = ReaderZone.FastScan;
                        break;
                    case 500001211:
                        currentReader = ReaderWhiteList.FirstOrDefault(a => a.ReaderId == 500001211);
                        currentReader.ReaderZone = ReaderZone.FastScan;
                        break;
                    case 500004390:
                        currentReader = ReaderWhiteList.FirstOrDefault(a => a.ReaderId == 500004390);
                        currentReader.ReaderZone = ReaderZone.FastScan;
                        break;
                    default:
                        currentReader = ReaderWhiteList.FirstOrDefault(a => a.ReaderId == 500004391);
                        currentReader.ReaderZone = ReaderZone.FastScan;
                        break;

                }

                ((MainActivity)homeFragment.Activity).RunOnUiThread(() =>
                {
                    // SetTile assigns the same value again, but setting it here first keeps it
                    // current even if SetTile throws inside UpdateReaderData.
                    HomeFragment.readerToDisplay = currentReader;
                    UpdateReaderData(currentReader);
                });
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the timer keeps firing on schedule.
                DroidUtilities.LogAnalytics("TileChangeTimerTick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Update the home screen with the reader data.
        /// </summary>
        /// <param name="reader"></param>
        public void UpdateReaderData(BleReaderDetails reader)
        {
            // Shows the Bluetooth-on layout, hides the off, no-door and centre layouts, and then
            // fills the tile. A failure in SetTile is caught on its own, so the layouts stay
            // switched while the toolbar icon is set to 1.
            try
            {
                if (reader == null)
                {
                    ShowNoDoorTile();
                    return;
                }

                HomeFragment._rLayoutBtOn.Visibility = Android.Views.ViewStates.Visible;
                HomeFragment._rLayoutBtOff.Visibility = Android.Views.ViewStates.Gone;
                HomeFragment._rLayoutNoDoor.Visibility = Android.Views.ViewStates.Gone;
                HomeFragment._rLayoutHomeCenter.Visibility = Android.Views.ViewStates.Gone;

                try
                {
                    SetTile(reader);
                }
                catch (Exception ex)
                {
                    MainActivity.SetIconToolbar(1);
                    Android.Util.Log.Debug("MockHomeFragmentHelper", "---UpdateReaderData---" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("MockHomeFragmentHelper", "---UpdateReaderData---" + ex.Message);
            }
        }

        /// <summary>
        /// Method to show access denied tile.
        /// </summary>
        public void ShowNoDoorTile()
        {
            // Leaves the centre and no-door layouts visible and the Bluetooth on and off layouts
            // hidden.
            HomeFragment._rLayoutBtOn.Visibility = Android.Views.ViewStates.Gone;
            HomeFragment._rLayoutHomeCenter.Visibility = Android.Views.ViewStates.Gone;
            HomeFragment._rLayoutBtOff.Visibility = Android.Views.ViewStates.Gone;
            HomeFragment._rLayoutHomeCenter.Visibility = Android.Views.ViewStates.Visible;
            HomeFragment._rLayoutNoDoor.Visibility = Android.Views.ViewStates.Visible;
        }

        /// <summary>
        /// Setting the data value for tiles.
        /// </summary>
        /// <param name="item"></param>
        public void SetTile(BleReaderDetails item)
        {
            // Fonts and typeface are applied on every call. The lock is reset to full opacity,
            // undoing the 0.5 alpha that a tap sets, before UpdateTileState draws the reader's
            // zone state.
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Medium, HomeFragment.txtAccessDenied);
            DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, HomeFragment.txtSystemAdmin);
            HomeFragment.readerTile.Visibility = Android.Views.ViewStates.Visible;
            HomeFragment.SetViewTypeFace();
            HomeFragment.imglock.Alpha = 1f;
            HomeFragment.readerDescription.Text = item.Description;
            HomeFragment.UpdateTileState(item, HomeFragment.readerTile, HomeFragment.imglock, HomeFragment.gridCenterFailed);
            HomeFragment.readerToDisplay = item;
        }

        /// <summary>
        /// Methond to initilize reader data.
        /// </summary>
        public void InitializeReaderData()
        {
            try
            {
                // Reads the list saved under BleReaderDetailsList in the MkMobileStorage group.
                // When nothing is saved, the null default makes the loop throw, the error is
                // logged, and ReaderWhiteList is left empty rather than null.
                List<BleReaderDetails> readerDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList", null);
                ReaderWhiteList = new List<BleReaderDetails>();

                foreach (var item in readerDetails)
                {
                    // Modes are written onto the stored objects by ID: 1 gets TapWithPin,
                    // 500001211 PIN, 500001203 TapWithFingerprint, and every other reader
                    // FingerPrint. Taps on most readers therefore take the direct branch of the
                    // click handler.
                    if (item.ReaderId == 1)
                        item.ModeOfOperation = DoorModeOfOperation.TapWithPin;
                    else if (item.ReaderId == 500001211)
                        item.ModeOfOperation = DoorModeOfOperation.PIN;
                    else if (item.ReaderId == 500001203)
                        item.ModeOfOperation = DoorModeOfOperation.TapWithFingerprint;
                    else
                        item.ModeOfOperation = DoorModeOfOperation.FingerPrint;

                    // Every reader starts as FastScan, the only zone for which a tap goes on past
                    // the early return.
                    item.ReaderZone = ReaderZone.FastScan;
                    ReaderWhiteList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("MockHomeFragmentHelper", "---InitializeReaderData---" + ex.Message);
            }
        }

        /// <summary>
        /// Method to handle tile click.
        /// </summary>
        /// <param name="homeFragment"></param>
        public void SetReaderTileClick(HomeFragment homeFragment)
        {
            // Each call adds another handler, so calling this twice makes every tap run twice.
            HomeFragment.readerTile.Click += (object a, EventArgs b) =>
            {
                // Ticks are paused on every tap so the tile does not change under the user; the
                // early return below resumes them.
                TileChangeTimer.Change(-1, -1);
                try
                {
                    HomeFragment.imglock.Alpha = 0.5f;

                    // A tap stops here when no reader is shown, when the reader is not FastScan
                    // (for example the Presence reader, or one already set to SureShot before the
                    // next tick), or while DoorOpenTime plus Constants.DoorWaitTime seconds is
                    // still in the future.
                    if (HomeFragment.readerToDisplay == null || HomeFragment.readerToDisplay.ReaderZone != ReaderZone.FastScan || HomeFragment.readerToDisplay.DoorOpenTime.AddSeconds(Constants.DoorWaitTime) > DateTime.Now)
                    {
                        TileChangeTimer.Change(4000, 4000);
                        return;
                    }

                    BleReaderDetails readerDetails = HomeFragment.readerToDisplay;
                    // Resumed with a full 4000 ms delay, so the result of the tap stays on the
                    // tile for four seconds before the next random reader appears.
                    TileChangeTimer.Change(4000, 4000);
                    MediaPlayer lMediaPlayer = DroidAudioManager.Instance.GetMediaPlayer(alraVo.Common.ActionType.Success);
                    Vibrator lVibrator = null;

                    // Preference 1 controls sound and preference 3 controls vibration. With no
                    // saved preferences both stay false and the tap is silent.
                    var appprefs = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                    bool isSound = false, isVibrate = false;
                    if (appprefs.Count > 0)
                    {
                        isSound = Convert.ToBoolean(appprefs.Where(x => x.Id == 1).FirstOrDefault().Value);
                        isVibrate = Convert.ToBoolean(appprefs.Where(x => x.Id == 3).FirstOrDefault().Value);
                    }

                    // PIN and FingerPrint readers switch to SureShot straight away. The two tap
                    // modes show TapRdrWithPINFragment, whose validate callback makes the same
                    // change for the reader ID it passes.
                    switch (readerDetails.ModeOfOperation)
                    {
                        case DoorModeOfOperation.PIN or DoorModeOfOperation.FingerPrint:
                            {
                                readerDetails.ReaderZone = ReaderZone.SureShot;
                                HomeFragment.UpdateTileState(readerDetails, HomeFragment.readerTile, HomeFragment.imglock, HomeFragment.gridCenterFailed);
                                SoundandVibrate(lMediaPlayer, lVibrator, isSound, isVibrate);
                                break;
                            }
                        case DoorModeOfOperation.TapWithFingerprint:
                            {
                                TapRdrWithPINFragment tapReaderWithFingerprintFragment = new TapRdrWithPINFragment(HomeFragment.readerToDisplay, DoorModeOfOperation.TapWithFingerprint);
                                tapReaderWithFingerprintFragment.OnVailidate += HomeFragment_OnVailidate;
                                tapReaderWithFingerprintFragment.Show(homeFragment.ParentFragmentManager, "fingerprint_auth_fragment");
                                break;
                            }
                        case DoorModeOfOperation.TapWithPin:
                            {
                                TapRdrWithPINFragment tapRdrWithPin = new TapRdrWithPINFragment(HomeFragment.readerToDisplay, DoorModeOfOperation.TapWithPin);
                                tapRdrWithPin.OnVailidate += HomeFragment_OnVailidate;
                                // Only the TapWithPin dialog is kept in the static field.
                                dialogFragment = tapRdrWithPin;
                                dialogFragment.Show(homeFragment.ParentFragmentManager, "fingerprint_auth_fragment");
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Failures set the toolbar icon to 1 and are logged for analytics.
                    MainActivity.SetIconToolbar(1);
                    DroidUtilities.LogAnalytics("MockSetReaderTileClick", ex.Message, LogType.Exception);
                }
            };
        }

        /// <summary>
        /// Play the sound and vibrate as per user preferences.
        /// </summary>
        /// <param name="mp"></param>
        /// <param name="vib"></param>
        /// <param name="isSoundNotification"></param>
        /// <param name="isVibrate"></param>
        private static void SoundandVibrate(MediaPlayer mp, Vibrator vib, bool isSoundNotification, bool isVibrate)
        {
            // Sound plays only when it is enabled and a player was returned for the Success
            // action.
            if (isSoundNotification && mp != null)
                mp.Start();

            // The vib argument is replaced by the shared vibrator, so callers pass null. From
            // Android 8.0 (API 26) a 500 ms one-shot effect at default amplitude is used; older
            // versions take the plain 500 ms call.
            if (isVibrate)
            {
                vib = DroidAudioManager.Instance.Vibrator;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    vib.Vibrate(VibrationEffect.CreateOneShot(500, VibrationEffect.DefaultAmplitude));
                    return;
                }
                vib.Vibrate(500);
            }
        }

        /// <summary>
        /// Method to return result on validate button.
        /// </summary>
        /// <param name="readerId"></param>
        /// <returns></returns>
        private async Task<OnValidateResponse> HomeFragment_OnVailidate(int readerId)
        {
            // The response is always success with the message Done. The method has no await, and
            // RunOnUiThread only posts its work when called off the UI thread, so the response can
            // return before the tile changes.
            OnValidateResponse onValidateResponse = new OnValidateResponse() { IsSuccess = true, Message = "Done" };

            // Matched against the readerId argument; a null match fails
            // inside the UI-thread action, outside this try.
            BleReaderDetails currentReader = ReaderWhiteList.Find(x => x.ReaderId == readerId);
            MediaPlayer lMediaPlayer = DroidAudioManager.Instance.GetMediaPlayer(alraVo.Common.ActionType.Success);
            Vibrator lVibrator = null;

            try
            {
                ((MainActivity)homeFragment.Activity).RunOnUiThread(() =>
                {
                    // Does what the direct branch of the tap handler does: set SureShot, dim the
                    // lock, redraw the tile, and read preferences 1 and 3 for sound and vibration.
                    currentReader.ReaderZone = ReaderZone.SureShot;
                    HomeFragment.imglock.Alpha = 0.5f;
                    HomeFragment.UpdateTileState(currentReader, HomeFragment.readerTile, HomeFragment.imglock, HomeFragment.gridCenterFailed);

                    var appprefs = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                    bool isSound = false, isVibrate = false;
                    if (appprefs.Count > 0)
                    {
                        isSound = Convert.ToBoolean(appprefs.Where(x => x.Id == 1).FirstOrDefault().Value);
                        isVibrate = Convert.ToBoolean(appprefs.Where(x => x.Id == 3).FirstOrDefault().Value);
                    }
                    SoundandVibrate(lMediaPlayer, lVibrator, isSound, isVibrate);

                });
                return onValidateResponse;
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                Android.Util.Log.Debug("MockHomeFragmentHelper", "---HomeFragment_OnVailidate---" + ex.Message);
                return onValidateResponse;
            }
            finally
            {
                // Restarts the timer with a four-second delay on every exit path, after success or
                // after a logged error.
                TileChangeTimer.Change(4000, 4000);
            }
        }

        /// <summary>
        /// Method to open demo building page.
        /// </summary>
        /// <param name="token"></param>
        public void OpenMyGaldarix(string token)
        {
            ((MainActivity)homeFragment.Activity).RunOnUiThread(() =>
              {
                  try
                  {
                      // A null or empty token shows an error alert. Otherwise DemoBuildingFragment
                      // replaces the container and is added to the back stack as Webview, so Back
                      // pops it. CommitAllowingStateLoss lets the commit go through even after the
                      // activity state has been saved.
                      if (!string.IsNullOrEmpty(token))
                      {
                          DemoBuildingFragment demoBuildingFragment = new DemoBuildingFragment();
                          homeFragment.ParentFragmentManager.BeginTransaction().Replace(Resource.Id.container, demoBuildingFragment).AddToBackStack("Webview").CommitAllowingStateLoss();
                      }
                      else
                      {
                          DroidUtilities.ShowAlertBox(homeFragment.Activity, "Error", EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "My Galdarix token not found."));
                      }
                  }
                  catch (Exception ex)
                  {
                      DroidUtilities.LogAnalytics("OpenMyGaldarix", ex.Message, LogType.Exception);
                  }
              });
        }

        /// <summary>
        /// Stops, disposes and clears the timer. The null check makes repeated calls do nothing,
        /// and UpdateUiAsPerBtState creates a new timer.
        /// </summary>
        public void StopDemoTimer()
        {
            try
            {
                if (TileChangeTimer != null)
                {
                    TileChangeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    TileChangeTimer.Dispose();
                    TileChangeTimer = null;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StopDemoTimer", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Has no effect in this helper.
        /// </summary>
        public void ShowLocationPopup(Android.App.AlertDialog alertDialog, HomeFragment homeFragment)
        {

        }
    }
}
