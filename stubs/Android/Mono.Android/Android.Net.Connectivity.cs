// Stand-in for Mono.Android's Android.Net connectivity classes: the connectivity system service
// ("connectivity"), the active network and its transports (Wi-Fi by default; the host can change
// it). Android.Net.Uri is elsewhere.
using System;
using Android.StandIn;

namespace Android.Net
{
    /// <summary>
    /// Kinds of network transport.
    /// </summary>
    public enum TransportType
    {
        /// <summary>Mobile data.</summary>
        Cellular = 0,
        /// <summary>Wi-Fi.</summary>
        Wifi = 1,
        /// <summary>Bluetooth tethering.</summary>
        Bluetooth = 2,
        /// <summary>Ethernet.</summary>
        Ethernet = 3,
        /// <summary>A VPN.</summary>
        Vpn = 4,
    }

    /// <summary>
    /// A network the phone is connected to.
    /// </summary>
    public partial class Network : Java.Lang.Object
    {
        internal Network(TransportType transport)
        {
            Transport = transport;
        }

        internal TransportType Transport { get; }
    }

    /// <summary>
    /// What a network offers.
    /// </summary>
    public partial class NetworkCapabilities : Java.Lang.Object
    {
        private readonly TransportType transport;

        internal NetworkCapabilities(TransportType transport)
        {
            this.transport = transport;
        }

        /// <summary>
        /// Whether the network uses the transport.
        /// </summary>
        public bool HasTransport(TransportType transportType)
        {
            return transport == transportType;
        }
    }

    /// <summary>
    /// The connectivity system service ("connectivity").
    /// </summary>
    public partial class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        /// <summary>
        /// The network in use, or null when there is none.
        /// </summary>
        public Network ActiveNetwork
        {
            get
            {
                var transport = HostState.NetworkTransport;
                return transport == null ? null : new Network(transport.Value);
            }
        }

        /// <summary>
        /// The capabilities of the network, or null for none or one no longer there.
        /// </summary>
        public NetworkCapabilities GetNetworkCapabilities(Network network)
        {
            if (network == null || HostState.NetworkTransport != network.Transport)
            {
                return null;
            }
            return new NetworkCapabilities(network.Transport);
        }
    }
}
