// Stand-in for Mono.Android's Android.Telephony: the telephony system service ("phone") with the
// operator's name and country, and call-state listeners (the call state is what the host sets).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Android.Telephony
{
    /// <summary>
    /// State of phone calls.
    /// </summary>
    public enum CallState
    {
        /// <summary>No call.</summary>
        Idle = 0,
        /// <summary>A call is ringing.</summary>
        Ringing = 1,
        /// <summary>A call is active or on hold.</summary>
        Offhook = 2,
    }

    /// <summary>
    /// What a PhoneStateListener listens to.
    /// </summary>
    [Flags]
    public enum PhoneStateListenerFlags
    {
        /// <summary>Nothing (stops listening).</summary>
        None = 0,
        /// <summary>Call state changes.</summary>
        CallState = 32,
    }

    /// <summary>
    /// Receives phone state changes.
    /// </summary>
    public partial class PhoneStateListener : Java.Lang.Object
    {
        /// <summary>
        /// The call state changed.
        /// </summary>
        public virtual void OnCallStateChanged(CallState state, string phoneNumber)
        {
        }
    }

    /// <summary>
    /// The telephony system service ("phone").
    /// </summary>
    public partial class TelephonyManager : Java.Lang.Object
    {
        private static readonly object gate = new object();

        private static readonly List<PhoneStateListener> listeners = new List<PhoneStateListener>();

        internal TelephonyManager()
        {
        }

        /// <summary>
        /// Name of the network operator.
        /// </summary>
        public string NetworkOperatorName
        {
            get { return HostState.NetworkOperatorName; }
        }

        /// <summary>
        /// ISO country code of the network (lowercase).
        /// </summary>
        public string NetworkCountryIso
        {
            get { return HostState.CountryIso; }
        }

        /// <summary>
        /// ISO country code of the SIM (lowercase).
        /// </summary>
        public string SimCountryIso
        {
            get { return HostState.CountryIso; }
        }

        /// <summary>
        /// The current call state.
        /// </summary>
        public CallState CallState
        {
            get { return HostState.CallState; }
        }

        /// <summary>
        /// Starts (or with None stops) sending the listener changes; with CallState it gets the current
        /// state at once.
        /// </summary>
        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            lock (gate)
            {
                listeners.Remove(listener);
                if ((events & PhoneStateListenerFlags.CallState) != 0)
                {
                    listeners.Add(listener);
                }
            }
            if ((events & PhoneStateListenerFlags.CallState) != 0)
            {
                var state = HostState.CallState;
                HostState.Post(() => listener.OnCallStateChanged(state, string.Empty));
            }
        }

        /// <summary>
        /// Tells the call-state listeners.
        /// </summary>
        internal static void CallStateChanged(CallState state)
        {
            List<PhoneStateListener> targets;
            lock (gate)
            {
                targets = listeners.ToList();
            }
            foreach (var listener in targets)
            {
                HostState.Post(() => listener.OnCallStateChanged(state, string.Empty));
            }
        }
    }
}
