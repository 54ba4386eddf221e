/*
 * Builds a fixed, ordered set of labeled monitored points for a hub from its raw signal list. For
 * each of thirteen checks, LinkSignals picks the one Signal whose PointName fits an
 * AXIOM_HUB_<digits>_<suffix> pattern and wraps it in a MonitoredPoint appended to
 * MonitoredPoints. The inherited Signals list must be filled before LinkSignals runs. Only
 * MonitoredPoints and FunctionButtons are data members, so a serialized HubStatus carries the
 * linked points but not the raw signals.
 */
using AldaTra.Entities.Enum;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace AldaTra.Entities
{
    [DataContract]
    public class HubStatus : LocationStatus
    {
        /// <summary>
        /// Appends rather than rebuilds: MonitoredPoints is never cleared, so a second call yields
        /// 26 points with sequence numbers 0 to 12 repeated. Every point is added even when nothing
        /// matches, leaving its State null. If two signals match one pattern, SingleOrDefault
        /// throws InvalidOperationException and the points already added stay in the list. A null
        /// PointName makes Regex.IsMatch throw ArgumentNullException.
        /// </summary>
        public void LinkSignals()
        {
            // The one regex variable is reassigned for each section, but each lambda runs inside
            // that section's SingleOrDefault, so a later reassignment never changes an earlier
            // result.
            Regex hubReg;
            MonitoredPoint mp;
            
            #region AC Failure

            // Anchored, case-insensitive whole-name match: AXIOM_HUB_3_AC and axiom_hub_12_ac
            // match, while AXIOM_HUB__AC (no digits) and AXIOM_HUB_3_ACX (extra text) don't. Any
            // hub number is accepted, so signals from two hub numbers with the same suffix count
            // as two matches.
            hubReg = new Regex("^AXIOM_HUB_[0-9]+_AC$", RegexOptions.IgnoreCase);
            // SequenceNumber follows the order of addition, 0 through 12, so it equals the list
            // index when the list starts empty.
            mp = new MonitoredPoint
            {
                Label = "AC Failure",
                SequenceNumber = 0,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion AC Failure

            #region Bus V

            // Only the two voltage points, Bus V and Battery V, set thresholds, and each sets low
            // and high to the same value; the other points keep their defaults.
            hubReg = new Regex("^AXIOM_HUB_[0-9]+_SUPPLYV$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Bus V",
                SequenceNumber = 1,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault(),
                StatusTypeThresholdLow = 48,
                StatusTypeThresholdHigh = 48
            };
            MonitoredPoints.Add(mp);
            #endregion Bus V

            #region Bus Power

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_BUSPOWER$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Bus Power",
                SequenceNumber = 2,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Bus Power
            
            #region Battery V

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_BATTV$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Battery V",
                SequenceNumber = 3,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault(),
                StatusTypeThresholdLow = 24,
                StatusTypeThresholdHigh = 24
            };
            MonitoredPoints.Add(mp);
            #endregion Battery V

            #region Hub Tamper

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_TAMPERA$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Hub Tamper",
                SequenceNumber = 4,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Hub Tamper

            #region EXT Tamper
            hubReg = new Regex("^AXIOM_HUB_[0-9]+_TAMPERB$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "EXT Tamper",
                SequenceNumber = 5,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion EXT Tamper

            #region Fire Master

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_FIREM$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Fire Master",
                SequenceNumber = 6,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Fire Master

            #region Fire A

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_FIREA$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Fire A",
                SequenceNumber = 7,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Fire A

            #region Hub Comm

            // The Hub Comm point takes the _STOP signal, not a suffix named after its label.
            hubReg = new Regex("^AXIOM_HUB_[0-9]+_STOP$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Hub Comm",
                SequenceNumber = 8,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Hub Comm

            #region Fire B

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_FIREB$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Fire B",
                SequenceNumber = 9,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Fire B

            #region Bus A Comm

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_BUSFAILA$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Bus A Comm",
                SequenceNumber = 10,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Bus A Comm

            #region Bus B Comm

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_BUSFAILB$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Bus B Comm",
                SequenceNumber = 11,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            MonitoredPoints.Add(mp);
            #endregion Bus B Comm

            #region Diagnostic Mode

            hubReg = new Regex("^AXIOM_HUB_[0-9]+_DIAGNOSTIC$", RegexOptions.IgnoreCase);
            mp = new MonitoredPoint
            {
                Label = "Diagnostic Mode",
                SequenceNumber = 12,
                State = Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault()
            };

            // Diagnostic Mode is the only point that also gets a FunctionButton: the signal
            // matched by the same pattern is copied into a new object, separate from the Signal
            // held in State.
            hubReg = new Regex("^AXIOM_HUB_[0-9]+_DIAGNOSTIC$", RegexOptions.IgnoreCase);
            mp.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => hubReg.IsMatch(l.PointName)).SingleOrDefault());
            // CopyToFunctionButton returns null when nothing matched, so the label and flag are
            // set only on a real copy; the point is still added, with a null button.
            if (mp.FunctionButton != null)
            {
                mp.FunctionButton.Label = "Diagnostic Mode";
                mp.FunctionButton.RequireDuration = false;
            }

            MonitoredPoints.Add(mp);

            #endregion Diagnostic Mode
        }


        [DataMember]
        public List<MonitoredPoint> MonitoredPoints { get; set; } = new List<MonitoredPoint>();

        /// <summary>
        /// LinkSignals leaves this list untouched; its one button sits on the Diagnostic Mode point
        /// instead.
        /// </summary>
        [DataMember]
        public List<FunctionButton> FunctionButtons { get; set; } = new List<FunctionButton>();
    }
}
