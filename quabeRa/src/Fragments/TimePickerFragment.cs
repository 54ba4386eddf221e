/*
 * Shows a 12-hour time picker dialog for one of two settings values, the in time or the out time,
 * and chooses between them by comparing the fragment's tag with AdvanceSettingsFragment's tag
 * constants. The dialog opens at the value AdvanceSettingsFragment holds in minutes since
 * midnight. When a time is set, the value is stored back as minutes and the settings screen's
 * labels are rewritten as a zero-padded "hh:mm" and an AM/PM period.
 */
using Android.App;
using Android.OS;
using System;
using AndroidX.Fragment.App;
using Android.Widget;

namespace quabeRa.Fragments
{
    [Activity(Label ="TimePickerFragment", Exported =false)]
    public class TimePickerFragment : AndroidX.Fragment.App.DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            string tag = this.Tag;
            int hour = 0; // Default value
            int minute = 0; // Default value

            // A tag that matches neither constant leaves the dialog at 00:00, and in that case
            // OnTimeSet writes nothing back.
            if (tag.Equals(AdvanceSettingsFragment._timePickerIN))
            {
                // Splits minutes since midnight into hour and minute; e.g. 545 gives hour 9 and
                // minute 5.
                float _fHours = AdvanceSettingsFragment.InTimeValueInMinutes / 60;
                hour = (int)_fHours;
                float _fminutes = AdvanceSettingsFragment.InTimeValueInMinutes % 60;
                minute = (int)_fminutes;
            }
            else if (tag.Equals(AdvanceSettingsFragment._timePickerOut))
            {
                float _fHours = AdvanceSettingsFragment.OutTimeValueInMinutes / 60;
                hour = (int)_fHours;
                float _fminutes = AdvanceSettingsFragment.OutTimeValueInMinutes % 60;
                minute = (int)_fminutes;
            }

            // Create a new instance of TimePickerDialog and return it
            return new TimePickerDialog(Activity, this, hour, minute, false);
        }
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // Do something with the time chosen by the user
            string tag = this.Tag;
            if (tag.Equals(AdvanceSettingsFragment._timePickerIN))
            {
                // Minutes since midnight, from 0 to 1439, which fits in a short.
                AdvanceSettingsFragment.InTimeValueInMinutes = ((short)(hourOfDay * 60 + minute));
            }
            else if (tag.Equals(AdvanceSettingsFragment._timePickerOut))
            {
                AdvanceSettingsFragment.OutTimeValueInMinutes = ((short)(hourOfDay * 60 + minute));
            }

            string _strPeriod = "AM";
            string _strHr = string.Empty;
            string _strMin = string.Empty;

            // Converts the 24-hour value for display: 13 becomes 1 PM, 0 becomes 12 AM, 12 stays
            // 12 PM and 9 stays 9 AM.
            if (hourOfDay > 12)
            {
                hourOfDay = hourOfDay - 12;
                _strPeriod = "PM";
            }
            else if (hourOfDay == 0)
            {
                hourOfDay = hourOfDay + 12;
                _strPeriod = "AM";
            }
            else if (hourOfDay == 12)
            {
                _strPeriod = "PM";
            }
            else
            {
                _strPeriod = "AM";
            }
            // Pads to two digits, so 1 PM shows as "01" and 5 minutes as "05".
            if (hourOfDay < 10)
            {
                _strHr = "0" + hourOfDay.ToString();
            }
            else
            {
                _strHr = Convert.ToString(hourOfDay);
            }

            if (minute < 10)
            {
                _strMin = "0" + minute.ToString();
            }
            else
            {
                _strMin = Convert.ToString(minute);
            }
            // The labels are static fields on AdvanceSettingsFragment and may be null, so each one
            // is checked before it is written.
            if (tag.Equals(AdvanceSettingsFragment._timePickerIN))
            {
                if (AdvanceSettingsFragment._txtInTimeValue != null)
                {
                    AdvanceSettingsFragment._txtInTimeValue.Text = _strHr + ":" + _strMin;
                }
                if (AdvanceSettingsFragment._txtInTimePeriod != null)
                {
                    AdvanceSettingsFragment._txtInTimePeriod.Text = _strPeriod;
                }
            }
            else if (tag.Equals(AdvanceSettingsFragment._timePickerOut))
            {
                if (AdvanceSettingsFragment._txtOutTimeValue != null)
                {
                    AdvanceSettingsFragment._txtOutTimeValue.Text = _strHr + ":" + _strMin;
                }
                if (AdvanceSettingsFragment._txtOutTimePeriod != null)
                {
                    AdvanceSettingsFragment._txtOutTimePeriod.Text = _strPeriod;
                }
            }
            // Runs after every time change, whichever picker was used, and passes the in/out
            // limitation message and an empty string.
            AdvanceSettingsFragment.ShowHideErrorMessage(GetString(Resource.String.Settings_InOut_Limitation_alert_msg), string.Empty);
        }
    }
}
