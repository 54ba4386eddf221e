/*
 * Builds an advanced-settings screen where the user chooses between a low-power switch and a
 * background hands-free switch, picks work days and an in/out time window, and saves these as user
 * preferences. OnCreateView loads the preference list and a mode bit mask from the
 * "MkMobileStorage" group. InitilizeView then binds the views, applies fonts, fills defaults from
 * the stored entries and wires the handlers. The switch handlers keep the two switches and the
 * work-day panel consistent, and each change ends in ShowHideErrorMessage, which enables Save only
 * when the day and time choices pass its rules. Saving writes the list to local storage,
 * reschedules the daily alarm, stops or starts the BLE service and posts the list to the server.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using Com.Tomergoldst.Tooltips;
using Telmelor.BalloonLib;
using PerpetualEngine.Storage;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;

#endregion

namespace quabeRa.Fragments
{
    /// <summary>
    ///     Advance Settings Fragment
    /// </summary>
    public class AdvanceSettingsFragment : AndroidX.Fragment.App.Fragment, CompoundButton.IOnCheckedChangeListener, View.IOnTouchListener
    {
        #region Local Variables

        /// <summary>
        /// Fragment tags passed to TimePickerFragment.Show. The in and out click handlers differ
        /// only by this tag, so any code that reads the tag can tell the two pickers apart.
        /// </summary>
        public static string _timePickerIN = "Time Picker In";
        public static string _timePickerOut = "Time Picker Out";

        /// <summary>
        /// Views are held in static fields so the static methods ShowHideErrorMessage, EnableButton
        /// and DisableButton can reach them. Each OnCreateView overwrites them with the views of
        /// the newest layout.
        /// </summary>
        private static TextView _txtAppactivation;
        private static TextView _txtSavebattery;
        private static TextView _txtWorkDays;
        private static TextView _txtMon;
        private static TextView _txtTue;
        private static TextView _txtWed;
        private static TextView _txtThu;
        private static TextView _txtFri;
        private static TextView _txtSat;
        private static TextView _txtSun;
        private static TextView _txtWorkHours;
        private static TextView _txtInTime;
        public static TextView _txtInTimeValue;
        public static TextView _txtInTimePeriod;
        public static TextView _txtOutTimeValue;
        public static TextView _txtOutTimePeriod;
        private static TextView _txtOutTime;
        private static CheckBox _chkMon;
        private static CheckBox _chkTue;
        private static CheckBox _chkWed;
        private static CheckBox _chkThu;
        private static CheckBox _chkFri;
        private ImageView _information;
        private RelativeLayout informationLayout, imageinfoLayout;
        private static CheckBox _chkSat;
        private static CheckBox _chkSun;
        private static Button _btnSave;
        private static RelativeLayout _lLayoutInTime;
        LinearLayout linearLayoutClick;
        private static RelativeLayout _lLayoutOutTime;
        private static TextView _txtError;
        private static TextView _txtError1;
        /// <summary>
        /// Preference entries keyed by Id. They are loaded in OnCreateView, amended by
        /// SetDefaultValues and SaveAdvanceSettings, and written back to storage as a whole list on
        /// save.
        /// </summary>
        private static List<AppPreferences> _appPreferences;

        /// <summary>
        /// Minutes since midnight for the in and out times. For example, 480 is 8:00 AM, and 1020
        /// is 17:00, shown as 05:00 PM. SetDefaultValues overwrites both from the stored entries.
        /// Equal values make ShowHideErrorMessage block saving while either switch is on.
        /// </summary>
        public static int InTimeValueInMinutes = 480;
        public static int OutTimeValueInMinutes = 1020;

        private static AndroidX.AppCompat.Widget.SwitchCompat enabledHandsFreeAccess;

        /// <summary>
        /// Set by every change handler and by SetModeOfOperation, and cleared only when Save is
        /// tapped. Loading the screen therefore leaves it true.
        /// </summary>
        public static bool IsDirty { get; set; }
        /// <summary>
        /// Set by OnTouch and consumed by OnCheckedChanged, so only a change that follows a touch
        /// on the hands-free switch runs SwitchApp.
        /// </summary>
        public static bool isTouched = false;
        private bool isAppBackground = false;
        /// <summary>
        /// True when the user's tap turned the hands-free switch off. SwitchApp uses it to choose
        /// between the confirm popup and starting the service.
        /// </summary>
        private bool isStopInBackground = false;
        private static AndroidX.AppCompat.Widget.SwitchCompat lowPowerModeSwitch;
        private LinearLayout lnWorkDaysWrapper;
        /// <summary>
        /// Marks low-power mode as already on, so LowPowerModeSwitch_CheckedChange shows its
        /// warning only when the switch first turns on. SetModeOfOperation sets it before checking
        /// the switch, which skips the warning on load.
        /// </summary>
        private bool IslowPowerMode = false;
        private TextView _txtEnableDisableHandsFree;
        private TextView _textLowPowerModeMessage;

        private ToolTipsManager _toolTipsManager;
        private TextView _textHandsFreeMessage;
        private LinearLayout llLowPowerMode;
        /// <summary>
        /// Bit mask read from storage. Bit 1 is treated as hands-free, bit 2 as GPS and bit 4 as
        /// BLE, and 0 matches none of them.
        /// </summary>
        static int modeOfOperation;

        /// <summary>
        /// IsSwitchAppBackground, to go back if user not confirms 
        /// </summary>
        private bool IsSwitchAppBackground = false;

        #endregion Elements

        #region Event Handlers

        /// <summary>
        ///     Called to instantiate fragment's layout.
        /// </summary>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        /// <returns>View</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.advance_settings, container, false);
            // Configures MainActivity's shared toolbar, background and footer for this screen
            // before the preferences are read.
            MainActivity.SetIconToolbar((int) FragmentsIcon.Settings);
            ((MainActivity)Activity)._textview.Text = "Advanced Settings";
            MainActivity.SetLightBg(true);
            MainActivity.Footervisibility(false);
            MainActivity.Toolbarcolor(false);
            SimpleStorage.SetContext(Application.Context);
            // Missing entries default to an empty list and mode 0. On a first run,
            // SetDefaultValues fills the blank list with default times and days.
            _appPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
            modeOfOperation = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("ModeOfOperation", 0);
            // Must run after the two reads above, because SetDefaultValues and SetModeOfOperation
            // inside it use _appPreferences and modeOfOperation.
            InitilizeView(view);
            return view;
        }

        /// <summary>
        /// Initilizes view
        /// </summary>
        /// <param name="view"></param>

        private void InitilizeView(View view)
        {
            _txtEnableDisableHandsFree = view.FindViewById<TextView>(Resource.Id.txtEnableDisableHandsFree);
            _textLowPowerModeMessage = view.FindViewById<TextView>(Resource.Id.textLowPowerModeMessage);
            _textHandsFreeMessage = view.FindViewById<TextView>(Resource.Id.textHandsFreeMessage);
            _txtAppactivation = view.FindViewById<TextView>(Resource.Id.txtAppactivation);
            _information = view.FindViewById<ImageView>(Resource.Id.information);
            informationLayout = view.FindViewById<RelativeLayout>(Resource.Id.underInformation_layout);
            // The info icon opens a tooltip that explains what the work days and times do.
            _information.Click += _information_Click;
            _txtWorkDays = view.FindViewById<TextView>(Resource.Id.txtWorkDays);
            _txtMon = view.FindViewById<TextView>(Resource.Id.txtMon);
            _txtTue = view.FindViewById<TextView>(Resource.Id.txtTue);
            _txtWed = view.FindViewById<TextView>(Resource.Id.txtWed);
            _txtThu = view.FindViewById<TextView>(Resource.Id.txtThu);
            _txtFri = view.FindViewById<TextView>(Resource.Id.txtFri);
            _txtSat = view.FindViewById<TextView>(Resource.Id.txtSat);
            _txtSun = view.FindViewById<TextView>(Resource.Id.txtSun);
            _txtWorkHours = view.FindViewById<TextView>(Resource.Id.txtWorkHours);
            _txtInTime = view.FindViewById<TextView>(Resource.Id.txtInTime);
            _txtOutTime = view.FindViewById<TextView>(Resource.Id.txtOutTime);
            _txtInTimeValue = view.FindViewById<TextView>(Resource.Id.txtInTimeValue);
            _txtInTimePeriod = view.FindViewById<TextView>(Resource.Id.txtInTimePeriod);
            _txtOutTimeValue = view.FindViewById<TextView>(Resource.Id.txtOutTimeValue);
            _txtOutTimePeriod = view.FindViewById<TextView>(Resource.Id.txtOutTimePeriod);
            _chkMon = view.FindViewById<CheckBox>(Resource.Id.chkMon);
            _chkTue = view.FindViewById<CheckBox>(Resource.Id.chkTue);
            _chkWed = view.FindViewById<CheckBox>(Resource.Id.chkWed);
            _chkThu = view.FindViewById<CheckBox>(Resource.Id.chkThu);
            _chkFri = view.FindViewById<CheckBox>(Resource.Id.chkFri);
            _chkSat = view.FindViewById<CheckBox>(Resource.Id.chkSat);
            _chkSun = view.FindViewById<CheckBox>(Resource.Id.chkSun);
            _btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            // Only the background is changed here. The button's enabled state is decided by
            // ShowHideErrorMessage, which every switch and day handler calls.
            _btnSave.SetBackgroundResource(Resource.Drawable.disablebtn_bg);
            llLowPowerMode = view.FindViewById<LinearLayout>(Resource.Id.llLowPowerMode);
            enabledHandsFreeAccess = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.EnableEnabledHandsFreeAccessSwitch);
            // The touch listener marks user taps so OnCheckedChanged can ignore changes made in
            // code. SwitchAppBackground_CheckedChange updates the work-day panel and the low-power
            // switch.
            enabledHandsFreeAccess.SetOnCheckedChangeListener(this);
            enabledHandsFreeAccess.SetOnTouchListener(this);
            enabledHandsFreeAccess.CheckedChange += SwitchAppBackground_CheckedChange;
            _lLayoutInTime = view.FindViewById<RelativeLayout>(Resource.Id.lLayoutInTime);
            linearLayoutClick = view.FindViewById<LinearLayout>(Resource.Id.linearlayoutclick);
            _lLayoutOutTime = view.FindViewById<RelativeLayout>(Resource.Id.lLayoutOutTime);
            _txtError = view.FindViewById<TextView>(Resource.Id.txtError);
            _txtError1 = view.FindViewById<TextView>(Resource.Id.txtError1);
            _txtError = view.FindViewById<TextView>(Resource.Id.txtError);
            lowPowerModeSwitch = view.FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.EnableLowPowerModeSwitch);
            // Switch handlers are attached before SetDefaultValues, so the values
            // SetModeOfOperation sets in code also run them. The day check boxes get their
            // handlers only in CheckBoxClicks, after the defaults are filled.
            lowPowerModeSwitch.CheckedChange += LowPowerModeSwitch_CheckedChange;
            lnWorkDaysWrapper = view.FindViewById<LinearLayout>(Resource.Id.lnWorkDaysWrapper);
            // Both time boxes share one size, taken as fractions of the screen. On a 1080 x 1920
            // screen, the width is (int)(0.4333 * 1080) = 467 px and the height is (int)(0.06153 *
            // 1920) = 118 px.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams((int)(0.4333 * Resources.DisplayMetrics.WidthPixels), (int)(0.06153 * Resources.DisplayMetrics.HeightPixels));
            _lLayoutOutTime.LayoutParameters = layoutParams;
            _lLayoutInTime.LayoutParameters = layoutParams;
            this.SetViewTypeFace();
            // Defaults are set before the click and check box handlers are attached. Checking the
            // stored work days here therefore does not mark the screen dirty or touch the error
            // labels.
            this.SetDefaultValues();
            this.ShowTimePickerDialog();
            this.CheckBoxClicks();
        }
        private void _information_Click(object sender, EventArgs e)
        {
            try
            {
                Rect offsetViewBounds = locateView(_information);
                var height = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
                var width = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
                // The tooltip arrow sits at the icon's horizontal center, given as a fraction of
                // the screen width. With a center at 540 px on a 1080 px screen, arrowposition is
                // 0.5.
                float arrowposition = (float)offsetViewBounds.Left / (float)Resources.DisplayMetrics.WidthPixels;
                Balloon.Builder builder = new Balloon.Builder(Activity)
                  .SetArrowOrientation(ArrowOrientation.Top)
                   .SetArrowVisible(true)
                   .SetDismissWhenClicked(true)
                    .SetDismissWhenTouchOutside(true)
                    .SetCornerRadius(4f)
                  .SetText($"If you set work days and times, the app will not look for readers to interact with outside of the times you specify (which may help conserve battery life).")
                  .SetTextColor((int)Color.ParseColor("#000000"))
                  .SetIconDrawable(ContextCompat.GetDrawable(Context, Resource.Drawable.ic_reset))
                  .SetBackgroundColor((int)Color.ParseColor("#FFFFFF"))
                  .SetBalloonAnimation(BalloonAnimation.Fade)
                  .SetLifecycleOwner(ViewLifecycleOwner)
                  .SetPaddingTop(10)
                  .SetPaddingBottom(10)
                  .SetTextSize(12f)
                  .SetArrowPosition(arrowposition)
                  .SetTextTypeface(Typeface.Default)
                  .SetPaddingLeft(-15);
                
                // The balloon is built from the builder and shown under the info icon with its
                // text left aligned. It closes on a tap or an outside touch. Any failure is
                // logged, and no tooltip appears.
                balloon = new Balloon(Context, builder);
                builder.SetLayout(ViewGroup.LayoutParams.WrapContent);
                balloon.ContentView.FindViewById<TextView>(Resource.Id.tvBalloonText).Gravity = GravityFlags.Left;
                balloon.ShowAlignBottom(_information);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AdvanceSettingsFragment: _information_Click", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Returns a screen rectangle whose Left is the view's horizontal center, not its edge. A
        /// 40 px view at x = 100 gives Left 120 and Right 160. Bottom adds the height and both
        /// vertical paddings to the top. The tooltip uses only Left.
        /// </summary>
        public static Rect locateView(View v)
        {
            int[] loc_int = new int[2];
            v.GetLocationOnScreen(loc_int);
            Rect loc = new Rect();
            loc.Left = loc_int[0] + v.Width / 2;
            loc.Top = loc_int[1] ;
            loc.Right = loc.Left + v.Width;
            loc.Bottom = loc.Top + v.Height + v.PaddingTop + v.PaddingBottom ;
            return loc;
        }
        /// <summary>
        /// Switch app background event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchAppBackground_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            IsDirty = true;
            bool IsHandsFreeMode = (modeOfOperation & 1) == 1;
            // Outside hands-free mode, the switch is disabled on any change, so code can still
            // turn it off but a tap can no longer change it.
            if (!IsHandsFreeMode)
            {
                enabledHandsFreeAccess.Enabled = false;
            }
            // Turning hands-free on shows the work-day panel and turns low power off. The
            // low-power handler does the reverse, so turning one switch on turns the other off.
            if (enabledHandsFreeAccess.Checked)
            {
                lnWorkDaysWrapper.Visibility = ViewStates.Visible;
                lowPowerModeSwitch.Checked = false;
                // Records that hands-free is on. It is cleared again when the switch turns off.
                if (!IsSwitchAppBackground)
                {
                    IsSwitchAppBackground = true;
                }
            }
            else
            {
                IsSwitchAppBackground = false;
                // Outside hands-free mode, turning this switch off turns low power on. The
                // low-power handler then shows the work-day panel again, so the panel ends
                // visible.
                if (!IsHandsFreeMode)
                {
                    lnWorkDaysWrapper.Visibility = ViewStates.Gone;
                    lowPowerModeSwitch.Checked = true;
                }
                else
                {
                    // In hands-free mode with both switches now off, the panel and the time error
                    // are hidden. The user is warned that hands-free will work only in the
                    // foreground.
                    if (!lowPowerModeSwitch.Checked)
                    {
                        lnWorkDaysWrapper.Visibility = ViewStates.Gone;
                        _txtError.Visibility = ViewStates.Gone;
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), "If you choose to disable this option, hands-free will work only when the Presence app is in foreground.");
                    }
                }
            }
            // Empty messages make ShowHideErrorMessage keep the labels' current text and only
            // recompute their visibility and the save button.
            ShowHideErrorMessage(string.Empty, string.Empty);
        }
        /// <summary>
        /// Sets both switches from the mode bits and the two stored flags, and is called from
        /// SetDefaultValues. The bits are tested in the order hands-free, GPS, BLE, so only the
        /// first match applies. Mode 0 matches none of them and leaves the switches as laid out,
        /// only disabling hands-free.
        /// </summary>
        public void SetModeOfOperation()
        {
            IsDirty = true;
            bool IsHandsFreeMode = (modeOfOperation & 1) == 1;
            bool IsGPS = ((modeOfOperation & 2) == 2);
            bool IsBLE = ((modeOfOperation & 4) == 4);
            if (!IsHandsFreeMode)
            {
                enabledHandsFreeAccess.Enabled = false;
            }
            else
            {
                enabledHandsFreeAccess.Enabled = true;
            }
                
            // A missing entry, or a Value of 0, counts as off for both flags. These are the two
            // values SaveAdvanceSettings writes, so they round-trip: low power saves as (1, 0),
            // hands-free only as (0, 0) and neither as (0, 1).
            var MWAS = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.MultipleWindowHandsfreeSetting);
            var ActivateWT = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.ActivateWhenUsingThisProductSetting);
            Boolean MWASEnabled = (MWAS == null || MWAS.Value == 0) ? false : true;
            Boolean ActivateWTEnabled = (ActivateWT == null || ActivateWT.Value == 0) ? false : true;
            if (IsHandsFreeMode)//Hands Free opeating mode
            {
                llLowPowerMode.Visibility = ViewStates.Visible;
                lowPowerModeSwitch.Checked = false;
                enabledHandsFreeAccess.Checked = false;
                lnWorkDaysWrapper.Visibility = ViewStates.Gone;

                // The flag is assigned before the switch, so LowPowerModeSwitch_CheckedChange sees
                // IslowPowerMode already set and skips its warning. With both flags at 0,
                // hands-free is turned on instead. With ActivateWT at 1, both switches stay off.
                if (MWASEnabled)
                {
                    lowPowerModeSwitch.Checked = IslowPowerMode = true;
                }  
                else if (!ActivateWTEnabled)
                {
                    enabledHandsFreeAccess.Checked = IsSwitchAppBackground = true;
                    lnWorkDaysWrapper.Visibility = ViewStates.Visible;
                }
            }
            else if (IsGPS)
            {
                llLowPowerMode.Visibility = ViewStates.Visible;
                lowPowerModeSwitch.Checked = false;
                enabledHandsFreeAccess.Checked = false;
                lnWorkDaysWrapper.Visibility = ViewStates.Gone;

                // In GPS mode, low power is on when neither flag has been stored, and otherwise
                // follows the stored low-power flag. The hands-free switch stays off.
                lowPowerModeSwitch.Checked = IslowPowerMode = (MWAS == null && ActivateWT == null)? true : MWASEnabled;
            }
            else if (IsBLE)
            {
                // In BLE mode, the low-power row is hidden and the hands-free switch is turned off
                // and disabled.
                llLowPowerMode.Visibility = ViewStates.Gone;
                lowPowerModeSwitch.Checked = false;
                enabledHandsFreeAccess.Checked = IsSwitchAppBackground = false;
                enabledHandsFreeAccess.Enabled = false;
                lnWorkDaysWrapper.Visibility = ViewStates.Gone;
            }
        }
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // Acts only when OnTouch set isTouched, and clears it at once. Changes made in code
            // are ignored, and each tap is handled once.
            if (isTouched)
            {
                IsDirty = true;
                isTouched = false;
                isStopInBackground = !enabledHandsFreeAccess.Checked;
                SwitchApp();
            }
        }
        private void LowPowerModeSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            IsDirty = true;
            bool IsHandsFreeMode = (modeOfOperation & 1) == 1;
            // Turning low power on shows the work-day panel. On the first turn-on, it also turns
            // hands-free off and warns that hands-free will not work.
            if (lowPowerModeSwitch.Checked)
            {
                lnWorkDaysWrapper.Visibility = ViewStates.Visible;
                if (!IslowPowerMode)
                {
                    enabledHandsFreeAccess.Checked = false;
                    IslowPowerMode = true;
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), "Hands-free will not function in low power mode. \nYou will need to press the home/power button to unlock the door.");
                }

            }
            else
            {
                // Turning low power off clears the flag so the next turn-on warns again. In
                // hands-free mode, hands-free is turned on if it is off, so one of the two stays
                // active. Outside that mode, both end off and the panel is hidden.
                IslowPowerMode = false;
                if (!IsHandsFreeMode)
                {
                    lnWorkDaysWrapper.Visibility = ViewStates.Gone;
                    enabledHandsFreeAccess.Checked = false;
                }
                else
                {
                    if (!enabledHandsFreeAccess.Checked)
                    {

                        lnWorkDaysWrapper.Visibility = ViewStates.Visible;
                        enabledHandsFreeAccess.Checked = true;
                    }
                }
            }
            ShowHideErrorMessage(string.Empty, string.Empty);
        }
        public bool OnTouch(View v, MotionEvent e)
        {
            // Returning false leaves the touch unconsumed, so the switch still toggles and its
            // check change follows this flag.
            isTouched = true;
            return false;
        }

        /// <summary>
        /// Handles The time picker
        /// </summary>

        private void ShowTimePickerDialog()
        {
            // Each time box opens a TimePickerFragment tagged with the time it is for. The minute
            // fields and labels are not changed in this method.
            _lLayoutInTime.Click += ((sender, e) =>
            {
                IsDirty = true;
                TimePickerFragment newFragment = new TimePickerFragment();
                newFragment.Show(ParentFragmentManager, _timePickerIN);
            });

            _lLayoutOutTime.Click += ((sender, e) =>
            {
                IsDirty = true;
                TimePickerFragment newFragment = new TimePickerFragment();
                newFragment.Show(ParentFragmentManager, _timePickerOut);
            });

            // Save clears IsDirty, then starts the save without awaiting it, so the handler
            // returns while the save runs. The stored times come from InTimeValueInMinutes and
            // OutTimeValueInMinutes, not from the label text passed in.
            _btnSave.Click += ((sender, e) =>
            {
                IsDirty = false;
                var intimevalue = _txtInTimeValue.Text;
                var outtimevalue = _txtOutTimeValue.Text;
                SaveAdvanceSettings(intimevalue, outtimevalue);
                
            });
        }

        private void CheckBoxClicks()
        {
            // Each day box swaps its drawable and recomputes the error state. Checking passes
            // empty messages. Unchecking passes the Errormesage string, so that text is shown if
            // no day is left checked while a switch is on.
            _chkMon.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkMon.Checked)
                {
                    _chkMon.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkMon.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkTue.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkTue.Checked)
                {
                    _chkTue.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkTue.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkWed.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkWed.Checked)
                {
                    _chkWed.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkWed.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkThu.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkThu.Checked)
                {
                    _chkThu.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkThu.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkFri.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkFri.Checked)
                {
                    _chkFri.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkFri.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkSat.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkSat.Checked)
                {
                    _chkSat.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkSat.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });

            _chkSun.CheckedChange += ((sender, e) =>
            {
                IsDirty = true;
                if (_chkSun.Checked)
                {
                    _chkSun.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                    ShowHideErrorMessage(string.Empty, string.Empty);

                }
                else
                {
                    _chkSun.SetButtonDrawable(Resource.Drawable.ic_checkbox_unchecked);
                    ShowHideErrorMessage(string.Empty, GetString(Resource.String.Errormesage));
                }
            });
        }

        /// <summary>
        ///     Sets the view type face.
        /// </summary>
        private void SetViewTypeFace()
        {
            // Heavy is used for headings and the save button, Roman for the day names, and Medium
            // for time values, messages and errors. The toolbar title shared with MainActivity is
            // included.
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtEnableDisableHandsFree);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _textLowPowerModeMessage);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _textHandsFreeMessage);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtAppactivation);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtSavebattery);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtWorkDays);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtMon);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtThu);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtTue);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtWed);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtFri);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtSat);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, _txtSun);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtWorkHours);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtInTimeValue);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtOutTimeValue);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtInTimePeriod);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtOutTimePeriod);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtInTime);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtOutTime);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _btnSave);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtError);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtError1);
        }

        /// <summary>
        /// Save Advance Settings
        /// </summary>
        /// <param name="inTime"></param>
        /// <param name="outTime"></param>
        private async Task SaveAdvanceSettings(string inTime, string outTime)
        {
            try
            {
                // Without a network connection, an alert is shown and nothing is saved. The return
                // inside the lambda only ends the UI-thread action, and the following return ends
                // the method.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.Unavailable_Network));
                        return;
                    });
                    return;
                }
                // The loading dialog appears only after the connection check, with a 10 second
                // span. Each later path hides it again.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), "Please Wait...");
                // An unreachable site gets the same alert as no network.
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.Unavailable_Network));
                        return;
                    });
                    return;
                }
                // The save runs on a task started by Task.Factory.StartNew. Alerts from it are
                // posted to the UI with RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // ActiveState is false only when both switches are off. In that case, the
                        // in, out and work-day entries keep their previous values.
                        bool ActiveState = true;
                        if (!lowPowerModeSwitch.Checked && !enabledHandsFreeAccess.Checked)
                        {
                            ActiveState = false;
                        }
                        int oldActivestateAppPerfValue = 0;
                        if (ActiveState)
                        {
                            // Each entry is found by Id and updated in place, or appended when
                            // missing. A list with one entry per Id keeps that shape.
                            var inTimeAppPreference = _appPreferences.Find(x => x.Id == (int)AppPreferencesEnum.IntimeSetting);
                            if (inTimeAppPreference == null)
                            {
                                _appPreferences.Add(new AppPreferences() { Id = (int)AppPreferencesEnum.IntimeSetting, Value = InTimeValueInMinutes });
                            }
                            else
                            {
                                inTimeAppPreference.Value = InTimeValueInMinutes;
                            }
                            var outTimeAppPreference = _appPreferences.Find(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting);
                            if (outTimeAppPreference == null)
                            {
                                _appPreferences.Add(new AppPreferences() { Id = (int)AppPreferencesEnum.OutTimeSetting, Value = OutTimeValueInMinutes });
                            }
                            else
                            {
                                outTimeAppPreference.Value = OutTimeValueInMinutes;
                            }
                            var workDays = _appPreferences.Find(x => x.Id == (int)AppPreferencesEnum.WorkDaysSetting);
                            if (workDays == null)
                            {
                                // Work days are stored as the int value of the flags built by
                                // GetAllWorkDays.
                                _appPreferences.Add(new AppPreferences() { Id = (int)AppPreferencesEnum.WorkDaysSetting, Value = (int)GetAllWorkDays() });
                            }
                            else
                            {
                                workDays.Value = (int)GetAllWorkDays();
                            }
                        }
                        // Even at 24/7 times and work days we still want to store the values
                        var MultipleWindowHandsfreeSetting = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.MultipleWindowHandsfreeSetting);
                        // The low-power flag is stored as 1 or 0 whatever ActiveState is.
                        if (MultipleWindowHandsfreeSetting == null)
                        {
                            _appPreferences.Add(new AppPreferences() { Id = (int)AppPreferencesEnum.MultipleWindowHandsfreeSetting, Value = (lowPowerModeSwitch.Checked ? 1 : 0) });
                        }
                        else
                        {
                            MultipleWindowHandsfreeSetting.Value = (lowPowerModeSwitch.Checked ? 1 : 0);
                        }
                        // 0 when either switch is on, and 1 only when both are off. Together with
                        // the low-power flag above, this is what SetModeOfOperation reads back on
                        // the next load.
                        var CurrentActiveState = lowPowerModeSwitch.Checked ? 0 : (enabledHandsFreeAccess.Checked ? 0 : 1);
                        var ActivateWhenUsingThisProductSetting = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.ActivateWhenUsingThisProductSetting);
                        if (ActivateWhenUsingThisProductSetting == null)
                        {
                            _appPreferences.Add(new AppPreferences() { Id = (int)AppPreferencesEnum.ActivateWhenUsingThisProductSetting, Value = CurrentActiveState });
                        }
                        else
                        {
                            // oldActivestateAppPerfValue stays 0 when the entry is new, so a first
                            // save with both switches off (value 1) counts as a change.
                            oldActivestateAppPerfValue = ActivateWhenUsingThisProductSetting.Value;
                            ActivateWhenUsingThisProductSetting.Value = CurrentActiveState;
                        }
                        // Preferences are written locally before the server call, so the local
                        // copy is updated even if the request later fails.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("UserPreferences", _appPreferences);
                        DroidUtilities.CancelDailySchedule(Application.Context);
                        // When the active state changed, a running BLE service is stopped here and
                        // then started again below, since every branch starts it when it is not
                        // running.
                        if (oldActivestateAppPerfValue != CurrentActiveState)
                        {
                            if (DroidUtilities.IsBleServiceRunning(Application.Context))
                            {
                                DroidUtilities.LogAnalytics("SaveAdvanceSetting", "SaveAdvanceSetting Stopping BleService", LogType.Info);
                                DroidUtilities.StopBleService();
                            }
                        }
                        // Both switches lead to the same steps. The idle daily alarm cancelled
                        // above is scheduled again, and the service is started if needed. With
                        // both switches off, only the service is started and no alarm is
                        // scheduled.
                        if (lowPowerModeSwitch.Checked)
                        {
                            DroidUtilities.ScheduleDailyAlarmManager_Idle(Application.Context, string.Empty);
                            if (!DroidUtilities.IsBleServiceRunning(Application.Context))
                            {
                                DroidUtilities.StartBLEService();
                            }
                        }
                        else if (enabledHandsFreeAccess.Checked)
                        {
                            DroidUtilities.ScheduleDailyAlarmManager_Idle(Application.Context, string.Empty);
                            if (!DroidUtilities.IsBleServiceRunning(Application.Context))
                            {
                                DroidUtilities.StartBLEService();
                            }
                        }
                        else
                        {
                            // When not looking for outside activity, we still need it when inside!
                            if (!DroidUtilities.IsBleServiceRunning(Application.Context))
                            {
                                DroidUtilities.StartBLEService();
                            }
                        }

                        // Stored entries are copied field by field into the request type.
                        var appPreferences = new List<UserPreferences>();
                        foreach (var appPreference in _appPreferences)
                        {
                            appPreferences.Add(new UserPreferences() { ID = appPreference.Id, Name = appPreference.Name, Value = appPreference.Value });
                        }

                        ServiceResponse<string> response = ServiceHelper.SaveUserPreferences(Application.Context, new SetPreferencesRequest
                        {
                            UserPreferences = appPreferences
                        });
                        DroidUtilities.HideCurrentDialog(Activity);
                        // A null response ends the save silently, with the dialog already hidden.
                        // A response that is neither suspended nor successful also shows nothing.
                        if (response is null) return;
                        if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                            });
                        }
                        else if (response.IsSuccess)
                        {
                            Android.Util.Log.Debug("DebugUser", "SaveAdvanceSettings---" + response.IsSuccess);
                            AndroidX.Fragment.App.Fragment fragment = null;
                            fragment = new SettingsFragment();
                            // On success, this screen is replaced by SettingsFragment and added to
                            // the back stack. CommitAllowingStateLoss lets the commit go through
                            // even after the activity state has been saved.
                            ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, fragment).AddToBackStack("App Settings").CommitAllowingStateLoss();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures inside the task hide the dialog and are written only to the
                        // debug log, with no alert for the user.
                        DroidUtilities.HideCurrentDialog(Activity);
                        Android.Util.Log.Debug("AdvancedSettingsFragment", "--SaveAdvancedSettings exception--" + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures before the task, such as in the network checks, are handled the same
                // way.
                DroidUtilities.HideCurrentDialog(Activity);
                Android.Util.Log.Debug("AdvancedSettingsFragment", "--SaveAdvancedSettings exception--" + ex.Message);
            }

        }

        /// <summary>
        ///     Gets all workdays.
        /// </summary>
        /// <returns>WorkingDay</returns>
        public WorkingDay WorkDays;
        /// <summary>
        /// Builds the flags from the day boxes. Mon is assigned and each later checked day is OR-ed
        /// in, so Mon and Wed checked gives Mon | Wed, and no day checked gives 0. The result is
        /// also left in the public WorkDays field.
        /// </summary>
        private WorkingDay GetAllWorkDays()
        {
            WorkDays = 0;
            if (_chkMon.Checked)
            {
                WorkDays = WorkingDay.Mon;
            }
            if (_chkTue.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Tue;
            }
            if (_chkWed.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Wed;
            }
            if (_chkThu.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Thu;
            }
            if (_chkFri.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Fri;
            }
            if (_chkSat.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Sat;
            }
            if (_chkSun.Checked)
            {
                WorkDays = WorkDays | WorkingDay.Sun;
            }
            return WorkDays;
        }

        /// <summary>
        /// Sets Default Values
        /// </summary>
        private void SetDefaultValues()
        {
            // The lookups run before SetModeOfOperation. A missing entry is added to the in-memory
            // list with a default, and is stored only when the user saves.
            AppPreferences inTime = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.IntimeSetting);
            AppPreferences outTime = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.OutTimeSetting);
            AppPreferences workdays = _appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferencesEnum.WorkDaysSetting);
            SetModeOfOperation();

            if (inTime == null)
            {
                inTime = new AppPreferences();
                inTime.Id = (int)AppPreferencesEnum.IntimeSetting;
                // When no in-time is stored, the label shows 8:00 AM, and InTimeValueInMinutes and
                // the added entry are set to match it.
                inTime.Value = InTimeValueInMinutes = 480;
                _txtInTimeValue.Text = "8:00";
                _txtInTimePeriod.Text = "AM";
                _appPreferences.Add(inTime);
            }
            else
            {
                // A stored value sets both the minute field and the label, so the label and the
                // value saved later start out matching.
                TimeSpan sp = TimeSpan.FromMinutes(inTime.Value);
                InTimeValueInMinutes = inTime.Value;
                InitilizeTimeValues(sp, _txtInTimeValue, _txtInTimePeriod);
            }
            if (outTime == null)
            {
                outTime = new AppPreferences();
                outTime.Id = (int)AppPreferencesEnum.OutTimeSetting;
                // 1020 minutes is 17:00, shown as 05:00 PM.
                outTime.Value = OutTimeValueInMinutes = 1020;
                _txtOutTimeValue.Text = "05:00";
                _txtOutTimePeriod.Text = "PM";
                _appPreferences.Add(outTime);
            }
            else
            {
                TimeSpan sp = TimeSpan.FromMinutes(outTime.Value);
                OutTimeValueInMinutes = outTime.Value;
                InitilizeTimeValues(sp, _txtOutTimeValue, _txtOutTimePeriod);
            }
            if (workdays == null)
            {
                workdays = new AppPreferences();
                workdays.Id = (int)AppPreferencesEnum.WorkDaysSetting;
                // A missing work-days entry defaults to Monday through Friday.
                workdays.Value = (int)(WorkingDay.Mon | WorkingDay.Tue | WorkingDay.Wed | WorkingDay.Thu | WorkingDay.Fri);
                _appPreferences.Add(workdays);
            }
            {
                // Runs for stored and default entries alike. Only boxes whose bit is set are
                // checked; the others keep their state from the layout.
                int workDays = workdays.Value;
                if ((workDays & (int)WorkingDay.Mon) == (int)WorkingDay.Mon)
                {

                    _chkMon.Checked = true;
                    _chkMon.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Tue) == (int)WorkingDay.Tue)
                {

                    _chkTue.Checked = true;
                    _chkTue.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Wed) == (int)WorkingDay.Wed)
                {

                    _chkWed.Checked = true;
                    _chkWed.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Thu) == (int)WorkingDay.Thu)
                {

                    _chkThu.Checked = true;
                    _chkThu.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Fri) == (int)WorkingDay.Fri)
                {
                    _chkFri.Checked = true;
                    _chkFri.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Sat) == (int)WorkingDay.Sat)
                {

                    _chkSat.Checked = true;
                    _chkSat.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
                if ((workDays & (int)WorkingDay.Sun) == (int)WorkingDay.Sun)
                {

                    _chkSun.Checked = true;
                    _chkSun.SetButtonDrawable(Resource.Drawable.ic_checkbox_checked);
                }
            }

        }

        /// <summary>
        /// Sets the Initilize time
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="tvValue"></param>
        /// <param name="amPm"></param>
        private void InitilizeTimeValues(TimeSpan sp, TextView tvValue, TextView amPm)
        {
            // Converts a span to 12-hour text with a two-digit hour and minute. 1020 minutes is 17
            // hours, giving "05:00" and "PM". 0 gives "12:00" AM, and 720 gives "12:00" PM.
            // sp.Hours ignores whole days, so 1500 minutes shows as 01:00 AM.
            int hours = sp.Hours;
            string am_pm = "AM";
            string hrs = string.Empty;
            string mins = string.Empty;

            if (hours > 12)
            {
                hours -= 12;
                am_pm = "PM";
            }
            else if (hours == 0)
            {
                hours += 12;
                am_pm = "AM";
            }
            else if (hours == 12)
            {
                am_pm = "PM";
            }
            else
            {
                am_pm = "AM";
            }

            if (hours < 10)
            {
                hrs = "0" + hours.ToString();
            }
            else
            {
                hrs = Convert.ToString(hours);
            }
            if (sp.Minutes < 10)
            {
                mins = "0" + sp.Minutes.ToString();
            }
            else
            {
                mins = Convert.ToString(sp.Minutes);
            }

            tvValue.Text = hrs + ":" + mins;
            amPm.Text = am_pm;
        }

        public static void DisableButton()
        {
            // DisableButton and EnableButton are static and act on the save button of the most
            // recently bound view. Each sets the click state, the enabled state and the background
            // together.
            _btnSave.Clickable = false;
            _btnSave.Enabled = false;
            _btnSave.SetBackgroundResource(Resource.Drawable.disablebtn_bg);
        }

        public static void EnableButton()
        {
            _btnSave.Clickable = true;
            _btnSave.Enabled = true;
            _btnSave.SetBackgroundResource(Resource.Drawable.responsebtn_bg);
        }

        /// <summary>
        ///     Shows the confirm pop up.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="isAppStopInBackGround">If set to <c>true</c> is app stopinbackground.</param>
        private void ShowConfirmPopUp(string message, bool IsAppStopInBackGround)
        {
            try
            {
                var context = Application.Context;
                // The popup cannot be dismissed by back or an outside touch, so it closes only
                // through Confirm or Cancel.
                var builder = new AlertDialog.Builder(Activity);
                var customView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.YesNo_popup, null);
                builder.SetView(customView);
                builder.SetCancelable(false);
                TextView title = customView.FindViewById<TextView>(Resource.Id.txt_YesNo_title);
                TextView txtMessage = customView.FindViewById<TextView>(Resource.Id.txt_YesNo_message);
                // FindButtonById.
                Button btnYes = customView.FindViewById<Button>(Resource.Id.btn_YesNo_yes);
                Button btnNo = customView.FindViewById<Button>(Resource.Id.btn_YesNo_no);
                DroidUtilities.OverrideFonts(Activity, FontNameEnum.Medium, title);
                DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, txtMessage);
                DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, btnYes);
                DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, btnNo);
                btnNo.Visibility = ViewStates.Visible;
                btnNo.Text = "Cancel";
                var alertDialog = builder.Create();
                btnYes.Text = "Confirm";
                btnYes.Click += (a, b) =>
                {
                    // Confirm runs StopHandsFreeInBackground only when the popup was opened with
                    // the stop flag, then closes the dialog.
                    if (IsAppStopInBackGround)
                    {
                        StopHandsFreeInBackground();
                    }
                    DroidUtilities.DismissAlertDialog(alertDialog);
                };
                btnNo.Click += (a, b) =>
                {

                    // Cancel inverts the switch to undo the tap. Because no touch came before this
                    // change, OnCheckedChanged ignores it.
                    if (enabledHandsFreeAccess.Checked)
                    {
                        enabledHandsFreeAccess.Checked = false;
                    }
                    else
                    {
                        enabledHandsFreeAccess.Checked = true;
                    }
                    DroidUtilities.DismissAlertDialog(alertDialog);
                };
                title.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name);
                txtMessage.Text = message;
                txtMessage.Gravity = GravityFlags.CenterHorizontal;
                alertDialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AdvanceSettingsFragment: ShowConfirmPopUp", ex.Message,LogType.Exception);
            }
        }

        /// <summary>
        ///     Stops the hands free in background.
        /// </summary>
        private void StopHandsFreeInBackground()
        {
            // Only points SimpleStorage at the application context.
            SimpleStorage.SetContext(Application.Context);
        }

        /// <summary>
        ///     Starts the hands free in background.
        /// </summary>
        private void StartHandsFreeInBackground()
        {
            SimpleStorage.SetContext(Application.Context);
            // Starts the BLE service only when it is not already running, so repeated taps do not
            // start it twice.
            if (!DroidUtilities.IsBleServiceRunning(Application.Context))
            {
                DroidUtilities.StartBLEService();
            }
        }

        /// <summary>
        ///     Switchs the app.
        /// </summary>
        private void SwitchApp()
        {
            // isStopInBackground is true when the user's tap turned the switch off.
            if (isStopInBackground)
            {
                // The tap has already turned the switch off, so setting Checked to false here
                // changes nothing. The popup then asks for confirmation.
                isAppBackground = true;
                // The switch stays off unless the user cancels in the popup.
                enabledHandsFreeAccess.Checked = false;
                ShowConfirmPopUp("If you choose to disable this option, hands-free will work only when the Presence app is in foreground.", true);
            }
            else if (!isStopInBackground)
            {
                isAppBackground = false;
                // Turning the switch on starts the service at once, without waiting for Save.
                enabledHandsFreeAccess.Checked = true;
                StartHandsFreeInBackground();
            }

        }

        /// <summary>
        /// Shows the hide error message.
        /// </summary>
        /// <param name="errorMessage">Error message.</param>
        public static void ShowHideErrorMessage(string errorMessage,string errorMessage1)
        {
            var monCheck = false;
            var thuCheck = false;
            // Both labels are hidden first and shown again only for a failing rule, and the rules
            // apply only while either switch is on. With hands-free on, no day checked, and in and
            // out both 480, both labels show and Save is disabled. With both switches off, Save is
            // enabled whatever the days and times.
            _txtError.Visibility = ViewStates.Invisible;
            _txtError1.Visibility = ViewStates.Invisible;
            if (enabledHandsFreeAccess.Checked || lowPowerModeSwitch.Checked)
            {
                if ((!_chkMon.Checked) && (!_chkTue.Checked) && (!_chkWed.Checked) && (!_chkThu.Checked) && (!_chkFri.Checked) && (!_chkSat.Checked) && (!_chkSun.Checked))
                {
                    // An empty message leaves the label's earlier text, so callers passing
                    // string.Empty rely on text set before or in the layout.
                    if (!string.IsNullOrEmpty(errorMessage1))
                    {
                        _txtError1.Text = errorMessage1;
                    }
                    monCheck = true;
                    _txtError1.Visibility = ViewStates.Visible;
                    DisableButton();
                }
                if (InTimeValueInMinutes == OutTimeValueInMinutes)
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        _txtError.Text = errorMessage;
                    }
                    thuCheck = true;
                    _txtError.Visibility =ViewStates.Visible;
                    DisableButton();
                }
            }
            // monCheck records the no-day rule and thuCheck the equal-times rule. The button is
            // enabled only when neither rule failed.
            if (!monCheck && !thuCheck)
            {
                EnableButton();
            }
        }

        #endregion Event Handlers
        /// <summary>
        /// Holds the last tooltip shown by _information_Click; each tap on the info icon replaces
        /// it.
        /// </summary>
        private Balloon balloon;
    }
}
