/*
 * Builds a per-module status view from a module's signal list, and defines the response envelopes
 * that carry results. LinkSignals and LinkFunctionButtons search the inherited Signals collection
 * with anchored, case-insensitive patterns of the form AXIOM_MOD_<digits>_<suffix>. Each match is
 * wrapped in a MonitoredPoint or FunctionButton, given a label, order number and duration flag,
 * and appended to MonitoredPoints or FunctionButtons. Both methods only append, so Signals must be
 * filled before they run, and a second call adds a second set. MonitoredPoint works out its
 * indicator text and StatusType from its State, Fault and Prop signals on every read, unless a
 * value has been assigned.
 */
using System;
using AldaTra.Entities.Enum;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.Serialization;

namespace AldaTra.Entities
{
    /// <summary>
    /// Holds the module's signals (inherited) together with the display points and command buttons
    /// derived from them. The two lists start empty and are filled only by LinkSignals and
    /// LinkFunctionButtons.
    /// </summary>
    [DataContract]
    public class ModuleStatus : LocationStatus
    {
        /// <summary>
        /// Filled by LinkSignals with 21 points, in the order they are built rather than by
        /// SequenceNumber.
        /// </summary>
        [DataMember]
        public List<MonitoredPoint> MonitoredPoints { get; set; } = new List<MonitoredPoint>();


        /// <summary>
        /// Filled by LinkFunctionButtons with at most two stand-alone buttons. Buttons that belong
        /// to a point are kept on that point instead.
        /// </summary>
        [DataMember]
        public List<FunctionButton> FunctionButtons { get; set; } = new List<FunctionButton>();



        /// <summary>
        /// Adds the permits and reset commands as stand-alone buttons. Unlike LinkSignals, a button
        /// is added only when CopyToFunctionButton returns something non-null, so this list can
        /// stay shorter than two.
        /// </summary>
        public void LinkFunctionButtons()
        {
            // The pattern is anchored at both ends, so "AXIOM_MOD_7_PERMITS" matches but
            // "AXIOM_MOD_7_PERMITS_X" or "AXIOM_MOD__PERMITS" does not. Case is ignored.
            var re = new Regex(@"^AXIOM_MOD_[0-9]+_PERMITS$", RegexOptions.IgnoreCase);
            // SingleOrDefault yields null when no signal matches and throws
            // InvalidOperationException when two or more do. IsMatch throws ArgumentNullException
            // for a signal whose PointName is null.
            var output = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output != null)
            {

                output.Label = "Remote Unlock";
                // A false RequireDuration marks this command as not needing a duration, unlike the
                // enable/disable buttons built in LinkSignals.
                output.RequireDuration = false;
                FunctionButtons.Add(output);
            }

            re = new Regex(@"^AXIOM_MOD_[0-9]+_RESET$", RegexOptions.IgnoreCase);
            output = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output != null)
            {
                output.Label = "Alarm Reset";
                output.RequireDuration = false;
                FunctionButtons.Add(output);
            }



        }

        /// <summary>
        /// Adds one MonitoredPoint per pattern group, 21 in total. A point is added even when its
        /// signal is missing, leaving State null; the getters below then report "NA" and
        /// StatusType.NA, unless a Fault or Prop signal is set.
        /// </summary>
        public void LinkSignals()
        {
            var re = new Regex(@"^AXIOM_MOD_[0-9]+_LOCKPWR$", RegexOptions.IgnoreCase);
            var output = new MonitoredPoint();
            // SequenceNumber gives the display position (0 to 17, and 99). It is independent of
            // the order in which points are added.
            output.Label = "Lock Power"; output.SequenceNumber = 0;
            output.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_RELAY_1$", RegexOptions.IgnoreCase);
            var output15 = new MonitoredPoint();
            output15.Label = "Relay 1"; output15.SequenceNumber = 3;
            output15.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output15);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_RELAY_2$", RegexOptions.IgnoreCase);
            var output16 = new MonitoredPoint();
            output16.Label = "Relay 2"; output16.SequenceNumber = 5;
            output16.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output16);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_LOCK$", RegexOptions.IgnoreCase);
            var output3 = new MonitoredPoint();
            output3.Label = "Lock Intent";
            // Lock Intent, Alarm Intent and Arm Status all use 99, so they share the same position
            // value.
            output3.SequenceNumber = 99;
            output3.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            // Same pattern as before, so the point's State and its button come from the same LOCK
            // signal: the one signal is both shown and commanded.
            re = new Regex(@"^AXIOM_MOD_[0-9]+_LOCK$", RegexOptions.IgnoreCase);
            output3.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output3.FunctionButton != null)
            {
                output3.FunctionButton.Label = "Lock / Unlock";
                // Toggle buttons that enable, disable or lock set RequireDuration to true. The two
                // stand-alone commands and Diagnostic Mode set it to false.
                output3.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output3);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_INSTATE_1$", RegexOptions.IgnoreCase);
            var output4 = new MonitoredPoint();
            // Besides its state, an input point also links a prop signal and a fault signal with
            // the same input number. StatusType uses these to report Fault or Propped ahead of
            // Active.
            output4.Label = "Door Position IN1"; output4.SequenceNumber = 2;
            output4.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INPROP_1$", RegexOptions.IgnoreCase);
            output4.Prop = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INFAULT_1$", RegexOptions.IgnoreCase);
            output4.Fault = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_PROPENABLE$", RegexOptions.IgnoreCase);
            // The button comes from a different signal (PROPENABLE) than the state (INSTATE_1), so
            // pressing it changes prop enabling, not the door input itself.
            output4.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output4.FunctionButton != null)
            {
                output4.FunctionButton.Label = "Prop Enable / Disable";
                output4.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output4);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_INSTATE_2$", RegexOptions.IgnoreCase);
            var output5 = new MonitoredPoint();
            output5.Label = "Rex Motion IN2"; output5.SequenceNumber = 6;
            output5.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INPROP_2$", RegexOptions.IgnoreCase);
            output5.Prop = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INFAULT_2$", RegexOptions.IgnoreCase);
            output5.Fault = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output5);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_INTIMED_2$", RegexOptions.IgnoreCase);
            var output14 = new MonitoredPoint();
            // Exit Button reads INTIMED_2 but shares input 2's INPROP_2 and INFAULT_2 with Rex
            // Motion. A fault on input 2 therefore shows on both points.
            output14.Label = "Exit Button"; output14.SequenceNumber = 4;
            output14.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INPROP_2$", RegexOptions.IgnoreCase);
            output14.Prop = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INFAULT_2$", RegexOptions.IgnoreCase);
            output14.Fault = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output14);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_INSTATE_3$", RegexOptions.IgnoreCase);
            var output6 = new MonitoredPoint();
            // The sequence numbers here are not ascending (9, then 7 and 8 further down), so the
            // display order differs from the build order.
            output6.Label = "Rem Release IN3"; output6.SequenceNumber = 9;
            output6.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INPROP_3$", RegexOptions.IgnoreCase);
            output6.Prop = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INFAULT_3$", RegexOptions.IgnoreCase);
            output6.Fault = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INENABLE_3$", RegexOptions.IgnoreCase);
            output6.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output6.FunctionButton != null)
            {
                output6.FunctionButton.Label = "Remote Release Enable / Disable";
                output6.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output6);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_INSTATE_4$", RegexOptions.IgnoreCase);
            var output11 = new MonitoredPoint();
            output11.Label = "DE Alarm IN4"; output11.SequenceNumber = 7;
            output11.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INPROP_4$", RegexOptions.IgnoreCase);
            output11.Prop = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_INFAULT_4$", RegexOptions.IgnoreCase);
            output11.Fault = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output11);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_NOISYPROP$", RegexOptions.IgnoreCase);
            var output13 = new MonitoredPoint();
            output13.Label = "Noisy Prop"; output13.SequenceNumber = 8;
            output13.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_NOISYPROPENABLE$", RegexOptions.IgnoreCase);
            output13.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output13.FunctionButton != null)
            {
                output13.FunctionButton.Label = "Noisy Prop Enable / Disable";
                output13.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output13);

            // Siren is built near the end but has SequenceNumber 1, so it is shown second.
            re = new Regex(@"^AXIOM_MOD_[0-9]+_SIREN$", RegexOptions.IgnoreCase);
            var output17 = new MonitoredPoint();
            output17.Label = "Siren"; output17.SequenceNumber = 1;
            output17.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            re = new Regex(@"^AXIOM_MOD_[0-9]+_SIRENENABLE$", RegexOptions.IgnoreCase);
            output17.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output17.FunctionButton != null)
            {
                output17.FunctionButton.Label = "Siren Enable / Disable";
                output17.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output17);


            // A value-type signal is judged by these inclusive bounds. For example, a bus reading
            // of 40 falls within 31..48 and gives Restore, while 30 or 49 gives Active.
            re = new Regex(@"^AXIOM_MOD_[0-9]+_BUSV$", RegexOptions.IgnoreCase);
            var output1 = new MonitoredPoint();
            output1.Label = "Bus Input VDC"; output1.SequenceNumber = 10;
            output1.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            // Only this point and the three current and power points below set thresholds. For a
            // numeric Value, an unset (null) bound makes the lifted comparison false, so a
            // value-type signal without bounds always reports Active.
            output1.StatusTypeThresholdLow = 31;
            output1.StatusTypeThresholdHigh = 48;
            MonitoredPoints.Add(output1);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_TAMPER$", RegexOptions.IgnoreCase);
            var output2 = new MonitoredPoint();
            output2.Label = "Tamper"; output2.SequenceNumber = 11;
            output2.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output2);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_MODC$", RegexOptions.IgnoreCase);
            var output7 = new MonitoredPoint();
            output7.Label = "System PWR"; output7.SequenceNumber = 12;
            // The range 0..14 is shared by System PWR, 12V Current and Lock Current. A reading of
            // 14 is still Restore; 14.1 is Active.
            output7.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault(); output7.StatusTypeThresholdLow = 0;
            output7.StatusTypeThresholdHigh = 14;
            MonitoredPoints.Add(output7);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_FIRE$", RegexOptions.IgnoreCase);
            var output9 = new MonitoredPoint();
            output9.Label = "Fire Unlock"; output9.SequenceNumber = 13;
            output9.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output9);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_12VC$", RegexOptions.IgnoreCase);
            var output10 = new MonitoredPoint();
            output10.Label = "12V Current"; output10.SequenceNumber = 14;
            output10.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault(); output10.StatusTypeThresholdLow = 0;
            output10.StatusTypeThresholdHigh = 14;
            MonitoredPoints.Add(output10);


            re = new Regex(@"^AXIOM_MOD_[0-9]+_DIAGNOSTIC$", RegexOptions.IgnoreCase);
            var output12 = new MonitoredPoint();
            output12.Label = "Diagnostic Mode"; output12.SequenceNumber = 15;
            output12.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            // As with LOCK, the state and the button read the same DIAGNOSTIC signal, but this
            // button sets RequireDuration to false.
            re = new Regex(@"^AXIOM_MOD_[0-9]+_DIAGNOSTIC$", RegexOptions.IgnoreCase);
            output12.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output12.FunctionButton != null)
            {
                output12.FunctionButton.Label = "Diagnostic Mode";
                output12.FunctionButton.RequireDuration = false;
            }
            MonitoredPoints.Add(output12);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_LOCKC$", RegexOptions.IgnoreCase);
            var output8 = new MonitoredPoint();
            output8.Label = "Lock Current"; output8.SequenceNumber = 16;
            output8.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault(); output8.StatusTypeThresholdLow = 0;
            output8.StatusTypeThresholdHigh = 14;
            MonitoredPoints.Add(output8);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_PWRFAULT$", RegexOptions.IgnoreCase);
            var output18 = new MonitoredPoint();
            output18.Label = "Power Fault"; output18.SequenceNumber = 17;
            output18.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output18);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_ALARM$", RegexOptions.IgnoreCase);
            var output19 = new MonitoredPoint();
            output19.Label = "Alarm Intent"; output19.SequenceNumber = 99;
            output19.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            MonitoredPoints.Add(output19);

            re = new Regex(@"^AXIOM_MOD_[0-9]+_ARM$", RegexOptions.IgnoreCase);
            var output20 = new MonitoredPoint();
            output20.Label = "Arm Status"; output20.SequenceNumber = 99;
            output20.State = Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault();
            // ARM feeds both the displayed state and the Arm / Disarm button; this toggle requires
            // a duration.
            re = new Regex(@"^AXIOM_MOD_[0-9]+_ARM$", RegexOptions.IgnoreCase);
            output20.FunctionButton = FunctionButton.CopyToFunctionButton(Signals.Where(l => re.IsMatch(l.PointName)).SingleOrDefault());
            if (output20.FunctionButton != null)
            {
                output20.FunctionButton.Label = "Arm / Disarm";
                output20.FunctionButton.RequireDuration = true;
            }
            MonitoredPoints.Add(output20);



        }
    }

    /// <summary>
    /// One display row. State, Fault and Prop and the two thresholds have no DataMember, so they
    /// are not serialized. Only the computed IndicatorLabel and StatusType travel with Label,
    /// SequenceNumber and FunctionButton.
    /// </summary>
    [DataContract]
    public class MonitoredPoint
    {
        [DataMember]
        public String Label { get; set; }
        [DataMember]
        public Int32 SequenceNumber { get; set; }
        public Signal State { get; set; }
        public Signal Fault { get; set; }
        public Signal Prop { get; set; }
        [DataMember]
        public FunctionButton FunctionButton { get; set; }
        [DataMember]
        public String IndicatorLabel
        {
            // An assigned label wins, and whitespace counts as unassigned. Otherwise a missing
            // State gives "NA", a value-type signal gives its Value as text (e.g. "42.5"), and a
            // binary signal gives "ACT" only when Status is true, else "RES".
            get
            {
                if (!string.IsNullOrWhiteSpace(_indicatorLevel))
                    return _indicatorLevel;
                if (State == null)
                    return "NA";
                else if (State.ObjectKind == Enum.ObjectKind.GENERIC_VALUE_INPUT_OBJECT || State.ObjectKind == Enum.ObjectKind.GENERIC_VALUE_OUTPUT_OBJECT)
                    return State.Value.ToString();
                else
                    return State.Status == true ? "ACT" : "RES";
            }
            // Deserialization calls this setter, so a received label then overrides anything
            // computed from signals.
            set
            {
                _indicatorLevel = value;
            }
        }

        private String _indicatorLevel;

        /// <summary>
        /// Because this property is a DataMember, its computed result is written out on
        /// serialization, and when read back it is stored as an assigned value.
        /// </summary>
        [DataMember]
        public StatusType StatusType
        {
            get
            {
                // Any assigned value other than None short-circuits all signal checks below.
                if (_StatusType != StatusType.None)
                    return _StatusType;
                // Value-type signals are judged only by the threshold range, and Fault and Prop
                // are ignored on this path.
                if (State != null && (State.ObjectKind == Enum.ObjectKind.GENERIC_VALUE_INPUT_OBJECT || State.ObjectKind == Enum.ObjectKind.GENERIC_VALUE_OUTPUT_OBJECT))
                    return State.Value >= StatusTypeThresholdLow && State.Value <= StatusTypeThresholdHigh ? StatusType.Restore : StatusType.Active;
                else
                {
                    // For binary signals the priority is Fault, then Propped, then Active, then
                    // Restore. Fault and Prop are checked even when State is null, so a point
                    // whose state signal is missing can still report Fault.
                    if (Fault != null && Fault.Status == true)
                        return StatusType.Fault;
                    else if (Prop != null && Prop.Status == true)
                        return StatusType.Propped;
                    else if (State != null && State.Status == true)
                        return StatusType.Active;
                    else if (State != null)
                        return StatusType.Restore;
                    // Reached only when no Fault or Prop is true and State is null.
                    return StatusType.NA;
                }
            }
            set
            {
                _StatusType = value;
            }
        }

        /// <summary>
        /// Holds the assigned StatusType; the getter treats None as "compute from signals".
        /// </summary>
        private StatusType _StatusType;

        /// <summary>
        /// Used only on the value-type path of StatusType, as inclusive bounds on State.Value.
        /// </summary>
        public double? StatusTypeThresholdLow { get; set; }
        public double? StatusTypeThresholdHigh { get; set; }
    }


    /// <summary>
    /// Common result envelope. IsSuccess reports the outcome, Recoverable and Message describe a
    /// failure, and TokenStatus carries the token state alongside the result.
    /// </summary>
    [DataContract]
    public class ResponseBase
    {
        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public bool Recoverable { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TokenStatus TokenStatus { get; set; }
    }

    /// <summary>
    /// Adds a typed payload to ResponseBase, so any entity, such as a ModuleStatus, can be returned
    /// with the same status fields.
    /// </summary>
    [DataContract]
    public class ServiceResponse<T> : ResponseBase
    {
        [DataMember]
        public T Data { get; set; }
    }

}
